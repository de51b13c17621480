/*
 * Builds the weapon piece by piece for the cutscene, through a coroutine that walks this object's
 * children in order. Each child with a renderer is shown, together with the same-named child under
 * "catapult(Clone)", and emits 10 to 19 particles, with 0.4 s between pieces.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cinematicOnagerScript : MonoBehaviour {
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual IEnumerator constructOnager () {
		foreach(UnityEngine.Transform part in transform) {
			// Children without a renderer are skipped with no delay.
			if(part.gameObject.renderer) {
				part.gameObject.renderer.enabled = true;
				
				GameObject.Find("catapult(Clone)/" + part.gameObject.name).gameObject.renderer.enabled = true;
				
				part.GetComponent("ParticleSystem").particleSystem.Emit(Random.Range(10, 20));
				
				yield return new WaitForSeconds(0.4f);
			}
		}
	}
}
