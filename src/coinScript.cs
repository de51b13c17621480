/*
 * Shows the player's saved credit count on two text meshes next to a coin that spins about its y
 * axis. Clicking the coin asks the bonus-shot object to open the shop, unless clicks have been
 * switched off through setCanBeClicked.
 */
using System;
using UnityEngine;

[Serializable]
public class coinScript : MonoBehaviour {
	public Camera GUI3DCamera;
	public GameObject iconAnchor;
	public TextMesh text1;
	public TextMesh text2;
	public GameObject bonusShotAnchor;
	private int credits;
	private float scaleFactor = 0.05080682f;
	private bool canBeClicked = true;
	public virtual void Start() {
		transform.position = iconAnchor.transform.position;
		// Final scale is about 0.0036 on each axis, which is 0.0508 times 0.07.
		transform.localScale = (new Vector3(scaleFactor, scaleFactor, scaleFactor)) * 0.07f;
	}
	
	public virtual void Update() {
		// Adds 100 degrees per second, so the coin turns once every 3.6 seconds.
		var y = transform.localEulerAngles.y + 100 * Time.deltaTime;
		var angles = transform.localEulerAngles;
		angles.y = y;
		transform.localEulerAngles = angles;
	}
	
	/// <summary>
	/// Each time the coin is enabled it re-reads the credits and allows clicks again.
	/// </summary>
	public virtual void OnEnable() {
		getCredits();
		setCanBeClicked(true);
	}
	
	public virtual void getCredits() {
		credits = PlayerPrefs.GetInt("credits");
		text1.text = credits.ToString();
		text2.text = credits.ToString();
	}
	
	public virtual void OnMouseDown() {
		if (canBeClicked) {
			remoteOpenShop();
		}
	}
	
	public virtual void remoteOpenShop() {
		bonusShotAnchor.SendMessage("openShopFromCoin");
	}
	
	public virtual void setCanBeClicked(bool val) {
		canBeClicked = val;
	}
	
	public virtual void Main() {}
}
