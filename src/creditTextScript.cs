/*
 * Sizes each credits text from the screen width, picked by the object's name. At 800 pixels wide,
 * header gets 80, subHeader 48, name and thankYou 40, back 64. Any other name keeps its font size.
 */
using UnityEngine;

[System.Serializable]
public class creditTextScript : MonoBehaviour {
	
	public virtual void Start () {
		if(gameObject.name == "header")
			guiText.fontSize = (int)(Screen.width * 0.1f);
		
		if(gameObject.name == "subHeader")
			guiText.fontSize = (int)(Screen.width * 0.06f);
		
		if(gameObject.name == "name")
			guiText.fontSize = (int)(Screen.width * 0.05f);
		
		if(gameObject.name == "back")
			guiText.fontSize = (int)(Screen.width * 0.08f);
			
		if(gameObject.name == "thankYou")
			guiText.fontSize = (int)(Screen.width * 0.05f);
	}
	
	public virtual void Update () {
	}
}
