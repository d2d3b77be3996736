/*
 * Runs a two-step tutorial: punch, then jump. In tutorial mode Update watches the nearest wall.
 * When a matching wall comes within reach it freezes time and flags the step, and OnGUI draws the
 * tip boxes and arrow for it. _AttackWall resumes time and moves on when the matching key is used.
 * After the jump step the component destroys itself on the next Update.
 */
using UnityEngine;

public class _Tutorial : MonoBehaviour
{
    public enum TUTORIAL_TYPE
    {
        FIST = 0,
        LEGS,
        TYPE_MAX,
    }

    //教程图片
    Texture2D leftArrow;
    Texture2D rightArrow;

    //引导步骤 0:左拳引导； 1：左边脚引导
    public int tutorialStep = 0;
    /// <summary>
    /// One flag per TUTORIAL_TYPE. True means the prompt for that step has been shown and time
    /// frozen, not that the player has acted.
    /// </summary>
    public bool[] isStepFinished;
    public bool isTutorialFinished = false;

    _GUIManager guiManager;

    float scaleRate;

    // Use this for initialization
    public _Tutorial()
    {
        isStepFinished = new bool[(int)TUTORIAL_TYPE.TYPE_MAX];
        // Tip layouts are scaled from a 480-pixel-wide design.
        scaleRate = Screen.width / 480f;
    }

    public void Start()
    {
        leftArrow = (Texture2D)Resources.Load("arrow_left", typeof(Texture2D));
        rightArrow = (Texture2D)Resources.Load("arrow_right", typeof(Texture2D));

        GameObject guiObj = GameObject.Find("GUIManager");
        if (guiObj)
            guiManager = (_GUIManager)guiObj.GetComponent("_GUIManager");
    }

    // Update is called once per frame
    public void Update()
    {
        if (_GlobalData.gameMode != _GlobalData.GM_TUTORIAL)
            return;

        if (isTutorialFinished)
        {
            // Removes only this component, not its GameObject.
            Destroy(this);
            return;
        }

        //channel wall check
        if (_GlobalData.nearlyWall)
        {
            int wallType = _COMMON._GetWallType(_GlobalData.nearlyWall.tag);
            if (wallType > 0)
            {
                // Wall types 1 to 3 trigger the fist step and type 4 the legs step. Index wallType
                // - 1 picks the per-type distances.
                if (tutorialStep == (int)TUTORIAL_TYPE.FIST)
                {
                    // Fires once the wall's x, less the max attack distance and the area length,
                    // falls below -1. With x 5, distance 4 and area 2 the result is -1, so nothing
                    // happens yet. At x 4.9 it is -1.1 and the step starts.
                    if (!isStepFinished[(int)TUTORIAL_TYPE.FIST] && wallType < 4)
                        if (_GlobalData.nearlyWall.position.x - _GlobalData.ATTACK_DISTANCE_MAX[wallType - 1] - _GlobalData.ATTACK_AREA_LENGTH[wallType - 1] < -1)
                        {
                            //激活引导
                            Time.timeScale = 0;
                            // Setting the flag makes the check one-shot and switches on the
                            // matching prompt in OnGUI.
                            isStepFinished[(int)TUTORIAL_TYPE.FIST] = true;
                        }
                }
                else if (tutorialStep == (int)TUTORIAL_TYPE.LEGS)
                {
                    if (!isStepFinished[(int)TUTORIAL_TYPE.LEGS] && wallType == 4)
                        if (_GlobalData.nearlyWall.position.x - _GlobalData.ATTACK_DISTANCE_MAX[wallType - 1] - _GlobalData.ATTACK_AREA_LENGTH[wallType - 1] < -1)
                        {
                            //激活引导
                            Time.timeScale = 0;
                            isStepFinished[(int)TUTORIAL_TYPE.LEGS] = true;
                        }
                }
            }
        }
    }

    public void OnGUI()
    {
        // Prompts show only in GS_PLAY. OnGUI still runs at timeScale 0, so the frozen prompt
        // keeps being drawn.
        if (_GlobalData.gameState != _GlobalData.GS_PLAY)
            return;

        if (!guiManager)
            return;

        // All tip drawing is wrapped in guiManager's _Begin and _End, and _End receives the
        // current tooltip.
        guiManager._Begin();
        if (tutorialStep == (int)TUTORIAL_TYPE.FIST && isStepFinished[(int)TUTORIAL_TYPE.FIST])
        {
            //tip area 
            GUI.Box(new Rect(Screen.width / 2f - 120 * scaleRate
                , Screen.height - 80 * scaleRate
                , 150 * scaleRate
                , 55 * scaleRate), "tip area:\npress button to\nstart attack.");

            //tip about fist attack
            GUI.Box(new Rect(Screen.width - 160 * scaleRate
                , Screen.height - 155 * scaleRate
                , 150 * scaleRate
                , 40 * scaleRate), "PRESS\n [ attack ] button");

            GUI.Label(new Rect(Screen.width - 160 * scaleRate
                , Screen.height - 125 * scaleRate
                , 96 * scaleRate
                , 96 * scaleRate), rightArrow);
        }

        if (tutorialStep == (int)TUTORIAL_TYPE.LEGS && isStepFinished[(int)TUTORIAL_TYPE.LEGS])
        {
            //tip area 
            GUI.Box(new Rect(Screen.width / 2f - 60 * scaleRate
                , Screen.height - 70 * scaleRate
                , 150 * scaleRate
                , 55 * scaleRate), "tip area:\npress button to\nstart jump.");

            //tip about jump
            GUI.Box(new Rect(50 * scaleRate
                , Screen.height - 155 * scaleRate
                , 160 * scaleRate
                , 40 * scaleRate), "PRESS\n [ jump ] button");

            GUI.Label(new Rect(100 * scaleRate
                , Screen.height - 125 * scaleRate
                , 96 * scaleRate
                , 96 * scaleRate), leftArrow);
        }

        guiManager._End(GUI.tooltip);
    }

    public void _AttackWall(int attackType)
    {
        if (attackType == (int)_GlobalData.KEY_TYPE.KEY_FIST)
        {
            if (tutorialStep == (int)TUTORIAL_TYPE.FIST && isStepFinished[(int)TUTORIAL_TYPE.FIST])
            {
                // Only the key for the current, already prompted step resumes time. Other presses
                // leave the game frozen.
                Time.timeScale = 1;

                tutorialStep++;
            }
        }
        else if (attackType == (int)_GlobalData.KEY_TYPE.KEY_LEGS)
        {
            if (tutorialStep == (int)TUTORIAL_TYPE.LEGS && isStepFinished[(int)TUTORIAL_TYPE.LEGS])
            {
                Time.timeScale = 1;

                //教程结束
                isTutorialFinished = true;

                // Moves past the last step; the next Update then sees isTutorialFinished and
                // destroys this component.
                tutorialStep++;
            }
        }
    }
}
