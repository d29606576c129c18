/*
 * Plain data types for game and server records: feature switches, messages, awards, events, rental
 * and offer packs, leaderboard and user entries, and boss world state. They hold no logic beyond
 * constructors that copy their arguments into fields. Types marked Serializable can be saved or
 * edited by Unity, and the types with Sprite fields hold Unity asset references rather than plain
 * values.
 */
using UnityEngine;
/// <summary>
/// One int switch per feature; a field missing from deserialized data keeps the int default of 0.
/// </summary>
[System.Serializable]
public class ControlFirebaseDatabase
{
    public int isEvent;
    public int isListGive;
    public int isMessage;
    public int isGiveForAllUser;
    public int isGiveByCheck;
    public int isLiveOps;
    public int isBossMode;
    public int isBestSale;
}
[System.Serializable]
public class BonusShipInfo
{
    public int id;
    public float percentBonus;
    /// <summary>
    /// A new instance counts as owned unless its data sets this to false.
    /// </summary>
    public bool isOwned = true;
}
[System.Serializable]
public class Message
{
    public int type;
    /// <summary>
    /// Empty defaults keep both strings non-null on a freshly created instance.
    /// </summary>
    public string Content = "";
    public string Url = "";
}

/// <summary>
/// Not marked Serializable, unlike most types here; it holds twenty int fields, all starting at 0.
/// </summary>
public class Set1
{
    public int pice;
    public int normalChest;
    public int epicChest;
    public int coin;
    public int B;
    public int DanB;
    public int DanP;
    public int Heart;
    public int Bomb;
    public int Shield;
    public int SungDo;
    public int SungXanh;
    public int SungVang;
    public int SungDuoi;
    public int SungLaser;
    public int SungLan;
    public int SungXuyen;
    public int SungHaiTac;
    public int SungHuyDiet;
    public int Sung10;
}
public class Set2
{
    public int Data;
}
public class Set3
{
    public int Data;
}
public class Check
{
    public string id;
    /// <summary>
    /// The empty constructor is declared explicitly because adding the string constructor removes
    /// the implicit parameterless one, and default construction would otherwise fail to compile.
    /// </summary>
    public Check()
    {

    }
    public Check(string id)
    {
        this.id = id;
    }
}
public class AwardEvent {
    public int Gold;
    public int Crytals;
    /// <summary>
    /// As in Check, the empty constructor keeps default construction available next to the
    /// two-value one.
    /// </summary>
    public AwardEvent()
    {
        
    }
    public AwardEvent(int Gold, int Crytals)
    {
        this.Gold = Gold;
        this.Crytals = Crytals;
    }
}
public class Award
{
    public string Tit;
    /// <summary>
    /// These three fields are strings, not instances of the Set1, Set2 and Set3 classes that share
    /// their names.
    /// </summary>
    public string Set1;
    public string Set2;
    public string Set3;
    public Award()
    {
       
    }
    public Award(string Tit, string Set1, string Set2, string Set3)
    {
        this.Tit = Tit;
        this.Set1 = Set1;
        this.Set2 = Set2;
        this.Set3 = Set3;
    }
}
[System.Serializable]
public class EventGame
{
    public int a;
    public string b;
    public string c;
    public int d;
    public int e;
   
    public EventGame()
    {
    
    }
    /// <summary>
    /// Copies each argument into the field of the same name, in argument order.
    /// </summary>
    public EventGame(int a, string b, string c, int d, int e)
    {
        this.a = a;
        this.b = b;
        this.c = c;
        this.d = d;
        this.e = e;
    }
}

