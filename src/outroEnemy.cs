/*
 * An outro enemy that breaks on hard hits. Impacts faster than 10 are either counted in
 * premium_outro or trigger a sound and a particle burst, with the object destroyed after 5 s.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class outroEnemy : MonoBehaviour
{

	private float xplosionRadius = 3;
	private int hits;
	public AudioClip[] destroySound;
	
	
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (!(collision.relativeVelocity.magnitude <= 10))
		{
			// In premium_outro the first four hard hits are only counted and the fifth destroys
			// the enemy; in any other scene the first hard hit does.
			if (Application.loadedLevelName == "premium_outro" && this.hits < 4)
			{
				this.hits++;
			}
			else
			{
				playSound(1.0f, this.destroySound);
				StartCoroutine_Auto(this.advancetParticleDestroy());
				UnityEngine.Object.Destroy(this.gameObject, 5);
			}
		}
	}

	public virtual void playSound(float volume, AudioClip[] soundArray)
	{
		// The int overload of Random.Range excludes Length, so the index stays in range, and a
		// sound pref of 0 mutes the clip.
		this.gameObject.audio.clip = soundArray[((int)Mathf.Ceil(UnityEngine.Random.Range(0, soundArray.Length)))];
		this.gameObject.audio.volume = PlayerPrefs.GetInt("sound") * volume;
		this.gameObject.audio.Play();
	}

	public virtual IEnumerator advancetParticleDestroy()
	{
		this.renderer.enabled = false;
		this.rigidbody.isKinematic = true;
		this.rigidbody.collider.enabled = false;
		((ParticleEmitter)this.gameObject.GetComponent(typeof( ParticleEmitter))).particleEmitter.Emit(((int)(this.transform.localScale.magnitude * 100)));
		// Waits a frame so the emitted particles exist, then lifts any particle below y 0 up to 0.
		yield return null;
		Particle[] particles = this.particleEmitter.particles;
		for (int i = 0; i < particles.Length; i++)
		{
			if (!(particles[i].position.y >= 0))
			{
				Vector3 position = particles[i].position;
				position.y = 0;
				particles[i].position = position;
			}
		}
		this.particleEmitter.particles = particles;
	}

	public virtual void Main()
	{
	}
}
