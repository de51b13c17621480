/*
 * Sizes each cutscene caption from the screen width, picked by the object's name; at 800 pixels
 * wide the sizes are 80, 32 and 48.
 */
using UnityEngine;

[System.Serializable]
public class cinematicTextscript : MonoBehaviour {

	public virtual void Start () {
		if(gameObject.name == "headerCenter")
			guiText.fontSize = (int)(Screen.width * 0.1f);
		
		if(gameObject.name == "skip")
			guiText.fontSize = (int)(Screen.width * 0.04f);
		
		if(gameObject.name == "text")
			guiText.fontSize = (int)(Screen.width * 0.06f);
	}
	
	public virtual void Update () {
	}
}
