using UnityEngine;

/// <summary>
/// The end menu's progress bar: plays its counting sound while the score counts up.
/// </summary>
[System.Serializable]
public class progressBarScript : MonoBehaviour {

	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void toggleSound (bool play) {
		if(play) {
			// The "sound" preference is the volume, so 0 mutes and 1 is full.
			audio.volume = PlayerPrefs.GetInt("sound");
			audio.Play();
		}
		else audio.Stop();
	}
}
