/*
 * Shows a startup logo once, then hands control to the main camera. When _GlobalData.isReadyStart
 * is false, the coroutine stretches a GUITexture on this object over the screen as a black
 * backdrop. It then creates a second object holding the logo, fades both up from black and back
 * down in fixed steps, and destroys them. In every case it ends by sending _ReadyStart to the main
 * camera and removing this object half a second later.
 */
using UnityEngine;
using System.Collections;

public class _PreLoadLogo : MonoBehaviour
{
    public Texture2D m_WhiteBackgroundTex;
    public Texture2D m_Logo9CityTex;
    public Texture2D m_LogoMobileMarketTex;

    // Use this for initialization
    public IEnumerator Start()
    {
        if (!_GlobalData.isReadyStart)
        {
            // The backdrop is added even when no texture is assigned, because both fade loops
            // below recolor it.
            GUITexture m_WhiteBackground = (GUITexture)gameObject.AddComponent("GUITexture");
            if (m_WhiteBackgroundTex)
            {
                m_WhiteBackground.texture = m_WhiteBackgroundTex;
                Rect backgroundInset = m_WhiteBackground.pixelInset;
                backgroundInset.width = Screen.width;
                m_WhiteBackground.pixelInset = backgroundInset;

                backgroundInset = m_WhiteBackground.pixelInset;
                backgroundInset.height = Screen.height;
                m_WhiteBackground.pixelInset = backgroundInset;

                //black background
                m_WhiteBackground.color = Color.black;

                Vector3 pos = transform.position;
                // A lower z than the logo's 20 keeps this backdrop drawn behind the logo.
                pos.z = 5;
                transform.position = pos;
            }
            
            GameObject m_OtherLogo = new GameObject("OtherLogo");
            if (m_OtherLogo)
            {
                m_OtherLogo.transform.position = new Vector3(0.5f, 0.5f, 20);

                // Zero scale makes the GUITexture's size come only from the pixelInset set below.
                m_OtherLogo.transform.localScale = new Vector3(0, 0, 1);

                GUITexture m_Logo = (GUITexture)m_OtherLogo.AddComponent("GUITexture");
                if (m_Logo)
                {
                    float sWidth = Screen.width / 480f;
                    float sHeight = Screen.height / 320f;
                    // Fits the 480x320 layout to the smaller screen ratio. On 960x480, sWidth is 2
                    // and sHeight is 1.5, so the logo is drawn at 1.5 times its size.
                    float scaleRate = sWidth <= sHeight ? sWidth : sHeight;
                    float mDeltaTime = 0.02f;
                    float logoShowTime = 0.5f;
                    float changeSpeed = 0.8f;

                    float cValue = 0;

                    //black background
                    m_Logo.color = Color.black;

                    m_Logo.texture = m_LogoMobileMarketTex;
                    // Negative half-size offsets center the logo on the viewport point (0.5, 0.5)
                    // set above.
                    m_Logo.pixelInset = new Rect(0 - m_LogoMobileMarketTex.width / 2f * scaleRate, 0 - m_LogoMobileMarketTex.height / 2f * scaleRate, (m_LogoMobileMarketTex.width) * scaleRate, (m_LogoMobileMarketTex.height) * scaleRate);

                    yield return new WaitForSeconds(logoShowTime);
                    // Each step adds 0.8 * 0.02 = 0.016, so about 32 steps of 0.02 s raise the
                    // tint of both logo and backdrop past 0.5.
                    while (cValue <= 0.5f)
                    {
                        cValue += changeSpeed * mDeltaTime;
                        m_Logo.color = new Color(cValue, cValue, cValue);
                        m_WhiteBackground.color = new Color(cValue, cValue, cValue);

                        yield return new WaitForSeconds(mDeltaTime);
                    }

                    yield return new WaitForSeconds(logoShowTime);
                    // Runs until the tint drops below zero, taking about as many steps down as the
                    // fade up took.
                    while (cValue >= 0)
                    {
                        cValue -= changeSpeed * mDeltaTime;
                        m_Logo.color = new Color(cValue, cValue, cValue);
                        m_WhiteBackground.color = new Color(cValue, cValue, cValue);

                        yield return new WaitForSeconds(mDeltaTime);
                    }

                    yield return new WaitForSeconds(logoShowTime);
                    Destroy(m_OtherLogo);
                    Destroy(m_WhiteBackground);
                }
            }
        }

        // Sent whether or not the logo was shown, so the camera is signalled even when
        // isReadyStart skips the logo.
        Camera.main.gameObject.SendMessage("_ReadyStart");
        Destroy(gameObject, 0.5f);
    }
}
