/*
 * Clicking this object shows the help tab and plays the menu's "menuRotate" animation, keeping the
 * click blocker active until the animation stops.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class helpScript : MonoBehaviour
{
	public GameObject menuBackground;

	public GameObject helpTab;

	public GameObject disableClicksAnchor;

	private Animation rotateAnimation;

	public virtual void Start()
	{
		// Replaces any Inspector value with the grandparent object, which must carry an Animation
		// component.
		menuBackground = base.transform.parent.parent.gameObject;
		rotateAnimation = (Animation)menuBackground.GetComponent(typeof(Animation));
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator OnMouseDown()
	{
		helpTab.SetActive(true);
		rotateAnimation.Play("menuRotate");
		disableClicksAnchor.SetActive(true);
		// Checks once per frame, so clicks stay blocked until the rotation finishes.
		while (rotateAnimation.isPlaying)
		{
			yield return null;
		}
		disableClicksAnchor.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
