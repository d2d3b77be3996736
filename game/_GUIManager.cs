using UnityEngine;

/// <summary>
/// Holds the game's GUI skin: _Begin puts it in force, _End puts the previous one back.
/// </summary>
public class _GUIManager : MonoBehaviour
{
    public GUISkin skin;

    GUISkin lastSkin;

    public void _Begin()
    {
        lastSkin = GUI.skin;
        GUI.skin = skin;
    }

    public void _End(string tooltip)
    {
        GUI.skin = lastSkin;
        if (!string.IsNullOrEmpty(tooltip))
            GUI.Label(new Rect(Event.current.mousePosition.x, Event.current.mousePosition.y, 200, 40), tooltip);
    }

    public bool Button(Rect rect, string text)
    {
        return GUI.Button(rect, text);
    }
}
