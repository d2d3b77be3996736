using UnityEngine;

/// <summary>
/// Settings and state shared by every script. Wall tables are indexed by wall type - 1; the
/// distances fit a player at x = 0 whose fists and leg stand 1 unit ahead of it.
/// </summary>
public class _GlobalData
{
    // game states
    public const int GS_MENU = 0;
    public const int GS_HELP = 1;
    public const int GS_ISQUIT = 2;
    public const int GS_READY = 3;
    public const int GS_PLAY = 4;
    public const int GS_TELEPORT = 5;
    public const int GS_GAMEEND = 6;
    public const int GS_STOP = 7;

    // game modes
    public const int GM_TUTORIAL = 0;
    public const int GM_CHALLENGE = 1;

    // attack kinds
    public const int ATK_LEFT = 1;
    public const int ATK_RIGHT = 2;
    public const int ATK_JUMP = 3;
    public const int ATK_INVINCIBLE = 4;

    public enum KEY_TYPE
    {
        KEY_FIST = 1,
        KEY_LEGS = 2,
    }

    // a hit counts while the wall stands between MIN and MAX ahead of the limb
    public static float[] ATTACK_DISTANCE_MIN = new float[] { 2f, 2f, 2.5f, 1.5f };
    public static float[] ATTACK_DISTANCE_MAX = new float[] { 6f, 6f, 6.5f, 5.5f };
    // how far ahead of the hit window the hint plane is drawn
    public static float[] ATTACK_AREA_LENGTH = new float[] { 4f, 4f, 4f, 4f };
    // an unbroken wall closer to the player than this collides with it
    public static float[] COLLIDE_DISTANCE = new float[] { 1.5f, 1.5f, 1.5f, 1f };
    public static int[] BRICK_WALL_DMG = new int[] { 10, 15, 20, 25 };
    public static int[] WALL_BASE_SCORE = new int[] { 10, 20, 30, 40 };
    // spawn rates of the four wall types, for difficulty 0 (easy) and 1 (normal)
    public static float[][] RESPAWN_RATE = new float[][] {
        new float[] { 0.4f, 0.3f, 0.2f, 0.1f },
        new float[] { 0.25f, 0.25f, 0.25f, 0.25f } };

    public const int PLAYER_BASE_LIFE = 100;
    public const int DEFAULT_SPEED = 15;
    public const int ADD_SPEED_DELTA = 10;
    public const int TOP_MAX = 5;
    public static int HintLineTimes = 3;

    public static int gameState = GS_MENU;
    public static int gameMode = GM_CHALLENGE;
    public static int currentDifficultLevel = 0;
    public static int moveSpeed = DEFAULT_SPEED;
    public static float animationSpeed = 1.0f;
    public static int sceneTextureIndex = 0;
    public static Transform nearlyWall;
    public static bool playerInvincible = false;
    public static bool isReadyStart = false;
    // 1 is on
    public static int enableBackgroundMusic = 1;
    public static int enableGameSound = 1;
}
