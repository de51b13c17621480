/*
 * Runs the last tutorial screen. On start it hides the icon cursor and disables the magic button.
 * On click it restores the hidden game interface and removes itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorialLast : MonoBehaviour {
	
	public GameObject eyeIcon;
	public GameObject menuButton;
	public GameObject fireIcon;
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
		
		// A shot icon whose iconScript has a burst object gets that object activated instead of
		// its own renderer shown.
		foreach(GameObject shotIcon in GameObject.FindGameObjectsWithTag("shotIcon")) {
			if(shotIcon.GetComponent<iconScript>().burst)
				shotIcon.GetComponent<iconScript>().burst.SetActive(true);
			else
				shotIcon.renderer.enabled = true;
		};
		
		GameObject.FindGameObjectWithTag("iconCursor").renderer.enabled = true;
		
		menuButton.SetActive(true);
		fireIcon.SetActive(true);
		eyeIcon.guiTexture.enabled = true;
		magicButton.SetActive(true);
		
		// Deactivates this tutorial screen last, after every interface element has been restored.
		gameObject.SetActive(false);
	}
}
