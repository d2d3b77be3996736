/*
 * Drives one wall obstacle that slides toward negative x while the game is in the play or teleport
 * state. Start reads the wall type from the tag and finds the target and player objects. Start can
 * also turn on a hint plane and a LineRenderer, and Update then uses these to outline the attack
 * zone each frame. While it moves, the wall calls the player's collision handler once it passes
 * its type's collide distance unbroken. It also keeps _GlobalData.nearlyWall on the nearest wall
 * ahead of the origin, and destroys itself within one unit of the target. _Broken runs the break
 * effects once, and _SetMaterial reskins the wall and its debris.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class _Wall : MonoBehaviour {

    public Transform debris;

    public Transform dustPrefab;

    public bool isBroken=false;

    private GameObject destroyTarget;

    /// <summary>
    /// Used as wallType-1 to index the per-type arrays in _GlobalData, so it must be at least 1.
    /// </summary>
    private int wallType;

    private LineRenderer lineRenderer;

    /// <summary>
    /// Counts up to just over 1 second and then resets; the first half of each cycle draws the
    /// smaller, pulsed outline.
    /// </summary>
    private float hintAttackLineTime=0f;

    private _Avatar playerScript;

    private Transform childHintPlane;

    public Material lineRenderMaterial;

    public virtual void Start (){
        wallType=_COMMON._GetWallType(gameObject.tag);
        destroyTarget=GameObject.FindWithTag("bebrokenTarget");
        GameObject player=GameObject.FindWithTag("Player");
        if ( player )
        {
            playerScript=(_Avatar)player.GetComponent("_Avatar");
        }
        childHintPlane=transform.Find("plane");
        if ( childHintPlane!=null )
        {
            // The hint shows in the tutorial, at the lowest difficulty, or while HintLineTimes is
            // positive; each wall that shows it uses up one count when the count is above zero.
            if ( _GlobalData.gameMode==_GlobalData.GM_TUTORIAL||_GlobalData.currentDifficultLevel==0||_GlobalData.HintLineTimes>0 )
            {
                if ( _GlobalData.HintLineTimes>0 )
                {
                    _GlobalData.HintLineTimes-=1;
                }
                childHintPlane.gameObject.active=true;
                // The LineRenderer is added only here, so Update draws the outline only on walls
                // whose hint is shown.
                lineRenderer=(LineRenderer)gameObject.AddComponent("LineRenderer");
                lineRenderer.material=lineRenderMaterial;
            }
            else
            {
                 childHintPlane.gameObject.active=false;
            }
        }
    }

    public virtual void _SetMaterial ( Material  mat , Transform  dust  )  {
        // Only the first child tagged "bebroken" is reskinned, and only its direct children.
        foreach ( Transform  part in transform )
        {
            if ( part.gameObject.tag=="bebroken" )
            {
                foreach ( Transform  seg in part )
                {
                    seg.renderer.material=mat;
                }
                break;
            }
        }
        if ( debris !=null )
        {
            debris.renderer.material=mat;
        }
        // The dust prefab is replaced even when dust is null, which turns off dust in _Broken.
        dustPrefab=dust;
    }

    public virtual void Update (){
        if ( childHintPlane && childHintPlane.gameObject.active )
        {
            float range=_GlobalData.ATTACK_AREA_LENGTH[wallType-1];
            // The zone lengthens by 0.15 for each unit of speed above the default; a speed 2 above
            // the default adds 0.3.
            range+=(_GlobalData.moveSpeed-_GlobalData.DEFAULT_SPEED)*0.15f;
            // With MIN below MAX, nearEdge is the near edge and farEdge the far edge of the attack
            // zone, along x.
            float nearEdge=transform.position.x-_GlobalData.ATTACK_DISTANCE_MIN[wallType-1]-range;
            float farEdge=transform.position.x-_GlobalData.ATTACK_DISTANCE_MAX[wallType-1]-range;
            if ( lineRenderer!=null )
            {
                float yedge=0.1f;
                float zStart=-1.8f;
                float zEnd=-11.5f;
                // These moves shrink the x span when nearEdge is the larger value. The first
                // half-second adds 0.3 more per edge and narrows z from -1.8..-11.5 to -2.5..-11,
                // which gives the pulse.
                nearEdge-=0.5f;
                farEdge+=0.5f;
                if ( hintAttackLineTime<0.5f )
                {
                    nearEdge-=0.3f;
                    farEdge+=0.3f;
                    zStart=-2.5f;
                    zEnd=-11f;
                }
                else if ( hintAttackLineTime>1f )
                {
                    hintAttackLineTime=0;
                }
                hintAttackLineTime+=Time.deltaTime;
                // Five points trace the rectangle, and the fifth repeats the first to close it.
                lineRenderer.SetPosition(0,new Vector3(nearEdge,yedge,zEnd));
                lineRenderer.SetPosition(1,new Vector3(nearEdge,yedge,zStart));
                lineRenderer.SetPosition(2,new Vector3(farEdge,yedge,zStart));
                lineRenderer.SetPosition(3,new Vector3(farEdge,yedge,zEnd));
                lineRenderer.SetPosition(4,new Vector3(nearEdge,yedge,zEnd));
            }
            // The plane is centred between the edges as adjusted above, and its texture scrolls at
            // a rate tied to moveSpeed.
            float xpos=(nearEdge+farEdge)/2f;
            Vector3 planePosition=childHintPlane.position;
            planePosition.x=xpos;
            childHintPlane.position=planePosition;
            childHintPlane.gameObject.renderer.material.mainTextureOffset=new Vector2(Time.time*_GlobalData.moveSpeed/16f,0);
        }
        if ( (_GlobalData.gameState==_GlobalData.GS_PLAY||_GlobalData.gameState==_GlobalData.GS_TELEPORT ) && destroyTarget !=null )
        {
            // This also holds once the wall has passed the target, so a wall never survives beyond
            // it.
            if ( transform.position.x-destroyTarget.transform.position.x<1f )
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            else
            {
                Vector3 position=transform.position;
                position.x-=_GlobalData.moveSpeed*Time.deltaTime;
                transform.position=position;
                if ( _GlobalData.gameState==_GlobalData.GS_PLAY )
                {
                    // Fires every frame while the wall is unbroken past the distance; _Broken
                    // setting isBroken is what stops the calls.
                    if (transform.position.x<_GlobalData.COLLIDE_DISTANCE[wallType-1]&&!isBroken&&playerScript !=null )
                    {
                        playerScript._CollideWithWall(gameObject,wallType);
                    }
                }
                // Walls with x at or below 0 never compete, and a nearer wall (smaller x) takes
                // over. A recorded wall that has moved below 0 is cleared so the next positive
                // wall claims the slot.
                if ( transform.position.x>0 )
                {
                    if ( _GlobalData.nearlyWall !=null )
                    {
                        if ( _GlobalData.nearlyWall !=transform )
                        {
                            if ( _GlobalData.nearlyWall.position.x>transform.position.x )
                            {
                                _GlobalData.nearlyWall=transform;
                            }
                            if ( _GlobalData.nearlyWall.position.x<0 )
                            {
                                _GlobalData.nearlyWall=null;
                            }
                        }
                    }
                    else
                    {
                         _GlobalData.nearlyWall=transform;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The guard makes repeat calls do nothing, and jump attacks only mark the wall broken with no
    /// effects.
    /// </summary>
    public virtual void _Broken ( int attackType  )  {
        if ( isBroken )
        {
            return;
        }
        isBroken=true;
        if ( attackType==_GlobalData.ATK_JUMP )
        {
            return;
        }
        Vector3 hitPos=transform.position;
        // Dust and debris appear 2 units above the wall's origin, using the wall's rotation.
        hitPos.y+=2f;
        if ( dustPrefab !=null )
        {
            GameObject.Instantiate(dustPrefab,hitPos,transform.rotation);
        }
        if ( debris !=null )
        {
            GameObject.Instantiate(debris,hitPos,transform.rotation);
        }
        if ( destroyTarget !=null )
        {
            _BrickWallTarget breakScript=(_BrickWallTarget)destroyTarget.GetComponent("_BrickWallTarget");
            if ( breakScript !=null ) breakScript._PlaySound(wallType);
        }
        // Invincible attacks break walls without shaking the camera.
        if ( attackType!=_GlobalData.ATK_INVINCIBLE&&Camera.main !=null )
        {
            Camera.main.gameObject.SendMessage("_ShakeCamera");
        }
        foreach ( Transform  part in transform )
        {
            if ( part.gameObject.tag=="bebroken" )
            {
                part.gameObject.GetComponent<Animation>().Play();
                break;
            }
        }
    }

    public virtual void Main (){}
}
