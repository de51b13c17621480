using System;
using UnityEngine;
[System.Serializable]
public class menuButtonScript : MonoBehaviour {

	public GameObject menuBackground;
	public GUITexture opacityTexture;
	
	// Use this for initialization
	public virtual void  Start (){
		// Square button 8% of the screen width, e.g. 102.4 px on a 1280 px screen.
		float newSize = Screen.width*0.08f;
		Rect temp = guiTexture.pixelInset;
		temp.width = newSize;
		guiTexture.pixelInset = temp;
		
		float width = guiTexture.pixelInset.width;
		Rect temp2 = guiTexture.pixelInset;
		temp2.height = width;
		guiTexture.pixelInset = temp2;
		
		float insetX = 0;
		Rect temp3 = guiTexture.pixelInset;
		temp3.x = insetX;
		guiTexture.pixelInset = temp3;
		
		// A negative y inset equal to the size makes the texture hang down from its anchor.
		float insetY = -guiTexture.pixelInset.width;
		Rect temp4 = guiTexture.pixelInset;
		temp4.y = insetY;
		guiTexture.pixelInset = temp4;
		
		// Viewport coordinates place the anchor near the top-left corner.
		float posX = 0.01f;
		Vector3  temp5  = guiTexture.transform.position;
		temp5.x = posX;
		guiTexture.transform.position = temp5;
		
		float posY = 0.99f;
		Vector3  temp6 = guiTexture.transform.position;
		temp6.y = posY;
		guiTexture.transform.position = temp6;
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
