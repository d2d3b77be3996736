/*
 * Shows a texture on this object's GUITexture as a short pop-up, then removes it. _PlayTexture
 * swaps in the texture and sets the inset size to zero with full alpha. It then grows the inset
 * toward the texture's size scaled to screen width in 0.02-second steps, holds for waitTime, fades
 * alpha to zero and destroys the game object. _SetPixelPos moves the inset without changing its
 * size.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class _UIFaceTexture : MonoBehaviour {

    /// <summary>
    /// pixelInset is a struct property, so each coordinate is changed on a copy and written back,
    /// leaving width and height as they were.
    /// </summary>
    public virtual void _SetPixelPos ( Vector2  pos  )  {
        if ( guiTexture )
        {
            Rect inset=guiTexture.pixelInset;
            inset.x=pos.x;
            guiTexture.pixelInset=inset;
            inset=guiTexture.pixelInset;
            inset.y=pos.y;
            guiTexture.pixelInset=inset;
        }
    }

    public virtual IEnumerator _PlayTexture ( Texture2D  newTexture , float  mvSpeed , float  waitTime  )  {
        if ( guiTexture )
        {
            guiTexture.texture=newTexture;
            Rect inset=guiTexture.pixelInset;
            inset.width=0;
            guiTexture.pixelInset=inset;
            inset=guiTexture.pixelInset;
            inset.height=0;
            guiTexture.pixelInset=inset;
            Color col=guiTexture.color;
            col.a=1f;
            guiTexture.color=col;
            // Sizes are relative to a 480-pixel-wide screen; at 960 pixels scaleRate is 2, so both
            // the growth speed and the target size double.
            float scaleRate=Screen.width/480f;
            mvSpeed*=scaleRate;
            if ( guiTexture.texture )
            {
                float texWidth=guiTexture.texture.width*scaleRate;
                float texHeight=guiTexture.texture.height*scaleRate;
                float deltaValue=0.02f;
                // Height grows in proportion to the texture's aspect ratio so both sides finish
                // together; a 200x100 texture with scaled mvSpeed 100 gives heightValue 50.
                float heightValue=mvSpeed*guiTexture.texture.height/guiTexture.texture.width;
                // Only width ends the loop; height stops once it reaches texHeight, and either may
                // overshoot by one step.
                while ( guiTexture.pixelInset.width<texWidth )
                {
                    Rect grow=guiTexture.pixelInset;
                    grow.width=guiTexture.pixelInset.width+mvSpeed*deltaValue;
                    guiTexture.pixelInset=grow;
                    if ( guiTexture.pixelInset.height<texHeight )
                    {
                        grow=guiTexture.pixelInset;
                        grow.height=guiTexture.pixelInset.height+heightValue*deltaValue;
                        guiTexture.pixelInset=grow;
                    }
                    yield return new WaitForSeconds(deltaValue);
                }
                yield return new WaitForSeconds(waitTime);
                // Alpha drops 0.04 per 0.02-second step, so a fade from 1 takes about 25 steps,
                // roughly half a second.
                while ( guiTexture.color.a>0 )
                {
                    Color fade=guiTexture.color;
                    fade.a=guiTexture.color.a-2f*deltaValue;
                    guiTexture.color=fade;
                    yield return new WaitForSeconds(deltaValue);
                }
                // The object is destroyed only when a texture was set; otherwise the coroutine
                // ends and leaves it in place.
                UnityEngine.Object.Destroy(gameObject);
            }
        }
     yield break;
    }

    public virtual void Main (){}
}
