using UnityEngine;

[System.Serializable]
public class tutorialMagicShotScript : MonoBehaviour {

	/// <summary>
	/// Sizes the magic-shot tutorial image to 90% of the screen height with a 1.33 width ratio,
	/// centered on its position. At 600 pixels high the image is 540 by 718.2, with inset x -359.1
	/// and y -270.
	/// </summary>
	public virtual void Start () {
		var pixelScale = Screen.height * 0.9f;
		var pixelInset = guiTexture.pixelInset;
		
		pixelInset.height = pixelScale;
		guiTexture.pixelInset = pixelInset;
		
		pixelScale = guiTexture.pixelInset.height * 1.33f;
		pixelInset = guiTexture.pixelInset;
			
		pixelInset.width = pixelScale;
		guiTexture.pixelInset = pixelInset;
		
		pixelScale = -guiTexture.pixelInset.width / 2;
		pixelInset = guiTexture.pixelInset;
	
		pixelInset.x = pixelScale;
		guiTexture.pixelInset = pixelInset;
		
		pixelScale = -guiTexture.pixelInset.height / 2;
		pixelInset = guiTexture.pixelInset;
	
		pixelInset.y = pixelScale;
		guiTexture.pixelInset = pixelInset;
	}
	
	public virtual void Update () {
	}
}
