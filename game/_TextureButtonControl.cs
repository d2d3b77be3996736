/*
 * Draws an image button from two textures inside OnGUI and reports each press once.
 */
using UnityEngine;

public class _TextureButtonControl : MonoBehaviour
{
    public Texture2D m_BtnTexClicked;
    public Texture2D m_BtnTexNormal;

    private bool m_bIsClicked = false;

    public bool _TextureButton(Rect rectTexture)
    {
        // True only on the mouse-down event inside the rect, and nothing is drawn that event.
        // Further presses are ignored until a MouseUp anywhere clears the latch; meanwhile the
        // clicked texture shows.
        if ((Event.current.type == EventType.MouseDown) && (!m_bIsClicked) && (rectTexture.Contains(Event.current.mousePosition)))
        {
            m_bIsClicked = true;
            return true;
        }
        else
        {
            if ((Event.current.type == EventType.MouseUp) && (m_bIsClicked))
            {
                m_bIsClicked = false;
            }
            if (m_bIsClicked)
                GUI.DrawTexture(rectTexture, m_BtnTexClicked);
            else
                GUI.DrawTexture(rectTexture, m_BtnTexNormal);
        }

        return false;
    }
}
