/*
 * Flips the stored music setting on click, shows the matching on or off icon, and messages any
 * object tagged musicPlayer to toggle playback.
 */
using System;
using UnityEngine;
[System.Serializable]
public class musicScript : MonoBehaviour {

	public GameObject musicOn;
	public GameObject musicOff;
	
	// Use this for initialization
	public virtual void  Start (){
		setIcon ();
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	}
	
	
	public virtual void  OnMouseDown (){
		// Any stored value other than 0 counts as on and becomes 0.
		if (PlayerPrefs.GetInt("music") == 0) PlayerPrefs.SetInt("music", 1);
		else PlayerPrefs.SetInt("music", 0);
		
		setIcon ();
		
		if (GameObject.FindGameObjectWithTag("musicPlayer")) GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("toggleMusic");
	}
	
	
	public virtual void  setIcon (){
		if (PlayerPrefs.GetInt("music") == 0) {
			musicOn.SetActive(false);
			musicOff.SetActive(true);
		} else {
			musicOn.SetActive(true);
			musicOff.SetActive(false);
		}
	}
}
