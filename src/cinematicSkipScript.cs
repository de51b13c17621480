using UnityEngine;

[System.Serializable] public class cinematicSkipScript : MonoBehaviour {
		
public virtual void  Start (){
}
public virtual void  Update (){
}
public virtual void  OnMouseDown (){
	if (Application.loadedLevelName == "intro") {
		PlayerPrefs.SetInt("tutorial_1_1_playable", 1);
		PlayerPrefs.Save();
		if (GameObject.FindGameObjectWithTag("musicPlayer")) {
				GameObject.FindGameObjectWithTag("musicPlayer").audio.volume = 1;
				GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("setRandomTrack");
		}
		
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "tutorial_1_1");
		Application.LoadLevel("loadingscreen");
		}
	if (Application.loadedLevelName == "free_outro") {
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "level_101_1");
		Application.LoadLevel("loadingscreen");
	}
	if (Application.loadedLevelName == "credits") {
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "mainMenu");
		Application.LoadLevel("loadingscreen");
	}
}
}
