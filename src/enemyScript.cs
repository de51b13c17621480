using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys itself once health reaches zero, awards score, and reports the loss to the object
/// tagged endLevelAnchor. Only one break is ever processed, guarded by the broken flag.
/// </summary>
public class enemyScript : MonoBehaviour {
	
	// Normal Material
	public Material defaultMaterial;

	// Broken Material
	public Material crackedVersionMat;
	
	// Reward damage text
	public GameObject damageText;
	
	// Level completed flag anchor
	private GameObject endLevelAnchor;
	
	// The value of the rewards
	public int score = 0;
	
	// Full health for comparison
	public float fullHealth = 10;
	
	// Health of the block
	private float health;
	
	// Internal broken bit
	private bool broken = false;
	
	// Radius of explosion
	private float xplosionRadius = 3;
	
	// Label instance
	private GameObject textInstance;
	
	// Cached shards
	private GameObject[] shardArray;
	
	// When calculating the rewards, we multiply by this factor
	public int scoreMultiplyer = 100;
	  
	// Characteristic sounds
	public AudioClip[] destroySound;	 
	
	
	// Initialization
	public virtual void Start () {
		// Health starts full here; a fullHealth changed in the inspector takes effect only before
		// Start runs.
		health = fullHealth;
										 
		// The scene needs an object tagged endLevelAnchor, since Update sends removeEnemy to it on
		// death.
		endLevelAnchor = GameObject.FindGameObjectWithTag("endLevelAnchor");
										
		// Get the final rewards										
		score = (int)(scoreMultiplyer * fullHealth);
		
		// Prepare the label
		prepareScoreBubble();
	}
	
	// Update the block every frame
	public virtual void Update () {
		// The broken flag makes this run once even though health stays at or below zero on later
		// frames.
		if( health <= 0 && !broken ) {
			// Volume 1 is still scaled by the "sound" preference inside playSound.
			playSound(1, destroySound);
			
			// Add the rewards
			addScore();
			
			// Start particle effect
			StartCoroutine(advancetParticleDestroy());
			
			// Changing the flag to true initializes a one-time event
			broken = true;
			
			// If required, update the shards
			if(gameObject.GetComponent(typeof(mirrorScript))) StartCoroutine(((mirrorScript)gameObject.GetComponent(typeof(mirrorScript))).updateRenderer());
			
			// Destroy the object
			Destroy(gameObject,5);
			
			// Notify the level completed flag
			endLevelAnchor.SendMessage("removeEnemy");
		}
	}
	
	
	// Prepare the label
	public virtual void prepareScoreBubble(){
		// The label is created now and kept hidden so it carries the score computed in Start;
		// prepareScoreBubble must run after score is set.
		textInstance = (GameObject)Instantiate(damageText, transform.position, Quaternion.identity);
		textInstance.SendMessage("setText", score.ToString());
		textInstance.SetActive(false);
	}
	
	// Add the rewards
	public virtual void addScore(){
		// The label shows only when "showDemage" is above 0.
		if(PlayerPrefs.GetInt("showDemage") > 0){
			textInstance.SetActive(true);
			textInstance.transform.position = transform.position;
		}
		// Score builds up in the "levelScore" preference, so it must be reset elsewhere between
		// levels.
		PlayerPrefs.SetInt( "levelScore", PlayerPrefs.GetInt("levelScore") + score );
	}
	
	
	// When colliding with an object, apply damage
	public virtual void OnCollisionEnter(Collision collision) {
		
		// If the collider belongs to a shard, ignore
		if(collision.gameObject.layer == 9) return;
		
		// If the block was hit to hard, apply the damage
		if(collision.relativeVelocity.magnitude > 10) health -= Mathf.Ceil(collision.relativeVelocity.magnitude);
		
		// Change the model if the block has received a certain amount of damage
		if(health < fullHealth/2) crack();
	}
	
	// Create the shards
	public virtual IEnumerator SplitMesh(){
		
		// shardArray is filled only by prepareShards, which this class never calls; this coroutine
		// expects it to have run.
		int i = 0;
		while( i < shardArray.Length){
			shardArray[i].SetActive(true);
			shardArray[i].transform.parent = null;
			shardArray[i].rigidbody.AddTorque(Random.value*5,Random.value*5,Random.value*5);
			Destroy( shardArray[i],2 + UnityEngine.Random.Range(1f, 2f));
			
			// Yields once every four shards, spreading activation over frames. With 40 shards that
			// is about 10 frames.
			if(i % 4 == 0) yield return null;
			
			i++;
		}
		
		// Hiding and freezing the block comes after all shards are released so it does not collide
		// with them.
		renderer.enabled = false;
		
		rigidbody.isKinematic = true;
		rigidbody.collider.enabled = false;
	}
	
	// Change the model of the block
	public virtual void crack(){
		// Change the material
		renderer.material = crackedVersionMat;
		
		// If required, update the shards
		if(gameObject.GetComponent(typeof(mirrorScript))) StartCoroutine(((mirrorScript)gameObject.GetComponent(typeof(mirrorScript))).updateRenderer());
	}
	
