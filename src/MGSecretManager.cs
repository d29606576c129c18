/*
 * Shows a hidden panel once a touch sequence is entered: OnTouchSensor appends each sensor index
 * to a running string, CheckInput compares the whole string to the unlock code, and CorDecayInput
 * clears it after inputDecayDur seconds with no touch. Touches are ignored while the panel is
 * shown. The panel's buttons play a click, then randomize the device id or save a showGameCenter
 * flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MGSecretManager : MonoBehaviour {

    public bool isShown;
    public GameObject container;
    public AudioClip acOpen, acStep1, acStep2;

    const string STEP1_CODE = "618";
    const string STEP2_CODE = "618356";
    const string UNLOCK_CODE = "61835630125876";

    float inputDecayDur = 2;

    string currentInput = "";

    Coroutine corDecayInput;

    void Show ()
    {
        isShown = true;
        container.SetActive (isShown);
    }

    public void Hide ()
    {
        isShown = false;
        container.SetActive (isShown);
    }

    public void OnTouchSensor (int index)
    {
        if (isShown) {
            return;
        }
        // Indices are appended as decimal text, so an index of 12 adds two characters, and a wrong
        // touch stays in the string until the decay clears it.
        currentInput += index;
        CheckInput ();
        if (corDecayInput != null) {
            StopCoroutine (corDecayInput);
        }
        // Restarting the timer on each touch keeps the input while touches come within 2 seconds
        // of each other.
        corDecayInput = StartCoroutine (CorDecayInput ());
    }
    
    IEnumerator CorDecayInput ()
    {
        yield return new WaitForSeconds (inputDecayDur);
        currentInput = "";
    }

    void CheckInput ()
    {
        switch (currentInput) {
        case STEP1_CODE:
            break;
        case STEP2_CODE:
            break;
        case UNLOCK_CODE:
            currentInput = "";
            Show ();
            break;
        }
    }

    public void OnClick_ShowNewGame ()
    {
        SoundManager.instance.PlaySoundUI (GAMESTATE.SOUND_CLICK);
    }

    public void OnClick_GenDeviceId ()
    {
        SoundManager.instance.PlaySoundUI (GAMESTATE.SOUND_CLICK);
        MGCryptoLoader.instance.RandomizeDeviceId ();
    }

    public void OnClick_ShowGameCenter ()
    {
        SoundManager.instance.PlaySoundUI (GAMESTATE.SOUND_CLICK);
        MGEncryptedData.SetInt ("showGameCenter", 1);
        MGEncryptedData.Save (false);
    }
}
