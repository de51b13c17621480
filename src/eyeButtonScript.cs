using UnityEngine;

/// <summary>
/// Button that switches between two camera modes and shows the icon for the current one.
/// </summary>
public class eyeButtonScript : MonoBehaviour {
	
	// Requested camera object
	public Camera mainCamera;
	
	// How many states does this button has
	private int cameraType = 0;
	
	// Icons for all states
	public Texture[] icon;
	
	/// <summary>
	/// Builds a square icon 10% of screen width, centred on its position.
	/// </summary>
	public virtual void Start () {
		// Get the max 10% from the screen width
		float xpixelSize = Screen.width*0.1f;
						 
		// Map gui element to screen pixels												 
		guiTexture.pixelInset = new Rect(0,0,xpixelSize,xpixelSize);
		
		// Get the pixelinset dynamically to obtain a square texture
		float ypixelSize = guiTexture.pixelInset.width;	 
		// The height is set equal to the width to keep the icon square on any aspect ratio.
		guiTexture.pixelInset = new Rect(0,0,guiTexture.pixelInset.width,ypixelSize);
		
		// Center it on its position
		float pixelXShift = -guiTexture.pixelInset.height/2;
		// Both shifts are half the side length, since width equals height.
		guiTexture.pixelInset = new Rect(pixelXShift,0,guiTexture.pixelInset.width,guiTexture.pixelInset.height);
		float xpixelShift = -guiTexture.pixelInset.width/2;
		guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x,xpixelShift,guiTexture.pixelInset.width,guiTexture.pixelInset.height);


		// Viewport coordinates: 0.9 keeps it near the right edge on any resolution.
		float xPos = 0.9f; // Right align, aspect ratio friendly
		guiTexture.transform.position = new Vector3(xPos,0.1f,guiTexture.transform.position.z);
		
		// Match to default camera type
		guiTexture.texture = icon[cameraType];
	}
	
	public virtual void Update () {
		
	}

	public virtual void OnMouseDown(){
		// Play feedback sound
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		
		// Cycles through 0 and 1, so icon needs at least two textures.
		cameraType = (cameraType + 1)%2;
		guiTexture.texture = icon[cameraType];
		
		// Handle external
		changeCamera();
	}
	
	// Handle camera
	public virtual void changeCamera(){
		// The camera's own mode is toggled separately; returnToDefaults resets only the icon.
		mainCamera.SendMessage("toggleObservingCamera");
	}
	
	// Return to default
	public virtual void returnToDefaults(){
		// Resets the icon only; the camera receives no message.
		cameraType = 0;
		guiTexture.texture = icon[cameraType];
	}
}
