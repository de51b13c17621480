/*
 * Drives the main camera through a catapult shot. setProjectile starts a shot, after which Update
 * makes SmoothFollow track the projectile and swaps to SmoothLookAt once a raycast along its
 * direction hits something close ahead. When the projectile disappears mid-shot, returnToDefaults
 * ends the shot, moves the camera back to defaultPositionAnchor while enemies remain, tells the
 * catapult to reload, and settles which of the two cameras draws on top. The shared observing flag
 * picks that camera through depth, and shake jitters the view after setShakeIntensity arms it.
 */
using System;
using UnityEngine;
[System.Serializable]
public class mainCameraScript : MonoBehaviour {
	
	public GameObject GUILeftAnchor;
	public Camera childCamera;
	public GameObject defaultPositionAnchor;
	public GameObject catapult;
	public GameObject fireIcon;
	public Camera observingCamera;
	public GameObject bonusShotAnchor;
	public GameObject reloadButton;
	public GUITexture eyeButton;
	public GUITexture magicButton;

	private GameObject projectile;
	private bool run;
	private Vector3 defaultPosition;
	private Quaternion defaultRotation;
	/// <summary>
	/// Raycast reach, in world units, ahead of the projectile that triggers the switch from
	/// following to looking at it.
	/// </summary>
	private int cameraSwitchDistance = 15;
	private bool observing;
	private Vector3 shakeOriginPosition;
	private Quaternion shakeOriginRotation;
	private bool allShot;
	private Vector3 oldpos;
	private Vector3 newpos;
	private Vector3 rayVector;
	private int READY;
	private int zostavajuceKocky;
	private float shakeIntensity = 0;
	/// <summary>
	/// Intensity lost per Update while shaking; 0.3 with 0.05 decay lasts about six frames.
	/// </summary>
	private float shakeDecay = 0.05f;
	private bool doShake;
	
	public virtual void  Start (){
		defaultPosition = defaultPositionAnchor.transform.position;
		// Copies the camera's starting rotation onto the anchor, so snapping back to the anchor
		// restores the starting view.
		defaultPositionAnchor.transform.rotation = transform.rotation;
		defaultRotation = defaultPositionAnchor.transform.rotation;	
	}
	
