/*
 * A bonus shot button that spins and eases its scale toward six times scaleFactor. A click with
 * credits spends one, locks the coin, every bonus button and the anchor's cancel, and starts
 * moving toward the iconCursor object. When the move completes it sends its projectile type to
 * projectileSpawn once. A click without credits asks the coin to open the shop instead.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class bonusShotScript : MonoBehaviour
{

	public GameObject bonusProjectileType;
	private float scaleFactor = 0.05080682f;
	private bool moveToCursor;
	private float movementState;
	private GameObject iconCursor;
	private bool canBeClicked = true;
	private bool inserted;
	
	
	public virtual void Start()
	{
		this.iconCursor = GameObject.FindGameObjectWithTag("iconCursor");
	}

	public virtual void Update()
	{
		float y = this.transform.localEulerAngles.y + 100 * Time.deltaTime;
		Vector3 angles = this.transform.localEulerAngles;
		angles.y = y;
		this.transform.localEulerAngles = angles;
		// This pull toward 6x runs every frame. While moving, the next Slerp pulls toward 0.9x
		// with a weight that keeps growing, so the smaller target wins.
		this.transform.localScale = Vector3.Slerp(this.transform.localScale, new Vector3(1, 1, 1) * this.scaleFactor * 6, Time.deltaTime * 5);
		if (this.moveToCursor)
		{
			// movementState is the interpolation weight and rises by 0.5 per second, so after 2 s
			// it reaches 1 and the button sits exactly on the cursor.
			this.transform.position = Vector3.Slerp(this.transform.position, this.iconCursor.transform.position, this.movementState);
			this.transform.localScale = Vector3.Slerp(this.transform.localScale, new Vector3(1, 1, 1) * this.scaleFactor * 0.9f, this.movementState);
			if (!(this.movementState < 1))
			{
				// This branch runs every frame once the move completes, so inserted keeps
				// insertBonusShot to a single send.
				if (!this.inserted)
				{
					GameObject.FindGameObjectWithTag("projectileSpawn").SendMessage("insertBonusShot", this.bonusProjectileType);
					this.inserted = true;
				}
				GameObject.FindGameObjectWithTag("bonusShotAnchor").SendMessage("setCanCancel", false);
			}
			this.movementState += 0.5f * Time.deltaTime;
		}
	}

	public virtual void OnMouseDown()
	{
		if (!this.canBeClicked)
		{
			return;
		}
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
		// Zero or negative credits open the shop instead of buying.
		if (PlayerPrefs.GetInt("credits") <= 0)
		{
			GameObject.FindGameObjectWithTag("coin").SendMessage("remoteOpenShop");
		}
		else
		{
			PlayerPrefs.SetInt("credits", PlayerPrefs.GetInt("credits") - 1);
			GameObject.FindGameObjectWithTag("coin").SendMessage("getCredits");
			GameObject.FindGameObjectWithTag("coin").SendMessage("setCanBeClicked", false);
			this.moveToCursor = true;
			GameObject.FindGameObjectWithTag("projectileSpawn").SendMessage("rotate", 1);
			GameObject.FindGameObjectWithTag("bonusShotAnchor").SendMessage("setCanCancel", false);
			// The list includes this button, so a second click on it is ignored as well.
			GameObject[] bonusShots = GameObject.FindGameObjectsWithTag("bonusShotButton");
			for (int i = 0; i < bonusShots.Length; i++)
			{
				bonusShots[i].SendMessage("setCanBeClicked", false);
			}
		}
	}

	public virtual void setCanBeClicked(bool val)
	{
		this.canBeClicked = val;
	}

	public virtual void Main()
	{
	}
}
