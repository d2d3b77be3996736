/*
 * Scrolls an object toward negative x at the shared moveSpeed each frame and destroys it once it
 * comes within 1 unit of target. An optional lastObject keeps it butted against that object, so
 * chained pieces stay without gaps. GS_STOP freezes all movement.
 */
using UnityEngine;

[System.Serializable]
public class _MoveObject : MonoBehaviour
{
    public Transform target;
    public Transform lastObject;
    
    private float minDistanceWithLast;
    
    
    public virtual  void Start (){
        if(lastObject)
        {
            BoxCollider boxCollider = (BoxCollider)lastObject.GetComponent("BoxCollider");
            if(boxCollider)
                minDistanceWithLast = boxCollider.size.x * lastObject.localScale.x;
        }
    }

    public virtual  void Update (){
        if(_GlobalData.gameState == _GlobalData.GS_STOP) return;
        if(target)
        {
            float distanceX;
            if(transform.position.x - target.position.x < 1)
            {
                Destroy(gameObject);
                return;
            } 
            
            var newPosX = transform.position.x - _GlobalData.moveSpeed * Time.deltaTime;
            var position = transform.position;
            position.x = newPosX;
            transform.position = position;
            
            if(lastObject)
            {
                // After its own move, a drift above 0.01 snaps it to lastObject.x plus the gap.
                // With lastObject at 10 and a gap of 3, it sits at 13 whatever order the two
                // objects update in.
                distanceX = Mathf.Abs(transform.position.x - lastObject.position.x - minDistanceWithLast);
                
                //If horizontal distance > 1cm(0.01m) then reset this object's position
                if(distanceX > 0.01f) 
                {
                    var recoverPosition = lastObject.position.x + minDistanceWithLast;
                    position = transform.position;
                    position.x = recoverPosition;
                    transform.position = position;
                }
            }
            
        }
    }

    public virtual void Main() {}
}
