/*
 * Handles a click on the social-page button. It opens the app link, falls back to the web link,
 * and rewards one coin the first time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fbScript : MonoBehaviour {

	public GameObject coinIndicator;
	public GameObject plusCoin;
	
	private bool fbAppInstalled;

	public virtual void Start () {
	}
	
	public virtual void Update () {
	}

	public virtual IEnumerator OnMouseDown() {
		// OnApplicationPause sets this flag if opening the first link pauses the app; when it
		// does, the web fallback is skipped.
		fbAppInstalled = false;
		
		Application.OpenURL("fb://page/000000000000000");
		yield return new WaitForSeconds(1);
		
		if(!fbAppInstalled) {
			Application.OpenURL("https://www.facebook.com/examplestudio");
			yield return new WaitForSeconds(1);
		}
		
		// The "liked" key means the coin is given only once; after the reward the plus-coin marker
		// is destroyed.
		if(PlayerPrefs.GetInt("liked") != 1) {
			PlayerPrefs.SetInt("liked", 1);
			PlayerPrefs.SetInt("credits", PlayerPrefs.GetInt("credits") + 1);
			PlayerPrefs.Save();
			
			coinIndicator.SendMessage("setCredits", true);
			
			Destroy(plusCoin);
		}
		
		fbAppInstalled = false;
	}
	
	public virtual void OnApplicationPause () {
		fbAppInstalled = true;
	}
}
