using UnityEngine;
using System.Collections;

/// <summary>
/// Shared player for button and reward sounds.
/// </summary>
public class genericSoundPlayerScript : MonoBehaviour {
	
	// All sounds for generic buttons
	public AudioClip expAdd;
	public AudioClip click;
	public AudioClip aim;
	
	// Secret boost on explosion count
	private float expPitch = 1;
	
	public virtual void Start () {
		StartCoroutine(setMasterVolume());
	}
	
	public virtual void Update () {
		
	}
	
	// Play get reward sound
	public virtual void playExpAdd(){
		// Pitch rises 0.2 on each reward sound and is never reset here. The third call plays at
		// 1.4.
		audio.pitch = expPitch;
		audio.PlayOneShot(expAdd);
		expPitch += 0.2f;
	}
	
	// Play click sound
	public virtual void playClick(){
		audio.PlayOneShot(click);
	}
	
	// Play aim
	public virtual void playAim(float pitch){
		// Pitch 100 gives 1.5.
		audio.pitch = 1 + 0.005f*pitch;
		audio.PlayOneShot(aim);
	}
	
	// Reset the audio pitch
	public virtual void resetPitch(){
		// This also undoes the reward pitch build-up, which starts again from the stored expPitch.
		audio.pitch = 1;
	}
	
	// Work around the unknown sound settings. This is called once and should be at the beginning of the level
	public virtual IEnumerator setMasterVolume(){
		// The volume is read after a short delay, so it is set once the level has started.
		yield return new WaitForSeconds(0.1f);
		// The "sound" preference is an int, so volume is either fully on or off.
		AudioListener.volume = PlayerPrefs.GetInt("sound");
		audio.volume = PlayerPrefs.GetInt("sound");
	}
}
