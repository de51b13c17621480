/*
 * Scrolls the credits upward at 0.1 units per second from local y 0, which is reset on every
 * enable. Once local y passes 3.25 it waits 5 s and loads the main menu through the loading
 * screen.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class outroCredits : MonoBehaviour
{

	private bool animationDone;
	
	
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (!(this.transform.localPosition.y > 3.25f))
		{
			float y = this.transform.position.y + 0.1f * Time.deltaTime;
			Vector3 position = this.transform.position;
			position.y = y;
			this.transform.position = position;
		}
		else if (!this.animationDone)
		{
			// loadMenu sets animationDone before its first yield, so later frames skip this branch
			// and the menu load starts only once.
			StartCoroutine_Auto(this.loadMenu());
		}
	}

	public virtual void OnEnable()
	{
		Vector3 localPosition = this.transform.localPosition;
		localPosition.y = 0;
		this.transform.localPosition = localPosition;
	}

	public virtual IEnumerator loadMenu()
	{
		this.animationDone = true;
		yield return new WaitForSeconds(5);
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "mainMenu");
		Application.LoadLevel("loadingscreen");
	}

	public virtual void Main()
	{
	}
}
