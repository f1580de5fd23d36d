/*
 * A floating label-and-icon popup that rises and fades each time it is shown. init fixes its
 * horizontal position and hides it. setGain or setSatisfaction then set the text, sprite, vertical
 * path, delay and colours. show plays the tween controller from its start, and the finish handler
 * hides the popup again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : RectTransform2D
{
    public Text2D label;
    public Image2D icon;
    public TweenAlphaUI alpha;
    public TweenPositionUI pos;
    public TweenControllerUI anim;
    public Outline labelOutline;
    public Outline iconOutline;
    public Sprite[] sprites;

    public void init(float xPos)
    {
        // Dropping any handler left by an interrupted show keeps a stale callback from hiding the
        // popup later.
        anim.onFinish = null;
        anim.stop();
        anim.setToStart();
        x = xPos;
        pos.from.x = xPos;
        pos.to.x = xPos;
        visible = false;
    }

    #region Setter
    public void setGain(int value)
    {
        // label
        label.text = "+" + value;

        // icon
        icon.sprite = sprites[0];
        // The icon sits 8 units past label.x plus half the label width.
        icon.left = label.x + label.width / 2 + 8;

        // tweens
        alpha.delay = 0;
        pos.delay = 0;
        pos.from.y = 0;
        pos.to.y = 48;
    }
    public void setSatisfaction(int value)
    {
        // label
        label.text = (value > 0 ? "+" : string.Empty) + value;

        // icon
        icon.sprite = sprites[1];
        icon.left = label.x + label.width / 2 + 8;

        // tweens
        if (value == GameManager.Instance.satisfactionFail)
        {
            // A failed satisfaction uses the same undelayed path as a gain. Other values start 32
            // higher and 0.1 later, so they rise above a gain popup shown at the same time.
            alpha.delay = 0;
            pos.delay = 0;
            pos.from.y = 0;
            pos.to.y = 48;
        }
        else
        {
            alpha.delay = 0.1F;
            pos.delay = 0.1F;
            pos.from.y = 32;
            pos.to.y = 80;
        }

        // color
        int id = (value == GameManager.Instance.satisfactionFail ? 4 : OrderManager.Instance.lastOrderSmiley) * 2;
        // Colours come in pairs: fill at 2n, outline at 2n+1. n is 4 on failure, otherwise the
        // last order's smiley; smiley 1 uses colours 2 and 3.
        label.color = GainIndicators.Instance.colors[id];
        labelOutline.effectColor = GainIndicators.Instance.colors[id + 1];
        icon.color = GainIndicators.Instance.colors[id];
        iconOutline.effectColor = GainIndicators.Instance.colors[id + 1];
    }
    #endregion

    #region Animation
    public void show()
    {
        visible = true;
        anim.onFinish += onFinish;
        anim.stop();
        anim.setToStart();
        anim.playForward();
    }

    private void onFinish()
    {
        anim.onFinish -= onFinish;
        visible = false;
    }
    #endregion
}
