using UnityEngine;
using System.Collections;

/// <summary>
/// Click-effect prefab's script; its coroutine comes from the base class, since C# lets no class
/// hold a member of its own name.
/// </summary>
public class _ClickEffect : _ClickEffectBase
{
}

public class _ClickEffectBase : MonoBehaviour
{
    /// <summary>
    /// Shows the GUITexture centred on the tap's screen point, lets it grow and fade, then removes
    /// the object.
    /// </summary>
    public IEnumerator _ClickEffect(Vector2 pos)
    {
        if (guiTexture)
        {
            for (float size = 16; guiTexture.color.a > 0; size += 8)
            {
                guiTexture.pixelInset = new Rect(pos.x - size / 2, pos.y - size / 2, size, size);
                Color fade = guiTexture.color;
                fade.a -= 0.1f;
                guiTexture.color = fade;
                yield return new WaitForSeconds(0.03f);
            }
        }
        Destroy(gameObject);
    }
}
