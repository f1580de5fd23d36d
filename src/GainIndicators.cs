/*
 * Gives scene-wide access to one shared set of popup indicators and the colours they use. The
 * indicators array is flat, with two slots per buddy: the even slot shows money gained and the odd
 * slot shows satisfaction. init places both slots at their buddy's end position, and Indicator
 * reads the colours in fill and outline pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GainIndicators : MonoBehaviour
{
    private static GainIndicators _instance = null;
    public static GainIndicators Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GainIndicators)) as GainIndicators;
            }
            return _instance;
        }
    }

    public Indicator[] indicators;
    public Color[] colors;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void init()
    {
        for (int i = 0; i < BuddyManager.Instance.buddies.Length; i++)
        {
            // Buddy i owns slots 2i and 2i+1, so buddy 2 uses indicators 4 and 5. The array
            // therefore needs at least twice as many entries as there are buddies.
            int id = i * 2;
            indicators[id].init(BuddyManager.Instance.buddies[i].endPos);
            indicators[id + 1].init(BuddyManager.Instance.buddies[i].endPos);
        }
    }
    
    public void showGain(int id, int gain)
    {
        id *= 2;
        indicators[id].setGain(gain);
        indicators[id].show();
    }
    public void showSatisfaction(int id, int satisfaction)
    {
        id = id * 2 + 1;
        indicators[id].setSatisfaction(satisfaction);
        indicators[id].show();
    }
}
