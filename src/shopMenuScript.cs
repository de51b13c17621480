/*
 * On click, moves the camera into the shop by playing "menuCameraShop" forward from time 0, plays
 * a swoosh and sends "startGame" to "whackAcoin".
 */
using System;
using Boo.Lang;
using UnityEngine;
[System.Serializable]
public class shopMenuScript : MonoBehaviour {
	public shopMenuScript () : base () {}
	public GameObject mainCamera;
	private Animation cameraAnimation;
	public virtual void Start () {

		cameraAnimation = (Animation)(mainCamera.GetComponent(typeof(Animation)));
		
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void OnMouseDown () {
		
		// Clicks are ignored while the camera is animating, so a second click cannot restart the
		// move partway through.
		if (cameraAnimation.isPlaying)
		{
			return;
		}
		
		GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playSwoosh");
		
		mainCamera.animation["menuCameraShop"].speed= 1;
		mainCamera.animation["menuCameraShop"].time= 0;
		cameraAnimation.animation.Play("menuCameraShop");
		
		GameObject.Find("whackAcoin").SendMessage("startGame");
		
	}
	public virtual void Main () {}
}
