/*
 * Awards two credits, one 2.5 s after start and one a second later, telling the coin object to
 * refresh after each, then saves prefs and shows the rating object.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class addBonusCoinsScript : MonoBehaviour
{

	public GameObject coin;
	public GameObject rating;
	
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(2.5f);
		PlayerPrefs.SetInt("credits", PlayerPrefs.GetInt("credits") + 1);
		this.coin.SendMessage("updateCredits");
		yield return new WaitForSeconds(1);
		PlayerPrefs.SetInt("credits", PlayerPrefs.GetInt("credits") + 1);
		this.coin.SendMessage("updateCredits");
		PlayerPrefs.Save();
		this.rating.SetActive(true);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
