/*
 * Tallies broken walls and combos for one run and, in challenge mode, raises the global move speed
 * as walls accumulate. _CountBrokenWallNum runs per broken wall, _ComputeCombo closes a combo, and
 * _ComputeScore folds everything into totalScore at game over.
 */
using UnityEngine;

public class _Score : MonoBehaviour
{
    public int[] brokenwall = new int[4];

    public int comboTimes = 0;
    public int comboScore = 0;
    public int comboCount = 0;

    public int maxComoCount = 0;

    public int totalComboScore = 0;
    public int totalScore = 0;

    int addMoveSpeedBase;

    // Use this for initialization
    public _Score()
    {
        // Read at construction, the threshold starts at ADD_SPEED_DELTA and grows after each
        // speed-up.
        addMoveSpeedBase = _GlobalData.ADD_SPEED_DELTA;
    }

    public void _ComputeCombo()
    {
        // Only runs of two or more count: three walls whose base scores sum to 30 add 3 * 30 = 90.
        if (comboCount > 1)
        {
            comboTimes++;
            totalComboScore += comboCount * comboScore;

            if (maxComoCount < comboCount)
                maxComoCount = comboCount;
        }

        comboCount = 0;
        comboScore = 0;
    }

    //game over
    public void _ComputeScore()
    {
        for (int i = 0; i < brokenwall.Length; i++)
            totalScore += brokenwall[i] * _GlobalData.WALL_BASE_SCORE[i];

        // Adds onto totalScore, so each call counts the walls and combos again.
        totalScore += totalComboScore;        
    }

    public int _CountBrokenWallNum(string targetTag)
    {
        // Wall types are 1-based, so index wallType - 1 picks the base score and the counter.
        int wallType = _COMMON._GetWallType(targetTag);
        if (wallType > 0)
        {
            comboScore += _GlobalData.WALL_BASE_SCORE[wallType - 1];

            brokenwall[wallType - 1] = brokenwall[wallType - 1] + 1;

            int totalNum = 0;
            foreach (int i in brokenwall)
                totalNum += i;

            if (_GlobalData.gameMode == _GlobalData.GM_CHALLENGE)
            {
                // The total must land exactly on a multiple of the current base. After a speed-up
                // the base grows by ADD_SPEED_DELTA times the speed above DEFAULT_SPEED. With a
                // delta of 10, a default of 10 and speed going to 11, it becomes 10 + 10 * 1 = 20.
                if (totalNum % addMoveSpeedBase == 0)
                {
                    if (_GlobalData.moveSpeed < 24)
                    {
                        _GlobalData.moveSpeed++;
                        _GlobalData.animationSpeed += 0.05f;

                        addMoveSpeedBase += _GlobalData.ADD_SPEED_DELTA * (_GlobalData.moveSpeed - _GlobalData.DEFAULT_SPEED);

                        if (_GlobalData.moveSpeed == 20 || _GlobalData.moveSpeed == 23)
                        {
                            int audioClipIndex = 1; 
                            if (_GlobalData.moveSpeed == 23)
                                audioClipIndex = 2;

                            Camera.main.gameObject.SendMessage("_PlayBackgroundAudio", audioClipIndex);
                        }

                        // Returns 1 only when the speed rose. It returns 0 otherwise, including at
                        // the speed cap or in other modes.
                        return 1;
                    }
                }
            }
        }

        return 0;
    }
}
