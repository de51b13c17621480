/*
 * Runs the magic-button tutorial screen. It shows the magic button on start. A click brings back
 * the shot icons, the cursor, the menu, the fire icon and the eye icon, then deactivates this
 * screen.
 */
using UnityEngine;

[System.Serializable]
public class tutorialMagicScript : MonoBehaviour {

	public GameObject eyeIcon;
	public GameObject menuButton;
	public GameObject fireIcon;
	public GameObject magicButton;

	public virtual void Start () {
		magicButton.SetActive(true);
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
		
		gameObject.SetActive(false);
	}
}
