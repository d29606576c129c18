/*
 * Keeps game-wide state in static fields: the signed-in user's details, friend, event and
 * leaderboard lists, award and message objects, gift and sale flags, boss-world state, and string
 * keys for sounds, music, PlayerPrefs and chests. Being static, these values belong to the type,
 * not to the singleton's GameObject. The instance's Start keeps that object alive across scene
 * loads and derives isMaxTurnInBossWorld from the saved boss-mode turn count. GameContext is a
 * separate singleton holding per-instance settings: which leaderboards, tournament and saves go
 * through the server, tutorial flags and the player's PvP rank text.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class GAMESTATE : Singleton<GAMESTATE>
{
    public static List<string> ListIdFriend = new List<string>();
    public static List<EventGame> EV = new List<EventGame>();
    public static List<UserEndless> ENDLESS = new List<UserEndless>();
    public static bool GetEvent = false;
    /// <summary>
    /// Fixed at 101 slots, all null until something assigns them.
    /// </summary>
    public static string[] Url = new string[101];
    public static string user_firts_name;
    public static string user_last_name;
    public static string user_id;
    public static string user_email;
    public static Texture2D avatar;
    public static Award award = new Award();
    public static AwardEvent awardevent = new AwardEvent();
    public static Message Mes = new Message();
    public static int IsGift = 0;
    public static int IsMessage = 0;
    public static int IsListGift = 0;
    public static int _has_rentpack = 0;
    public static int hasLiveOps = 0;
    public static int CheckClamGive;

    /// <summary>
    /// Has no initializer, so it stays null until code in this assembly sets it through the
    /// internal setter.
    /// </summary>
    public static string SOUND_SHIPSWITCH { get; internal set; }
    public static string SOUND_CLICK_GETCOINDAILY = "daily_gift";
    public static bool isPvP = false;
    public static string nameEvent = "eventE";

    public static int lastLoseLevel = 0;

    //Boss. World
    public static BossWorld bossWorld = new BossWorld();

    public static bool isMaxTurnInBossWorld;

    public static DataBestSale dataBestSale;

    /// <summary>
    /// Left at DateTime.MinValue until assigned.
    /// </summary>
    public static System.DateTime timeStartBestSale;
    public static System.DateTime timeStartBestSaleInDevice;

    public static bool isBossWorld = false;

    public static bool isFirstTimeStart = true;
    private void Start()
    {
        // Keeps this object, and its Start-time check, alive across scene changes.
        DontDestroyOnLoad(gameObject);
        // Three or more saved turns mark the limit as reached, while 2 leaves it false; before
        // Start runs, the flag holds its default of false.
        if (PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0) >= 3)
        {
            isMaxTurnInBossWorld = true;
        }
        else isMaxTurnInBossWorld = false;
    }
    public static List<UserDataLeadBoard> usLB = new List<UserDataLeadBoard>();

    public static bool isBestSale = false;
    public static int typeDevice = 1;
    //Sound Name
    public static string SOUND_CLICK = "ClickButtonMachine";
    public static string SOUND_DAILY_START = "dailygift_start";
    public static string SOUND_DAILY_SUCCESS = "daily_gift_success";
    public static string SOUND_DAILYTASK_START = "daily_task_start";
    public static string SOUND_DAILYTASK_SUCCESS = "daily_task_success";
    public static string SOUND_ENEMY_DIE = "Enemy_Die";
    public static string SOUND_STONE_EXPLOSE = "Stone_Explose";
    public static string SOUND_EXPLOSE1 = "Grenade_explosion";
    public static string SOUND_COIN = "smb_coin";
    public static string SOUND_SPIN = "quaythuong1";
    public static string SOUND_BOMB = "Bomb+1";
    public static string SOUND_BULLET10 = "Bullet10";
    public static string SOUND_TRANSFORM10 = "Transform10";
    public static string SOUND_BOSS_WORLD = "SoundBoss";
    public static string SOUND_MINI_4 = "BulletLaser4";
    public static string SOUND_MINI_5 = "BulletThunder";
    public static string SOUND_MINI_3 = "BulletRocket3";
    public static string SOUND_MINI_FLY = "MiniShipFly";
    public static string SOUND_MINI_1_2 = "YellowShot";

    public static string MUSIC_MENU1 = "Home 1";
    public static string MUSIC_MENU2 = "Home 2";
    public static string MUSIC_GAMEPLAY1 = "Play 1";
    public static string MUSIC_GAMEPLAY2 = "Play 2";
    public static string MUSIC_VICTORY2 = "victory2";
    public static string MUSIC_DEFEAT = "Defeat 2";
    public static string MUSIC_BOSS_WORLD = "BgBossWorld";
    //pref
    public static string PREF_CLAIM_DAILY_QUEST = "ClaimDailyQuest";
    public static string PREF_CLAIM_ITEM_QUEST = "ClaimItemQuest";
    public static string PREF_ITEM_QUEST_PROGRESS = "ItemQuestProgress";
    public static string PREF_ITEM_QUEST_ID = "ItemQuestId";

    public static string NORMAL_CHEST = "NormalChest";
    public static string EPIC_CHEST = "EpicChest";
    public static string PIECE = "Piece";
    public static string TICKET = "TicketMiniship";
    public static string CLAIM_CHEST_BOSS = "ClaimChestBoss";
    public static string STATE_GUN10_ENDLESS = "StateGun10Endless";
}

public class GameContext : TSingleton<GameContext>
{
    /// <summary>
    /// Defaults to false, unlike the three server flags below, which start true.
    /// </summary>
    public bool usingAbiServerForGlobalLeaderboard { get; set; }
    public bool usingAbiServerForPVPLeaderboard = true;
    public bool usingAbiServerForTournament = true;
    public bool usingAbiServerForSaveGame = true;
    public float lastSpawShipTime;

    public GameContext() { }

    public bool isTutorial;
    public bool isLevel1;

    #region PVP

    public bool globalPVPBoard;
    public string MyGlobalPVPRank;
    public string MyBagdePVPRank;


    #endregion

}
