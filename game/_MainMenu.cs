/*
 * Drives the main menu camera. It keeps background music muted until _ReadyStart is called,
 * restores the music and sound switches saved in PlayerPrefs, and fits the camera distance to the
 * screen shape. It also picks a random background and passes the same index to the menu wall
 * through _SetMaterial. Rotation steps and music toggles reach it by message, and rotation steps
 * are forwarded on to WallMenu.
 */
using UnityEngine;

[System.Serializable]
public class _MainMenu : MonoBehaviour
{
    public GameObject WallMenu;
    public Material[] backgroundMat;
    public GameObject versionText;
    public GameObject copyrightText;
    
    int temp = 1;
    
    
    
    public virtual  void Awake (){
        // isReadyStart is static, so after the menu scene reloads the music is not muted again.
        if(!_GlobalData.isReadyStart)
            audio.volume = 0;
    }

    public virtual  void Start (){
        camera.backgroundColor = Color.black;

        //enable background music
        if(PlayerPrefs.HasKey("enableBackgroundMusic"))
            _GlobalData.enableBackgroundMusic = PlayerPrefs.GetInt("enableBackgroundMusic", _GlobalData.enableBackgroundMusic);
            
        //enable game sound
        if(PlayerPrefs.HasKey("enableGameSound"))
            _GlobalData.enableGameSound = PlayerPrefs.GetInt("enableGameSound", _GlobalData.enableGameSound);

        float ratioValue = -1.0f;
        float posY = -0.28f;
        float cameraZ = -1.36f;
        float screenRatio = (float)Screen.width/Screen.height;
        // A 4:3 screen such as 1024x768 gives about 1.33, which moves the camera back from z =
        // -1.36 to -1.52.
        if( screenRatio > 1.3f && screenRatio < 1.4f)//4:3
        {
            ratioValue = -0.47f;
            posY = 0.03f;
            cameraZ = -1.52f;
        }

        Vector3 curPos = transform.position;
        curPos.z = cameraZ;
        transform.position = curPos;
        
        _SetBackgroundMaterial();
    }

    public virtual  void _ReadyStart (){
        audio.volume = 1;
        _AudioControl(_GlobalData.enableBackgroundMusic);
        _GlobalData.isReadyStart = true;
        WallMenu.SendMessage("_ReadyStart");
    }

    public virtual  void _SetBackgroundMaterial (){
        int materialIndex;
        Transform bgTransform;
        
        if(backgroundMat.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index always fits
            // backgroundMat; the wall gets the same index so its materials match.
            materialIndex = Random.Range(0, backgroundMat.Length);
            bgTransform = transform.Find("background");
            if(bgTransform)
                bgTransform.renderer.material = backgroundMat[materialIndex];
            if(WallMenu && WallMenu.active)
                WallMenu.SendMessage("_SetMaterial", materialIndex);
                
            if(materialIndex == 0 || materialIndex == 1)
            {
                if(versionText)
                    versionText.renderer.material.color = Color.black;
                
                if(copyrightText)
                    copyrightText.renderer.material.color = Color.black;
            }
        }
    }

    public virtual  void _RotateEvent (int step){
        // Steps 0 and 3 flip the fist effect between shown and hidden; every step, including
        // these, is forwarded to the wall.
        if(step == 0 || step == 3)
        {
            var fist = transform.Find("PS_Fist");
            if(fist)
                fist.renderer.enabled = !fist.renderer.enabled;
        }
        
        if(WallMenu)
            WallMenu.SendMessage("_RotateEvent", step);
    }

    public virtual  void OnApplicationPause (bool bPause){
        // Music is resumed after a pause only when it is enabled, so unpausing never starts music
        // the player turned off.
        if(_GlobalData.enableBackgroundMusic!=0 && audio)
        {
            if(bPause)
            {
                audio.Pause();
            }
            else
            {
                audio.Play();
            }
        }
    }

    public virtual  void _AudioControl (int enableAudio){
        if(audio)
        {
            // Any nonzero value plays and zero stops; the wall sends this through Camera.main
            // right after toggling the music switch.
            if(enableAudio!=0)
                audio.Play();
            else
                audio.Stop();
        }
    }

    public virtual void Main() {}
}