/// <summary>
/// Holds 100 numbered level fields plus Endless, each starting with a preset string; because the
/// class is Serializable, a deserialized copy can replace any of them.
/// </summary>
[System.Serializable]
public class Tutorial
{
    public string level_1 = "https://goo.gl/KRCoCy";
    public string level_2 = "https://goo.gl/ara9g6";
    public string level_3 = "https://goo.gl/ithVQq";
    public string level_4 = "https://goo.gl/gpjFfk";
    public string level_5 = "https://goo.gl/R2utx1";
    public string level_6 = "https://goo.gl/PJKnKo";
    public string level_7 = "https://goo.gl/daezo4";
    public string level_8 = "https://goo.gl/hedaiA";
    public string level_9 = "https://goo.gl/bwXPWg";
    public string level_10 = "https://goo.gl/dmHeex";
    public string level_11 = "https://goo.gl/1qpRme";
    public string level_12 = "https://goo.gl/CviuYN";
    public string level_13 = "https://goo.gl/V9tYZ8";
    public string level_14 = "https://goo.gl/8F1L4n";
    public string level_15 = "https://goo.gl/j8SMFD";
    public string level_16 = "https://goo.gl/AJQ2UH";
    public string level_17 = "https://goo.gl/f2EJG2";
    public string level_18 = "https://goo.gl/e3Uw8a";
    public string level_19 = "https://goo.gl/tTpJhy";
    public string level_20 = "https://goo.gl/pPaKei";
    public string level_21 = "https://goo.gl/SKXEbA";
    public string level_22 = "https://goo.gl/9kTeYk";
    public string level_23 = "https://goo.gl/d8fmvA";
    public string level_24 = "https://goo.gl/xMBdaU";
    public string level_25 = "https://goo.gl/wvrdpM";
    public string level_26 = "https://goo.gl/1nMmAk";
    public string level_27 = "https://goo.gl/DMRw4a";
    public string level_28 = "https://goo.gl/mdRoUK";
    public string level_29 = "https://goo.gl/Ejm5sM";
    public string level_30 = "https://goo.gl/wAoMng";
    public string level_31 = "https://goo.gl/B66JZV";
    public string level_32 = "https://goo.gl/pQoR1Z";
    public string level_33 = "https://goo.gl/oj6Bm5";
    public string level_34 = "https://goo.gl/Guihmh";
    public string level_35 = "https://goo.gl/z2xMqV";
    public string level_36 = "https://goo.gl/zuvTga";
    public string level_37 = "https://goo.gl/dqm9rt";
    public string level_38 = "https://goo.gl/xpWm6F";
    public string level_39 = "https://goo.gl/CyKCQe";
    public string level_40 = "https://goo.gl/1XJZqD";
    public string level_41 = "https://goo.gl/gVu33s";
    public string level_42 = "https://goo.gl/baWxLr";
    public string level_43 = "https://goo.gl/JN1qNG";
    public string level_44 = "https://goo.gl/fiMTXb";
    public string level_45 = "https://goo.gl/giZKmC";
    public string level_46 = "https://goo.gl/58i5sv";
    public string level_47 = "https://goo.gl/eSUqtd";
    public string level_48 = "https://goo.gl/L6kw5Y";
    public string level_49 = "https://goo.gl/yoPiBG";
    public string level_50 = "https://goo.gl/i57Y5s";
    public string level_51 = "https://goo.gl/DssQWB";
    public string level_52 = "https://goo.gl/a7zTu4";
    public string level_53 = "https://goo.gl/fDDD1Q";
    public string level_54 = "https://goo.gl/3k2AQ8";
    public string level_55 = "https://goo.gl/pb97A6";
    public string level_56 = "https://goo.gl/8aW7kv";
    public string level_57 = "https://goo.gl/93sHkM";
    public string level_58 = "https://goo.gl/Z9FdRz";
    public string level_59 = "https://goo.gl/VAgH1j";
    public string level_60 = "https://goo.gl/trZGXh";
    public string level_61 = "https://goo.gl/UHa1CY";
    public string level_62 = "https://goo.gl/ViooYF";
    public string level_63 = "https://goo.gl/AtHdar";
    public string level_64 = "https://goo.gl/RBrixH";
    public string level_65 = "https://goo.gl/SrS1ey";
    public string level_66 = "https://goo.gl/MuFBsu";
    public string level_67 = "https://goo.gl/pBb1M7";
    public string level_68 = "https://goo.gl/nAwwMo";
    public string level_69 = "https://goo.gl/akp8Xt";
    public string level_70 = "https://goo.gl/xPuKNT";
    public string level_71 = "https://goo.gl/CfEAeR";
    public string level_72 = "https://goo.gl/NGd8bm";
    public string level_73 = "https://goo.gl/3tkhzj";
    public string level_74 = "https://goo.gl/ds9TEU";
    public string level_75 = "https://goo.gl/2ZEBFm";
    public string level_76 = "https://goo.gl/xycZTS";
    public string level_77 = "https://goo.gl/7ZHzAD";
    public string level_78 = "https://goo.gl/STVXUy";
    public string level_79 = "https://goo.gl/nnzhgZ";
    public string level_80 = "https://goo.gl/VtDYRt";
    public string level_81 = "https://goo.gl/v3qV2Q";
    public string level_82 = "https://goo.gl/kHbhUr";
    public string level_83 = "https://goo.gl/RYpd1Y";
    public string level_84 = "https://goo.gl/aXFXB6";
    public string level_85 = "https://goo.gl/miompc";
    public string level_86 = "https://goo.gl/dG73gL";
    public string level_87 = "https://goo.gl/hK9BFY";
    public string level_88 = "https://goo.gl/A6gAJK";
    public string level_89 = "https://goo.gl/G2UnDV";
    public string level_90 = "https://goo.gl/V1PnUd";
    public string level_91 = "https://goo.gl/Az64Vm";
    public string level_92 = "https://goo.gl/24Wbhg";
    public string level_93 = "https://goo.gl/nT4ZJs";
    public string level_94 = "https://goo.gl/qHBWyP";
    public string level_95 = "https://goo.gl/6KfVhj";
    public string level_96 = "https://goo.gl/pnXbbs";
    public string level_97 = "https://goo.gl/wfkKmx";
    public string level_98 = "https://goo.gl/2F7p4J";
    public string level_99 = "https://goo.gl/RaEEw6";
    public string level_100 = "https://goo.gl/eYoXL9";
    public string Endless = "https://goo.gl/GH5vx3";
}

