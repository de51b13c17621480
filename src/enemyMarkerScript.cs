/*
 * Destroys the marker on layer 22; otherwise waits until no tutorial-tagged object remains, then
 * three more seconds, and stops its particle emission.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class enemyMarkerScript : MonoBehaviour
{
	public void Start()
	{
		if (this.gameObject.layer == 22)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
		this.StartCoroutine(this.stopEmission());
	}

	public void Update()
	{
	}

	public IEnumerator stopEmission()
	{
		while (GameObject.FindGameObjectWithTag("tutorial"))
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(3f);
		 ( GetComponent<ParticleSystem>()).enableEmission = false;
	}
}
