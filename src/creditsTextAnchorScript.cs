/*
 * Scrolls the credits up each frame until they reach a set height, then returns to the main menu.
 * OnEnable puts the text back at local height 0 whenever the object is activated. Update starts
 * the loadMenu coroutine once, guarded by animationDone.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class creditsTextAnchorScript : MonoBehaviour {
	
	private bool animationDone;
	
	public virtual void Start () {
		
	}
	
	public virtual void Update () {
		// World y rises 0.1 units per second while local y stays at or below 3.25. Under an
		// unscaled, unrotated parent, the scroll from 0 takes about 32.5 s.
		if(transform.localPosition.y <= 3.25f) {
			var yPosition = transform.position.y + 0.1f * Time.deltaTime;
			var pos = transform.position;
			
			pos.y = yPosition;
			transform.position = pos;
		}
		
		else {
			// The flag is set inside loadMenu at once, so later frames do not start it again.
			if(!animationDone)
				StartCoroutine("loadMenu");
		}
	}
	
	public virtual void OnEnable() {
		var pos = transform.localPosition;
		
		pos.y = 0;
		transform.localPosition = pos;
	}
	
	public virtual IEnumerator loadMenu() {
		animationDone = true;
		
		yield return new WaitForSeconds(5);
		
		// The menu is loaded only when this runs in the credits scene.
		if(Application.loadedLevelName == "credits") {
			GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "mainMenu");
			Application.LoadLevel("loadingscreen");
		}
	}
}
