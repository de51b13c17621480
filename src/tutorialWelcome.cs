/*
 * Runs the first tutorial screen. It hides the icon cursor and the magic button on start, and a
 * click moves on to the next tutorial object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorialWelcome : MonoBehaviour {
	
	public GameObject nextTutorial;
	public GameObject magicButton;

	public virtual IEnumerator Start () {
		// The cursor is hidden now and again on each of the next two frames, so it stays hidden
		// even if it was re-enabled during those frames.
		GameObject.FindGameObjectWithTag("iconCursor").renderer.enabled = false;
		
		yield return null;
		GameObject.FindGameObjectWithTag("iconCursor").renderer.enabled = false;
		
		yield return null;
		GameObject.FindGameObjectWithTag("iconCursor").renderer.enabled = false;
		
		magicButton.SetActive(false);
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnMouseDown() {
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		
		nextTutorial.SetActive(true);
		gameObject.SetActive(false);
	}
}
