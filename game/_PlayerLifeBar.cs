using UnityEngine;
using System.Collections;

public class _PlayerLifeBar : MonoBehaviour
{
    GUITexture lifeBar;
    GUITexture lifeFist;

    float oldLifeValue;
    float oldLifebarWidth;

    // Use this for initialization
    public void Start()
    {
        oldLifeValue = _GlobalData.PLAYER_BASE_LIFE;
        Transform trans = transform.Find("UI_PlayerLifeBar");
        if (trans)
        {
            lifeBar = trans.guiTexture;
            oldLifebarWidth = lifeBar.pixelInset.width;
        }

        trans = transform.Find("UI_PlayerLifeBar_Fist");
        if (trans)
            lifeFist = trans.guiTexture;
    }

    /// <summary>
    /// Shrinks the bar by the life lost since the last call, as a fraction of base life, over
    /// roughly 0.5 s in 0.03 s steps. Example: base 100, old 100, new 80 gives 0.2 of the starting
    /// width.
    /// </summary>
    public IEnumerator _UpdateLifeBar(int lifeValue)
    {
        float newValue = (oldLifeValue - lifeValue) / _GlobalData.PLAYER_BASE_LIFE;
        oldLifeValue = lifeValue;

        if (lifeBar && lifeFist)
        {
            float updateValue = oldLifebarWidth * newValue;
            float leftTime = 0.5f;
            // Per-step amount so that about 0.5 / 0.03, or 17, steps cover updateValue; with width
            // 200 and fraction 0.2, each step is 40 / 0.5 * 0.03 = 2.4 px.
            float deltaValue = updateValue / leftTime * 0.03f;

            Transform lifebarstar = transform.Find("UI_lifebar_star");
            if (lifebarstar)
                lifebarstar.gameObject.active = true;

            // Stops when the bar width reaches zero, so a large hit never drives it far negative;
            // a life gain gives a negative updateValue and skips the loop.
            while (updateValue > 0.01f && lifeBar.pixelInset.width > 0)
            {
                Rect lr = lifeBar.pixelInset;
                lr.width = lifeBar.pixelInset.width - deltaValue;
                lifeBar.pixelInset = lr;

                // The fist and star icons move left by the same amount so they stay at the bar's
                // right end.
                Rect ft = lifeFist.pixelInset;
                ft.x = lifeFist.pixelInset.x - deltaValue;
                lifeFist.pixelInset = ft;

                updateValue -= deltaValue;

                if (lifebarstar)
                {
                    Rect rt = lifebarstar.guiTexture.pixelInset;
                    rt.x = lifebarstar.guiTexture.pixelInset.x - deltaValue;
                    lifebarstar.guiTexture.pixelInset = rt;
                }

                yield return new WaitForSeconds(0.03f);
            }

            if (lifebarstar)
                lifebarstar.gameObject.active = false;
        }
    }
}
