using UnityEngine;
using System.Collections;

/// <summary>
/// The plain stone: launched with the catapult's aim and removed once it has come to rest.
/// </summary>
[System.Serializable]
public class stoneScript : MonoBehaviour {

	private bool fired;

	public virtual void Start () {
	}
	
	public virtual void Update () {
		// Like the chain, a fired stone at rest goes a second later, which hands the camera back.
		if(fired && rigidbody.velocity.magnitude <= 0.15f) Destroy(gameObject, 1);
	}
	
	public virtual IEnumerator SetFired (Hashtable projectileProps) {
		transform.parent = null;
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setProjectile", gameObject);
		
		Vector3 angles = transform.localEulerAngles;
		angles.x = System.Convert.ToSingle(projectileProps["angleX"]);
		transform.localEulerAngles = angles;
		angles = transform.localEulerAngles;
		angles.y = System.Convert.ToSingle(projectileProps["angleY"]);
		transform.localEulerAngles = angles;
		
		rigidbody.AddRelativeForce((Vector3)projectileProps["relativeForce"]);
		rigidbody.AddRelativeTorque((Vector3)projectileProps["relativeTorgue"]);
		
		// Fired only once the forces have moved it, so it is not removed at launch.
		while(transform.rigidbody.velocity.magnitude == 0 || transform.rigidbody.angularVelocity.magnitude == 0) 
			yield return null;
			
		fired = true;
	}
}
