/*
 * Runs periodic teleports in challenge mode. Update counts play time and every 30 seconds starts
 * _Teleport. That coroutine advances the shared scene texture index and fades a full-screen
 * overlay in. While the screen is covered it asks the respawners to swap materials, then fades
 * out. During this the game state is GS_TELEPORT, and move speed is multiplied by 5 and later
 * divided back.
 */
using UnityEngine;
using System.Collections;

public class _TeleportEffect : MonoBehaviour
{
    public GameObject teleportPS;

    bool isTeleporting = false;

    public Texture2D teleportTex;

    private float usedTime;
    private float timeDelta = 30;

    // Use this for initialization
    public void Start()
    {
        if (_GlobalData.gameMode == _GlobalData.GM_CHALLENGE)
        {
            if (teleportPS)
                teleportPS.active = false;

            // The overlay starts white at alpha 0, so it stays invisible until _Teleport raises
            // it.
            gameObject.AddComponent("GUITexture");
            if (guiTexture)
            {
                guiTexture.color = Color.white;
                Color tmpColor = guiTexture.color;
                tmpColor.a = 0;
                guiTexture.color = tmpColor;

                guiTexture.texture = teleportTex;

                Rect gui = guiTexture.pixelInset;
                gui.width = Screen.width;
                guiTexture.pixelInset = gui;

                gui = guiTexture.pixelInset;
                gui.height = Screen.height;
                guiTexture.pixelInset = gui;
            }

            usedTime = 0;
        }
        else
            Destroy(gameObject);
    }

    // Update is called once per frame
    public void Update()
    {
        if (_GlobalData.gameState == _GlobalData.GS_STOP)
        {
            // Delayed destroy once the game stops; the return keeps the timer from running again.
            Destroy(gameObject, 0.5f);
            return;
        }

        if (_GlobalData.gameState == _GlobalData.GS_PLAY)
        {
            usedTime += Time.deltaTime;
            // usedTime only grows in GS_PLAY, so time spent teleporting does not count toward the
            // next one.
            if (usedTime > timeDelta)
            {
                usedTime = 0;
                Camera.main.gameObject.SendMessage("_PlayHintInfoTexture", 1);
                StartCoroutine(_Teleport());
            }
        }
    }

    public IEnumerator _Teleport()
    {
        // A second call while one is running is dropped, so each speed multiply stays paired with
        // its divide.
        if (isTeleporting)
            yield break;

        isTeleporting = true;

        _GlobalData.gameState = _GlobalData.GS_TELEPORT;

        _GlobalData.sceneTextureIndex += 1;
        // Cycles through indexes 0 to 3.
        if (_GlobalData.sceneTextureIndex > 3)
            _GlobalData.sceneTextureIndex = 0;

        if (teleportPS)
            teleportPS.active = true;

        if (guiTexture)
        {
            while (guiTexture.color.a < 1)
            {
                yield return new WaitForSeconds(0.1f);

                Color fadeIn = guiTexture.color;
                fadeIn.a = guiTexture.color.a + 0.1f;
                guiTexture.color = fadeIn;
                // Alpha rises by 0.1 every 0.1 s, so only the step near 0.5 falls in this band.
                // The speed is multiplied once per fade-in.
                if (guiTexture.color.a > 0.45f && guiTexture.color.a < 0.55f)
                    _GlobalData.moveSpeed *= 5;
            }

            // Swapped at full cover so the material change is hidden.
            _UpdateAllMaterial();

            yield return new WaitForSeconds(0.1f);

            while (guiTexture.color.a > 0)
            {
                yield return new WaitForSeconds(0.1f);
                Color fadeOut = guiTexture.color;
                fadeOut.a = guiTexture.color.a - 0.1f;
                guiTexture.color = fadeOut;

                // The same band on the way down divides the speed back.
                if (guiTexture.color.a > 0.45f && guiTexture.color.a < 0.55f)
                    _GlobalData.moveSpeed /= 5;
            }
        }

        if (teleportPS)
            teleportPS.active = false;

        isTeleporting = false;

        _GlobalData.gameState = _GlobalData.GS_PLAY;
    }

    public void _UpdateAllMaterial()
    {
        // Each respawner is found by its tag and told which child tag to recolor.
        GameObject w = GameObject.FindWithTag("wallplaneRespawn");
        if (w)
            w.SendMessage("_UpdateChildMaterail", "wallplane");

        GameObject g = GameObject.FindWithTag("groundRespawn");
        if (g)
            g.SendMessage("_UpdateChildMaterail", "ground");
    }
}
