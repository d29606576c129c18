/*
 * Holds shared bullet settings: player and enemy masks, status and skin colours, per-type scales,
 * hit boxes and per-ship sprite arrays. The instance getter loads the MG/MGBulletConfig prefab
 * from Resources on first access and caches its component. Resources.Load does not instantiate the
 * prefab, so the getter hands out the asset's component.
 */
using UnityEngine;

[System.Serializable]
public class FloatArray
{
    public float[] array;
}

public class MGBulletConfig : MonoBehaviour
{
    public static MGBulletConfig _instance;
    public static MGBulletConfig instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<GameObject>("MG/MGBulletConfig").GetComponent<MGBulletConfig>();
                _instance.gameObject.name = "MGBulletConfig";
            }

            return _instance;
        }
    }

    public LayerMask playerMask;
    public LayerMask enemyMask;

    public Color colorBurned = Color.yellow;
    public Color colorChilled = Color.cyan;
    public Color colorToxic = Color.green;
    public Color colorEvolveS1 = Color.magenta;
    public Color colorEvolveS2 = Color.cyan;

    public Color colorShip1Skin4 = Color.cyan;
    public Color colorShip3Skin4 = Color.cyan;

    [Tooltip("Bullet visual scale based on type (level).")]
    public FloatArray[] typeScale;
    public Sprite[] imageBull;
    public Sprite[] imageBullMini;

    public BoxCollider2D[] hitBoxes;

    public Sprite[] ship1_bull_sprites;

    public Sprite[] ship2_bull_sprites;

    public Sprite[] ship3_bull_sprites;

    public Sprite[] ship4_bullMain_sprites;
    public Sprite[] ship4_bullSub_sprites;

    public Sprite[] ship5_bullSub_sprites;

    public Sprite[] ship6_bullMain_sprites;
    public Sprite[] ship6_bullSub_sprites;
    public Sprite[] ship6_bullExp_sprites;

    public Sprite[] ship7_bullMain_sprites;

    public Sprite[] ship8_bullMain_sprites;
    public Sprite[] ship8_bullSub_sprites;

    public Sprite[] ship9_bullSub_sprites;
    public Sprite[] ship9_bullHoming_sprites;
    public Sprite[] ship9_bullShieldWave_sprites;

    public Sprite[] ship10_bullMain1_sprites;
    public Sprite[] ship10_bullMain2_sprites;
    public Sprite[] ship10_bullSub1_sprites;
    public Sprite[] ship10_bullSub2_sprites;
    public Sprite[] ship10_bullArrow_sprites;

    /// <summary>
    /// Keeps the object across scene loads. This runs only when the component is on an object that
    /// is instantiated or placed in a scene.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
