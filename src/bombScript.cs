/*
 * A timed bomb projectile. Update waits explosionTime seconds from Start, then explode pushes
 * nearby layer-10 rigidbodies, hides and freezes the bomb, spawns the bombToExplode and explosion
 * prefabs, shakes the main camera and destroys the bomb 4 s later. SetFired detaches it and
 * launches it from a Hashtable of angles, force and torque, and tells the camera to follow it.
 * Hard impacts before the blast play throttled sounds.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class bombScript : MonoBehaviour
{

	public GameObject bombToExplode;
	public GameObject explosion;
	public GameObject particleEffect;
	public AudioClip[] impactSounds;
	public AudioClip[] destroySound;
	private float fireTime;
	private float explosionTime = 5f;
	private float xplosionRadius = 11;
	private int explosionForce = 2000;
	private bool fired;
	private bool exploded;
	private float soundPlayTime;
	
	
	public virtual void Start()
	{
		this.fireTime = Time.time;
		transform.FindChild("sparks").animation["sparksMove"].speed = 0.2f;
	}

	public virtual void Update()
	{
		// The timer counts from Start, not from SetFired, so time spent before launch counts
		// toward the 5 s.
		if (!(Time.time - this.fireTime >= this.explosionTime))
		{
			return;
		}
		// exploded limits explode to a single run, since the object keeps existing for 4 s after
		// the blast.
		if (!this.exploded)
		{
			explode();
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Only impacts faster than 5 make a sound, at most once per 0.2 s. Volume is 0.05 per unit
		// of speed: a relative speed of 12 gives 0.6, and from 20 up it is capped at 1.
		if (!(collision.relativeVelocity.magnitude <= 5))
		{
			if (!(Time.time - this.soundPlayTime <= 0.2f))
			{
				this.soundPlayTime = Time.time;
				playSound(Mathf.Min(1, collision.relativeVelocity.magnitude * 0.05f), this.impactSounds);
			}
		}
	}

	public virtual void explode()
	{
		this.exploded = true;
		playSound(1.0f, this.destroySound);
		Vector3 explostionPos = this.transform.position;
		Collider[] colliders = Physics.OverlapSphere(explostionPos, this.xplosionRadius);
		Collider collider;
		for (int i = 0; i < colliders.Length; i++)
		{
			collider = colliders[i];
			if (!collider)
			{
				continue;
			}
			if (collider.rigidbody && collider.gameObject.layer == 10)
			{
				// Scaling the force by mass gives bodies of any mass the same acceleration at a
				// given distance.
				collider.rigidbody.AddExplosionForce(this.explosionForce * collider.rigidbody.mass, explostionPos, this.xplosionRadius, 0, ForceMode.Force);
			}
		}
		this.particleEffect.SetActive(false);
		// Hiding the bomb, making it kinematic and turning its collider into a trigger keeps it
		// out of the scene while its sound plays until the delayed Destroy.
		this.renderer.enabled = false;
		this.rigidbody.isKinematic = true;
		this.collider.isTrigger = true;
		UnityEngine.Object.Instantiate(this.bombToExplode, this.transform.position, Quaternion.identity);
		UnityEngine.Object.Instantiate(this.explosion, this.transform.position, Quaternion.LookRotation(Vector3.up));
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setShakeIntensity", 1f);
		UnityEngine.Object.Destroy(this.gameObject, 4);
	}

	public virtual IEnumerator SetFired(Hashtable projectileProps)
	{
		this.transform.parent = null;
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setProjectile", this.gameObject);
		Vector3 angles = this.transform.localEulerAngles;
		angles.x = RuntimeServices.UnboxSingle(projectileProps["angleX"]);
		this.transform.localEulerAngles = angles;
		angles = this.transform.localEulerAngles;
		angles.y = RuntimeServices.UnboxSingle(projectileProps["angleY"]);
		this.transform.localEulerAngles = angles;
		this.rigidbody.AddRelativeForce(((Vector3)projectileProps["relativeForce"]));
		this.rigidbody.AddRelativeTorque(((Vector3)projectileProps["relativeTorgue"]));
		// Waits until both linear and angular speed are nonzero before setting fired.
		while (this.transform.rigidbody.velocity.magnitude == 0 || this.transform.rigidbody.angularVelocity.magnitude == 0)
		{
			yield return null;
		}
		this.fired = true;
	}

	public virtual void playSound(float volume, AudioClip[] soundArray)
	{
		// Random.Range with int arguments excludes the maximum, so the index runs from 0 to
		// Length-1 and Ceil leaves it unchanged; an empty array throws. A stored sound pref of 0
		// mutes the clip.
		this.gameObject.audio.clip = soundArray[((int)Mathf.Ceil(UnityEngine.Random.Range(0, soundArray.Length)))];
		this.gameObject.audio.volume = PlayerPrefs.GetInt("sound") * volume;
		this.gameObject.audio.Play();
	}

	public virtual void Main()
	{
	}
}
