/*
 * Drives HUD pieces: a temperature and goo gauge with a screen tint, the shield and bomb item
 * buttons, skill cooldown bars, a dialog box and short attack-block effects. SetTemperature only
 * buffers values, and LateUpdate applies them at most once per frame, so several calls in one
 * frame cost one UI update with the last values. While the item buttons are not docked, Update
 * moves them after the player's ship every frame. Update also keeps the dialog animator running at
 * real-time speed. Awake builds the two expert item slots.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;

public class MGCanvasHUD : MonoBehaviour
{
    public GameObject gooShakeHint;
    [ContextMenu("ALIGN SKILL CDS")]
    public void AlignSkillCd()
    {
        // Each bar moves to the anchor with the same index: from the 1v3 set when
        // GameManager.Instance.fourPvP is on, otherwise from the 1v1 set. That set needs at least
        // as many anchors as there are bars.
        for (int i = 0; i < progSkillCd.Length; ++i)
        {
            progSkillCd[i].transform.position = (GameManager.Instance.fourPvP ? progSkillAnchors_1v3 : progSkillAnchors_1v1)[i].position;
        }
    }

    public ExpertItemHUDSlot[] expertItems = new ExpertItemHUDSlot[2];

    /// <summary>
    /// This scale is applied to the time fuel background in Start.
    /// </summary>
    Vector3 maxTimeFuelBGScale = new Vector3(1.4f, 1.2f);

    float maxMidPosX = 3.2f;
    public Color screenColorNormal = new Color(0, 0, 0, 0f);

    public Color colorTempNorm = Color.grey;
    public Color colorTempBurn = Color.red;
    public Color colorTempCold = Color.blue;
    // The ship is frozen at 0º, chilled at tempChilled or below and burned at tempBurned or above.
    public float tempChilled = 10f;
    public float tempBurned = 50f;
    Color screenColorTemp;

    float dialogSpeed = 1f;
    float gooAmount;
    public CanvasGroup cgGoo;
    public ParticleSystem fxGooActivate;
    public Image imgGoo;
    public Sprite powerSpriteOverCharge;
    public Sprite powerSpriteNormal;
    public Color powerColorOverCharge;
    public Color powerColorNormal;
    public Animator animDialog;
    public Text txtDialog;
    /// <summary>
    /// These are the last values handed to SetTemperature; LateUpdate passes them on while
    /// needUpdateTemp is set.
    /// </summary>
    private float _tempInFrame;
    private float _gooInFrame;

    public List<BoosterType> resettableBoosters = new List<BoosterType>();
    public Transform tStage;
    public Transform expertItemContainer;
    public GameObject expertItemPrefab;
    public ParticleSystem fxAtkBlockBoss;
    public Transform shieldAnchor;
    public Transform bombAnchor;
    public AudioClip acShield;
    public Sprite[] bombSprites;
    public Sprite[] shieldSprites;
    public Image imgScreenColor;
    public Color screenColorBurned;
    public Color screenColorChilled;
    public Color screenColorFrozen;
    public CanvasGroup cgTemperature;
    public Text txtTemperature;
    public Image imgTemperatureFill;
    public Image imgTemperatureFillEnd;
    public Image imgMarkBurned;
    public Image imgMarkChilled;

    Tween twnFadeTemp;
    Tween twnFadeGoo;

    public CanvasGroup cgBoosters;

    public CanvasGroup cgTimeFuel;
    public CanvasGroup cgTimeFuelBG;
    public GameObject timeFuelContainer;
    public MGProgressBar progTimeFuel;

    public Button buttonShield;
    public Button buttonBomb;

    public MGProgressBar[] progSkillCd;
    public MGProgressBar progAtkImmune;

    public ParticleSystem fxAtkBlock;
    public ParticleSystem fxAtkTaken;

    bool needUpdateTemp;
    public Transform[] progSkillAnchors_1v1;
    public Transform[] progSkillAnchors_1v3;
    public Transform[] progSkillAnchors_2v2;
    Tween twnScreenColor;
    Coroutine corAutoHideBoosters;
    bool alignedSkillCd1stUpdate;

    void LateUpdate()
    {
        if (needUpdateTemp)
        {
            _SetTemperature(_tempInFrame, _gooInFrame);
        }
        needUpdateTemp = false;
    }

    /// <summary>
    /// A negative argument, which is the default, keeps the previously buffered value. So
    /// SetTemperature(-1, 0.5f) changes only the goo and leaves the temperature as it was.
    /// </summary>
    public void SetTemperature(float _temperature = -1, float goo = -1)
    {
        if (_temperature >= 0)
        {
            _tempInFrame = _temperature;
        }
        if (goo >= 0)
        {
            _gooInFrame = goo;
        }

        needUpdateTemp = true;
    }

    void _SetTemperature(float _temperature, float goo = -1)
    {
        if (goo >= 0)
        {
            gooAmount = goo;
        }
        imgGoo.fillAmount = gooAmount;
        // With no goo left, the gauge fades out over 0.3 s after a 1 s delay. A fade already
        // running is not restarted, so repeated empty updates do not push it back.
        if (gooAmount <= 0)
        {
            if (cgGoo.alpha > 0)
            {
                if (twnFadeGoo == null || twnFadeGoo.IsActive() == false)
                {
                    twnFadeGoo = cgGoo.DOFade(0f, 0.3f).SetDelay(1f);
                }
            }
            if (gooShakeHint.activeSelf)
            {
                gooShakeHint.SetActive(false);
            }
        }
        else
        {
            MGUtils.KillTween(twnFadeGoo);
            // Any alpha other than exactly 1, including a half-finished fade, snaps to 0.9.
            if (cgGoo.alpha != 1f)
            {
                cgGoo.alpha = 0.9f;
            }
            if (!gooShakeHint.activeSelf)
            {
                gooShakeHint.SetActive(true);
            }
        }


        txtTemperature.text = _temperature.ToString("F0") + "º";
        // The bar fills from frozen to burned; the colour, the marks and the screen tint follow
        // the band the temperature is in, and the gauge fades out a second after it is normal.
        imgTemperatureFill.fillAmount = _temperature / tempBurned;
        imgMarkBurned.enabled = _temperature >= tempBurned;
        imgMarkChilled.enabled = _temperature <= tempChilled;
        imgTemperatureFill.color = imgMarkBurned.enabled ? colorTempBurn : imgMarkChilled.enabled ? colorTempCold : colorTempNorm;
        imgTemperatureFillEnd.color = imgTemperatureFill.color;
        // The bands are checked in the order burned, frozen, chilled, normal. With the defaults,
        // 60º is burned, 0º frozen, 7º chilled and 30º normal.
        Color screenColor = imgMarkBurned.enabled ? screenColorBurned : _temperature <= 0f ? screenColorFrozen : imgMarkChilled.enabled ? screenColorChilled : screenColorNormal;
        // screenColorTemp holds the last requested tint, so the 0.4 s tween restarts only when the
        // band changes, not on every update.
        if (screenColor != screenColorTemp)
        {
            screenColorTemp = screenColor;
            SetScreenColor(screenColor);
        }
        if (imgMarkBurned.enabled || imgMarkChilled.enabled)
        {
            MGUtils.KillTween(twnFadeTemp);
            cgTemperature.alpha = 1f;
        }
        else if (cgTemperature.alpha > 0 && (twnFadeTemp == null || twnFadeTemp.IsActive() == false))
        {
            twnFadeTemp = cgTemperature.DOFade(0f, 0.3f).SetDelay(1f);
        }
    }
    public void SetScreenColor(Color c)
    {
        // The running tween is killed without jumping to its end, so the new tween starts from
        // whatever colour is currently on screen.
        if (twnScreenColor != null && twnScreenColor.IsActive())
        {
            twnScreenColor.Kill(false);
        }

        twnScreenColor = imgScreenColor.DOColor(c, 0.4f).SetEase(Ease.Linear);
    }

    public void ShowBoosters(bool isShown)
    {
    }



    /// <summary>
    /// Waits 1.25 s of scaled time before asking the boosters to hide.
    /// </summary>
    IEnumerator AutoHideBoosters()
    {
        yield return new WaitForSeconds(1.25f);
        ShowBoosters(false);
    }

    public void ShowTimeFuel(bool isShown)
    {
    }

    void Start()
    {
        cgTimeFuelBG.transform.localScale = maxTimeFuelBGScale;
        UpdateBoosters();
        ShowBoosters(true);
    }

    public void UpdateBoosters()
    {
    }

    bool isButtonDocked = false;
    Vector3 midAdjustPos;
    public void SetItemButtonAnchor(bool isDocked)
    {
        // When docked, the buttons are placed at their anchors once; when undocked, they follow
        // the ship now and in every Update.
        isButtonDocked = isDocked;
        if (isDocked)
        {
            buttonBomb.transform.position = bombAnchor.position;
            buttonShield.transform.position = shieldAnchor.position;
        }
        else
        {
            ButtonFollowShip();
        }
    }

    void ButtonFollowShip()
    {
        if (PlayerController.Instance != null)
        {
            // The buttons keep their docked layout, moved so its middle is at the ship, no
            // further than maxMidPosX to either side.
            midAdjustPos = PlayerController.Instance.transform.position;
            midAdjustPos.x = Mathf.Clamp(midAdjustPos.x, -maxMidPosX, maxMidPosX);
            // Example: the ship is at (5, -3), the bomb anchor at (-1, -4) and the shield anchor
            // at (1, -4). x clamps to 3.2, and the offset is (3.2, -3) - (0, -4) = (3.2, 1). The
            // buttons land at (2.2, -3) and (4.2, -3).
            midAdjustPos -= (bombAnchor.position + shieldAnchor.position) * 0.5f;
            buttonBomb.transform.position = bombAnchor.position + midAdjustPos;
            buttonShield.transform.position = shieldAnchor.position + midAdjustPos;
        }
    }

    void Update()
    {
        if (isButtonDocked == false)
        {
            ButtonFollowShip();
        }

        // The animator speed is the inverse of the time scale, e.g. 2 at timeScale 0.5, so the
        // dialog plays at real-time speed. At timeScale 0 the division is skipped and the last
        // speed stays.
        if (Time.timeScale != 0)
        {
            dialogSpeed = 1f / Time.timeScale;
            if (animDialog.speed != dialogSpeed)
            {
                animDialog.speed = dialogSpeed;
            }
        }
    }

    void Awake()
    {
        tStage.position = Vector3.zero;

        // Whatever the inspector held is replaced by two fresh slots. Each is created under
        // expertItemContainer with its local position and scale reset, and is left hidden.
        expertItems = new ExpertItemHUDSlot[2];
        for (int i = 0; i < expertItems.Length; ++i)
        {
            var slot = Instantiate(expertItemPrefab, expertItemContainer).GetComponent<ExpertItemHUDSlot>();
            slot.transform.localScale = Vector3.one; slot.transform.localPosition = Vector3.zero;
            slot.gameObject.SetActive(false);
            expertItems[i] = slot;
        }
    }

    public void PlayFxPvpAtkBlock()
    {
        StartCoroutine(_PlayFxPvpAtkBlock());
    }
    IEnumerator _PlayFxPvpAtkBlock()
    {
        // Turning the effect off and back on a frame later restarts it from the beginning, even if
        // it is still playing.
        fxAtkBlock.gameObject.SetActive(false);
        yield return null;
        fxAtkBlock.gameObject.SetActive(true);
        fxAtkBlockBoss.Play(true);
    }

    public void PlayFxPvpAtkTaken()
    {
        StartCoroutine(_PlayFxPvpAtkTaken());
    }
    IEnumerator _PlayFxPvpAtkTaken()
    {
        fxAtkTaken.gameObject.SetActive(false);
        yield return null;
        fxAtkTaken.gameObject.SetActive(true);
    }
    public void ShowDialog(string content)
    {
        txtDialog.text = content;
        // Replays UI_Show on layer 0 from normalized time 0, so a second dialog restarts the
        // animation.
        animDialog.Play("UI_Show", 0, 0);
    }
}
