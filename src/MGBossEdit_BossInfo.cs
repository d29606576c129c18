/*
 * Editor panel for a boss. It creates one info widget per child module and feeds slider values to
 * the boss's HP, animation and bullet-speed multipliers. It also keeps module health shares within
 * bounds: minDistH is the floor, and the cap is recomputed whenever a lock changes. SetModuleHP
 * applies one module's new share, copies it to that module's paired modules, and rescales the
 * unlocked rest in proportion to their earlier shares. GetConfig writes the multipliers and every
 * module's share as JSON keyed by module path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class MGBossEdit_BossInfo : MonoBehaviour 
{
	public Text txtSliderHP;
	public Text txtSliderAnim;
	public Text txtSliderBullet;
	public Slider sliderHP;
	public Slider sliderAnim;
	public Slider sliderBullet;
	public MGBossController_OLD boss;
	public MGBossEdit_ModuleInfo[] moduleInfos;
	public GameObject prefabModInfo;
	public InputField ifExport;
	private float minDistH = 0.01f;
	private float maxDistH;
	void Start() 
	{
		if(boss == null) boss = GetComponentInChildren<MGBossController_OLD>();
		moduleInfos = new MGBossEdit_ModuleInfo[boss.childModules.Length];

		if(prefabModInfo == null) prefabModInfo = Resources.Load<GameObject>("MG/MGModuleInfo");

		// The cap leaves room for every other module's minimum. With 5 modules it is 1 - 4 × 0.01
		// = 0.96.
		maxDistH = 1.0f - (moduleInfos.Length-1) * minDistH;
		for (int i = 0; i < moduleInfos.Length; i++) 
		{
			var info = Instantiate(prefabModInfo).GetComponent<MGBossEdit_ModuleInfo>();
			info.transform.SetParent(transform);
			moduleInfos[i] = info;
			info.bossInfo = this;
			info.module = boss.childModules[i];
			info.minHP = minDistH;
			// A paired group splits the cap, so a module with one partner gets at most 0.48 of
			// that 0.96.
			info.maxHP = maxDistH / (info.module.pairedModules.Length + 1);
		}
	}
	public MGBossEdit_ModuleInfo GetInfoFromMod(MGBaseModule mod)
	{
		foreach (var info in moduleInfos) 
			if(info.module == mod) return info;
		return null;
	}
	public void OnModuleLock()
	{
		float sumOfLocked = 0;
		var existingGroups = new List<List<MGBossEdit_ModuleInfo>>();
		var freeModuleInfo = 0;
		foreach (var info in moduleInfos) 
		{
			if(info.toggleLock.isOn)
			{
				// Only the part of a locked share above the minimum is counted, because the
				// minimums are already set aside in maxDistH.
				sumOfLocked += info.module.parentHealthShare - minDistH;
			}
			else
			{
				if(info.module.pairedModules.Length>0)
				{
					var groupAlreadyExists = false;
					foreach(var group in existingGroups)
					{
						// A group is created from the first unlocked member met. Its partners, met
						// later, are found in that group and skipped.
						if(group.Contains(info))
						{
							groupAlreadyExists = true;
							break;
						}
					}

					if(groupAlreadyExists == false)
					{
						var newGroup = new List<MGBossEdit_ModuleInfo>();
						newGroup.Add(info);

						foreach(var pairedMod in info.module.pairedModules) 
						{
							newGroup.Add(GetInfoFromMod(pairedMod));
						}
						existingGroups.Add(newGroup);
					}
				}
				else
				{
					freeModuleInfo++;
				}
			}
		}

		// Sliders freeze when fewer than two units are free to trade health: one group and no free
		// modules, or no group and at most one free module.
		if(existingGroups.Count < 2 && freeModuleInfo == 0 || existingGroups.Count == 0 && freeModuleInfo < 2)
		{
			foreach (var info in moduleInfos)
			{
				info.sliderHP.interactable = false;
			}
		}
		else
		{
			foreach (var info in moduleInfos)
			{
				if(info.toggleLock.isOn == false)
					info.sliderHP.interactable = true;
				info.minHP = minDistH;
				// For example, maxDistH 0.96 with 0.2 locked above the minimums gives a single
				// module a cap of 0.76. A module with one partner gets (0.76 + 0.01) / 2 = 0.385.
				info.maxHP = (maxDistH - sumOfLocked + ((info.module.pairedModules.Length>0)?info.module.pairedModules.Length*minDistH:0))  / ((info.module.pairedModules.Length>0)?(info.module.pairedModules.Length+1):1);
			}
		}
	}
	public void OnSliderHPChange(float val)
	{
		boss.SetHPMult(val);
	}
	public void OnSliderAnimChange(float val)
	{
		boss.SetAnimSpeedMult(val);
	}
	public void OnSliderBulletChange(float val)
	{
		boss.SetBulletSpeedMult(val);
	}
	void Update () {
		if(boss != null) 
		{
			txtSliderHP.text = "TOTAL HP: "+boss.maxHp+" ("+(100.0f * boss.healthMult).ToString("F1")+"%)";
			txtSliderAnim.text = "ANIM SPD: "+(100.0f*boss.animSpeedMult).ToString("F1")+"%";
			txtSliderBullet.text = "BULLET SPD: "+(100.0f*boss.bulletSpeedMult).ToString("F1")+"%";
		}
	}

	public void SetModuleHP(MGBossEdit_ModuleInfo moduleInfo, float hpPercent)
	{
		var otherInfos = new List<MGBossEdit_ModuleInfo>(moduleInfos);
		var mod = moduleInfo.module;
		// Current health keeps the same fraction of the maximum after the maximum changes.
		var hpRemainder = mod.hp / mod.maxHp;
		mod.maxHp = hpPercent * boss.maxHp;
		mod.hp = hpRemainder * mod.maxHp;
		var remainder = 1.0f - hpPercent;
		// rbefore is the share the other modules held before this change. It is computed from the
		// module's old share before that share is overwritten below.
		var rbefore = 1.0f - mod.parentHealthShare * (1 + mod.pairedModules.Length);
		mod.parentHealthShare = hpPercent;
		otherInfos.Remove(moduleInfo);
		// Iterating backwards lets entries be removed inside the loop.
		for (int i = otherInfos.Count-1; i >= 0; i--) 
		{
			var info = otherInfos[i];
			if(info.toggleLock.isOn)
			{
				// Locked shares come out of both totals, so only unlocked modules split what is
				// left.
				remainder -= info.module.parentHealthShare;
				rbefore -= info.module.parentHealthShare;
				otherInfos.Remove(info);
			}
		}
		for (int i = otherInfos.Count-1; i >= 0; i--) 
		{
			var info = otherInfos[i];
			if(mod.pairedModules.Contains(info.module)) otherInfos.Remove(info);
		}
		foreach(var pairedMod in mod.pairedModules)
		{
			hpRemainder = pairedMod.hp / pairedMod.maxHp;
			pairedMod.maxHp = mod.maxHp;
			pairedMod.hp = hpRemainder * pairedMod.maxHp;
			pairedMod.parentHealthShare = Mathf.Clamp(hpPercent, minDistH, maxDistH);
			// Each partner's equal share is also taken out of the remainder.
			remainder -= hpPercent;
		}
		foreach(var info in otherInfos)
		{
			// The rest keep their relative sizes. For example, remainder 0.5 and rbefore 0.6 turn
			// an old share of 0.3 into 0.25, which is then clamped to the bounds.
			hpPercent = Mathf.Clamp(remainder * info.module.parentHealthShare / rbefore, minDistH, maxDistH);
			hpRemainder = info.module.hp / info.module.maxHp;
			info.module.maxHp = hpPercent * boss.maxHp;
			info.module.hp = hpRemainder * info.module.maxHp;
			info.module.parentHealthShare = hpPercent;
		}
	}
	public void OnExport()
	{
		if(ifExport!=null) 
		{
			ifExport.text = GetConfig();
			Debug.Log(ifExport.text);
		}
	}
	public string GetConfig()
	{
		var hBossInfo = new LitJson.JsonData();
		hBossInfo["hp"] = (double)boss.healthMult;
		hBossInfo["anim"] = (double)boss.animSpeedMult;
		hBossInfo["bullet"] = (double)boss.bulletSpeedMult;
		hBossInfo["modules"] = new LitJson.JsonData();
		foreach (var info in moduleInfos)
		{
			// Entries are keyed by path, so two modules with the same path write to one entry.
			var path = info.GetPath();
			var moduleJson = new LitJson.JsonData();
			hBossInfo["modules"][path] = moduleJson;
			moduleJson["hp"] = (double)info.module.parentHealthShare;
		}
		return hBossInfo.ToJson();
	}
}
