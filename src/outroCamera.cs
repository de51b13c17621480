/*
 * Plays the scripted outro. It marks level_101_1 playable and saves prefs, then steps through
 * timed captions while playing camera animations and activating the iron ball and the cylinder. At
 * the end it hands level_101_1 to the loading-tagged object and switches to the loading screen
 * scene. hideWall deactivates the wall when called.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class outroCamera : MonoBehaviour
{

	public GameObject ironBall;
	public GameObject cylinder;
	public GameObject wall;
	public GUIText text;
	public GameObject creditsAnchor;
	
	
	public virtual IEnumerator Start()
	{
		PlayerPrefs.SetInt("level_101_1_playable", 1);
		PlayerPrefs.Save();
		Animation cameraAnimation = (Animation)this.GetComponent(typeof( Animation));
		this.text.text = "Is this madness over?";
		// Waits for the camera's starting animation to finish before the ball appears.
		while (this.animation.isPlaying)
		{
			yield return null;
		}
		this.ironBall.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		this.text.text = "Finally!";
		yield return new WaitForSeconds(3);
		this.text.text = "Enemy is destroyed.";
		yield return new WaitForSeconds(3);
		this.text.text = "Thank you hero!";
		yield return new WaitForSeconds(3);
		cameraAnimation.animation.Play("cameraRotate1");
		this.cylinder.SetActive(true);
		this.text.text = "Wait!";
		yield return new WaitForSeconds(3);
		this.text.text = "What is this abomination?";
		yield return new WaitForSeconds(3);
		this.text.text = "A cylinder?";
		yield return new WaitForSeconds(3);
		this.text.text = "We sense something bad...";
		cameraAnimation.animation.Play("cameraMoveUnderground");
		yield return new WaitForSeconds(3);
		this.text.text = "Something deep underground.";
		yield return new WaitForSeconds(5);
		this.text.text = "To arms!";
		// Waits for cameraMoveUnderground to finish before clearing the caption.
		while (this.animation.isPlaying)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1);
		this.text.text = string.Empty;
		yield return new WaitForSeconds(5);
		// The target level is handed to the loading object before the switch to the loading screen
		// scene.
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "level_101_1");
		Application.LoadLevel("loadingscreen");
	}

	public virtual void Update()
	{
	}

	public virtual void hideWall()
	{
		this.wall.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
