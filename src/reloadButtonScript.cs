using UnityEngine;

/// <summary>
/// Button shown during a shot: ends the shot's view at once and reloads the catapult.
/// </summary>
[System.Serializable]
public class reloadButtonScript : MonoBehaviour {

	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnMouseDown () {
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("returnToDefaults");
	}
}
