/*
 * Runs a projectile that becomes a gravity trap where it lands. SetFired detaches the projectile,
 * reports it to the main camera, sets its aim from the hashtable and launches it. The first
 * collision plays a sound, records the time, spawns the particle object and pins the projectile in
 * place. Update then spins it faster each frame and gathers nearby colliders once. From 1.5
 * seconds after impact it lifts layer-10 bodies, and at 4 seconds it clears their lift, hides both
 * objects and destroys them 4 seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gravityShotScript : MonoBehaviour {

	public GameObject gravityTrap;
	public GameObject gravityParticles;
	
	private bool fired;	
	private bool collided;		
	private bool reverted;			
	private float collisionTorqueSpeed = 1;
	private GameObject gravityTrapInstance;
	/// <summary>
	/// The sphere radius is a quarter of this, 7 units.
	/// </summary>
	private float gravityTrapSize = 14*2;
	private float collisionTime;
	private float destroyTime = 4f;
	private Collider[] blockCollidersArray;

	public virtual void Start () {
	
	}
	
	public virtual void Update () {
		
		if(collided == true)
		{
		
			// The spin rate starts at 1 and rises by 15 per second, about 61 after 4 seconds,
			// under the cap of 100 set on collision.
			rigidbody.angularVelocity = new Vector3(0, 1, 0) * collisionTorqueSpeed;
			collisionTorqueSpeed += (15) * Time.deltaTime;
			
			if(gravityTrapInstance)
			{
				// The reverted flag limits the overlap query to the first frame after impact, so
				// only bodies near the landing point are affected.
				if(!reverted) getBlockColliders();
			
				if(Time.time - collisionTime < 1.5f) return;
			
				if(blockCollidersArray != null) togglefGravity();
			}

			if(Time.time - collisionTime < destroyTime) return;

			turnGravityOn();
			gameObject.SetActive(false);
			gravityTrapInstance.SetActive(false);
			
			Destroy (gameObject,4);
			Destroy (gravityTrapInstance,4);
		}
	}
	
	/// <summary>
	/// Later collisions only reapply the freeze and spin cap; only the first one plays audio,
	/// records the time and spawns particles.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{
		if(!collided) 
		{ 
			audio.Play();
			collisionTime = Time.time;
			gravityTrapInstance = (GameObject)Instantiate (gravityParticles, transform.position, Quaternion.identity); 
		}
		
		rigidbody.maxAngularVelocity = 100;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		collided = true;
	}
	
	public virtual IEnumerator SetFired (Hashtable projectileProps)
	{
		transform.parent = null;
	
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setProjectile",gameObject);
		
		Vector3 angles = transform.localEulerAngles;
		angles.x = System.Convert.ToSingle(projectileProps["angleX"]);
		transform.localEulerAngles = angles;
		angles = transform.localEulerAngles;
		angles.y = System.Convert.ToSingle(projectileProps["angleY"]);
		transform.localEulerAngles = angles;
		
		rigidbody.AddRelativeForce((Vector3)projectileProps["relativeForce"]);
		rigidbody.AddRelativeTorque((Vector3)projectileProps["relativeTorgue"]);
		
		// The coroutine waits until both linear and angular speed are nonzero, that is, until the
		// physics step has applied the force and torque.
		while(transform.rigidbody.velocity.magnitude == 0 || transform.rigidbody.angularVelocity.magnitude == 0) 
			yield return null;
			
		fired = true;	
	}
	
	public virtual void getBlockColliders()
	{
		reverted = true;
		blockCollidersArray = Physics.OverlapSphere(transform.position, gravityTrapSize/4.0f);
	}
	
	/// <summary>
	/// Each frame sets the upward constant force on layer-10 bodies still within 7 units to 1.1
	/// times their weight, e.g. mass 2 gives 9.81 × 2 × 1.1 ≈ 21.6, so they rise slowly. Bodies
	/// that drift beyond 7 units get zero lift.
	/// </summary>
	public virtual void togglefGravity()
	{
		if(blockCollidersArray != null)
		{
			for(var i = 0; i < blockCollidersArray.Length ; i++)
			{
				if (blockCollidersArray[i] && blockCollidersArray[i].gameObject.layer == 10) 
				{
					Vector3 force = blockCollidersArray[i].gameObject.constantForce.force;
					if(Vector3.Distance(blockCollidersArray[i].transform.position, transform.position) < gravityTrapSize/4.0f) 
						force.y = Physics.gravity.magnitude * blockCollidersArray[i].gameObject.rigidbody.mass * 1.1f;
					else
						force.y = 0;
					blockCollidersArray[i].gameObject.constantForce.force = force;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the vertical constant force on every gathered layer-10 body so normal gravity returns
	/// before the trap disappears.
	/// </summary>
	public virtual void turnGravityOn()
	{
		if(blockCollidersArray != null)
		{
			for(var i = 0; i < blockCollidersArray.Length ; i++)
			{
				if (blockCollidersArray[i] && blockCollidersArray[i].gameObject.layer == 10) 
				{
					Vector3 force = blockCollidersArray[i].gameObject.constantForce.force;
					force.y = 0;
					blockCollidersArray[i].gameObject.constantForce.force = force;
				}
			}
		}
	}
}
