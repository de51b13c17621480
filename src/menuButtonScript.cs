/*
 * Sizes a GUI texture as a square button near the top-left corner of the screen, and on click
 * shows the menu background and the opacity overlay.
 */
using System;
using UnityEngine;
[System.Serializable]
public class menuButtonScript : MonoBehaviour {

	public GameObject menuBackground;
	public GUITexture opacityTexture;
	
	// Use this for initialization
	public virtual void  Start (){
		// Width is 8% of the screen; a 1280 px screen gives 102.4 px. Rect is a struct, so each
		// change is copied, edited and assigned back.
		float newSize = Screen.width*0.08f;
		Rect widthInset = guiTexture.pixelInset;
		widthInset.width = newSize;
		guiTexture.pixelInset = widthInset;
		
		// Height takes the width, keeping the button square.
		float width = guiTexture.pixelInset.width;
		Rect heightInset = guiTexture.pixelInset;
		heightInset.height = width;
		guiTexture.pixelInset = heightInset;
		
		Rect xInset = guiTexture.pixelInset;
		xInset.x = 0;
		guiTexture.pixelInset = xInset;
		
		// A negative y inset makes the texture extend downward from its anchor, so it stays on
		// screen at y 0.99.
		float insetY = -guiTexture.pixelInset.width;
		Rect yInset = guiTexture.pixelInset;
		yInset.y = insetY;
		guiTexture.pixelInset = yInset;
		
		// Viewport coordinates: 0.01 and 0.99 sit at the top-left corner.
		Vector3  xPosition  = guiTexture.transform.position;
		xPosition.x = 0.01f;
		guiTexture.transform.position = xPosition;
		
		Vector3  yPosition = guiTexture.transform.position;
		yPosition.y = 0.99f;
		guiTexture.transform.position = yPosition;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	}	
	
	
	public virtual void  OnMouseDown (){
		openMenu();
	}
	
	
	public virtual void  openMenu (){
		opacityTexture.gameObject.SetActive(true);
		menuBackground.SetActive(true);
	}
		
}
