/*
 * When enabled, reveals a boss whose lvBoss is at or below ItemManager.lvBossSee: activeObj is
 * hidden, and viewObj and every renderer in listOtherView are tinted white.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckBoss : MonoBehaviour {
    public SpriteRenderer viewObj;
    public List<SpriteRenderer> listOtherView;
    public GameObject activeObj;
    public int lvBoss;
    int indexBoss;
    void OnEnable()
    {
        // Each group of four levels shares an index, and levels from 76 are shifted down by one
        // group: lvBoss 10 gives 2, and lvBoss 80 gives (80 - 4) / 4 = 19.
        if (lvBoss < 76)
            indexBoss = lvBoss / 4;
        else
            indexBoss = (lvBoss - 4) / 4;
        if (lvBoss <= ItemManager.lvBossSee)
        {
            activeObj.SetActive(false);
            viewObj.color = Color.white;
            if (listOtherView.Count != 0)
            {
                for(int i = 0; i < listOtherView.Count; i++)
                {
                    listOtherView[i].color = Color.white;
                }
            }
        }
    }
}
