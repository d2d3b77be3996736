/*
 * Times a power-up effect. Start hides the object, and on the first Update after something
 * activates it the countdown restarts, showing the seconds left with two decimals and shrinking a
 * progress bar. When destroyTime has passed, it clears both displays, turns playerInvincible off
 * and deactivates itself, ready for the next activation.
 */
using UnityEngine;

[System.Serializable]
public class _ParticleSys : MonoBehaviour
{
    public float destroyTime;
    public GameObject uiEffectTime; 
    public GameObject uiTimeProgress;
    
    private int uiTimeProgressDelta;
    private float leftTime;
    private float beginTime;
    private bool isOpening;
    
    
    public _ParticleSys() {
    destroyTime = 5.0f;
    }

    public virtual  void Start (){
        if(uiEffectTime)
            uiEffectTime.guiText.material.color = Color.magenta;
        gameObject.active = false;
    }

    public virtual  void _Init (){
        if(uiTimeProgress)
        {
            var initInset = uiTimeProgress.guiTexture.pixelInset;
            initInset.width = 80;
            initInset.height = 20;
            uiTimeProgress.guiTexture.pixelInset = initInset;
            // The rate is truncated to whole pixels per second: 80 over 5 seconds gives 16, but 80
            // over 3 seconds gives 26, which leaves about 2 px when time runs out; the timeout
            // branch then clears the bar.
            uiTimeProgressDelta = (int)(uiTimeProgress.guiTexture.pixelInset.width / destroyTime);
        }
        
        beginTime = Time.time;
        leftTime = destroyTime;
    }

    public virtual  void Update (){
        if(!isOpening)
        {
            isOpening = true;
            _Init();
        }
        if(isOpening)
        {
            if(leftTime<0)
            {
                if(uiEffectTime)
                    uiEffectTime.guiText.text = "";
                if(uiTimeProgress)
                {
                    var clearedInset = uiTimeProgress.guiTexture.pixelInset;
                    clearedInset.width = 0;
                    clearedInset.height = 0;
                    uiTimeProgress.guiTexture.pixelInset = clearedInset;
                }
                _GlobalData.playerInvincible = false;
                gameObject.active = false;
                // Clearing the flag makes the next activation call _Init again.
                isOpening = false;
            }
            else
            {
                if(uiEffectTime)
                    uiEffectTime.guiText.text = leftTime.ToString("f2");
                
                if(uiTimeProgress)
                {
                    if(uiTimeProgress.guiTexture.pixelInset.width >0)
                    {
                        var pixelInset = uiTimeProgress.guiTexture.pixelInset;
                        pixelInset.width -= uiTimeProgressDelta*Time.deltaTime;
                        uiTimeProgress.guiTexture.pixelInset = pixelInset;
                    }
                }
  
                // Computed from Time.time rather than summed frame by frame, so the count does not
                // drift; it becomes negative on the first frame after the time is up.
                leftTime = destroyTime - (Time.time - beginTime);
            }
        }
    }

    public virtual void Main() {}
}
