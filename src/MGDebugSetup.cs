/*
 * Debug panel for editing stored player values before the game starts. OnSave reads the input
 * fields and toggles, parses each non-blank field, and writes the values to Global.player,
 * PlayerPrefs and MGEncryptedData. It then persists the player data and the encrypted store and
 * turns the status text green. The status text also serves as the saved flag: OnEdit turns it red,
 * and LoadNextScene won't load "LoadStart" while it doesn't read "SAVED" unless the warning is
 * skipped. Wing unlocks are stored per wing as binary-text codes through WriteCode and ReadCode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MGDebugSetup : MonoBehaviour {
	public static bool skipSync;
	public static bool skipPassword;
	public MGDataEditor dataEditor;
	public InputField ifDeviceId;
	public InputField ifCopyData;
	public InputField ifPasteData;
	public InputField ifGold;
	public InputField ifCrystal;
	public InputField ifLevelUnlock;
	public InputField ifBossUnlock;
	public InputField ifGunUnlocks;
	public InputField ifWingUnlocks;
	public InputField ifEndlessWaveStage;
	public InputField ifPhotonVersion;
	public InputField ifCombatPower;
	public InputField ifDrones;
	public InputField ifEventLevel;
	public InputField ifPiece;
	public InputField ifHeroLevel;
	public Toggle tServerTest;
	public Toggle tLogoutFb;
	public Toggle tSkipTuts;
	public Toggle tSkipSync;
	public Toggle tSkipPassword;
	public Toggle tLogging;
	public Toggle tGenFakeId;
	public GameObject warning;
	public Text txtOutput;
	public GameObject objLoading;
	
	void Awake() {
		// Initialised once on Awake so that OnClickEditor can later open the editor.
		dataEditor.Init();
	}

	public void RefreshStrGuns() {
		string s = "";
		ifGunUnlocks.text = s;
	}

	public void RefreshStrWings() {
		string s = "";
		// Wings 1 to 9 are listed as a comma separated string, e.g. "1,3,4".
		for (int i = 1; i <= 9; i++) {
			if (GetSuperWing(i) > 0) {
				s += (s.Length > 0 ? "," : "") + i;
			}
		}
		ifWingUnlocks.text = s;
	}
	
	void OnEnable() {
		LoadInputFields();
	}

	public void LoadInputFields() {
		// Only resets the status to the saved state; it runs on every enable and after a
		// successful paste, and it doesn't read stored values back into the fields.
		txtOutput.text = "SAVED";
		txtOutput.color = Color.green;
	}

	public void OnEdit(string str) {
		// Any edit marks the panel unsaved, which makes LoadNextScene show the warning instead of
		// leaving.
		txtOutput.text = "NOT SAVED";
		txtOutput.color = Color.red;
	}

	/// <summary>
	/// Blank fields are skipped and keep their stored value. int.Parse throws on non-numeric text,
	/// which aborts the save before the status turns green. Level and gold go to the player's
	/// record, each listed drone is owned.
	/// </summary>
	public void OnSave() {
		if (!string.IsNullOrEmpty(ifGold.text)) {
			Global.player.coin = int.Parse(ifGold.text);
		}
		if (!string.IsNullOrEmpty(ifLevelUnlock.text)) {
			Global.player.level = int.Parse(ifLevelUnlock.text);
		}
		if (!string.IsNullOrEmpty(ifDrones.text)) {
			foreach (string drone in ifDrones.text.Replace(" ", "").Split(',')) {
				PlayerPrefs.SetInt("MiniShip" + int.Parse(drone), 1);
			}
		}
		string[] wingIds = null;
		if (!string.IsNullOrEmpty(ifWingUnlocks.text)) {
			wingIds = ifWingUnlocks.text.Replace(" ", "").Split(new char[] {
				','
			});
			// Wings 1 to 9 are cleared first so only the listed ids stay unlocked, e.g. "2,5"
			// leaves exactly wings 2 and 5 set.
			for (int wing = 1; wing <= 9; wing++) {
				SetSuperWing(wing, 0);
			}
			for (int i = 0; i < wingIds.Length; i++) {
				SetSuperWing(int.Parse(wingIds[i]), 1);
			}
		}
		if (!string.IsNullOrEmpty(ifEndlessWaveStage.text)) {
			MGEncryptedData.SetInt("mileStoneWave", int.Parse(ifEndlessWaveStage.text), true, true);
		}
		if (!string.IsNullOrEmpty(ifPhotonVersion.text)) {
			MGEncryptedData.SetInt("PhotonVersion", int.Parse(ifPhotonVersion.text), true, true);
		}
		if (!string.IsNullOrEmpty(ifCombatPower.text)) {
			MGEncryptedData.SetInt("CheatCP", int.Parse(ifCombatPower.text), true, true);
		}
		// Toggle states are written on every save, whether or not any field was filled.
		MGEncryptedData.SetInt("ServerTest", this.tServerTest.isOn ? 1 : 0, true, true);
		if (!string.IsNullOrEmpty(this.ifPiece.text)) {
			int piece = int.Parse(this.ifPiece.text);
			// The amount is stored and also added through ItemManager, so each save with this
			// field filled adds it again.
			MGEncryptedData.SetInt("CheatPiece", piece, true, true);
			Singleton<ItemManager>.Instance.AddPiece(piece);
		}
		if (!string.IsNullOrEmpty(this.ifHeroLevel.text)) {
			MGEncryptedData.SetInt("CheatHeroLevel", int.Parse(this.ifHeroLevel.text), true, true);
		}
		MGEncryptedData.SetInt("SkipTuts", this.tSkipTuts.isOn ? 1 : 0, true, true);
		MGEncryptedData.SetInt("SkipSync", this.tSkipSync.isOn ? 1 : 0, true, true);
		MGEncryptedData.SetInt("SkipPassword", this.tSkipPassword.isOn ? 1 : 0, true, true);
		MGEncryptedData.SetInt("Logging", this.tLogging.isOn ? 1 : 0, true, true);
		// The player record is saved before the encrypted store is flushed, so both hold the new
		// values once the status turns green.
		Data.Instance.SaveData(Global.player);
		MGEncryptedData.Save(false);
		this.txtOutput.text = "SAVED";
		this.txtOutput.color = Color.green;
	}

	public void ApplySettings() {
		// Static copies of the toggles, so they keep their values after the scene changes.
		MGDebugSetup.skipSync = this.tSkipSync.isOn;
		MGDebugSetup.skipPassword = this.tSkipPassword.isOn;
	}

	public void LoadNextScene(bool skipWarning) {
		// The status text is compared literally, so only a completed save or a fresh enable allows
		// leaving without the warning.
		if (!skipWarning && this.txtOutput.text != "SAVED") {
			this.warning.SetActive(true);
			return;
		}
		this.ApplySettings();
		this.objLoading.SetActive(true);
		SceneManager.LoadScene("LoadStart");
	}

	public void CloseWarning() {
		this.warning.SetActive(false);
	}

	public void OnClickMaxShips() {
		RefreshStrGuns();
	}

	public void OnClickMidShips() {
		RefreshStrGuns();
	}

	public void OnClickSetTest() {
		// Only fills the fields and toggles, which take effect on the next OnSave; wing flags, by
		// contrast, are written immediately by UnlockAllWings.
		ifGold.text = "9999999";
		ifCrystal.text = "99999";
		ifLevelUnlock.text = "121";
		ifDrones.text = "1,2,3,4,5,6,7,8,9,10";
		tSkipTuts.isOn = true;
		tSkipSync.isOn = true;
		OnClickMaxShips();
		UnlockAllWings();
	}

	public void OnClickNewGame() {
	}

	private void UnlockAllWings() {
		// Writes the flags for wings 1 to 10, but RefreshStrWings lists only 1 to 9.
		for (int i = 1; i <= 10; i++) {
			SetSuperWing(i, 1);
		}
		RefreshStrWings();
	}
	
	public int GetSuperWing(int indexWing) {
		return ReadCode("SuperWing" + indexWing);
	}
	
	private void SetSuperWing(int indexWing, int value) {
		WriteCode(value, "SuperWing" + indexWing);
	}

	private void WriteCode(int value, string key) {
		// Stores value*32+5 as base-2 text, e.g. 1 becomes 37, written as "100101", and 0 becomes
		// "101".
		string code = Convert.ToString((long)(value * 32 + 5), 2);
		MGEncryptedData.SetString(key, code, true, true);
	}

	private int ReadCode(string key) {
		string text = MGEncryptedData.GetString(key, "", true);
		if (string.IsNullOrEmpty(text)) {
			text = "0";
		}
		// Reverses WriteCode: "100101" is 37, and (37-5)/32 gives 1; a missing key reads as "0",
		// and (0-5)/32 truncates to 0.
		int value = (int)((Convert.ToInt64(text, 2) - 5L) / 32L);
		if (value < 0) {
			value = 0;
		}
		return value;
	}
	
	public void OnClickEditor() {
		dataEditor.Open();
	}

	public void CopyData() {
		string dataString = MGEncryptedData.GetDataString();
		ifCopyData.text = dataString;
		GUIUtility.systemCopyBuffer = dataString;
	}

	public void PasteData() {
		string str = GUIUtility.systemCopyBuffer;
		// Text typed into the paste field wins over the system clipboard.
		if (!string.IsNullOrEmpty(ifPasteData.text)) {
			str = ifPasteData.text;
		}
		if (MGEncryptedData.SetDataString(str)) {
			Debug.LogError("SAVED DATA FROM CLIPBOARD");
			LoadInputFields();
		} else {
			Debug.LogError("FAILED TO SAVE DATA FROM CLIPBOARD");
		}
	}

	public void OnClickGenDeviceId() {
		MGCryptoLoader.instance.RandomizeDeviceId();
	}

}
