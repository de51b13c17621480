using UnityEngine;

/// <summary>
/// Bullet button the player drags to aim; it rests in the top-right corner.
/// </summary>
public class fireScript : MonoBehaviour {
	
	// Camera of the GUI
	public Camera GUI2Dcamera;
	
	// Drag state of the bullet
	bool drag = false;
	
	// Used to find the direction vector
	private Vector2 lastMousePosition;
	
	// The default position of the bullet
	private Vector2 defaultposition = new Vector2(0.995f,0.995f);
	
	public virtual void Start () {
		// Get the 15% from the screen width
		float xpixelSize = Screen.width*0.15f;
						 
		// Map gui element to screen pixels												 
		guiTexture.pixelInset = new Rect(0,0,xpixelSize,xpixelSize);
		
		// Get the pixelinset dynamically to obtain a square texture
		float ypixelSize = guiTexture.pixelInset.width;	 
		// Square of 15% of screen width.
		guiTexture.pixelInset = new Rect(0,0,guiTexture.pixelInset.width,ypixelSize);
		
		// Place it to the lower left of its position
		float xpixelShift = -guiTexture.pixelInset.width;
		guiTexture.pixelInset = new Rect(xpixelShift,0,guiTexture.pixelInset.width,guiTexture.pixelInset.height);
		// The vertical shift copies the negative x offset, placing the sprite below and left of
		// its anchor.
		float ypixelShift = guiTexture.pixelInset.x;
		guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x,ypixelShift,guiTexture.pixelInset.width,guiTexture.pixelInset.height);
		
		// 0.995 in viewport space puts the anchor in the top-right corner.
		transform.position = defaultposition;
	}
	
	public virtual void Update () {
		
	}
	
	// Enable for levels where the bullet is independent from the central control
	public virtual void setDrag(bool drag){
		// Turning drag off restores the resting inset and position.
		if(!drag){
			float xpixelShift = -guiTexture.pixelInset.width;
			guiTexture.pixelInset = new Rect(xpixelShift,0,guiTexture.pixelInset.width,guiTexture.pixelInset.height);
			float ypixelShift = guiTexture.pixelInset.x;
			guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x,ypixelShift,guiTexture.pixelInset.width,guiTexture.pixelInset.height);
			
			transform.position = defaultposition;
		}
	}
	
	// Initialize drag
	public virtual void OnMouseDown(){
		// Stores the starting point so the first drag applies only the movement since the press.
		lastMousePosition = GetClampedMousePosition();
	}
	
	// Keep the mouse position on the screen
	public virtual Vector3 GetClampedMousePosition(){
		var mousePosition = Input.mousePosition;
		// Clamping stops the bullet from jumping when the pointer leaves the window.
		mousePosition.x = Mathf.Clamp(mousePosition.x, 0, Screen.width);
		mousePosition.y = Mathf.Clamp(mousePosition.y, 0, Screen.height);
		return mousePosition;
	}
	 
	// While holding the bullet, the direction vector is updated
	public virtual void OnMouseDrag(){
		Vector3 delta = GetClampedMousePosition() - (Vector3)lastMousePosition;
		// Converts the pixel delta into viewport units to match the GUI position.
		delta = GUI2Dcamera.ScreenToViewportPoint(delta);
		transform.position = transform.position + delta;

		Vector3 position = transform.position;
		transform.position = position;
		// The reference point moves each frame, so movement is applied incrementally.
		lastMousePosition = GetClampedMousePosition();
	}
}
