/*
 * Quits the application when clicked, after playing the menu click sound.
 */
using UnityEngine;

[System.Serializable]
public class exitMenuScript : MonoBehaviour {
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void OnMouseDown() {
		GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playClick");
		
		Application.Quit();
	}
}