	// Prepare the shards
	public virtual void prepareShards () {
		// The total amount of triangles depends on the size of the block
		int subdivide = (int)Mathf.Ceil(gameObject.transform.localScale.magnitude);
		
		// Subdivide the block
		if(subdivide>8) ((meshSubdivisionScript)gameObject.GetComponent(typeof(meshSubdivisionScript))).subdivide(false);
		// A second subdivision for larger blocks; scale magnitude 16 or more gives two passes, 9
		// to 15 gives one.
		if(subdivide>15) ((meshSubdivisionScript)gameObject.GetComponent(typeof(meshSubdivisionScript))).subdivide(false);
		
		// Get the input
		MeshFilter filter = (MeshFilter) GetComponent(typeof(MeshFilter));
		Mesh mesh = filter.mesh;
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Vector2[] uv = mesh.uv;
		
		// Initialize the cache
		shardArray = new GameObject[ mesh.triangles.Length/3 ];
		int shardIndex = 0;
		for( int i = 0, submesh = 0 ; i <  mesh.subMeshCount ; ++i, ++submesh ) {
			int[] triangles = mesh.GetTriangles(submesh);
			
			for( int j = 0 ; j < triangles.Length ; j += 3 ) {
				// Prepare the variables
				Vector3[] triangleVertices = new Vector3[3];
				Vector3[] triangleNormals = new Vector3[3];
				Vector2[] triangleUVs = new Vector2[3];
				
				// Assign the triangles' vertices
				for( int k = 0 ; k <  3; k++ ) {
					int triangleIndex = triangles[j + k];
					
					// Get everything we need
					triangleVertices[k] = vertices[triangleIndex];
					// Meshes without UVs or normals get zero values instead of an index error.
					triangleUVs[k] = ( uv.Length > 0 ) ? uv[triangleIndex] : new Vector2(0,0);
					triangleNormals[k] = ( normals.Length > 0 ) ? normals[triangleIndex] : new Vector3(0,0,0);
				}
				
				// Initializing the new mesh
				Mesh newMesh = new Mesh();
				
				newMesh.vertices = triangleVertices;
				newMesh.normals = triangleNormals;
				newMesh.uv = triangleUVs;
				
				// Aditinoal one for the reverse side
				newMesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 };
				
				// Assemble the GameObject
				GameObject gObject = new GameObject("Shard " + j/3);
				// Shards are named by triangle index within the submesh and stored one after another.
				shardArray[shardIndex++] = gObject;
				gObject.SetActive(false);
				// Layer 9 is also what OnCollisionEnter ignores, so shards never damage their
				// parent.
				gObject.layer = 9;	// IgnoreRayCast
				gObject.transform.position = transform.position;
				gObject.transform.rotation = transform.rotation;
				// Shard vertices stay in the block's local space, so the shard copies the block
				// transform to appear in place.
				gObject.transform.localScale = transform.localScale;
				
				// Add material
				MeshRenderer mRenderer = (MeshRenderer) gObject.AddComponent( typeof(MeshRenderer) );
				mRenderer.material = defaultMaterial;
				
				// Add the mesh
				MeshFilter mFilter = (MeshFilter) gObject.AddComponent( typeof(MeshFilter) );
				mFilter.mesh = newMesh;
				
				// Add Box Collider
				gObject.AddComponent( typeof(BoxCollider) );
				
				// Add Rigidbody
				gObject.AddComponent( typeof(Rigidbody) );
				
				// Set the Rigidbody's mass
				gObject.rigidbody.mass = 0.01f;
				
				// Set the parent object
				gObject.transform.parent = transform;
								
				// Add mirroring
				gObject.AddComponent("mirrorScript");
			}
		}	
		
	}
	
	// Play the collision sound
	public virtual void playSound(float volume, AudioClip[] soundArray){
		// Random.Range with ints excludes the upper bound, so the index is 0..Length-1; an empty
		// array throws.
		gameObject.audio.clip = soundArray[(int)Mathf.Ceil(Random.Range(0, soundArray.Length))];
		gameObject.audio.volume = PlayerPrefs.GetInt("sound")*volume;
		gameObject.audio.Play();
	}
	
	// Explode the block
	public virtual IEnumerator advancetParticleDestroy(){
		// Disable mesh things
		renderer.enabled = false;
		// The block is frozen and its collider turned off before emitting so particles and bodies
		// do not collide with a hidden block.
		rigidbody.isKinematic = true;
		rigidbody.collider.enabled = false;
		
		// Emit particles based on the block's size
		gameObject.GetComponent(typeof(ParticleEmitter)).particleEmitter.Emit((int)(transform.localScale.magnitude*100));
		
		// Loading the particles is slow so we have to wait for it
		yield return null;
		
		// Lets loop through all of them
		Particle[] particles = particleEmitter.particles;
		
		// Particles should stay above the ground
		for (int i=0; i < particles.Length; i++){
			// Particles that spawn below y = 0 are lifted to the ground plane.
			if(particles[i].position.y<0){
				particles[i].position = new Vector3(particles[i].position.x,0,particles[i].position.z);
			}
		}
		// The array is a copy; assigning it back is what applies the clamped positions.
		particleEmitter.particles = particles;
	}
}
