/*
 * On click, leaves the shop view by playing the camera's "menuCameraShop" clip in reverse, plays a
 * swoosh and sends "stopGame" to the object named "whackAcoin".
 */
using System;
using Boo.Lang;
using UnityEngine;
[System.Serializable]
public class shopBackMenuScript : MonoBehaviour {
	public shopBackMenuScript () : base () {}
	public GameObject mainCamera;
	private Animation cameraAnimation;
	public virtual void Start () {

		cameraAnimation = (Animation)(mainCamera.GetComponent(typeof(Animation)));
		
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void OnMouseDown () {
		
		if (cameraAnimation.isPlaying)
		{
			return;
		}
		
		GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playSwoosh");
		
		mainCamera.animation["menuCameraShop"].speed= -1;
		// Speed -1 runs the clip backwards, so time starts at its length to replay it from end to
		// start.
		mainCamera.animation["menuCameraShop"].time= mainCamera.animation["menuCameraShop"].length;
		cameraAnimation.animation.Play("menuCameraShop");
		
		
		GameObject.Find("whackAcoin").SendMessage("stopGame");
		
		
	}
	public virtual void Main () {}
}
