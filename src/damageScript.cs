/*
 * A floating damage label that faces the main camera, rises and grows, then destroys itself after
 * one second.
 */
using System;
using UnityEngine;

[Serializable]
public class damageScript : MonoBehaviour {
	public TextMesh text3D;
	public virtual void Start() {
		Destroy(gameObject, 1);
		transform.localScale = new Vector3(0.3f, 0.3f, 0.1f);
	}
	
	public virtual void Update() {
		transform.LookAt(Camera.main.transform);
		var y = transform.position.y + 7 * Time.deltaTime;
		var position = transform.position;
		position.y = y;
		transform.position = position;
		// Growth is 70% of the current scale per second, applied each frame, so it compounds.
		transform.localScale = transform.localScale + (transform.localScale * 0.7f) * Time.deltaTime;
	}
	
	public virtual void setText(string text) {
		text3D.text = text;
	}
	
	public virtual void Main() {}
}
