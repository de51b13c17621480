/*
 * Sizes the finger and move-arrow tutorial icons as squares whose side is 15% of the screen width.
 * The inset is centered on the object's position. Both named objects get identical treatment; any
 * other name is left unchanged.
 */
using UnityEngine;

[System.Serializable]
public class tutorialIconScript : MonoBehaviour {

	public virtual void Start () {
		if(gameObject.name == "tutorialFinger") {
			// Rect is a struct, so each field is changed on a copy and assigned back. At 800
			// pixels wide, width and height become 120.
			var pixelScale = Screen.width * 0.15f;
			var pixelInset = guiTexture.pixelInset;
			
			pixelInset.width = pixelScale;
			guiTexture.pixelInset = pixelInset;
				
			pixelScale = guiTexture.pixelInset.width;
			pixelInset = guiTexture.pixelInset;
			
			pixelInset.height = pixelScale;
			guiTexture.pixelInset = pixelInset;
				
			// x and y are both set to minus half the width, -60 in that example, which centers the
			// square.
			pixelScale = -guiTexture.pixelInset.width / 2;
			pixelInset = guiTexture.pixelInset;
			
			pixelInset.x = pixelScale;
			guiTexture.pixelInset = pixelInset;
			
			pixelScale = guiTexture.pixelInset.x;
			pixelInset = guiTexture.pixelInset;
			
			pixelInset.y = pixelScale;
			guiTexture.pixelInset = pixelInset;
		}
		
		if(gameObject.name == "tutorialMoveArrows") {
			var pixelScale = Screen.width * 0.15f;
			var pixelInset = guiTexture.pixelInset;
			
			pixelInset.width = pixelScale;
			guiTexture.pixelInset = pixelInset;
				
			pixelScale = guiTexture.pixelInset.width;
			pixelInset = guiTexture.pixelInset;
			
			pixelInset.height = pixelScale;
			guiTexture.pixelInset = pixelInset;
				
			pixelScale = -guiTexture.pixelInset.width / 2;
			pixelInset = guiTexture.pixelInset;
			
			pixelInset.x = pixelScale;
			guiTexture.pixelInset = pixelInset;
			
			pixelScale = guiTexture.pixelInset.x;
			pixelInset = guiTexture.pixelInset;
			
			pixelInset.y = pixelScale;
			guiTexture.pixelInset = pixelInset;
		}
	}
	
	public virtual void Update () {
	}
}
