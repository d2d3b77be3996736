/*
 * Tints text with textColor, using the TextMesh renderer's material when one exists and the
 * GUIText otherwise; _TextEnd blanks the TextMesh text.
 */
using UnityEngine;

public class _TextMoveEffect : MonoBehaviour
{
    public Color textColor;
    TextMesh textMesh;

    public void Start()
    {
        textMesh = (TextMesh)GetComponent(typeof(TextMesh));
        if (textMesh)
            renderer.material.color = textColor;
        else if (guiText)
            guiText.material.color = textColor;
    }

    public void _TextBegin()
    {

    }

    public void _TextEnd()
    {
        if (textMesh)
            textMesh.text = string.Empty;
    }
}
