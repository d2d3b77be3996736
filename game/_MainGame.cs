/*
 * Runs a round of the game level from the camera, with all progress carried by the static
 * _GlobalData.gameState. Start enters GS_PLAY, sizes the controls to the screen width and starts
 * the first background clip. While the state is GS_PLAY, OnGUI draws the attack and jump buttons
 * and passes presses to the player's _Avatar. When the state becomes GS_GAMEEND, Update moves it
 * to GS_STOP and shows the _BrickScore panel with the total score. In GS_STOP, while that panel's
 * isShowMoreInfo is set, OnGUI shows the score breakdown and a BACK button that hands control back
 * to the panel.
 */
using UnityEngine;

/// <summary>
/// Game level camera script: starts the round, draws the attack and jump buttons, plays hints and
/// background music, and turns the round's end into the score panel.
/// </summary>
public class _MainGame : MonoBehaviour
{
    public _Avatar player;
    public GameObject brickScore;
    public _TextureButtonControl attackButton;
    public _TextureButtonControl jumpButton;
    public Texture2D[] hintTextures;
    public GameObject uiFaceTexturePrefab;
    public AudioClip[] backgroundAudios;

    float scaleRate = 1.0f;
    _BrickScore scorePanel;

    public void Start()
    {
        _GlobalData.gameState = _GlobalData.GS_PLAY;
        // Button sizes and offsets are written for a 480-pixel-wide screen and multiplied by this;
        // at 960x640 it is 2, so the attack button becomes a 200-pixel square with its corner at
        // (740, 420) from the top left.
        scaleRate = Screen.width / 480f;
        scorePanel = (_BrickScore)brickScore.GetComponent("_BrickScore");
        _PlayBackgroundAudio(0);
    }

    public void Update()
    {
        if (_GlobalData.gameState == _GlobalData.GS_GAMEEND)
        {
            // Moving to GS_STOP first makes this block run once; otherwise the panel would be
            // reactivated and sent the score on every frame.
            _GlobalData.gameState = _GlobalData.GS_STOP;
            brickScore.SetActiveRecursively(true);
            scorePanel._GameScore(player.gameScore.totalScore);
        }
    }

    public void OnGUI()
    {
        if (_GlobalData.gameState == _GlobalData.GS_PLAY)
        {
            // attack at the bottom right, jump at the bottom left
            if (attackButton._TextureButton(new Rect(Screen.width - 110 * scaleRate, Screen.height - 110 * scaleRate, 100 * scaleRate, 100 * scaleRate)))
                player._AttackWall();
            if (jumpButton._TextureButton(new Rect(10 * scaleRate, Screen.height - 110 * scaleRate, 100 * scaleRate, 100 * scaleRate)))
                player._Jump();
        }
        else if (_GlobalData.gameState == _GlobalData.GS_STOP && scorePanel.isShowMoreInfo)
        {
            _Score score = player.gameScore;
            GUI.Box(new Rect(Screen.width / 2f - 150 * scaleRate, 20 * scaleRate, 300 * scaleRate, 200 * scaleRate),
                "walls broken: " + score.brokenwall[0] + " / " + score.brokenwall[1] + " / " + score.brokenwall[2] + " / " + score.brokenwall[3]
                + "\ncombo times: " + score.comboTimes + "\nbest combo: " + score.maxComoCount
                + "\ncombo score: " + score.totalComboScore + "\ntotal score: " + score.totalScore);
            if (GUI.Button(new Rect(Screen.width / 2f - 50 * scaleRate, 230 * scaleRate, 100 * scaleRate, 50 * scaleRate), "BACK"))
            {
                brickScore.SetActiveRecursively(true);
                brickScore.SendMessage("_ShowMoreScoreInfo", false);
            }
        }
    }

    /// <summary>
    /// Shows hint texture index the way a face is shown: 0 speed-up, 1 teleport, 2 new top score.
    /// </summary>
    public void _PlayHintInfoTexture(int index)
    {
        // An index outside hintTextures does nothing.
        if (index >= 0 && index < hintTextures.Length)
        {
            GameObject hint = (GameObject)Object.Instantiate(uiFaceTexturePrefab, uiFaceTexturePrefab.transform.position, uiFaceTexturePrefab.transform.rotation);
            _UIFaceTexture aScript = (_UIFaceTexture)hint.GetComponent("_UIFaceTexture");
            // Nothing is played if the copied prefab has no _UIFaceTexture.
            if (aScript)
                aScript.StartCoroutine(aScript._PlayTexture(hintTextures[index], 500.0f, 0));
        }
    }

    public void _PlayBackgroundAudio(int index)
    {
        // Nothing plays when background music is disabled (zero), when the index is past the end
        // of backgroundAudios or when this object has no AudioSource.
        if (_GlobalData.enableBackgroundMusic != 0 && index < backgroundAudios.Length && audio)
        {
            audio.clip = backgroundAudios[index];
            audio.Play();
        }
    }
}
