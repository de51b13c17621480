/*
 * A clickable menu item that plays the menu anchor's levelHelp animation forward from its start,
 * then, halfway through, shows either a help picture or the menu items.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class helpLevelItemScript : MonoBehaviour {

	public GameObject menuAnchor;
	public GameObject helpAnchor;
	public GameObject pictureAnchor;
	public GameObject menuItemsAnchor;
	public int pictureIndex;
	
	private Animation menuAnchorAnimation;

	public virtual void Start () {
		menuAnchorAnimation = (Animation)menuAnchor.GetComponent(typeof(Animation));
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void OnMouseDown()
	{
		// Ignoring clicks during playback keeps the transition from restarting partway through.
		if(menuAnchorAnimation.isPlaying) return;
	
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");	
	
		menuAnchorAnimation["levelHelp"].speed = 1.0f;
		menuAnchorAnimation["levelHelp"].time = 0.0f;
		menuAnchorAnimation.Play("levelHelp");
		
		StartCoroutine(setPicture());
	}
	
	
	public virtual IEnumerator setPicture()
	{
		while(menuAnchorAnimation["levelHelp"].normalizedTime < 0.5f) yield return null;
	
		// An index of -1 shows the menu items instead of a picture.
		if(pictureIndex == -1)
		{
			pictureAnchor.SetActive(false);
			menuItemsAnchor.SetActive(true);
		}
		else
		{
			pictureAnchor.SetActive(true);
			pictureAnchor.SendMessage("setPicture",pictureIndex);
			menuItemsAnchor.SetActive(false);
		}
	}
}
