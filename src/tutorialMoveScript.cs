/*
 * Advances the tutorial on click. It plays the click sound, activates the next tutorial object and
 * then deactivates this one.
 */
using UnityEngine;

[System.Serializable]
public class tutorialMoveScript : MonoBehaviour {

	public GameObject nextTutorial;
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void OnMouseDown() {
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		
		nextTutorial.SetActive(true);
		gameObject.SetActive(false);
	}
}
