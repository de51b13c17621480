/*
 * Sets the tutorial text font from the screen width by object name: text gets 10%, textSmall gets
 * 5%.
 */
using UnityEngine;

[System.Serializable]
public class tutorialTextScript : MonoBehaviour {

	public virtual void Start () {
		if(gameObject.name == "text")
			guiText.fontSize = (int)(Screen.width * 0.1f);
		
		if(gameObject.name == "textSmall")
			guiText.fontSize = (int)(Screen.width * 0.05f);
	}
	
	public virtual void Update () {
	}
}
