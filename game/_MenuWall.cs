/*
 * Runs the 3D brick menu wall. A menuLevel counter (0 main page, 1 difficulty page, 2 options
 * page, 3 locked while a scene loads, 4 exploded) decides what each of the three buttons does.
 * Clicks are found by raycasting from the main camera and sent as _OnMouseDown to the brick that
 * was hit. The button handlers rotate the camera between pages, toggle and save the music and
 * sound switches, or set the game mode and difficulty before blowing the wall apart and loading
 * the "Loading" scene. OnGUI draws the reset, help and quit overlays according to the shared game
 * state.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class _MenuWall : MonoBehaviour
{
    public Material[] wallMaterials;
    public Texture2D helpButtonTexture;
    public AudioClip[] audioClips;
    
    private int menuLevel;
    private _GUIManager guiManager;
    private string[] musicOnOff;
    private string[] soundOnOff;
    /// <summary>
    /// The reset/back button: 100x67 design pixels in the bottom-left corner, in GUI coordinates
    /// measured from the top.
    /// </summary>
    private Rect resetRect;
    /// <summary>
    /// Set in Start to the smaller of width/480 and height/320, so layouts designed for 480x320
    /// keep their shape; for example, 1024x768 gives min(2.13, 2.4) = 2.13.
    /// </summary>
    private float scaleRate;
    
    public _MenuWall() {
    musicOnOff = new string[]{"music   [off]","music   [on]"};
    soundOnOff = new string[]{"sound  [off]", "sound  [on]"};
    scaleRate = 1.0f;
    }
    
    public virtual  void Start (){
        float sWidth =  Screen.width/480f;
        float sHeight = Screen.height/320f;
        scaleRate = sWidth <= sHeight ? sWidth : sHeight;
        resetRect = new Rect(0, Screen.height - 67*scaleRate, 100f*scaleRate, 67f*scaleRate);
        GameObject mainMenuManager = GameObject.Find("GUIManager");
        if(mainMenuManager)
            guiManager = (_GUIManager)mainMenuManager.GetComponent("_GUIManager");
    }

    public virtual  void _ReadyStart (){
        // Once the menu starts, the bricks fall under physics; children without a rigidbody are
        // left as they are until _Explosion.
        foreach(Transform childTransform in transform)
        {
            if(childTransform.rigidbody)
            {
                childTransform.rigidbody.isKinematic = false;
            }
        }
        Transform button = transform.Find("BrickButton_p1");
        if(button)
        {
            Vector3 position = button.position;
            position.y += 0.001f;
            button.position = position;
        }
        
        button = transform.Find("BrickButton_p2");
        if(button)
        {
            Vector3 position = button.position;
            position.y += 0.001f;
            button.position = position;
        }
        
        button = transform.Find("BrickButton_p4");
        if(button)
        {
            Vector3 position = button.position;
            position.y += 0.001f;
            button.position = position;
        }
        
        // Clip 0 plays at start, 1 is the toggle click, 2 is the explosion and 3 is the camera
        // rotation.
        _PlayAudio(0);
    }

    public virtual  void _SetMaterial (int materialIndex){
        // An index outside wallMaterials leaves the wall unchanged.
        if(materialIndex <wallMaterials.Length && materialIndex >= 0)
        {
            Color fgColor = Color.black;
            // The light green is used only for the child matched by name below, and background 0
            // darkens it; background 2 turns all other texts white.
            Color fgColor1 = new Color(0.7372549f,0.8862745f,0.7529412f);
            if(materialIndex == 0)
            {
                fgColor1 = new Color(0.03137255f,0.20392157f,0.050980393f);
            }
            else if(materialIndex == 2)
            {
                fgColor = Color.white;
            }
            
            foreach(Transform child in transform)
            {
                child.renderer.material = wallMaterials[materialIndex];
                if(child.gameObject.name!="")
                {
                    if(child.gameObject.name=="OpenFeint")
                    {
                        child.gameObject.SendMessage("_SetTextColor", fgColor1);
                    }
                    else
                    {
                        child.gameObject.SendMessage("_SetTextColor", fgColor);
                    }
                }
                
            }
        }
    }

    public virtual  void _PlayAudio (int audioIndex){
        // Silent when game sound is off or the index falls outside audioClips.
        if(_GlobalData.enableGameSound == 0) return;
        if(audioIndex>=0 && audioIndex<audioClips.Length)
        {
            audio.clip = audioClips[audioIndex];
            audio.Play();
        }
    }

    public virtual  void OnGUI (){
        // guiManager is looked up by name in Start; without it, or before _ReadyStart, nothing is
        // drawn.
        if(!guiManager || !_GlobalData.isReadyStart) return;
        // _Begin and _End bracket all drawing, and _End receives the tooltip set by the controls
        // drawn in between.
        guiManager._Begin();
        
        if(_GlobalData.gameState == _GlobalData.GS_MENU)
        {
            if(guiManager.Button(resetRect, "RESET"))
            {
                // Reloads scene 0; the static settings in _GlobalData, including isReadyStart,
                // survive the reload.
                Application.LoadLevel(0);
            }
            
            if(GUI.Button(new Rect(Screen.width-80f*scaleRate, 0,80f*scaleRate, 60f*scaleRate), "", GUI.skin.GetStyle("QuitButton")))
            {
                // On the next OnGUI pass the quit dialog is drawn instead, and Update stops
                // handling wall clicks.
                _GlobalData.gameState = _GlobalData.GS_ISQUIT;
            }
        }
        else if(_GlobalData.gameState == _GlobalData.GS_HELP)
        {
            if(helpButtonTexture)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), helpButtonTexture);
               
                if(guiManager.Button(resetRect, "BACK"))
                {
                    _GlobalData.gameState = _GlobalData.GS_MENU;

                }
            }
        }
        else if(_GlobalData.gameState == _GlobalData.GS_ISQUIT)
        {
            GUI.BeginGroup(new Rect(Screen.width/2f-150f*scaleRate, Screen.height/2f-50f*scaleRate, 300f*scaleRate, 130*scaleRate));
            GUI.Box(new Rect(0, 0, 300f*scaleRate, 130f*scaleRate), "");
            GUI.Label(new Rect(100f*scaleRate, 10f*scaleRate, 100f*scaleRate, 50f*scaleRate), "Quit the game?", GUI.skin.GetStyle("QuitLabel"));

            if(GUI.Button(new Rect(30f*scaleRate, 40f*scaleRate, 100f*scaleRate, 80f*scaleRate), "YES"))
            {
                Application.Quit();
            }
            if(GUI.Button(new Rect(170f*scaleRate, 40f*scaleRate, 100f*scaleRate, 80f*scaleRate), "NO"))
            {
                _GlobalData.gameState = _GlobalData.GS_MENU;
            }
            
            GUI.EndGroup();
        }
        
        guiManager._End(GUI.tooltip);
    }

    public virtual  void Update (){
        // Clicks are handled only in GS_MENU, so the wall ignores input in the help, quit and
        // loading states.
        if(!_GlobalData.isReadyStart || _GlobalData.gameState != _GlobalData.GS_MENU) return;
        if(Input.GetButtonDown("Fire1"))//button clicked
        {
            //not touch reset button
            if(!new Rect(0, 0, resetRect.width, resetRect.height).Contains(Input.mousePosition))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if(Physics.Raycast(ray, out hit) && hit.collider)
                    hit.transform.gameObject.SendMessage("_OnMouseDown", menuLevel == 0);
            }
        }
    }

    public virtual  void _MButton1 (){
        // Level 0 starts the tutorial, level 1 starts an easy challenge and level 2 toggles music;
        // levels 3 and 4 do nothing, so a second click while loading is ignored.
        if(menuLevel==0)//first level
        {
            // Locking before the coroutine starts lets _Explosion, which acts only at level 3, run
            // exactly once.
            menuLevel = 3;//lock
            StartCoroutine(_LoadScene("MButton1", _GlobalData.GM_TUTORIAL));
        }
        else if(menuLevel==1)//second level
        {
            _GlobalData.currentDifficultLevel = 0;
            menuLevel = 3;
            StartCoroutine(_LoadScene("MButton1", _GlobalData.GM_CHALLENGE));
        }
        else if(menuLevel==2)//third level
        {
            _PlayAudio(1);
            // Toggles 0 and 1; the value also indexes musicOnOff, where 1 is "on".
            _GlobalData.enableBackgroundMusic = (_GlobalData.enableBackgroundMusic+1)%2;
            PlayerPrefs.SetInt("enableBackgroundMusic", _GlobalData.enableBackgroundMusic);
            Camera.main.gameObject.SendMessage("_AudioControl", _GlobalData.enableBackgroundMusic);
            _SetButtonText("MButton1/BackText", musicOnOff[_GlobalData.enableBackgroundMusic]);
        }
    }

    public virtual IEnumerator _LoadScene (System.String btnName, int gameMode){
        // Leaving GS_MENU here stops further clicks and menu overlays during the 1.5 seconds
        // before the "Loading" scene.
        _GlobalData.gameMode = gameMode;
        _GlobalData.gameState = _GlobalData.GS_READY;
        _Explosion(btnName);
        
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("Loading");
    }

    public virtual  void _MButton2 (){
        // Level 0 opens the difficulty page, level 1 starts a normal challenge and level 2 toggles
        // game sound.
        if(menuLevel==0)//first level
        {
            menuLevel = 1;
            _RotateMenuWall(true);
        }
        else if(menuLevel==1)//second level
        {
            _GlobalData.currentDifficultLevel = 1;
            menuLevel = 3;
            StartCoroutine(_LoadScene("MButton2", _GlobalData.GM_CHALLENGE));
        }
        else if(menuLevel==2)//third level
        {
            _PlayAudio(1);
            // The new value is saved for the main menu's Start to restore, and it also indexes
            // soundOnOff, where 0 is "off" and 1 is "on".
            _GlobalData.enableGameSound = (_GlobalData.enableGameSound+1)%2;
            PlayerPrefs.SetInt("enableGameSound", _GlobalData.enableGameSound);
            _SetButtonText("MButton2/BackText", soundOnOff[_GlobalData.enableGameSound]);
        }
    }

    public virtual  void _MButton3 (){
        // Level 0 opens the options page; from either sub-page the button returns to level 0 with
        // the reverse rotation.
        if(menuLevel==0)//first level
        {
            menuLevel = 2;
            _RotateMenuWall(true);
        }
        else if(menuLevel==1 || menuLevel==2)
        {
            menuLevel = 0;
            _RotateMenuWall(false);
        }
    }

    public virtual  void _RotateMenuWall (bool isFront){
        if(Camera.main.animation)
        {
            _PlayAudio(3);
            var strAnimation = "CameraRotate";
            
            var screenRatio = (float)Screen.width/Screen.height;
            // The same 4:3 test as the main menu's Start picks the clip made for that camera
            // position.
            if( screenRatio > 1.3f && screenRatio < 1.4f)//4:3
            {
                strAnimation = "CameraRotate43";
            }
            
            if(isFront) //anim front
            {
                Camera.main.animation[strAnimation].speed = 1;
                Camera.main.animation[strAnimation].time = 0;
                Camera.main.animation.Play(strAnimation);
            }
            else //rever
            {
                // Backward playback starts from the clip's end, so the camera retraces its path to
                // the front.
                Camera.main.animation[strAnimation].speed = -1;
                Camera.main.animation[strAnimation].time = Camera.main.animation[strAnimation].length;
                Camera.main.animation.Play(strAnimation);
            }
        }
    }

    public virtual  void _RotateEvent (int step){
        // Steps arrive through the main menu's _RotateEvent after the button has already changed
        // menuLevel. Step 1 fills the front texts only when returning to level 0, and step 2 fills
        // the back with the new page's labels.
        if(step==1)
        {
            if(menuLevel==0)
            {
                _SetButtonText("MButton1/Text", "TUTORIAL");
                _SetButtonText("MButton2/Text", "PLAY");
                _SetButtonText("MButton3/Text", "OPTIONS");
                _SetButtonText("OpenFeint/Text", "openfeint");
            }
            else
            {
                _SetButtonText("MButton1/Text", "");
                _SetButtonText("MButton2/Text", "");
                _SetButtonText("MButton3/Text", "");
                _SetButtonText("OpenFeint/Text", "");
            }
        }
        else if(step==2)
        {
            if(menuLevel==0)
            {
                _SetButtonText("MButton1/BackText", "");
                _SetButtonText("MButton2/BackText", "");
                _SetButtonText("MButton3/BackText", "");
            }
            else if(menuLevel==1)
            {
                _SetButtonText("MButton1/BackText", "    EASY");
                _SetButtonText("MButton2/BackText", "  NORMAL");
                _SetButtonText("MButton3/BackText", "MENU");
                
            }
            else if(menuLevel==2)
            {
                _SetButtonText("MButton1/BackText", musicOnOff[_GlobalData.enableBackgroundMusic]);
                _SetButtonText("MButton2/BackText", soundOnOff[_GlobalData.enableGameSound]);
                _SetButtonText("MButton3/BackText", "MENU");
            }
        }
    }

    public virtual  void _SetButtonText (System.String btnName, System.String textContent){
        Transform boardTransform = transform.Find(btnName);
        if(boardTransform)
        {
            var textMesh = (TextMesh)boardTransform.GetComponent("TextMesh");
            if(textMesh)
            {
                textMesh.text = textContent;
                // Empty text hides the board object, so unused labels are not drawn.
                boardTransform.gameObject.active =  textContent!="";
            }
                
        }
        
    }

    public virtual  void _Explosion (System.String btnName){
        // Acts only in locked state 3 and then moves to 4, so the wall explodes once per load.
        if(menuLevel == 3)
        {
            menuLevel = 4;//change from 3 to 4
            _PlayAudio(2);//audio
            float radius = 5.0f;
            
            float power = 100.0f; 
            // The explosion centre stays at the world origin when the named button is missing.
            Vector3 explodePoint = Vector3.zero;     
            var button = transform.Find(btnName);
            if(button)
            {
                explodePoint = button.position;
                if(_GlobalData.gameMode == _GlobalData.GM_TUTORIAL) explodePoint.z = explodePoint.z + 0.088f;
                else explodePoint.z = explodePoint.z - 0.088f;
            }
            
            foreach(Transform childTransform in transform)
            {
                if(!childTransform.rigidbody)
                {
                    // Children without a rigidbody get one first, so every brick is pushed by the
                    // force of 100 within radius 5.
                    childTransform.gameObject.AddComponent("Rigidbody");
                }  
                childTransform.rigidbody.AddExplosionForce(power, explodePoint, radius); 
            }
        }
    }
}
