/*
 * Calls single game methods directly on a game level held still right after it starts, so each
 * rule is checked without time passing. StartStill sets the mode, lets the level run 0.04 s and
 * then leaves GS_PLAY. Wall places a wall prefab by hand and makes it nearlyWall, the wall the
 * player's checks act on. Roll is assigned as UnityEngine.Random.source so that the spawner's roll
 * is whatever the test sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, on a game level held still.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Set by StartStill, which every test calls first.
    /// </summary>
    _Avatar player;

    void StartStill(int gameMode = _GlobalData.GM_CHALLENGE)
    {
        // The mode is set before Start so that the level reads it while loading.
        _GlobalData.gameMode = gameMode;
        Start(2);
        Do("wait 0.04");
        // nothing scrolls or spawns outside play
        _GlobalData.gameState = _GlobalData.GS_MENU;
        player = Find<_Avatar>("Player");
    }

    Transform Wall(int type, float x)
    {
        // Wall types count from 1 and the list from 0, so type 1 is objectList[0].
        var prefab = Find<_BrickWallRespawn>("BrickWallRespawn").objectList[type - 1];
        var wall = (Transform)Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        // One engine frame runs before the wall is used.
        Engine.Frame();
        return _GlobalData.nearlyWall = wall;
    }

    class Roll : System.Random
    {
        public int value;
        /// <summary>
        /// Every Next(min, max) call returns value, ignoring both bounds.
        /// </summary>
        public override int Next(int minValue, int maxValue) => value;
    }

    [Theory]
    [InlineData(1, _GlobalData.ATK_LEFT, 5f, true)]
    [InlineData(1, _GlobalData.ATK_LEFT, 3f, false)]
    [InlineData(1, _GlobalData.ATK_LEFT, 7f, false)]
    [InlineData(2, _GlobalData.ATK_RIGHT, 5f, true)]
    [InlineData(1, _GlobalData.ATK_RIGHT, 5f, false)]
    [InlineData(4, _GlobalData.ATK_JUMP, 4.5f, true)]
    public void A_hit_needs_the_limb_of_the_wall_type_strictly_inside_its_distances(int type, int attack, float x, bool broken)
    {
        StartStill();
        player.gameScore.comboCount = 3;
        Transform wall = Wall(type, x);
        player._CheckObject(attack);
        Assert.Equal(broken, wall.GetComponent<_Wall>().isBroken);
        // A break adds one to the starting combo of 3. A left attack out of range (x 3 or 7) keeps
        // the combo at 3, while a right attack on a type 1 wall ends it at 0.
        Assert.Equal(broken ? 4 : attack == _GlobalData.ATK_LEFT ? 3 : 0, player.gameScore.comboCount);
        // a jump breaks quietly
        Assert.Equal(broken && attack != _GlobalData.ATK_JUMP, Saw("clone Dust_0(Clone)"));
    }

    [Fact]
    public void Combos_pick_faces_and_each_seventh_makes_the_player_invincible()
    {
        StartStill();
        _Score score = player.gameScore;
        score.comboCount = 2;
        // A combo of 2 plays the happy animation.
        player._UpdateExpression();
        Assert.True(Saw("anim Player: happy"));
        // 14 is a multiple of 7, so it makes the player invincible, shows HuSheng and picks
        // face_5. A combo of 9 then picks face_6.
        score.comboCount = 14;
        player._UpdateExpression();
        Assert.True(_GlobalData.playerInvincible && GameObject.Find("Player").transform.Find("HuSheng").gameObject.active);
        Assert.True(Showed("face_5"));
        score.comboCount = 9;
        player._UpdateExpression();
        Assert.True(Showed("face_6"));
        // while invincible a wrong limb keeps the combo and a collision breaks the wall
        Transform wall = Wall(1, 5);
        // The jump does not fit a type 1 wall, yet the combo stays at 9. The collision breaks the
        // wall, raises the combo to 10 and costs no life.
        player._CheckObject(_GlobalData.ATK_JUMP);
        Assert.Equal(9, score.comboCount);
        player._CollideWithWall(wall.gameObject, 1);
        Assert.True(wall.GetComponent<_Wall>().isBroken);
        Assert.Equal(10, score.comboCount);
        Assert.False(Saw("text MoveText: -10"));
    }

    [Fact]
    public void Combos_and_walls_add_up_to_the_score()
    {
        StartStill();
        _Score score = player.gameScore;
        score.comboCount = 1;
        // A combo of 1 is not counted as a finished combo.
        score._ComputeCombo();
        Assert.Equal(0, score.comboTimes);
        score._CountBrokenWallNum("brickwall_1");
        score._CountBrokenWallNum("brickwall_2");
        score._CountBrokenWallNum("brickwall_4");
        // The ground tag falls outside the four wall types, so it leaves brokenwall unchanged.
        // brickwall_3 was never counted, which leaves its slot at 0.
        score._CountBrokenWallNum("ground");
        score.comboCount = 3;
        score._ComputeCombo();
        Assert.Equal(new[] { 1, 1, 0, 1 }, score.brokenwall);
        // A finished combo of 3 scores 3 times 70. It also counts one combo and sets maxComoCount
        // to 3.
        Assert.Equal(3 * 70, score.totalComboScore);
        Assert.Equal(1, score.comboTimes);
        Assert.Equal(3, score.maxComoCount);
        score._ComputeScore();
        // The total adds the wall part of 70 to the combo part of 210.
        Assert.Equal(70 + 210, score.totalScore);
    }

    [Fact]
    public void Speed_rises_at_growing_wall_counts_and_the_music_changes_at_20_and_23()
    {
        StartStill();
        // _CountBrokenWallNum returns 1 only when the count reaches a speed step. The gaps between
        // steps grow by 10 each time (10, 20, 30 and so on), and eight steps end at moveSpeed 23.
        var steps = Enumerable.Range(1, 290).Where(n => player.gameScore._CountBrokenWallNum("brickwall_3") == 1).ToArray();
        Assert.Equal(new[] { 10, 20, 40, 70, 110, 160, 220, 290 }, steps);
        Assert.Equal(23, _GlobalData.moveSpeed);
        Assert.True(Saw("audio Main Camera: play game_music_1") && Saw("audio Main Camera: play game_music_2"));
        _GlobalData.gameMode = _GlobalData.GM_TUTORIAL;
        // In tutorial mode no count ever reaches a speed step.
        Assert.DoesNotContain(1, Enumerable.Range(1, 290).Select(n => player.gameScore._CountBrokenWallNum("brickwall_3")));
    }

    [Fact]
    public void A_score_enters_the_top_table_of_its_difficulty()
    {
        StartStill();
        int[] table = { 90, 50, 20, 10, 5 };
        for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("Easy_Top" + i, table[i]);
        var panel = GameObject.Find("ScorePanel").transform.Find("BrickScore").gameObject;
        // 50 goes below the stored 50, so the table becomes 90, 50, 50, 20, 10 and the old 5 drops
        // out. The return value is the top entry.
        Assert.Equal(90, panel.AddComponent<_BrickScore>()._CompareScoreAndSave(50));
        Assert.Equal(new[] { 90, 50, 50, 20, 10 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("Easy_Top" + i)));
        _GlobalData.currentDifficultLevel = 1;
        var normal = panel.AddComponent<_BrickScore>();
        // At difficulty 1 the Normal table starts empty, so 7 enters at index 0 and the other four
        // entries are written as 0.
        Assert.Equal(7, normal._CompareScoreAndSave(7));
        Assert.Equal(0, normal.newScoreIndex);
        Assert.Equal(new[] { 7, 0, 0, 0, 0 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("Normal_Top" + i, -1)));
        _GlobalData.gameMode = _GlobalData.GM_TUTORIAL;
        // In tutorial mode _GameScore shows the top entry as 0 and leaves the Easy table
        // unchanged.
        panel.GetComponent<_BrickScore>()._GameScore(500);
        Assert.True(Saw("HighScore:  high score\\n 0"));
        Assert.Equal(90, PlayerPrefs.GetInt("Easy_Top0"));
    }

    [Fact]
    public void Walls_spawn_in_order_in_the_tutorial_and_by_rate_windows_otherwise()
    {
        StartStill(_GlobalData.GM_TUTORIAL);
        var spawner = Find<_BrickWallRespawn>("BrickWallRespawn");
        string Next() { spawner._RandomObjectType(); return spawner.lastObject.tag; }
        // the first wall came with the first frame
        Assert.Equal(new[] { "brickwall_2", "brickwall_3", "brickwall_4" }, new[] { Next(), Next(), Next() });
        Transform last = spawner.lastObject;
        spawner._RandomObjectType();
        Assert.NotSame(last, spawner.lastObject);
        _GlobalData.gameMode = _GlobalData.GM_CHALLENGE;
        var roll = new Roll();
        UnityEngine.Random.source = roll;
        // Roll 39 falls in the type 1 window and 95 in the type 4 window. Roll 40 opens the type 2
        // window, and roll 0 opens type 1.
        roll.value = 39;
        Assert.Equal("brickwall_1", Next());
        roll.value = 95;
        Assert.Equal("brickwall_4", Next());
        // a roll on a window's edge takes the window that starts there
        roll.value = 40;
        Assert.Equal("brickwall_2", Next());
        roll.value = 0;
        Assert.Equal("brickwall_1", Next());
    }

    [Fact]
    public void The_tutorial_waits_for_the_fitting_wall_and_key()
    {
        StartStill(_GlobalData.GM_TUTORIAL);
        var tutorial = Find<_Tutorial>("Player");
        // A type 4 wall at x 8 is not the wall of step 0, so time keeps running. Key 1 with
        // nothing stopped does not advance the step.
        Wall(4, 8);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        tutorial._AttackWall(1);
        Assert.Equal(0, tutorial.tutorialStep);
        // A type 1 wall at 8.9 stops time. The wrong key 2 leaves it stopped, and key 1 resumes it
        // and moves to step 1.
        Wall(1, 8.9f);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        tutorial._AttackWall(2);
        Assert.Equal(0, Time.timeScale);
        tutorial._AttackWall(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, tutorial.tutorialStep);
        // After step 1, a type 2 wall at x 5 does not stop time.
        Wall(2, 5);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(0, -50, 0, 1)]
    [InlineData(0, 50, 0, -1)]
    [InlineData(100, 10, 1, 0)]
    [InlineData(-100, 10, -1, 0)]
    [InlineData(10, 100, 0, -1)]
    public void A_drag_turns_the_score_panel_by_its_main_direction(float x, float y, int h, int v)
    {
        StartStill();
        var panel = GameObject.Find("ScorePanel").transform.Find("BrickScore").GetComponent<_BrickScore>();
        // The larger axis of the drag wins. Along x, h takes the sign of x. Along y, v takes the
        // opposite sign of y, so (10, 100) gives v -1.
        panel._RotateObject(new Vector2(x, y));
        Assert.Equal((h, v), (panel.h, panel.v));
    }

    [Fact]
    public void The_life_bar_shrinks_by_the_life_lost_in_steps_and_never_grows()
    {
        StartStill();
        GUITexture bar = Find<GUITexture>("UI_PlayerLifeBar"), fist = Find<GUITexture>("UI_PlayerLifeBar_Fist");
        float fistX = fist.pixelInset.x;
        var lifeBar = Find<_PlayerLifeBar>("LifeBar");
        // The bar shrinks in steps of 3 from a width of 200. The first step happens at once, and
        // the star shows while it shrinks.
        lifeBar.StartCoroutine(lifeBar._UpdateLifeBar(75));
        Assert.Equal(200 - 3, bar.pixelInset.width, 3);
        Assert.True(Saw("shown LifeBar/UI_lifebar_star"));
        Do("wait 1");
        // For 75 the bar stops at 149, the first step at or below 150. The fist moves left by the
        // same 51.
        Assert.Equal(149, bar.pixelInset.width, 3);
        Assert.Equal(fistX - 51, fist.pixelInset.x, 3);
        Assert.True(Saw("hidden LifeBar/UI_lifebar_star"));
        // 90 is above the current life, so the bar stays at 149.
        lifeBar.StartCoroutine(lifeBar._UpdateLifeBar(90));
        Do("wait 1");
        Assert.Equal(149, bar.pixelInset.width, 3);
    }
}
