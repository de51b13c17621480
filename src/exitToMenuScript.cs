using UnityEngine;

/// <summary>
/// Menu button that returns to the main menu through the loading scene.
/// </summary>
public class exitToMenuScript : MonoBehaviour {
	
	public virtual void Start () {
		
	}
	
	public virtual void Update () {
		
	}

	public virtual void OnMouseDown(){
		// Play feedback sound
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		
		// Check on return if main menu needs instructing
		PlayerPrefs.SetInt("menuFromGame", 1);
		
		// Tell the loading screen which level to load
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "mainMenu");
		// The loading object must receive the target level before this scene is replaced.
		Application.LoadLevel("loadingscreen");
	}
}
