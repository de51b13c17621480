using UnityEngine;

/// <summary>
/// Shows the player's stored level in its text.
/// </summary>
[System.Serializable]
public class playerLevelScript : MonoBehaviour {

	public virtual void Start () {
		setText();
	}
	
	public virtual void Update () {
	}
	
	public virtual void setText () {
		((TextMesh)GetComponent(typeof(TextMesh))).text = PlayerPrefs.GetInt("level").ToString();
	}
}
