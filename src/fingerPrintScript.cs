using UnityEngine;
using System.Collections;

/// <summary>
/// Touch cursor that follows the pointer while shown.
/// </summary>
public class fingerPrintScript : MonoBehaviour {
	
	// Camera of the GUI
	public Camera GUI2Dcamera;
	
	// Controls whether to move or not towards the finger
	bool show = false;
	
	public virtual void Start () {
		// Get the 15% from the screen width
		float xpixelSize = Screen.width*0.15f;
						 
		// Map gui element to screen pixels												 
		guiTexture.pixelInset = new Rect(0,0,xpixelSize,xpixelSize);
		
		// Get the pixelinset dynamically to obtain a square texture
		float ypixelSize = guiTexture.pixelInset.width;	 
		// Height set to width, giving a square of 15% of screen width.
		guiTexture.pixelInset = new Rect(0,0,guiTexture.pixelInset.width,ypixelSize);
		
		// Center it on its position
		float xpixelShift = -guiTexture.pixelInset.width/2;
		guiTexture.pixelInset = new Rect(xpixelShift,0,guiTexture.pixelInset.width,guiTexture.pixelInset.height);
		// Reuses the negative x offset, so the vertical shift equals the horizontal one and
		// centres the sprite.
		float ypixelShift = guiTexture.pixelInset.x;
		guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x,ypixelShift,guiTexture.pixelInset.width,guiTexture.pixelInset.height);
	}
	
	// Listen to the finger position
	public virtual void Update () {
		// Viewport coordinates, because this is a GUI element positioned in 0..1 space.
		if(show) transform.position = GUI2Dcamera.ScreenToViewportPoint(Input.mousePosition);
	}
	
	// Show the cursor after some time
	public virtual IEnumerator setShow(bool show){
		// Following starts at once, but visibility changes only after one frame.
		this.show = show;
		yield return null;
		
		// Disable the sprite for now if we are shutting down
		guiTexture.enabled = show;
	}
}
