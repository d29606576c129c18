using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss-wave banner: shows which boss comes and at what difficulty for 2 seconds, and remembers
/// both for the crystal drop rolls.
/// </summary>
public class NameBossView : Singleton<NameBossView>
{
    public GameObject view;
    public Text txtName;
    public int typeBossNow;
    public int levelBossNow;

    public void Show(int boss, int difficulty)
    {
        levelBossNow = boss;
        typeBossNow = difficulty;
        if (txtName != null)
        {
            txtName.text = "BOSS " + boss;
        }
        if (view != null)
        {
            view.SetActive(true);
            CancelInvoke("Hide");
            Invoke("Hide", 2f);
        }
    }

    void Hide()
    {
        view.SetActive(false);
    }
}
