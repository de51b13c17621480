/*
 * Handles the back button on the credits view. A click stops the camera animation, snaps the
 * camera to the default marker with a 60-degree field of view, and hides the credits anchor one
 * frame later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class creditsBackScript : MonoBehaviour {
	public GameObject mainCamera;
	public GameObject creditsAnchor;
	
	public Transform defaultCameraPosition;
	
	private Animation cameraAnimation;
	
	public virtual void Start () {
		// Cached here, so OnMouseDown depends on Start having run.
		cameraAnimation = mainCamera.GetComponent<Animation>();
	}
	
	public virtual void Update () {
	}
	
	/// <summary>
	/// The camera is reset first and the credits anchor is deactivated only after yielding one
	/// frame.
	/// </summary>
	public virtual IEnumerator OnMouseDown() {
		GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playClick");
		
		cameraAnimation.animation.Stop();
		
		mainCamera.transform.position = defaultCameraPosition.position;
		mainCamera.transform.rotation = defaultCameraPosition.rotation;
		
		mainCamera.camera.fieldOfView = 60;
		
		yield return null;
		
		creditsAnchor.SetActive(false);
	}
}
