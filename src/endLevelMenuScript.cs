/*
 * Shows the menuOpacity object while this menu is enabled and hides it while the menu is disabled;
 * if no overlay is assigned, nothing happens.
 */
using System;
using UnityEngine;

[Serializable]
public class endLevelMenuScript : MonoBehaviour {
	public GUITexture menuOpacity;
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnEnable() {
		if (menuOpacity) {
			menuOpacity.gameObject.SetActive(true);
		}
	}
	
	public virtual void OnDisable() {
		if (menuOpacity) {
			menuOpacity.gameObject.SetActive(false);
		}
	}
	
	public virtual void Main() {}
}
