/*
 * On click, plays a click sound and picks a new music track when a music player exists. It then
 * passes the stored outro level name to the loading object and opens the loading screen. setOutro
 * has to be called before a click for a level name to be passed on.
 */
using System;
using UnityEngine;

[Serializable]
public class congratsScript : MonoBehaviour {
	public TextMesh congratsText;
	private string outro;
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnMouseDown() {
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		if (GameObject.FindGameObjectWithTag("musicPlayer")) {
			GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("setRandomTrack");
		}
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", outro);
		Application.LoadLevel("loadingscreen");
	}
	
	public virtual void setText(string val) {
		congratsText.text = val;
	}
	
	public virtual void setOutro(string val) {
		outro = val;
	}
	
	public virtual void Main() {}
}
