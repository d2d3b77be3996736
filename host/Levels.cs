// The host example's levels: the objects, names, tags, inspector values and animation clips that
// the game's scripts look up, with blank placeholder art (named textures, materials and clips).
//
// Menu bricks (level 0): camera at (0,1,-1.36) looking +z, fov 60; wall "WallMenu" at (0,1,3);
// bricks 1 x 0.4 x 0.2. Screen points (pixels, origin bottom-left) at 480x320, from
// x = 240 + 240*(X/Z)/(tan30*1.5), y = 160 + 160*(Y/Z)/tan30 with Z = 4.36:
//   MButton1  (176,217)   BrickButton_p1 (304,198)
//   MButton2  (176,179)   BrickButton_p2 (304,160)
//   MButton3  (176,141)   BrickButton_p4 (304,122)
//   OpenFeint (176,103)
// Each brick covers about 65 x 26 pixels around its point. The camera clips turn the camera to as
// far behind the wall, so the back face is seen mirrored: x becomes 480 - x (EASY and music
// MButton1 (304,217), NORMAL and sound MButton2 (304,179), MENU MButton3 (304,141)).
using UnityEngine;

/// <summary>
/// Each level is a method that builds its scene from scratch when Engine.Load runs it; Load logs
/// nothing else while building, and objects passed to Engine.Prefab leave the running level to
/// serve only as templates that other objects copy or reference.
/// </summary>
public static class Levels
{
    /// <summary>
    /// The order here is the level index: Register adds the levels in this order and Host.Main
    /// turns a level name into its index with this array, so the two must stay in step.
    /// </summary>
    public static readonly string[] Names = { "Menu", "Loading", "Game", "MenuTest" };

    public static void Register()
    {
        Engine.AddLevel(Names[0], Menu);
        Engine.AddLevel(Names[1], Loading);
        Engine.AddLevel(Names[2], Game);
        Engine.AddLevel(Names[3], MenuTest);
        // Stored in Engine.resources under these names; a second asset under the same name
        // replaces the first.
        Engine.AddResource("arrow_left", Tex("arrow_left", 96, 96));
        Engine.AddResource("arrow_right", Tex("arrow_right", 96, 96));
    }

    // ---- helpers ----