	public virtual void  Update (){
		zostavajuceKocky = GameObject.FindGameObjectsWithTag("enemy").Length;
		
		// A destroyed projectile tests false here, which hands control to the check below instead.
		if (run && projectile){
			GetComponent<SmoothFollow>().target = projectile.transform;

			if (projectile.rigidbody) {
				// Kinematic bodies report no velocity, so direction comes from the projectile's
				// position change per frame. For example, 0.5 units in 0.02 s gives 25 units/s.
				// oldpos is seeded in setProjectile.
				if (projectile.rigidbody.isKinematic) {
					newpos = projectile.transform.position;
					Vector3 delta = newpos-oldpos;
					rayVector = delta / Time.deltaTime;
					oldpos = newpos;
				} else rayVector = projectile.rigidbody.velocity;
				RaycastHit hit = new RaycastHit();
				
				// A hit tagged "projectileChange" returns from Update at once, which also skips
				// toggleGUIButtons and any shake for this frame.
				if (projectile.rigidbody && Physics.Raycast(projectile.transform.position, rayVector.normalized, out hit, cameraSwitchDistance)) {
					if (hit.collider.gameObject.tag == "projectileChange") return;
				
					GetComponent<SmoothLookAt>().target = projectile.transform;
					GetComponent<SmoothLookAt>().enabled = true;
					GetComponent<SmoothFollow>().enabled = false;
				}
			}

			toggleGUIButtons(false);
		}
		
		// returnToDefaults clears run, so this fires once per shot.
		if (run && !projectile) returnToDefaults();
		
		if (doShake) shake();
	}
	
	
	public virtual void  OnGUI (){
		if (!run) {
		}
	}
	
	
	/// <summary>
	/// Must be started with StartCoroutine. Seeding oldpos makes the first kinematic velocity
	/// sample the movement since launch. After one second the reload button appears, unless the
	/// shot has already ended or setAllShot was called.
	/// </summary>
	public virtual System.Collections.IEnumerator setProjectile ( GameObject proj  ){
		fireIcon.guiTexture.enabled = false;
		projectile = proj;
		run = true;
		GetComponent<SmoothFollow>().enabled = true;
		GetComponent<SmoothLookAt>().enabled = false;
		
		
		oldpos = projectile.transform.position;
		
		yield return new WaitForSeconds(1);

		if (run && !allShot) reloadButton.guiTexture.enabled = true;
	}
	
	
	public virtual void  returnToDefaults (){
		// The shot ends either way. Camera state is reset only while enemies remain. The catapult
		// messages and the GUI toggle below run either way.
		run = false;
		if (GameObject.FindGameObjectsWithTag("enemy").Length > 0) {
			reloadButton.guiTexture.enabled = false;
			fireIcon.guiTexture.enabled = true;
			projectile = null;
			GetComponent<SmoothLookAt>().enabled = false;
			GetComponent<SmoothFollow>().enabled = false;
			GetComponent<SmoothFollow>().target = null;
			GetComponent<SmoothLookAt>().target = null;
			transform.position = defaultPositionAnchor.transform.position;
			transform.rotation = defaultPositionAnchor.transform.rotation;
		}
		
		// With observing off, fire mode is forced; otherwise checkObserving reapplies the current
		// view without flipping it.
		if (!observing) {
			switchToFiremode();
		}else StartCoroutine(checkObserving());
		
		catapult.SendMessage ("setState", READY);
		catapult.SendMessage ("reload");
		
		toggleGUIButtons(true);
	}
	
	
	/// <summary>
	/// Flips the view, waits one frame after telling the catapult, then gives depth 1 to the camera
	/// that must render over the one at depth 0.
	/// </summary>
	public virtual System.Collections.IEnumerator toggleObservingCamera (){
		observing = !observing;
		catapult.SendMessage ("setObserving", observing);
		
		yield return null;
		
		if (observing) {
			observingCamera.gameObject.SetActive(true);
			camera.depth = 0;
			observingCamera.depth = 1;
		} else {
			observingCamera.gameObject.SetActive(false);
			camera.depth = 1;
			observingCamera.depth = 0;
		}
		toggleGUIButtons(!observing);
	}
	
	
	/// <summary>
	/// Same camera switch as toggleObservingCamera, but keeps the current flag.
	/// </summary>
	public virtual System.Collections.IEnumerator checkObserving (){
		catapult.SendMessage ("setObserving", observing);
		
		yield return null;
		
		if (observing) {
			observingCamera.gameObject.SetActive(true);
			camera.depth = 0;
			observingCamera.depth = 1;
		} else {
			observingCamera.gameObject.SetActive(false);
			camera.depth = 1;
			observingCamera.depth = 0;
		}
	}
	
	
	/// <summary>
	/// Forcing observing to true first means the toggle flips it to false, so this ends in fire
	/// mode with the main camera on top.
	/// </summary>
	public virtual void  switchToFiremode (){
		observing = true;
		StartCoroutine(toggleObservingCamera());
		eyeButton.SendMessage("returnToDefaults");
	}
	
	
	/// <summary>
	/// Each call places the camera inside a sphere of radius shakeIntensity around the stored
	/// origin, shifts every quaternion component by up to 0.1 × intensity, then decays. Look-at is
	/// off during a shot while this runs.
	/// </summary>
	public virtual void  shake (){
		if (shakeIntensity > 0){
			if (run) GetComponent<SmoothLookAt>().enabled = false;
			transform.position = shakeOriginPosition + UnityEngine.Random.insideUnitSphere * shakeIntensity;
			transform.rotation = new Quaternion(shakeOriginRotation.x + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .1f, shakeOriginRotation.y + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .1f, shakeOriginRotation.z + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .1f, shakeOriginRotation.w + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .1f);
			shakeIntensity -= shakeDecay;
		}
		
		if (shakeIntensity <= 0) {
			if (run) GetComponent<SmoothLookAt>().enabled = true;
			else {
				transform.position = defaultPositionAnchor.transform.position;
				transform.rotation = defaultPositionAnchor.transform.rotation;
			}
			shakeIntensity = 0;

			doShake = false;
		}
	}
	
	
	public virtual void  setShakeIntensity ( float shakeIntensity  ){
		// Stores the pose that shake jitters around.
		this.shakeOriginPosition = transform.position;
		this.shakeOriginRotation = transform.rotation;
		this.shakeIntensity = shakeIntensity;
		doShake = true;
	}
	
	
	public virtual void  toggleGUIButtons ( bool toggleVal  ){
	}
	
	
	public virtual void  setAllShot (){
		allShot = true;
	}
}
