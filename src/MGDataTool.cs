/*
 * Unity UI screen for entering an account's game values across paged panels, checking them, and
 * reporting progress in a status panel whose messages accumulate. A change request first wipes
 * locally stored encrypted data. It then checks the identifiers and numeric fields and marks a
 * request in flight through isProgressing. The account-lookup and data-update callbacks report
 * their results, and the lookup failure and the update callback clear that flag. The Next and Prev
 * buttons move one visible page at a time through pages.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGDataTool : MonoBehaviour
{
	public GameObject[] pages;
	public GameObject nextButton;
	public GameObject prevButton;
	public GameObject statusObj;
	public Text status;

	public InputField ifDeviceID;

	public InputField ifFacebooID;
	public Dropdown dAccountType;
	public InputField ifGold;
	public InputField ifCrystal;
	public InputField ifLevelUnlock;
	public InputField ifStarHard;
	public InputField ifStarCrazy;
	public InputField ifGunUnlocks;
	public InputField ifDrones;
	public InputField ifVIP;
	public InputField ifSkin;

	public Dropdown CardTimeSuper;
	public Dropdown CardDamage;
	public Dropdown CardPower;
	public Dropdown CardSlowBullet;
	public Dropdown CardSlowEnemy;
	public Dropdown CardSheildTime;
	public Dropdown CardBombDamage;
	public Dropdown CardDroneTime;
	public Dropdown CardQuestDrop;
	public Dropdown CardLuckyShip;

	/// <summary>
	/// Running log shown in status; UpdateStutus appends to it and OnClickChangeData empties it.
	/// </summary>
	string allMsg = "";
	string accountId;
	/// <summary>
	/// Index into pages of the page currently shown, kept within 0 to pages.Length - 1 by the page
	/// buttons.
	/// </summary>
	int pageIndex = 0;

	/// <summary>
	/// Blocks a second change request while one is running; OnUpdateDataComplete and a failed
	/// account lookup clear it.
	/// </summary>
	bool isProgressing = false;

	void Awake()
	{

	}

	public void OnClickChangeData()
	{
		// Stored data is wiped before any check, so even a request rejected below leaves the local
		// store empty.
		MGEncryptedData.DeleteAll (true);
		allMsg = "";
		// Either id is enough; the isProgressing check comes after validation, so a busy screen
		// still reports input errors.
		if (string.IsNullOrEmpty (ifFacebooID.text) && string.IsNullOrEmpty(ifDeviceID.text)) {
			UpdateStutus ("DeviceID không được để trống");
			return;
		}

		// Option 0 of the dropdown counts as nothing chosen.
		if (dAccountType.value == 0) {
			UpdateStutus ("Chưa chọn AccountType");
			return;
		}

		if (!CheckValideData ()) {
			return;
		}

		if (isProgressing) {
			return;
		}

		isProgressing = true;

	}

	private bool CheckValideData(){
		// Each check stops at the first failing field; blank fields are skipped, and the level,
		// star and VIP fields have only an upper bound.
		if (!string.IsNullOrEmpty (ifLevelUnlock.text) && int.Parse(ifLevelUnlock.text) > SyncDataUtil.MAX_LEVEL) {
			UpdateStutus ("Level Unlock bị vượt quá level max");
			return false;
		}

		if (!string.IsNullOrEmpty (ifStarHard.text) && int.Parse(ifStarHard.text) > SyncDataUtil.MAX_LEVEL) {
			UpdateStutus ("Level Stars Hard bị vượt quá level max");
			return false;
		}

		if (!string.IsNullOrEmpty (ifStarCrazy.text) && int.Parse(ifStarCrazy.text) > SyncDataUtil.MAX_LEVEL) {
			UpdateStutus ("Level Stars Crazy bị vượt quá level max");
			return false;
		}

		if (!string.IsNullOrEmpty (ifVIP.text) && int.Parse(ifVIP.text) > 12) {
			UpdateStutus ("VIP nhập sai");
			return false;
		}

		if (!string.IsNullOrEmpty (ifGunUnlocks.text)) {
			// Spaces are stripped before splitting on commas, so "3, 7" gives 3 and 7, both inside
			// 1 to 10.
			string[] entries = ifGunUnlocks.text.Replace (" ", "").Split (new char[]{ ',' });
			int[] shipIds = new int[entries.Length];
			for (int i = 0; i < entries.Length; i++) {
				shipIds [i] = int.Parse (entries [i]);
			}
			for (int i = 0; i < shipIds.Length; i++) {
				if (shipIds [i] > 10 || shipIds [i] < 1) {
					UpdateStutus ("SpaceShip Unlock không vượt quá khoảng 1-> 10. Giá trị sai : " + shipIds [i]);
					return false;
				}
			}
		}

		if (!string.IsNullOrEmpty (ifSkin.text)) {
			string[] entries = ifSkin.text.Replace (" ", "").Split (new char[]{ ',' });
			int[] skinIds = new int[entries.Length];
			for (int i = 0; i < entries.Length; i++) {
				skinIds [i] = int.Parse (entries [i]);
			}
			// Accepted skins are 30 ids: for each tens value 1 through 10, the suffixes 1, 2 and
			// 3, e.g. 11 to 13 up to 101 to 103.
			int[] skins = {11,12,13,21,22,23,
				31,32,33,41,42,43,
				51,52,53,61,62,63,
				71,72,73,81,82,83,
				91,92,93,101,102,103};
			for (int i = 0; i < skinIds.Length; i++) {
				bool isContains = false;
				for (int j = 0; j < skins.Length; j++) {
					if (skinIds [i] == skins [j]) {
						isContains = true;
					}
				}
				if (!isContains) {
					UpdateStutus ("Skin sai : " + skinIds [i]);
					return false;
				}
			}
		}

		return true;

	}

	
	private void OnGetAccountIDComplete(int status, string linkedId)
	{
		if (!string.IsNullOrEmpty(linkedId))
		{
			Debug.Log("Found " + linkedId);
			UpdateStutus("Found " + linkedId);
			// The flag stays set here because loading continues the same request, starting at
			// version 0.
			LoadData(linkedId, 0);
		}
		else
		{
			isProgressing = false;
			Debug.LogError("Can't found any account id for this device id");
			UpdateStutus("Can't found any account id for this device id");
		}
	}

	public void LoadData (string id, int version)
	{
	}

	private void OnLoadDataComplete(bool success, string newData, int newVersion)
	{
	}

	private void OnUpdateDataComplete(bool success, bool accepted, string data, int newVersion, bool pass)
	{
		// Cleared on both outcomes so a new request can start.
		isProgressing = false;
		if (success)
		{
			Debug.LogError("Update data success");
			UpdateStutus("Update data success");
		}
		else
		{
			Debug.LogError("Update data error");
			UpdateStutus("Update data error");
		}
	}

	public void UpdateStutus(string msg)
	{
		// Messages pile up on new lines until the next change request empties the log.
		allMsg = allMsg + "\n" + msg;
		statusObj.SetActive (true);
		status.text = allMsg;
	}

	public void OnClickClose(){
		statusObj.SetActive (false);
	}

	public void OnclickNext(){
		prevButton.SetActive (true);
		for (int i = 0; i < pages.Length; i++) {
			pages [i].SetActive (false);
		}
		pageIndex++;
		// With three pages, going from 1 to 2 reaches the last page, so Next hides; a further call
		// stays clamped at 2.
		if (pageIndex >= pages.Length - 1) {
			pageIndex = pages.Length - 1;
			nextButton.SetActive (false);
		} else {
			nextButton.SetActive (true);
		}
		pages [pageIndex].SetActive (true);
	}

	public void OnclickPrev(){
		nextButton.SetActive (true);
		for (int i = 0; i < pages.Length; i++) {
			pages [i].SetActive (false);
		}
		pageIndex--;
		// Mirror of OnclickNext: reaching page 0 hides Prev and clamps the index there.
		if (pageIndex <= 0) {
			prevButton.SetActive (false);
			pageIndex = 0;
		} else {
			prevButton.SetActive (true);
		}
		pages [pageIndex].SetActive (true);
	}

	public void OnClickClearData(){
		MGEncryptedData.DeleteAll (true);
		// Reloading the scene resets every field and the page position after the wipe.
		SceneManager.LoadScene ("DataTool"); 
	}

	public void OnFacebookIDFill(){
		// The two id fields exclude each other: typing into one hides the other, and clearing it
		// shows the other again.
		ifDeviceID.gameObject.SetActive (string.IsNullOrEmpty(ifFacebooID.text));
	}   	

	public void OnDeviceIDFill(){
		ifFacebooID.gameObject.SetActive (string.IsNullOrEmpty(ifDeviceID.text));
	}
}
