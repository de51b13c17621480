/*
 * Opens the credits view when clicked. It rewinds and plays the camera's credits clip forward from
 * its start, then activates the credits anchor.
 */
using UnityEngine;

[System.Serializable]
public class creditsMenuScript : MonoBehaviour {
	public GameObject mainCamera;
	public GameObject creditsAnchor;
	
	private Animation cameraAnimation;
	
	public virtual void Start () {
		cameraAnimation = mainCamera.GetComponent<Animation>();
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnMouseDown() {
		// Clicks are ignored while any camera animation is still playing, so a move already under
		// way cannot be restarted.
		if(cameraAnimation.isPlaying)
			return;
		
		GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playClick");
		
		// Speed 1 and time 0 make the clip play forward from its start every time.
		mainCamera.animation["menuCameraCredits"].speed = 1;
		mainCamera.animation["menuCameraCredits"].time = 0;
		
		cameraAnimation.animation.Play("menuCameraCredits");
		
		creditsAnchor.SetActive(true);
	}
}
