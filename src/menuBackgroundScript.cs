using System;
using UnityEngine;
[System.Serializable]
public class menuBackgroundScript : MonoBehaviour {

	public AudioClip swooshSound;
	
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	}
	
	
	public virtual void  playSwoosh (){
		// Volume is the stored int setting. An unset key reads 0 and mutes.
		audio.PlayOneShot(swooshSound, PlayerPrefs.GetInt("sound"));
	}
}
