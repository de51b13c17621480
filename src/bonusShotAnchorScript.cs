/*
 * An overlay menu offering three bonus shot buttons. Update keeps it centred in front of
 * GUI3DCamera every frame. enable shows the opacity overlay and spawns the bomb, gravity and
 * rainbow buttons on a circle around the centre. Clicking the anchor closes it through disable
 * unless setCanCancel(false) was called, and disable destroys the buttons and hides the overlay a
 * frame later. openShopFromCoin swaps in the menu overlay and waits for the background animation
 * before opening the shop.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class bonusShotAnchorScript : MonoBehaviour
{

	public Camera GUI3DCamera;
	public GameObject bombButton;
	public GameObject gravityShotButton;
	public GameObject rainbowShotButton;
	public GameObject coin;
	public GUITexture opacityTexture;
	public GUITexture menuOpacityTexture;
	private GameObject opacityInstance;
	public GameObject catapult;
	public GameObject shopButton;
	public GameObject menuBackground;
	private Animation rotateAnimation;
	private float scaleFactor = 0.04080678f;
	private GameObject bombButtonInstance;
	private GameObject gravityShotButtonInstance;
	private GameObject rainbowShotButtonInstance;
	private GameObject coinInstance;
	private bool canCancel = true;
	
	
	public virtual void Start()
	{
		this.rotateAnimation = ((Animation)this.menuBackground.GetComponent(typeof( Animation)));
	}

	public virtual void Update()
	{
		this.transform.position = GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, GUI3DCamera.nearClipPlane + 0.1f));
		this.transform.localScale = new Vector3(this.scaleFactor, this.scaleFactor, this.scaleFactor) * 0.8f;
	}

	public virtual void enable()
	{
		// The active opacity texture serves as the open flag, so calling enable while the menu is
		// open returns without spawning a second set of buttons.
		if (this.opacityTexture.gameObject.activeSelf)
		{
			return;
		}
		this.renderer.enabled = true;
		this.collider.enabled = true;
		this.opacityTexture.gameObject.SetActive(true);
		// The radius is the world height of 35% of the screen, found as the difference between two
		// points in the screen's left column.
		float spawnRadius = GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0, Screen.height * 0.35f, GUI3DCamera.nearClipPlane + 0.1f)).y - GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0, Screen.height * 0, GUI3DCamera.nearClipPlane + 0.1f)).y;
		for (int index = 0; index < 3; index++)
		{
			// Angles are 0, 120 and 240 degrees, with sine for x and cosine for y: index 0 sits
			// straight above the centre, index 1 lower right (0.87, -0.5) and index 2 lower left.
			int angle = index * 120;
			Vector3 spawnPos = default( Vector3 );
			spawnPos.x = GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, GUI3DCamera.nearClipPlane + 0.1f)).x + spawnRadius * Mathf.Sin(angle * Mathf.Deg2Rad);
			spawnPos.y = GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, GUI3DCamera.nearClipPlane + 0.1f)).y + spawnRadius * Mathf.Cos(angle * Mathf.Deg2Rad);
			spawnPos.z = GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, GUI3DCamera.nearClipPlane + 0.3f)).z;
			if (index == 0)
			{
				this.bombButtonInstance = ((GameObject)UnityEngine.Object.Instantiate(this.bombButton, spawnPos, Quaternion.identity));
			}
			if (index == 1)
			{
				this.gravityShotButtonInstance = ((GameObject)UnityEngine.Object.Instantiate(this.gravityShotButton, spawnPos, Quaternion.identity));
			}
			if (index == 2)
			{
				this.rainbowShotButtonInstance = ((GameObject)UnityEngine.Object.Instantiate(this.rainbowShotButton, spawnPos, Quaternion.identity));
			}
		}
		this.coin.SetActive(true);
	}

	public virtual IEnumerator disable()
	{
		this.renderer.enabled = false;
		this.collider.enabled = false;
		UnityEngine.Object.Destroy(this.bombButtonInstance);
		UnityEngine.Object.Destroy(this.gravityShotButtonInstance);
		UnityEngine.Object.Destroy(this.rainbowShotButtonInstance);
		this.coin.SetActive(false);
		yield return null;
		// The overlay stays active for one more frame, so an enable in this frame still returns
		// early.
		this.opacityTexture.gameObject.SetActive(false);
	}

	public virtual void OnMouseDown()
	{
		if (this.canCancel)
		{
			GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
			// disable is a coroutine, so it runs only when started like this.
			StartCoroutine_Auto(disable());
		}
	}

	public virtual void setCanCancel(bool val)
	{
		this.canCancel = val;
	}

	public virtual IEnumerator openShopFromCoin()
	{
		this.opacityTexture.gameObject.SetActive(false);
		this.menuOpacityTexture.gameObject.SetActive(true);
		this.menuBackground.SetActive(true);
		// Waits for the menu background's animation to finish before telling shopButton to open
		// the shop.
		while (this.rotateAnimation.isPlaying)
		{
			yield return null;
		}
		this.shopButton.SendMessage("openShop");
		yield return null;
	}

	public virtual void Main()
	{
	}
}
