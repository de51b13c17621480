/*
 * An empty component whose methods do nothing when called.
 */
using System;
using UnityEngine;

[Serializable]
public class develOptionsScript : MonoBehaviour {
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void Main() {}
}
