using UnityEngine;

/// <summary>
/// Session-wide item and mode flags, plus the saved ship, mini ship, piece and endless records.
/// Purchase state (vip) stays 0 unless something sets it.
/// </summary>
public class ItemManager : Singleton<ItemManager>
{
    public static bool isPause;
    public static bool isSpecialMode;
    public static int levelSpecial;
    public static bool isDrag;
    public static bool isBottom;

    public static bool activeBoom;
    public static bool activeInvi;
    public static bool isInvi;
    public static bool life;
    public static bool powerUp;
    public static bool superPower;
    public static int numPower;
    public static int numSuper;

    public static bool isQuestAvaiable;
    public static int dropRateQuest;
    public static bool checkDrop;
    public static bool statusFirstGame;
    public static bool isPassCampaign;
    public static bool isBackSelectLV;
    public static int levelShowRecommend;
    public static int lvBossSee;
    public static bool isLoadingMulti;

    public static int countAvaiableMini;
    public static int startShip;
    public static int shipTryNow;
    public static int skinTryNow;
    public static int miniShipTryNow;

    public static int indexSkinSpaceship1;
    public static int indexSkinSpaceship2;
    public static int indexSkinSpaceship3;
    public static int indexSkinSpaceship4;
    public static int indexSkinSpaceship5;
    public static int indexSkinSpaceship6;
    public static int indexSkinSpaceship7;
    public static int indexSkinSpaceship8;

    public static float sizeYCamera = 5f;
    public static int vip;

    public int gold
    {
        get { return Global.player.coin; }
    }

    void Start()
    {
        // The skin each ship wears, as saved under the keys GameManager restores after a trial.
        indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1, 0);
        indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2, 0);
        indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3, 0);
        indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4, 0);
        indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5, 0);
        indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6, 0);
        indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7, 0);
        indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8, 0);
    }

    public static string GetSpaceShipPrefs(int type)
    {
        // Ship `type` (1-10) keeps its upgrade level under this key; 0 means not unlocked.
        return "SpaceShip" + type;
    }

    public int GetMiniShip(int type)
    {
        // 1 when mini ship `type` (1-5) is owned.
        return PlayerPrefs.GetInt("MiniShip" + type, 0);
    }

    public int GetPowerMiniShip(int type)
    {
        return Mathf.Clamp(PlayerPrefs.GetInt("PowerMiniShip" + type, 0), 0, 10);
    }

    public int GetBestTimeEndless()
    {
        return PlayerPrefs.GetInt("BestTimeEndless", 0);
    }

    public void SetBestTimeEndless(int time)
    {
        // The time is kept with the wave it was reached on, the pair TimeController compares.
        PlayerPrefs.SetInt("BestTimeEndless", time);
        PlayerPrefs.SetInt("HighWave", LevelManager.Instance.GetWave());
    }

    public void AddPiece(int num)
    {
        PlayerPrefs.SetInt("Piece", PlayerPrefs.GetInt("Piece", 0) + num);
    }
}