/// <summary>
/// Underscore-prefixed fields are ordinary public fields and serialize like the rest; the pack
/// carries two separate price values next to its id and index.
/// </summary>
[System.Serializable]
public class Mini_RentPack
{
    public int _id;
    public int index;
    public string _reference;
    public int _price1;
    public int _price2;
}

[System.Serializable]
public class LiveOps
{
    public int id;
    public string reference;
    public string referenceShip;

    public int price;
}


/// <summary>
/// Pairs a display name with a Sprite asset reference, so instances are filled in the editor rather
/// than from text data.
/// </summary>
[System.Serializable]
public class FullLiveOps
{
    public string _name;
    public Sprite _avatar;
}

/// <summary>
/// Same name and sprite pairing as FullLiveOps, plus a reference string.
/// </summary>
[System.Serializable]
public class Full_RentPack
{
    public string _name;
    public string _reference;
    public Sprite _avatar;
}

/// <summary>
/// Single int wrapper, with both an empty and a value-taking constructor.
/// </summary>
public class DataDame
{
    public int dame;

    public DataDame() { }
    public DataDame(int dame)
    {
        this.dame = dame;
    }
}
[System.Serializable]
public class UserDataLeadBoard
{
    public string idUser;
    public string name;
    /// <summary>
    /// The score is a float here, while UserEndless stores an int score.
    /// </summary>
    public float score;
    public UserDataLeadBoard() { }

    public UserDataLeadBoard(string idUser, string name, float score)
    {
        this.idUser = idUser;
        this.name = name;
        this.score = score;
    }
}
/// <summary>
/// Same id and name pair as UserDataLeadBoard but without a score, and not marked Serializable.
/// </summary>
public class UserData
{
    public string idUser;
    public string name;
    public UserData() { }

    public UserData(string idUser, string name)
    {
        this.idUser = idUser;
        this.name = name;
    }
}
public class UserLucky
{
    public string id;
    public string name;
    public int idLukyReward;
}


public class BossWorld
{
    public int typeBoss;
    public int isBossDie;
    /// <summary>
    /// Current and starting HP share the same default, so a new instance starts at full health.
    /// </summary>
    public float startHpBoss = 1000000;
    public float currentHpBoss = 1000000;
    public int userActice = 2000;
    public string userLucky = "";
    public float k = 300000;
}
