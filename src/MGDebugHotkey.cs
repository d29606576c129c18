using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The debug panel: shows errors, switches the player's collider and holds the boss health
/// multiplier and the expert item selectors.
/// </summary>
public class MGDebugHotkey : MonoBehaviour
{
    public static MGDebugHotkey instance;

    public Text txtError;
    public Toggle toggleEnablePlayerCol;
    public float hpMult = 1;
    public MGExpertItem_UI_Selector[] expertItemSelectors = new MGExpertItem_UI_Selector[0];

    void Awake()
    {
        instance = this;
        if (toggleEnablePlayerCol != null)
        {
            toggleEnablePlayerCol.onValueChanged.AddListener(EnablePlayerCol);
        }
    }

    public void EnablePlayerCol(bool enable)
    {
        if (Player.Instance != null)
        {
            Player.Instance.GetComponent<Collider2D>().enabled = enable;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
