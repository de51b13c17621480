/*
 * Removes its own object one second after it starts, through a Start coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class destroyPoofScript : MonoBehaviour {
	public virtual IEnumerator Start() {
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
	
	public virtual void Update() {
	}
	
	public virtual void Main() {}
}
