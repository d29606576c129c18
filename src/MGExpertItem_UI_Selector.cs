/*
 * Links a name dropdown and a rarity dropdown to one slot of the manager's equipped expert items.
 * SetDDs fills the options, SetItem shows a stored item, and either change handler writes the
 * selection back and notifies GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MGExpertItem_UI_Selector : MonoBehaviour
{
    public Dropdown ddName;

    public Dropdown ddRarity;

    /// <summary>
    /// At -1 the selector is unbound, and ApplyItem writes nothing.
    /// </summary>
    public int index = -1;

    public void OnChange_ddName(int val)
    {
        ApplyItem();
    }

    public void OnChange_ddRarity(int val)
    {
        ApplyItem();
    }

    public void ApplyItem()
    {
        if(index < 0)
        {
            return;
        }

        // Option 0 means no item, so option i maps to expertItemInfos[i - 1]. For example, option
        // 3 picks expertItemInfos[2].
        if(ddName.value == 0)
        {
            MGExpertItemManager.instance.equippedExpertItems[index].itemId = ExpertItemId.NONE;
        }
        else
        {
            MGExpertItemManager.instance.equippedExpertItems[index].itemId = MGExpertItemManager.instance.expertItemInfos[ddName.value - 1].itemId;
        }

        // The option position is cast straight to the enum, so the rarity option order must match
        // ExpertItemRarity.
        MGExpertItemManager.instance.equippedExpertItems[index].rarity = (ExpertItemRarity)ddRarity.value;

        if(GameManager.Instance != null)
        {
            GameManager.Instance.SetExpertItem(index);
        }
    }

    public void SetItem(ExpertItemId id, ExpertItemRarity rarity)
    {
        // The name is matched by display text, starting at 1. For NONE or an unmatched name, the
        // name dropdown keeps its current value.
        if(id != ExpertItemId.NONE)
        {
            for (int i = 1; i < this.ddName.options.Count; i++)
            {
                if(ddName.options[i].text == MGExpertItemManager.instance.expertItemInfoDic[id].itemName)
                {
                    ddName.value = i;
                    break;
                }
            }
        }
        ddRarity.value = (int)rarity;
    }

    public void SetDDs(List<Dropdown.OptionData> opsName, List<Dropdown.OptionData> opsRarity)
    {
        this.ddName.options = opsName;
        this.ddRarity.options = opsRarity;
    }
}
