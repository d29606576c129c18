/*
 * One module's row in the boss editor. It follows the module on screen and shows its name, max HP
 * and percentage of the boss total. Slider values, clamped to minHP and maxHP, are passed to the
 * boss panel. Locking a row disables its slider and its partners' sliders, then has the panel
 * recompute every cap.
 */
using UnityEngine;
using UnityEngine.UI;
public class MGBossEdit_ModuleInfo : MonoBehaviour 
{
	public MGBossEdit_BossInfo bossInfo;
	public float minHP = 0.01f;
	public float maxHP = 1.0f;
	public MGBaseModule module;
	public MGStickGUItoWorld sticker;
	public Toggle toggleLock;
	public Slider sliderHP;
	public Text txtInfo;

	public string mName;
	public string path;
	void Start () 
	{
		mName = module.name.Replace("flash","").ToUpper();
		if(sticker == null) sticker = gameObject.AddComponent<MGStickGUItoWorld>();
		sticker.targetWorldObject = module.transform;
	}
	
	void Update () 
	{
		if(module != null)
		{
			txtInfo.text = "<color=#00ffff>" + mName + "</color>" +"\nHP: "+ module.maxHp.ToString("F0")+" ("+(100*module.maxHp / module.parentBossController.maxHp).ToString("F1") +"%)";
		}
	}

	public void OnToggleLock(bool val)
	{
		sliderHP.interactable = !val;
		//Call BossInfo OnModuleLock
		foreach (var pairedMod in module.pairedModules) 
		{
			foreach (var info in bossInfo.moduleInfos) 
			{
				if(info.module == pairedMod)
				{
					info.sliderHP.interactable = !val;
					break;
				}
			}
		}
		bossInfo.OnModuleLock();
	}
	public void OnSliderHPChange(float val)
	{
		if(val < minHP || val >maxHP) val = Mathf.Clamp(val, minHP, maxHP);
		SetHP(val);
	}
	public void SetHP(float percentage)
	{
		if(bossInfo != null) 
			bossInfo.SetModuleHP(this, percentage);
	}
	public string GetPath()
	{
		if(string.IsNullOrEmpty(path))
		{
			path = module.name;
			// Walks up through the parents until it reaches the boss, prepending each parent name
			// to give a path such as Parent/Child/Module. The path is cached after the first call.
			for (var cur = module.transform; cur != bossInfo.boss.transform && cur.parent != null; cur = cur.parent)
				path = cur.parent.name + "/" + path;
		}
		return path;
	}
}
