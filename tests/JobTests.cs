/*
 * Drives whole scenes through scripted steps and checks what the engine log, the scene objects,
 * PlayerPrefs and _GlobalData show afterwards. Each test calls Start with a level index and then
 * Do with waits, clicks, drags and named button steps. Every timing assertion therefore depends on
 * the sum of the waits before it. Saw and Count read logged lines, Find reaches scene objects, and
 * state written by earlier steps in a test stays visible to later ones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the menu, the game level and the menu test level.</summary>
public class JobTests : Play
{
    [Fact]
    public void Splash_fades_the_logo_then_readies_the_menu_and_is_skipped_on_a_reload()
    {
        Start(0);
        Do("wait 1.1");
        GUITexture logo = Find<GUITexture>("OtherLogo");
        float bright = logo.color.r;
        // The logo is sampled one second apart. A brightness above 0.4 at 1.1 s that is lower at
        // 2.1 s shows the fade is running, and the menu music must still be silent then.
        Do("wait 1");
        Assert.True(bright > 0.4f && logo.color.r < bright && !Saw("play menu_music"));
        Do("wait 0.8");
        // Assert.False on a Unity object holds once the object is destroyed, so by 2.9 s the logo
        // is gone and the menu music and wall sound have started.
        Assert.False(logo);
        Assert.True(Saw("audio Main Camera: play menu_music") && Saw("audio WallMenu: play menu_sound_0"));
        // The menu bricks leave kinematic mode only after the splash has run.
        Assert.False(Find<Rigidbody>("MButton1").isKinematic);
        // Only 0.1 s after RESET there are already two menu loads and two music plays. The second
        // load must therefore skip the roughly three second splash.
        Do(RESET, "wait 0.1");
        Assert.Equal(2, Count("level: Menu"));
        Assert.Equal(2, Count("play menu_music"));
    }

    [Fact]
    public void Menu_setup_restores_settings_fits_the_screen_and_matches_wall_to_background()
    {
        // Both settings are stored as 0 before the level starts, so the menu has to read them back
        // into _GlobalData and then play no audio at all.
        PlayerPrefs.SetInt("enableBackgroundMusic", 0);
        PlayerPrefs.SetInt("enableGameSound", 0);
        Start(0, 1024, 768);
        Do("wait 3");
        Assert.Equal(0, _GlobalData.enableBackgroundMusic + _GlobalData.enableGameSound);
        Assert.False(Saw("audio"));
        // A 1024 by 768 screen must put the camera at z -1.52.
        Assert.Equal(-1.52f, Camera.main.transform.position.z, 3);
        string background = Find<Renderer>("background").material.name;
        // The last character of the background material name is read as a digit. For example, a
        // name ending in 2 expects wall_menu_2, white version text and white MButton1 text. A name
        // ending in 1 expects black for both.
        int index = background.Last() - '0';
        Assert.Equal("wall_menu_" + index, Find<Renderer>("MButton2").material.name);
        Assert.Equal(index < 2 ? Color.black : Color.white, Find<Renderer>("VersionText").material.color);
        Assert.Equal(index == 2 ? Color.white : Color.black, GameObject.Find("MButton1").transform.Find("Text").renderer.material.color);
    }

    [Fact]
    public void Menu_navigation_turns_the_wall_and_its_labels_and_pushes_bricks()
    {
        Start(0);
        // After the 3 s splash, PLAY rotates the camera. Half a second in, the fist particles are
        // still off, and they turn on by 1.2 s.
        Do("wait 3", PLAY, "wait 0.5");
        Assert.True(Saw("anim Main Camera: CameraRotate") && Saw("clone ClickEffect(Clone)") && Saw("play menu_sound_3"));
        Assert.False(Find<Renderer>("PS_Fist").enabled);
        Do("wait 0.7");
        Assert.True(Find<Renderer>("PS_Fist").enabled);
        // The logged labels keep their padding spaces. The front Text of MButton1 is logged as
        // emptied while the back shows EASY.
        Assert.True(Saw("WallMenu/MButton1/BackText:     EASY") && Saw("WallMenu/MButton3/BackText: MENU") && Engine.log.Any(l => l.EndsWith("WallMenu/MButton1/Text: ")));
        Assert.True(Labels("BackText", true) && Labels("Text", false));
        // MENU turns the wall back. The front labels return and TUTORIAL is written exactly once.
        Do(MENU, "wait 1.2");
        Assert.Equal(1, Count("WallMenu/MButton1/Text: TUTORIAL"));
        Assert.True(Labels("Text", true) && Labels("BackText", false));
        Vector3 before = GameObject.Find("BrickButton_p1").transform.position;
        // The press at 304,198 lands on BrickButton_p1 and must push it more than 0.1 along z.
        Do("click 304 198");
        Assert.True(GameObject.Find("BrickButton_p1").transform.position.z > before.z + 0.1f);
        Assert.True(Saw("play menu_sound_1"));
    }

    // whether the three menu bricks each show their label of that name
    static bool Labels(string label, bool shown) =>
        new[] { "MButton1", "MButton2", "MButton3" }.All(b => GameObject.Find(b).transform.Find(label).gameObject.active == shown);

    [Fact]
    public void Options_toggle_music_and_sound_and_save_them()
    {
        Start(0);
        // OPTIONS turns the wall to the settings face, whose labels start as on while nothing is
        // stored.
        Do("wait 3", OPTIONS, "wait 1.2");
        Assert.True(Saw("MButton1/BackText: music   [on]") && Saw("MButton2/BackText: sound  [on]"));
        // Each toggle writes its new value to PlayerPrefs at once, so the stored 0 is checked
        // right after the press.
        Do(EASY_MUSIC);
        Assert.True(Saw("audio Main Camera: stop menu_music") && Saw("MButton1/BackText: music   [off]"));
        Assert.Equal(0, PlayerPrefs.GetInt("enableBackgroundMusic", 1));
        Do(NORMAL_SOUND);
        Assert.True(Saw("MButton2/BackText: sound  [off]"));
        Assert.Equal(0, PlayerPrefs.GetInt("enableGameSound", 1));
        // Sound is now off, so turning music back on must add no menu_sound play. The count taken
        // here has to stay the same.
        int sounds = Count("play menu_sound");
        Do(EASY_MUSIC);
        Assert.Equal(sounds, Count("play menu_sound"));
        Assert.True(Saw("audio Main Camera: play menu_music") && Saw("MButton1/BackText: music   [on]"));
    }

    [Fact]
    public void Starting_a_game_explodes_the_wall_and_loads_the_game_through_loading()
    {
        Start(0);
        // The second brick on the difficulty face starts challenge mode at difficulty 1. The wall
        // hides its bricks first, and Loading is reached only after a further 0.3 s.
        Do("wait 3", PLAY, "wait 1.2", NORMAL_SOUND, "wait 1.3");
        Assert.Equal(_GlobalData.GM_CHALLENGE, _GlobalData.gameMode);
        Assert.Equal(1, _GlobalData.currentDifficultLevel);
        Assert.True(Saw("hidden WallMenu/MButton2") && Saw("hidden WallMenu/BrickButton_p4") && !Saw("level: Loading"));
        Do("wait 0.3");
        Assert.True(Saw("level: Loading") && Saw("level: Game"));
        Assert.Equal(_GlobalData.GS_PLAY, _GlobalData.gameState);
    }

    [Fact]
    public void Reset_quit_dialog_and_the_openfeint_brick()
    {
        Start(0);
        // Pressing this brick scales its text to 0.8 and turns it black, and half a second later
        // both are restored.
        Do("wait 3", OPENFEINT);
        Transform text = GameObject.Find("OpenFeint").transform.Find("Text");
        Assert.Equal(Color.black, text.renderer.material.color);
        Assert.Equal(0.8f, text.localScale.x, 3);
        Do("wait 0.5");
        Assert.Equal(1f, text.localScale.x, 3);
        Assert.NotEqual(Color.black, text.renderer.material.color);
        // The quit dialog draws a labelled box. A press at 310,130 dismisses it and leaves the
        // menu state, while 170,130 confirms and sets Engine.quit.
        Do(QUIT, "wait 0.1");
        Assert.True(Saw("Label \"Quit the game?\" QuitLabel"));
        Do("click 310 130");
        Assert.Equal(_GlobalData.GS_MENU, _GlobalData.gameState);
        Do(QUIT, "click 170 130");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Leaving_the_app_pauses_and_resumes_the_music_only_when_enabled()
    {
        Start(0);
        // One pause and resume cycle logs a pause of the music and a second play.
        Do("wait 3", "pause", "resume");
        Assert.True(Saw("audio Main Camera: pause menu_music"));
        Assert.Equal(2, Count("play menu_music"));
        // Disabling music through _GlobalData directly means the next pause and resume cycle must
        // not pause the music again.
        _GlobalData.enableBackgroundMusic = 0;
        Do("pause", "resume");
        Assert.Equal(1, Count("pause menu_music"));
    }

    [Fact]
    public void Walls_and_tiles_scroll_and_the_nearest_wall_is_tracked()
    {
        Start(2);
        Do("wait 3");
        GameObject[] walls = GameObject.FindGameObjectsWithTag("brickwall_1");
        Transform first = walls[0].transform;
        // After 3 s the first brickwall_1 wall sits between x 15 and 16, and it is the wall
        // tracked as nearlyWall.
        Assert.InRange(first.position.x, 15f, 16f);
        Assert.Equal(first, _GlobalData.nearlyWall);
        LineRenderer outline = first.GetComponent<LineRenderer>();
        // The outline is closed: five points, with the last one equal to the first.
        Assert.Equal(5, outline.points.Count);
        Assert.Equal(outline.points[0], outline.points[4]);
        Assert.Equal(first.position.x - 8, first.Find("plane").position.x, 3);
        // Each ground tile that follows another sits exactly 10 units ahead of it, so the tiles
        // chain without gaps.
        foreach (var tile in GameObject.FindGameObjectsWithTag("ground").Select(g => g.GetComponent<_MoveObject>()).Where(m => m.lastObject))
            Assert.Equal(10, tile.transform.position.x - tile.lastObject.position.x, 2);
        // 1.6 s later the wall has scrolled past the player and been destroyed.
        Do("wait 1.6");
        Assert.False(first);
    }

    [Fact]
    public void An_attack_breaks_the_fitting_wall_in_range_and_a_mismatch_ends_the_combo()
    {
        Start(2);
        Vector3 stand = Camera.main.transform.position;
        Hit(4, 1);
        // The first fitting break logs dust, the break sound, the wall's break animation, the
        // attack animation and a combo of 1.
        Assert.True(Saw("clone Dust_0(Clone)") && Saw("audio BrickWallTarget: play brick_break_0") && Saw("anim BrickWall_1(Clone)/bebroken: break"));
        Assert.True(Saw("anim Player: attack1") && Saw("text ComboText: 1"));
        Do("wait 0.2");
        // 0.2 s after the hit the camera is back exactly where it started.
        Assert.Equal(stand, Camera.main.transform.position);
        Do("wait 1.7");
        Hit(2, 1);
        // The second break in a row raises the combo to 2, adds a face texture and plays the happy
        // animation.
        Assert.True(Saw("text ComboText: 2") && Saw("clone UIFaceTexture(Clone)") && Saw("anim Player: happy"));
        // A press at 60,60 with no fitting wall in range ends the combo. comboCount drops to 0 and
        // comboTimes counts one finished combo.
        Do("click 60 60", "wait 0.4");
        Assert.Equal(0, GameObject.Find("Player").GetComponent<_Avatar>().gameScore.comboCount);
        Assert.Equal(1, GameObject.Find("Player").GetComponent<_Avatar>().gameScore.comboTimes);
    }

    [Fact]
    public void A_wall_reaching_the_player_costs_life_and_zero_life_ends_the_round()
    {
        Start(2);
        Do("wait 4");
        // An unhit wall reaches the player at about 4 s, showing -10, playing the fall animation
        // and a player sound.
        Assert.True(Saw("text MoveText: -10") && Saw("anim Player: fall") && Saw("audio Player: play player_0"));
        Do("wait 0.8");
        Assert.Equal(180, Find<GUITexture>("UI_PlayerLifeBar").pixelInset.width, 0);
        // Another 17 s of unanswered walls drain the life bar to under 1 wide and stop the round.
        Do("wait 17");
        Assert.True(Saw("anim Player: hurt") && Saw("anim Player: idle"));
        Assert.Equal(_GlobalData.GS_STOP, _GlobalData.gameState);
        Assert.True(Find<GUITexture>("UI_PlayerLifeBar").pixelInset.width < 1);
    }

    [Fact]
    public void Every_seventh_combo_opens_invincibility_for_five_seconds()
    {
        Start(2);
        Hit(30, 7);
        // Reaching a combo of 7 shows HuSheng, plays a player sound and sets playerInvincible.
        Assert.True(Saw("shown Player/HuSheng") && Saw("audio Player: play player_3") && _GlobalData.playerInvincible);
        // The effect timer reads 4 point something and the progress bar is under 80 wide, so the
        // five second window is already counting down.
        Assert.True(Saw("text UI_EffectTime: 4.") && Find<GUITexture>("UI_TimeProgress").pixelInset.width < 80);
        Do("wait 5");
        Assert.True(Saw("hidden Player/HuSheng") && !_GlobalData.playerInvincible);
        // The combo keeps climbing past 7 during and after the window.
        Assert.True(GameObject.Find("Player").GetComponent<_Avatar>().gameScore.comboCount > 7);
    }

    [Fact]
    public void Ten_broken_walls_speed_the_challenge_up_with_a_hint()
    {
        Start(2);
        // Ten broken walls raise moveSpeed to 16 and animationSpeed to 1.05, and show the hint_0
        // texture.
        Hit(40, 10);
        Assert.Equal(16, _GlobalData.moveSpeed);
        Assert.Equal(1.05f, _GlobalData.animationSpeed, 3);
        Assert.True(Showed("hint_0"));
    }

    [Fact]
    public void Thirty_seconds_of_play_teleport_to_the_next_theme()
    {
        Start(2);
        // After 30.4 s of play the state is GS_TELEPORT, with TeleportPS shown and the speed
        // raised to at least 75.
        Hit(30.4f);
        Assert.Equal(_GlobalData.GS_TELEPORT, _GlobalData.gameState);
        Assert.True(Saw("shown Teleport/TeleportPS") && _GlobalData.moveSpeed >= 75);
        // 2.5 s later play resumes on theme index 1, with the speed back under 20 and the ground
        // and wall plane materials switched to their _1 variants.
        Do("wait 2.5");
        Assert.Equal(_GlobalData.GS_PLAY, _GlobalData.gameState);
        Assert.Equal(1, _GlobalData.sceneTextureIndex);
        Assert.True(_GlobalData.moveSpeed < 20 && Saw("material Ground(Clone): ground_1") && Saw("material WallPlane(Clone): wallplane_1"));
    }

    [Fact]
    public void The_tutorial_stops_time_at_the_first_punch_and_the_first_jump()
    {
        StartTutorial();
        // At about 4 s the first wall comes in range, and time stops with the attack prompt.
        Do("wait 4");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Saw("Box \"PRESS\\n [ attack ] button\""));
        // A press at 60,60 leaves time stopped and one at 420,60 resumes it. At the later
        // brickwall_4 stop it is 60,60 that resumes, so each stop waits for its own button.
        Do("click 60 60");
        Assert.Equal(0, Time.timeScale);
        Do("click 420 60");
        Assert.Equal(1, Time.timeScale);
        Do("wait 12");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("brickwall_4", _GlobalData.nearlyWall.tag);
        Assert.True(Saw("Box \"PRESS\\n [ jump ] button\""));
        Do("click 60 60", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        // After the jump step the _Tutorial component has been destroyed.
        Assert.False(GameObject.Find("Player").GetComponent<_Tutorial>());
    }

    [Fact]
    public void The_round_ends_in_the_score_panel_with_more_info_and_back()
    {
        Start(2);
        Do("wait 20");
        // A scoreless round still fills the score panel, flags a high score and saves 0 as
        // Easy_Top0.
        Assert.True(Saw("text ScorePanel/BrickScore/TotalScore:  total score\\n 0") && Saw("shown ScorePanel/PS_HighScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("Easy_Top0", -1));
        Do("wait 1.1");
        Assert.True(Saw("shown BrickScoreArrow/text") && Saw("audio Player: play player_4"));
        Renderer more = GameObject.Find("BrickScore").transform.Find("More").renderer;
        // A vertical drag from y 100 to 190 turns the panel to the face that shows its OpenFeint
        // child and hides TotalScore.
        Do("drag 240 100 240 190", "wait 4");
        Assert.True(GameObject.Find("BrickScore").transform.Find("OpenFeint").gameObject.active);
        Assert.False(GameObject.Find("BrickScore").transform.Find("TotalScore").gameObject.active);
        // A press and the same drag again bring up the More face. Its colour differs 0.3 s apart,
        // which shows it is blinking.
        Do("click 240 160", "drag 240 100 240 190", "wait 4");
        Assert.True(more.gameObject.active);
        Color blink = more.material.color;
        Do("wait 0.3");
        Assert.NotEqual(blink, more.material.color);
        // Pressing More closes the panel and draws a box with the broken wall counts per type, the
        // combo figures and the total.
        Do("click 240 160", "wait 0.1");
        Assert.False(GameObject.Find("BrickScore"));
        Assert.True(Saw("Box \"walls broken: 0 / 0 / 0 / 0\\ncombo times: 0\\nbest combo: 0\\ncombo score: 0\\ntotal score: 0\""));
        // A press at 240,65 brings back both the panel and its arrow.
        Do("click 240 65", "wait 0.1");
        Assert.True(GameObject.Find("BrickScore") && GameObject.Find("BrickScoreArrow"));
        // None of these steps may log a message that had no receiver, or an exception.
        Assert.False(Saw("no receiver") || Saw("exception"));
    }

    [Fact]
    public void The_wall_test_plays_its_animation_and_blows_the_wall_apart()
    {
        Start(3);
        Do("wait 1");
        // The wall test level starts the menu music and a brick sound within a second.
        Assert.True(Saw("audio Main Camera: play menu_music") && Saw("audio WallMenu/BrickButton_p1: play brick_sound"));
        // A press at 240,160 plays the wall animation and clones exactly two MiniDust effects
        // within 0.7 s.
        Do("click 240 160", "wait 0.7");
        Assert.True(Saw("anim WallMenu: wall") && Count("clone MiniDust(Clone)") == 2);
        Do("wait 1.5");
        // 1.5 s later the name, the dust particles and the test sound are shown or played. Half a
        // second after that, brick p4 has fallen below y 0.
        Assert.True(Saw("shown GameName") && Saw("anim GameName: name") && Saw("shown DustPar") && Saw("play menu_test_sound_1"));
        Do("wait 0.5");
        Assert.True(GameObject.Find("BrickButton_p4").transform.position.y < 0);
    }
}
