/*
 * Gives a physics block health from its mass and takes damage from collision energy. When health
 * reaches zero, the block adds its score to the saved level total and plays a destroy sound. It
 * then breaks apart through a particle effect and removes itself. Start derives mass, health and
 * score once. OnCollisionEnter lowers health and swaps in the cracked material below half health,
 * and Update runs the break sequence a single time, guarded by the broken flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class commonBlockScript : MonoBehaviour {
	public GameObject damageText;
	public bool destroyable;
	public float fullHealth = 1;
	public Material defaultMaterial;
	public Material crackedVersionMat;
	public int scoreMultiplyer;
	public int density = 1;
	public float durability = 1;
	public ParticleSystem destroyParticleSystem;
	public Color destroyParticleColor;
	public AudioClip[] impactSounds;
	public AudioClip[] destroySound;
	public bool showHealth = false;
	private object tempDestroyParticleColor;
	private bool subdivided;
	public int score;
	private float health;
	private bool broken;
	private bool readyTofracture;
	private GameObject textInstance;
	private GameObject[] shardArray;
	private int scaleConst = 1000;
	private float soundPlayTime;
	public virtual void Start() {
		// Mass is volume times density, so a block scaled (2,1,1) with density 1 weighs 2.
		rigidbody.mass = transform.localScale.x * transform.localScale.y * transform.localScale.z * density;
		// With mass 2, durability 1 and a fullHealth of 1, health is 1*2*1/1000 = 0.002. Because
		// damage is rounded up to whole numbers, one strong enough hit usually breaks such a
		// block.
		fullHealth = ((fullHealth * rigidbody.mass) * durability) / scaleConst;
		health = fullHealth;
		// Score is fixed here, so the later damage bubble and addScore both use this value.
		score = (int)(scoreMultiplyer * fullHealth);
		if (PlayerPrefs.GetInt("fracturing") == 1) {
			readyTofracture = true;
		}
		else {
			// The colour is only copied when fracturing is off, which is the case where
			// particleDestroy later reads it.
			tempDestroyParticleColor = destroyParticleColor;
		}
		if (PlayerPrefs.GetInt("showDemage") > 0) {
			prepareScoreBubble();
		}
	}
	
	public virtual void Update() {
		if (health <= 0 && !broken) {
			playSound(1, destroySound);
			addScore(1);
			if (readyTofracture) {
				StartCoroutine(advancetParticleDestroy());
			}
			else {
				particleDestroy();
			}
			broken = true;
			if (((mirrorScript)gameObject.GetComponent(typeof(mirrorScript)))) {
				StartCoroutine(((mirrorScript)gameObject.GetComponent(typeof(mirrorScript))).updateRenderer());
			}
			// Removal waits 5 seconds so the destroy sound and effects can play out first.
			Destroy(gameObject, 5);
		}
	}
	
	public virtual void prepareScoreBubble() {
		textInstance = (GameObject)(Instantiate(damageText, transform.position, Quaternion.identity));
		// The bubble stays hidden until addScore shows it at the block's position.
		textInstance.SendMessage("setText", score.ToString());
		textInstance.SetActive(false);
	}
	
	public virtual void addScore(float multiplier) {
		if (PlayerPrefs.GetInt("showDemage") > 0) {
			textInstance.SetActive(true);
			textInstance.transform.position = transform.position;
		}
		// The level total is kept in PlayerPrefs and saved right away, so every destroyed block
		// adds to the same stored value.
		PlayerPrefs.SetInt("levelScore", (int)((PlayerPrefs.GetInt("levelScore") + score * multiplier)));
		PlayerPrefs.Save();
	}
	
	public virtual void OnCollisionEnter(Collision collision) {
		// Layer 9 is the layer given to shards in prepareShards, so shards and non-destroyable
		// blocks take no damage.
		if (collision.gameObject.layer == 9 || !destroyable) {
			return;
		}
		var energy = 0f;
		// Hits from layers 10 and 16 count both bodies' masses in the energy.
		if (collision.gameObject.layer == 10 || collision.gameObject.layer == 16) {
			energy = getImpactEnergy(collision, 1);
		}
		else {
			energy = getImpactEnergy(collision, 0);
		}
		// Sound needs a relative speed above 3 and at least 0.2 s since the last sound. Volume
		// grows 0.05 per unit of speed: speed 10 gives 0.5, and speed 20 or more gives full
		// volume.
		if (!(collision.relativeVelocity.magnitude <= 3) && !(Time.time - soundPlayTime <= 0.2f)) {
			soundPlayTime = Time.time;
			playSound(Mathf.Min(1, collision.relativeVelocity.magnitude * 0.05f), impactSounds);
		}
		// Only hits faster than 7 do damage, and any positive energy takes off at least 1 health.
		if (!(collision.relativeVelocity.magnitude <= 7)) {
			health -= Mathf.Ceil(energy);
		}
		if (!(health >= fullHealth / 2)) {
			crack();
		}
	}
	
	public virtual void crack() {
		renderer.material = crackedVersionMat;
		if (((mirrorScript)gameObject.GetComponent(typeof(mirrorScript)))) {
			StartCoroutine(((mirrorScript)gameObject.GetComponent(typeof(mirrorScript))).updateRenderer());
		}
	}
	
	public virtual void SplitMesh() {
		rigidbody.isKinematic = true;
		rigidbody.collider.enabled = false;
		renderer.enabled = false;
		// Each shard is unparented, spun by a random torque of up to 5 on each axis, and destroyed
		// 3 to 4 seconds later.
		for (int i = 0; i < shardArray.Length; i++) {
			shardArray[i].SetActive(true);
			shardArray[i].transform.parent = null;
			shardArray[i].rigidbody.AddTorque(UnityEngine.Random.value * 5, UnityEngine.Random.value * 5, UnityEngine.Random.value * 5);
			Destroy(shardArray[i], 2 + UnityEngine.Random.Range(1f, 2f));
		}
	}
	
	public virtual void prepareShards() {
		// Larger blocks are subdivided before splitting. A scale of (5,5,5) has magnitude 8.66,
		// which rounds up to 9 and gives one pass; (10,10,10) gives 18 and two passes.
		var subdivideAmount = Mathf.CeilToInt(gameObject.transform.localScale.magnitude);
		if (subdivideAmount > 8) {
			((meshSubdivisionScript)gameObject.GetComponent(typeof(meshSubdivisionScript))).subdivide(false);
		}
		if (subdivideAmount > 15) {
			((meshSubdivisionScript)gameObject.GetComponent(typeof(meshSubdivisionScript))).subdivide(false);
		}
		var meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		var meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		var originalMesh = meshFilter.mesh;
		var vertices = originalMesh.vertices;
		var normals = originalMesh.normals;
		var uv = originalMesh.uv;
		// The array holds the triangles of every submesh, one after another.
		shardArray = new GameObject[originalMesh.triangles.Length / 3];
		var shardIndex = 0;
		for (int sub = 0; sub < originalMesh.subMeshCount; sub++) {
			var indices = originalMesh.GetTriangles(sub);
			// Every triangle becomes its own inactive child object holding a three-vertex mesh,
			// ready for SplitMesh.
			for (int i = 0; i < indices.Length; i += 3) {
				var newVerts = new Vector3[3];
				var newNormals = new Vector3[3];
				var newUV = new Vector2[3];
				for (int n = 0; n < 3; n++) {
					var index = indices[i + n];
					newVerts[n] = vertices[index];
					newUV[n] = uv[index];
					newNormals[n] = normals[index];
				}
				var mesh = new Mesh();
				mesh.vertices = newVerts;
				mesh.normals = newNormals;
				mesh.uv = newUV;
				// Listing the triangle in both windings makes the shard visible from either side
				// under back-face culling.
				mesh.triangles = new [] {0, 1, 2, 2, 1, 0};
				var shard = new GameObject(("Triangle " + (i / 3)));
				shardArray[shardIndex++] = shard;
				shard.SetActive(false);
				shard.layer = 9;
				shard.transform.position = transform.position;
				shard.transform.rotation = transform.rotation;
				shard.transform.localScale = transform.localScale;
				((MeshRenderer)shard.AddComponent(typeof(MeshRenderer))).material = defaultMaterial;
				((MeshFilter)shard.AddComponent(typeof(MeshFilter))).mesh = mesh;
				shard.AddComponent(typeof(BoxCollider));
				shard.AddComponent(typeof(Rigidbody));
				shard.rigidbody.mass = 0.01f;
				shard.transform.parent = transform;
				shard.AddComponent("mirrorScript");
			}
		}
		readyTofracture = true;
	}
	
	public virtual void particleDestroy() {
		renderer.enabled = false;
		rigidbody.isKinematic = true;
		rigidbody.collider.enabled = false;
		var particleEffect = (ParticleSystem)(Instantiate(destroyParticleSystem, transform.position, transform.rotation));
		particleEffect.startColor = (Color)tempDestroyParticleColor;
		particleEffect.enableEmission = true;
		Destroy(particleEffect.gameObject, 1);
	}
	
	public virtual float getImpactEnergy(Collision collision, int partner) {
		if (partner == 1) {
			// Energy is half of mass times speed squared, scaled down by 1000. Mass 2 at speed 10
			// gives 0.5*2*100/1000 = 0.1, which rounds up to 1 damage.
			return 0.5f * ((rigidbody.mass + collision.rigidbody.mass) * Mathf.Pow(collision.relativeVelocity.magnitude, 2)) / scaleConst;
		}
		else {
			return 0.5f * (rigidbody.mass * Mathf.Pow(collision.relativeVelocity.magnitude, 2)) / scaleConst;
		}
	}
	
	public virtual void playSound(float volume, AudioClip[] soundArray) {
		// The integer overload of Random.Range excludes its upper bound, so the index is between 0
		// and Length-1.
		gameObject.audio.clip = soundArray[Mathf.CeilToInt(UnityEngine.Random.Range(0, soundArray.Length))];
		// The sound setting is an integer multiplier, so a stored 0 mutes the clip.
		gameObject.audio.volume = (PlayerPrefs.GetInt("sound") * volume);
		gameObject.audio.Play();
	}
	
	public virtual IEnumerator advancetParticleDestroy() {
		renderer.enabled = false;
		rigidbody.isKinematic = true;
		rigidbody.collider.enabled = false;
		((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).particleEmitter.Emit((int)(transform.localScale.magnitude * 150));
		// Waiting one frame lets the emitted particles exist before they are read back.
		yield return null;
		var partArray = particleEmitter.particles;
		for (int i = 0; i < partArray.Length; i++) {
			// Particles below y = 0 are lifted to y = 0, so none start under the ground plane.
			if (partArray[i].position.y < 0) {
				var position = partArray[i].position;
				position.y = 0;
				partArray[i].position = position;
			}
		}
		particleEmitter.particles = partArray;
	}
	
	public virtual void Main() {}
}
