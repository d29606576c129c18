/*
 * Plays an AudioSource either as music or as a one-shot sound, following Context.musicSetting and
 * Context.soundSetting, where 0 means on. Start copies both settings into the static isMusic and
 * isSound flags, may pick a random clip, and plays at once when playOnAwake is set. With
 * musicNotSound set, Update keeps playback in step with the music setting every frame.
 */
using UnityEngine;

public class SoundFollow : MonoBehaviour {
	public static bool isMusic;
	public static bool isSound;
	bool musicPlaying =false;
	bool musicPaused = false;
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
			// The int overload of Random.Range excludes its maximum, so the index runs from 0 to
			// clips.Length - 1.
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
				// musicPlaying and musicPaused make Play and Pause fire once per change of setting
				// rather than every frame.
				if (!musicPlaying) {
					mAudioSource.Play();
				}
				musicPlaying = true;
				musicPaused = false;
			} else {
				if (!musicPaused) {
					mAudioSource.Pause();
				}
				musicPaused = true;
				musicPlaying = false;

			}
		}
	}

	void PlayMusic(){
		if (!musicPlaying) {
			mAudioSource.Play();
		}
		musicPlaying = true;
		musicPaused = false;
	}

	void PauseMusic(){
		if (!musicPaused) {
			mAudioSource.Pause();
		}
		musicPaused = true;
		musicPlaying = false;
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
