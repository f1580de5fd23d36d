/*
 * A UI element that holds prefab references and private indicators for gain and satisfaction
 * values, and passes Awake through to its base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class GainIndicator : RectTransform2D
{
    public GameObject gainPrefab;
    public GameObject satisfactionPrefab;
    
    private Indicator _gain;
    private Indicator _satisfaction;

	protected override void Awake()
    {
        base.Awake();
    }

    public void clean()
    {
    }

    public void showGain(int value)
    {
    }
    public void showSatisfaction(int value)
    {
    }
}
