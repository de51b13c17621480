/*
 * Resizes a GUITexture into a square button and places it near the lower-left corner of the
 * screen. A click plays a sound, enables the bonus shot anchor and allows it to be cancelled.
 */
using UnityEngine;

[System.Serializable]
public class magicButtonScript : MonoBehaviour {

	public GameObject bonusShotAnchor;

	public virtual void Start () 
	{
		// The side is 10% of the screen width, e.g. 1280 pixels gives a 128-pixel square. Offsets
		// of -64 centre it on its anchor.
		float ratio = Screen.width*0.1f;
		
		Rect inset = guiTexture.pixelInset;
		inset.width = ratio;
		guiTexture.pixelInset = inset;
		
		inset = guiTexture.pixelInset;
		inset.height = guiTexture.pixelInset.width;
		guiTexture.pixelInset = inset;
		inset = guiTexture.pixelInset;
		inset.x = -guiTexture.pixelInset.height/2;
		guiTexture.pixelInset = inset;
		inset = guiTexture.pixelInset;
		inset.y = -guiTexture.pixelInset.width/2;
		guiTexture.pixelInset = inset;
		
		// GUITexture positions use viewport units from 0 to 1, so 0.1 is one tenth of the way
		// across and up.
		Vector3 position = guiTexture.transform.position;
		position.x = 0.1f;
		guiTexture.transform.position = position;
		position = guiTexture.transform.position;
		position.y = 0.1f;
		guiTexture.transform.position = position;
	}

	public virtual void Update () 
	{
	
	}

	public virtual void OnMouseDown()
	{
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		bonusShotAnchor.SendMessage("enable");
		
	    bonusShotAnchor.SendMessage("setCanCancel",true);
	}
}
