using UnityEngine;

public class SoundFollow : MonoBehaviour {
	public static bool isMusic;
	public static bool isSound;
	bool checkMusic =false;
	bool checkMusic2 = false;
	AudioSource mAudioSource;
	public bool musicNotSound;
	public bool playOnAwake;
	public bool randomMusic;
	public AudioClip[] clips;

	void Awake(){
		mAudioSource = GetComponent<AudioSource> ();
	}

	// Use this for initialization
	void  Start () {
		// A setting of 0 means enabled. These flags are static, so every SoundFollow shares them.
		if(Context.musicSetting == 0){
			isMusic = true;
		}else{
			isMusic = false;
		}
		if(Context.soundSetting == 0){
			isSound = true;
		}else{
			isSound = false;
		}
		if (randomMusic) {
			// The integer Random.Range excludes its upper bound, so any clip can be picked. An
			// empty clips array throws here.
			GetComponent<AudioSource> ().clip = clips[Random.Range(0,clips.Length)];
		}
		if (playOnAwake) {
			PlaySound ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (musicNotSound) {
			if (Context.musicSetting == 0) {
				// checkMusic and checkMusic2 make Play and Pause fire once per change of setting
				// rather than every frame.
				if (!checkMusic) {
					mAudioSource.Play();
				}
				checkMusic = true;
				checkMusic2 = false;
			} else {
				if (!checkMusic2) {
					mAudioSource.Pause();
				}
				checkMusic2 = true;
				checkMusic = false;

			}
		}
	}

	void PlayMusic(){
		if (!checkMusic) {
			mAudioSource.Play();
		}
		checkMusic = true;
		checkMusic2 = false;
	}

	void PauseMusic(){
		if (!checkMusic2) {
			mAudioSource.Pause();
		}
		checkMusic2 = true;
		checkMusic = false;
	}

	public void PlaySound(){
		if(Context.soundSetting == 0){
			mAudioSource.Play();
		}
	}

	public void StopSound(){
		mAudioSource.Stop ();
	}
}