    static GameObject Make(string name, GameObject parent, Vector3 pos)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so pos is local to the parent; with no parent it
        // is the world position.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = pos;
        return go;
    }

    static GameObject Make(string name, GameObject parent = null) { return Make(name, parent, Vector3.zero); }

    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

    static Renderer Rend(GameObject go, string material)
    {
        var r = go.AddComponent<Renderer>();
        r.material = new Material(material);
        return r;
    }

    static Texture2D Tex(string name, int w = 64, int h = 64) { return new Texture2D(w, h) { name = name }; }

    // n placeholders named prefix0, prefix1, ...
    static T[] Series<T>(string prefix, int n, System.Func<string, T> make)
    {
        var a = new T[n];
        // For example Series("face_", 3, f) gives face_0, face_1 and face_2; an n of zero gives an
        // empty array.
        for (int i = 0; i < n; i++) a[i] = make(prefix + i);
        return a;
    }

    static Texture2D[] Texs(string prefix, int n, int w = 64, int h = 64) { return Series(prefix, n, s => Tex(s, w, h)); }
    static Material[] Mats(string prefix, int n) { return Series(prefix, n, s => new Material(s)); }
    static AudioClip[] Sounds(string prefix, int n) { return Series(prefix, n, s => new AudioClip(s)); }

    static AudioSource Audio(GameObject go, string clip = null)
    {
        var a = go.AddComponent<AudioSource>();
        // Without a clip name the source starts empty; the game camera's source is filled by
        // _MainGame._PlayBackgroundAudio.
        if (clip != null) a.clip = new AudioClip(clip);
        return a;
    }

    static GameObject Text(string name, GameObject parent, Vector3 pos, string text, string tag = null)
    {
        var go = Make(name, parent, pos);
        go.AddComponent<TextMesh>().text = text;
        Rend(go, "font");
        if (tag != null) go.tag = tag;
        return go;
    }

    static Camera MainCamera(Vector3 pos)
    {
        var go = Make("Main Camera", null, pos);
        // The tag is what lets Camera.main find this camera, and Engine.Frame casts its click rays
        // from Camera.main.
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    // events: triples of time, function name, parameter (null for none)
    static AnimationClip Clip(string name, float length, params object[] ev)
    {
        var c = new AnimationClip { name = name, length = length };
        // Only complete triples are read, so a trailing time or name without the rest of its group
        // is ignored; Convert.ToSingle accepts the int 0 as well as floats.
        for (int i = 0; i + 2 < ev.Length; i += 3)
            c.AddEvent(new AnimationEvent { time = System.Convert.ToSingle(ev[i]), functionName = (string)ev[i + 1], parameter = ev[i + 2] });
        return c;
    }

    // The camera's half turn round the wall's side over the clip's second: from radius in front of
    // the wall (0,1,3) to as far behind it, turned by the angle a to keep looking at it.
    static void HalfTurn(AnimationClip clip, float radius)
    {
        // Position follows a as x = -r sin a, z = 3 - r cos a: with r = 4.36, a = 0 gives (0,
        // -1.36), the menu camera's start; a = pi/2 gives (-4.36, 3), level with the wall's left
        // side; a = pi gives (0, 7.36), behind it.
        Curve(clip, "localPosition.x", a => -radius * System.Math.Sin(a), a => -radius * System.Math.Cos(a));
        Curve(clip, "localPosition.z", a => 3 - radius * System.Math.Cos(a), a => radius * System.Math.Sin(a));
        // (0, sin(a/2), 0, cos(a/2)) is a turn of a about y, which points the camera's +z along
        // (sin a, cos a), the direction from the camera to the wall's centre, so at a = pi it
        // looks back at the wall; each second function is the exact derivative of the first in a.
        Curve(clip, "localRotation.y", a => System.Math.Sin(a / 2), a => System.Math.Cos(a / 2) / 2);
        Curve(clip, "localRotation.w", a => System.Math.Cos(a / 2), a => -System.Math.Sin(a / 2) / 2);
    }

    // nine keys of value(a) for a from 0 to pi, with the slope over time as their tangents
    static void Curve(AnimationClip clip, string property, System.Func<double, double> value, System.Func<double, double> slope)
    {
        var keys = new Keyframe[9];
        for (int i = 0; i < 9; i++)
        {
            // a runs with clip time as a = pi * t, with keys at t = 0, 1/8, ..., 1; this assumes a
            // clip of one second, as both CameraRotate clips are.
            double a = System.Math.PI * i / 8;
            // The slope per unit of a times da/dt = pi gives the slope per second; for x at t =
            // 0.5, a = pi/2 and -r cos a is 0, a flat tangent at the widest point of the swing.
            float tangent = (float)(System.Math.PI * slope(a));
            keys[i] = new Keyframe(i / 8f, (float)value(a), tangent, tangent);
        }
        clip.SetCurve("", typeof(Transform), property, new AnimationCurve(keys));
    }

    // the first clip becomes the default clip when withDefault is set
    static Animation Anim(GameObject go, bool playAutomatically, bool withDefault, params AnimationClip[] clips)
    {
        var a = go.AddComponent<Animation>();
        foreach (var c in clips) a.AddClip(c);
        // clips[0] is read only with withDefault, so such a call needs at least one clip;
        // Engine.Frame plays the default clip once, on the first frame the object is live, and
        // only when playAutomatically is set.
        if (withDefault) a.clip = clips[0];
        a.playAutomatically = playAutomatically;
        return a;
    }

    static GameObject GUIManager()
    {
        var go = Make("GUIManager");
        // The skin's only custom styles are QuitButton and QuitLabel, both otherwise empty.
        go.AddComponent<_GUIManager>().skin = new GUISkin
        {
            customStyles = new GUIStyle[] { new GUIStyle { name = "QuitButton" }, new GUIStyle { name = "QuitLabel" } }
        };
        return go;
    }

    // ---- 0: the menu ----

    static void Menu()
    {
        // 4.36 in front of the wall at z = 3, the same radius as CameraRotate, so that clip starts
        // where the camera already is.
        var cam = MainCamera(V(0, 1, -1.36f));
        var camGo = cam.gameObject;
        Audio(camGo, "menu_music");
        var rotate = new AnimationClip[2];
        // Both clips send _RotateEvent with 0 to 3 at the same times, 0, 0.4, 0.6 and 1 second;
        // only their radius differs.
        for (int k = 0; k < 2; k++)
            rotate[k] = Clip(k == 0 ? "CameraRotate" : "CameraRotate43", 1,
                0f, "_RotateEvent", 0, 0.4f, "_RotateEvent", 1, 0.6f, "_RotateEvent", 2, 1f, "_RotateEvent", 3);
        HalfTurn(rotate[0], 4.36f);
        // This radius starts the turn at z = 3 - 4.52 = -1.52, 0.16 farther from the wall than the
        // camera's resting position.
        HalfTurn(rotate[1], 4.52f);
        // Neither clip plays by itself nor is a default, so the camera only turns when one of them
        // is played by name.
        Anim(camGo, false, false, rotate);
        // Children of the camera, so they move and turn with it.
        Rend(Make("background", camGo, V(0, 0, 12)), "background");
        Rend(Make("PS_Fist", camGo, V(0, -0.5f, 3)), "ps_fist");

        var logo = Make("PreLoadLogo", null, V(0.5f, 0.5f, 0));
        var pre = logo.AddComponent<_PreLoadLogo>();
        pre.m_WhiteBackgroundTex = Tex("white_background", 256, 128);
        pre.m_Logo9CityTex = Tex("logo_9city", 256, 128);
        pre.m_LogoMobileMarketTex = Tex("logo_mobile_market", 256, 128);

        GUIManager();

        var effect = Make("ClickEffect", null, V(0, 0, 10));
        effect.AddComponent<GUITexture>().texture = Tex("click_effect");
        effect.guiTexture.color = Color.white;
        effect.AddComponent<_ClickEffect>();
        // From here ClickEffect is only a template: Engine.Prefab takes it out of the level's
        // objects, so it gets no Awake, Start, Update or OnGUI of its own; each brick holds it as
        // clickEffectPrefab.
        Engine.Prefab(effect);

        var wall = Make("WallMenu", null, V(0, 1, 3));
        Audio(wall);
        var mw = wall.AddComponent<_MenuWall>();
        mw.wallMaterials = Mats("wall_menu_", 3);
        mw.helpButtonTexture = Tex("help", 480, 320);
        mw.audioClips = Sounds("menu_sound_", 4);
        string[] names = { "MButton1", "MButton2", "MButton3", "OpenFeint", "BrickButton_p1", "BrickButton_p2", "BrickButton_p4" };
        string[] labels = { "TUTORIAL", "PLAY", "OPTIONS", "openfeint" };
        for (int i = 0; i < names.Length; i++)
        {
            // Local to the wall at (0,1,3): the first four form a left column at x = -1 and y 0.9,
            // 0.3, -0.3, -0.9 (world 1.9 down to 0.1), the last three a right column at x = 1 and
            // y 0.6, 0, -0.6 (world 1.6, 1.0, 0.4).
            var b = i < 4 ? Make(names[i], wall, V(-1, 0.9f - 0.6f * i, 0)) : Make(names[i], wall, V(1, 0.6f - 0.6f * (i - 4), 0));
            Rend(b, "wall_menu_0");
            // The collider matches the brick's 1 x 0.4 x 0.2 size; Engine.Frame raycasts each
            // MouseDown from the main camera and sends OnMouseDown to the object it hits.
            b.AddComponent<BoxCollider>().size = V(1, 0.4f, 0.2f);
            b.AddComponent<Rigidbody>().isKinematic = true;
            b.AddComponent<_BrickButton>().clickEffectPrefab = effect;
            if (i < 4)
            {
                // Half the brick's depth is 0.1, so the front label at -0.11 sits just outside the
                // front face, and the back label, turned 180 degrees, just outside the back face,
                // facing a camera that has turned behind the wall.
                Text("Text", b, V(0, 0, -0.11f), labels[i], "text");
                Text("BackText", b, V(0, 0, 0.11f), "", "text").transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }

        // The menu script sits on the camera, which also holds the rotate clips and the music
        // source.
        var mm = camGo.AddComponent<_MainMenu>();
        mm.WallMenu = wall;
        mm.backgroundMat = Mats("menu_background_", 3);
        mm.versionText = Text("VersionText", null, V(2.5f, -0.4f, 3), "v1.0");
        mm.copyrightText = Text("CopyrightText", null, V(-2.5f, -0.4f, 3), "(c) copyright");
    }

    // ---- 1: loading ----

    static void Loading()
    {
        MainCamera(V(0, 1, -10));
        // The loading level holds only a camera and the _Loading script.
        Make("Loading").AddComponent<_Loading>();
    }

    // ---- 2: the game ----

    static GameObject Tile(string name, string tag, Transform target, bool planes)
    {
        var t = Make(name);
        t.tag = tag;
        // Material names come from the tile name: "Ground" gives ground_0.
        Rend(t, name.ToLower() + "_0");
        // Ten units wide in x, the same as the spacing Spawner lays tiles out at, so neighbouring
        // tiles meet edge to edge.
        t.AddComponent<BoxCollider>().size = V(10, 0.1f, 10);
        t.AddComponent<_MoveObject>().target = target;
        if (planes)
        {
            // Only wall-plane tiles carry these two child planes, at heights 2 and 4.
            Rend(Make("plane", t, V(0, 2, 5)), "plane_0");
            Rend(Make("plane1", t, V(0, 4, 5)), "plane_2");
        }
        return Engine.Prefab(t);
    }

    static _Respawn Spawner(string name, string tag, GameObject tile, string mat, Material[] childMats)
    {
        // The spawner stands at x = 60, the far edge of its last starting tile.
        var s = Make(name, null, V(60, 0, 0));
        s.tag = tag;
        var r = s.AddComponent<_Respawn>();
        r.objectPrefab = tile.transform;
        r.objectMaterial = Mats(mat, 4);
        r.childPlaneMaterial = childMats;
        // the initial chain of tiles, each flush behind the one before
        Transform last = null;
        // x takes -5, 5, ..., 55, seven tiles covering -10 to 60; each is given the tile before it
        // (the first gets null), and the spawner gets the last one, at 55.
        for (float x = -5; x <= 55; x += 10)
        {
            var t = (GameObject)Object.Instantiate(tile, V(x, 0, 0), tile.transform.rotation);
            t.GetComponent<_MoveObject>().lastObject = last;
            last = t.transform;
        }
        r.lastObject = last;
        return r;
    }

    static GameObject WallPrefab(int type, Transform debris, Transform dust, Material line)
    {
        var w = Make("BrickWall_" + type);
        // Type runs 1 to 4 in Game; the tag carries the type while the segment material uses type
        // - 1, so BrickWall_1 uses brickwall_0.
        w.tag = "brickwall_" + type;
        var s = w.AddComponent<_Wall>();
        s.debris = debris;
        s.dustPrefab = dust;
        s.lineRenderMaterial = line;
        Rend(Make("plane", w, V(0, 0.05f, 0)), "hint_plane");
        var bb = Make("bebroken", w);
        bb.tag = "bebroken";
        // Three stacked segments at heights 0.5, 1.5 and 2.5 sit under the tagged bebroken child,
        // which holds the break clip as its default without playing it.
        for (int i = 0; i < 3; i++) Rend(Make("segment" + i, bb, V(0, 0.5f + i, 0)), "brickwall_" + (type - 1));
        Anim(bb, false, true, Clip("break", 1));
        return Engine.Prefab(w);
    }

    static void PlayerClips(GameObject player)
    {
        // run comes first, so with playAutomatically it is the default clip the player starts in.
        var clips = new System.Collections.Generic.List<AnimationClip> { Clip("run", 0.6f) };
        clips.Add(Clip("idle", 1));
        // Each strike clip sends _EventAttackBegin at 0, _EventWallBroken_Arg with its own name at
        // 0.2, and _EventAttackEnd near its end: at 0.35 of 0.4 seconds for attack1 and attack2,
        // at 0.45 of 0.5 for jump.
        foreach (var n in new[] { "attack1", "attack2", "jump" })
            clips.Add(Clip(n, n == "jump" ? 0.5f : 0.4f, 0f, "_EventAttackBegin", null, 0.2f, "_EventWallBroken_Arg", n,
                n == "jump" ? 0.45f : 0.35f, "_EventAttackEnd", null));
        clips.Add(Clip("hurt", 0.8f));
        clips.Add(Clip("fall", 0.6f));
        clips.Add(Clip("happy", 0.8f));
        clips.Add(Clip("excited", 0.8f));
        Anim(player, true, true, clips.ToArray());
    }

    static void Game()
    {
        var cam = MainCamera(V(0, 3, -10));
        var camGo = cam.gameObject;
        // Left without a clip: _MainGame._PlayBackgroundAudio fills it from the game_music clips.
        Audio(camGo);
        camGo.AddComponent<CameraEffectScript>();
        // Two components of the same type on one object, so each is handed to _MainGame by
        // reference below rather than found by type.
        var attack = camGo.AddComponent<_TextureButtonControl>();
        attack.m_BtnTexNormal = Tex("attack_normal", 100, 100);
        attack.m_BtnTexClicked = Tex("attack_clicked", 100, 100);
        var jump = camGo.AddComponent<_TextureButtonControl>();
        jump.m_BtnTexNormal = Tex("jump_normal", 100, 100);
        jump.m_BtnTexClicked = Tex("jump_clicked", 100, 100);

        GUIManager();

        // This one template serves both the player's faces and _MainGame's hints, which copy it at
        // this position.
        var face = Make("UIFaceTexture", null, V(0.5f, 0.5f, 10));
        face.AddComponent<GUITexture>();
        face.AddComponent<_UIFaceTexture>();
        Engine.Prefab(face);

        // the target where walls and tiles are removed
        var target = Make("BrickWallTarget", null, V(-8, 0, 0));
        // Ground and wall-plane tiles get this transform as their _MoveObject target.
        target.tag = "bebrokenTarget";
        Audio(target);
        target.AddComponent<_BrickWallTarget>().brokenSounds = Sounds("brick_break_", 7);

        // the player
        var lifeBar = Make("LifeBar");
        lifeBar.AddComponent<_PlayerLifeBar>();
        string[] bars = { "UI_PlayerLifeBar", "UI_PlayerLifeBar_Fist", "UI_lifebar_star" };
        // Pixel rectangles: the bar runs from x 10 to 210, and the fist and the star share the
        // 30-pixel square at (195, 275) over its right end; the star starts hidden.
        Rect[] insets = { new Rect(10, 280, 200, 20), new Rect(195, 275, 30, 30), new Rect(195, 275, 30, 30) };
        for (int i = 0; i < 3; i++)
        {
            var g = Make(bars[i], lifeBar).AddComponent<GUITexture>();
            g.texture = Tex(bars[i].ToLower(), 32, 32);
            g.pixelInset = insets[i];
            if (i == 2) g.gameObject.active = false;
        }

        var combo = Text("ComboText", null, V(0, 5, 0), "");
        Anim(combo, false, true, Clip("combo", 0.5f));
        var move = Text("MoveText", null, V(0, 4, 0), "");
        // movetext sends _TextBegin at its start and _TextEnd at its end, one second later.
        Anim(move, false, true, Clip("movetext", 1, 0f, "_TextBegin", null, 1f, "_TextEnd", null));
        move.AddComponent<_TextMoveEffect>().textColor = Color.red;

        var effectTime = Make("UI_EffectTime", null, V(0.5f, 0.8f, 0));
        effectTime.AddComponent<GUIText>();
        var progress = Make("UI_TimeProgress");
        var pg = progress.AddComponent<GUITexture>();
        pg.texture = Tex("time_progress", 80, 20);
        pg.pixelInset = new Rect(200, 250, 80, 20);

        var player = Make("Player");
        player.tag = "Player";
        Audio(player);
        PlayerClips(player);
        var avatar = player.AddComponent<_Avatar>();
        avatar.rightFist = Make("RightFist", player, V(1, 1.5f, 0)).transform;
        // Both fists share one point, (1, 1.5, 0) from the player; the leg sits a unit lower.
        avatar.leftFist = Make("LeftFist", player, V(1, 1.5f, 0)).transform;
        avatar.rightLeg = Make("RightLeg", player, V(1, 0.5f, 0)).transform;
        var ps = Make("HuSheng", player, V(0, 1, 0)).AddComponent<_ParticleSys>();
        ps.uiEffectTime = effectTime;
        ps.uiTimeProgress = progress;
        avatar.playerLifebar = lifeBar;
        avatar.playerAudios = Sounds("player_", 5);
        avatar.uiComboExp = combo;
        avatar.uiMoveTextExp = move;
        avatar.uiFaceTexturePrefab = face;
        avatar.faceTextures = Texs("face_", 7);

        // walls and their spawner
        var debris = Make("Debris");
        Rend(debris, "brickwall_0");
        debris.AddComponent<_AutoDestroy>();
        Engine.Prefab(debris);
        var dusts = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            var d = Make("Dust_" + i);
            Rend(d, "dust_" + i);
            d.AddComponent<_AutoDestroy>();
            dusts[i] = Engine.Prefab(d).transform;
        }
        var lineMat = new Material("hint_line");
        var walls = new Transform[4];
        // Wall types 1 to 4 share the debris template, the first dust and the hint line material;
        // the spawner below gets all four dusts.
        for (int i = 0; i < 4; i++) walls[i] = WallPrefab(i + 1, debris.transform, dusts[0], lineMat).transform;
        // At x = 60, like the tile spawners.
        var spawn = Make("BrickWallRespawn", null, V(60, 0, 0)).AddComponent<_BrickWallRespawn>();
        spawn.objectList = walls;
        spawn.allBrickWallMaterial = Mats("brickwall_", 16);
        spawn.dustPrefabs = dusts;
        spawn.lastObjectType = -1;

        // ground and wall-plane tiles
        Spawner("GroundRespawn", "groundRespawn", Tile("Ground", "ground", target.transform, false), "ground_", new Material[0]);
        // Wall-plane tiles get plane_0 to plane_3 for their child planes, while ground tiles above
        // get an empty array, not null.
        Spawner("WallPlaneRespawn", "wallplaneRespawn", Tile("WallPlane", "wallplane", target.transform, true), "wallplane_", Mats("plane_", 4));

        var tp = Make("Teleport");
        var te = tp.AddComponent<_TeleportEffect>();
        te.teleportTex = Tex("teleport", 480, 320);
        te.teleportPS = Make("TeleportPS", tp);
        Rend(te.teleportPS, "teleport_ps");

        // the score panel: a cube whose faces turn toward the camera one by one
        var arrow = Make("BrickScoreArrow", null, V(3, 3, -2));
        Rend(arrow, "brickscore_arrow");
        // Both the arrow and its drag label start hidden.
        Text("text", arrow, V(0, 0.5f, 0), "drag").active = false;
        arrow.active = false;
        var panel = Make("ScorePanel", null, V(0, 3, 0));
        var bs = Make("BrickScore", panel);
        Rend(bs, "brickscore_0");
        var score = bs.AddComponent<_BrickScore>();
        score.brickMaterials = Mats("brickscore_", 4);
        score.brickscore_arrow = arrow;
        // show lasts one second and sends _AnimationEvent with 1 at its end.
        Anim(bs, false, true, Clip("show", 1, 1f, "_AnimationEvent", 1));
        string[] faces = { "TotalScore", "HighScore", "More", "OpenFeint" };
        // each face sits where Euler(90*i,0,0) turns the front face (0,0,-2)
        Vector3[] facePos = { V(0, 0, -2), V(0, 2, 0), V(0, 0, 2), V(0, -2, 0) };
        for (int i = 0; i < 4; i++)
        {
            var f = Text(faces[i], bs, facePos[i], "");
            f.transform.localRotation = Quaternion.Euler(90 * i, 0, 0);
            // The 4 x 4 colliders make each face clickable; only the last two faces get
            // _BrickScore_Btn.
            f.AddComponent<BoxCollider>().size = V(4, 4, 0.1f);
            if (i >= 2) f.AddComponent<_BrickScore_Btn>();
        }
        // Hidden until _MainGame.Update sees the round end and activates it with its children.
        bs.active = false;
        var record = Make("PS_HighScore", panel, V(0, 2.5f, 0));
        Rend(record, "ps_highscore");
        record.active = false;

        // On the camera, so _PlayBackgroundAudio uses the clipless source added above; the three
        // hint textures match hint indexes 0 to 2.
        var game = camGo.AddComponent<_MainGame>();
        game.player = avatar;
        game.brickScore = bs;
        game.attackButton = attack;
        game.jumpButton = jump;
        game.hintTextures = Texs("hint_", 3, 128, 64);
        game.uiFaceTexturePrefab = face;
        game.backgroundAudios = Sounds("game_music_", 3);
    }

    // ---- 3: the menu wall test ----

    static void MenuTest()
    {
        // The same camera, music, background and fist as the menu, but without the rotate clips.
        var cam = MainCamera(V(0, 1, -1.36f));
        var camGo = cam.gameObject;
        Audio(camGo, "menu_music");
        Rend(Make("background", camGo, V(0, 0, 12)), "background");
        Rend(Make("PS_Fist", camGo, V(0, -0.5f, 3)), "ps_fist");

        var dust = Make("DustPar", null, V(0, 1, 3));
        Rend(dust, "dust");
        dust.active = false;
        var mini = Make("MiniDust");
        Rend(mini, "mini_dust");
        mini.AddComponent<_AutoDestroy>();
        Engine.Prefab(mini);

        var wall = Make("WallMenu", null, V(0, 1, 3));
        Audio(wall);
        string[] names = { "BrickButton_p1", "BrickButton_p2", "BrickButton_p4" };
        for (int i = 0; i < names.Length; i++)
        {
            // One column at x = 0 with local heights 0.6, 0 and -0.6, like the menu's right
            // column.
            var b = Make(names[i], wall, V(0, 0.6f - 0.6f * i, 0));
            Rend(b, "wall_menu_0");
            b.AddComponent<Rigidbody>().isKinematic = true;
            b.AddComponent<_BrickButton_Test>();
            // Each drop clip below plays by itself from the first frame and sends _PlayAudio at
            // its very end: at 0.5, 0.7 and 0.9 seconds for the three bricks.
            Audio(b, "brick_sound");
            // each brick lands with its own sound as the level opens
            Anim(b, true, true, Clip("drop", 0.5f + 0.2f * i, 0.5f + 0.2f * i, "_PlayAudio", null));
        }
        // The wall's clip does not play by itself; when played, it sends _PlayAudio naming the
        // first two bricks at 0.3 and 0.6 seconds and _AnimEvent at 1 second of its 2.
        Anim(wall, false, true, Clip("wall", 2, 0.3f, "_PlayAudio", "BrickButton_p1", 0.6f, "_PlayAudio", "BrickButton_p2", 1f, "_AnimEvent", null));

        var name = Make("GameName", null, V(0, 2.5f, 3));
        name.AddComponent<_GameName>().menuwall = wall;
        Anim(name, true, true, Clip("name", 1, 1f, "_AnimEvent", null));
        // Engine.Frame begins an animation only on a live object, so the name clip starts on the
        // first frame that finds GameName active.
        name.active = false;

        var mw = wall.AddComponent<_MenuWall_Test>();
        mw.wallMaterials = Mats("wall_menu_", 3);
        mw.audioClips = Sounds("menu_test_sound_", 2);
        mw.mGameName = name;
        mw.mDustPar = dust;
        mw.miniDustPrefab = mini;

        // The test menu script gets the same wiring as _MainMenu in the menu level.
        var mm = camGo.AddComponent<_MainMenu_Test>();
        mm.WallMenu = wall;
        mm.backgroundMat = Mats("menu_background_", 3);
        mm.versionText = Text("VersionText", null, V(2.5f, -0.4f, 3), "v1.0");
        mm.copyrightText = Text("CopyrightText", null, V(-2.5f, -0.4f, 3), "(c) copyright");
    }
}
