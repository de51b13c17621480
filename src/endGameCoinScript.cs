/*
 * Spins a coin and shows the saved credit count on two text meshes. updateCredits refreshes the
 * count, bursts 50 particles and plays the coin sound at the saved sound level.
 */
using System;
using UnityEngine;

[Serializable]
public class endGameCoinScript : MonoBehaviour {
	public TextMesh text1;
	public TextMesh text2;
	public ParticleSystem particleEffect;
	public AudioClip coinAdd;
	public virtual void Start() {
	}
	
	public virtual void Update() {
		var y = transform.localEulerAngles.y + 100 * Time.deltaTime;
		var angles = transform.localEulerAngles;
		angles.y = y;
		transform.localEulerAngles = angles;
	}
	
	public virtual void OnEnable() {
		getCredits();
	}
	
	public virtual void updateCredits() {
		getCredits();
		particleEffect.Emit(50);
		// The integer sound setting is used as the volume, so 0 mutes the sound and 1 plays it at
		// full volume.
		audio.volume = PlayerPrefs.GetInt("sound");
		audio.PlayOneShot(coinAdd);
	}
	
	public virtual void getCredits() {
		var credits = PlayerPrefs.GetInt("credits");
		text1.text = credits.ToString();
		text2.text = credits.ToString();
	}
	
	public virtual void Main() {}
}
