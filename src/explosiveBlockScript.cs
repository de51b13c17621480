using UnityEngine;

/// <summary>
/// Block whose mass and health scale with its volume, and which explodes and pushes nearby blocks
/// when destroyed.
/// </summary>
public class explosiveBlockScript : MonoBehaviour {

	// Reward text 
	public GameObject damageText;
	
	// Defines whether the block can be destroyed
	public bool destroyable = false;
	
	// Calculation stuff
	public float fullHealth = 1;
	public Material defaultMaterial;
	public int scoreMultiplyer;
	public int density = 1;
	public float durability = 1;
	public GameObject explosion;
	public bool showHealth;
	public AudioClip[] impactSounds;
	public AudioClip[] destroySound;
	object tempDestroyParticleColor;
	
	// Reward amount
	public int score = 0;
	
	// Health of the block
	private float health;
	
	// Internal broken bit
	private bool broken = false;
	
	// Set once the shards are prepared
	private bool readyTofracture = false;
	
	// Label instance
	private GameObject textInstance;
	
	// Cached shards
	private GameObject[] shardArray;
	
	// Const multiplcators to smooth floating point friendship
	int scaleConst = 1000;
	
	// Explosion radius
	private float xplosionRadius = 10;
	public int explosionForce = 1500;
	
	// Throttle the collision sound
	private float soundPlayTime;
	 
	// Initialization
	public virtual void Start () {
		// Prepare the mass, durability to the size of a block
		rigidbody.mass = transform.localScale.x*transform.localScale.y*transform.localScale.z * density;
		// Health scales with mass and is divided by scaleConst. A 2x2x2 block of density 1 has
		// mass 8; with fullHealth 1000 and durability 1 that gives 8.
		fullHealth = fullHealth * rigidbody.mass * durability / scaleConst;
		
		// Give the block some health points
		health = fullHealth;
					
		// Get the final rewards					
		score = (int)(scoreMultiplyer * fullHealth);
		
		// There is no visual reaction of the spehere, so no shatter is needed
		if(gameObject.name != "explosiveSphere") prepareShards();
		
		// Prepare the label
		if(PlayerPrefs.GetInt("showDemage") > 0) prepareScoreBubble();
	}
	
	// Fix update for destroy
	public virtual void Update () {
		// Runs once thanks to the broken flag; the object is destroyed five seconds later.
		if( health <= 0 && !broken ) {	
			playSound(1,destroySound);
			addScore(1);
			SplitMesh();
			broken = true;
			
			// If required, update the shards
			if(gameObject.GetComponent(typeof(mirrorScript))) StartCoroutine(((mirrorScript)gameObject.GetComponent(typeof(mirrorScript))).updateRenderer());
			
			// Destroy
			Destroy(gameObject, 5.0f);
		}
	}
	
	// Prepare the label
	public virtual void prepareScoreBubble(){
		// Called only when "showDemage" is above 0, which matches the check in addScore, so
		// textInstance is never used unset.
		textInstance = (GameObject)Instantiate(damageText, transform.position, Quaternion.identity);
		textInstance.SendMessage("setText", score.ToString());
		textInstance.SetActive(false);
	}
	
	// Add the rewards
	public virtual void addScore(float multiplier){
		if(PlayerPrefs.GetInt("showDemage") > 0){
			textInstance.SetActive(true);
			textInstance.transform.position = transform.position;
		}
		// The float product is truncated when added. Score 12 with multiplier 1.5 adds 18.
		PlayerPrefs.SetInt( "levelScore", (int)(PlayerPrefs.GetInt("levelScore") + score*multiplier) );
		PlayerPrefs.Save();
	}
	
	
	// When colliding with an object, apply damage
	public virtual void OnCollisionEnter(Collision collision) {
		// If the collider belongs to a shard, ignore
		if(collision.gameObject.layer == 9) return;
		
		// If the block can't be destroyed, ignore
		if(!destroyable) return;
		
		// Calculate the impact damage
		float impactDamage = 0;
		// Hits from layer 10 or 16 count the other body's mass as well; such colliders need a
		// Rigidbody.
		if( collision.gameObject.layer == 10 || collision.gameObject.layer == 16){ // 10 = Wood, 16 = Metal
			impactDamage = getImpactEnergy(collision,1);
		} else {
			impactDamage = getImpactEnergy(collision,0);
		}

		// If the block was hit to hard, apply the damage
		if(collision.relativeVelocity.magnitude > 5){
			// Damage is rounded up, so any hit above the speed threshold removes at least 1 when
			// energy is positive.
			health -= Mathf.Ceil(impactDamage);
			
			// Some delay needed
			if(Time.time - soundPlayTime > 0.2f){
				// At most one impact sound every 0.2 seconds, which keeps resting contacts from
				// flooding audio.
				soundPlayTime = Time.time;
				
				// Volume grows with speed and caps at 1 from 20 units per second.
				playSound(Mathf.Min(1, collision.relativeVelocity.magnitude*0.05f), impactSounds);
			}
		}
	}
	
	// Create the shards
	public virtual void SplitMesh(){
		// No clipping!
		rigidbody.isKinematic = true;
		// The collider is disabled before shards activate so they do not spawn inside a solid
		// body.
		rigidbody.collider.enabled = false;
		
		// We don't need this anymore
		renderer.enabled = false;
		
		// If the block has to shatter, create shards
		if(gameObject.name == "explosiveBlock")
			for ( int i = 0; i < shardArray.Length; i++ ) {
				// Only objects named explosiveBlock release shards; explosiveSphere never builds
				// them.
				shardArray[i].SetActive(true);
				shardArray[i].transform.parent = null;
				shardArray[i].rigidbody.AddTorque(Random.value*5,Random.value*5,Random.value*5);
				Destroy( shardArray[i],2 + UnityEngine.Random.Range(1f, 2f));
			}
		
		// Explode
		explode ();
	}
	
	// Prepare the shards
	public virtual void prepareShards () {
		// Get the input
		MeshFilter filter = (MeshFilter) GetComponent(typeof(MeshFilter));
		// UV and normal arrays are indexed directly here, so the mesh must have both.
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
					triangleUVs[k] = uv[triangleIndex];
					triangleNormals[k] = normals[triangleIndex];
				}
				
				// Initializing the new mesh
				Mesh newMesh = new Mesh();
				
				newMesh.vertices = triangleVertices;
				newMesh.normals = triangleNormals;
				newMesh.uv = triangleUVs;
				
				// Aditinoal one for the reverse side
				newMesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 };
				
				// Assemble the GameObject
				GameObject gObject = new GameObject("Triangle " + j/3);
				shardArray[shardIndex++] = gObject;
				gObject.SetActive(false);
				// Layer 9 shards are ignored by collision damage but still pushed by explode.
				gObject.layer = 9;	// IgnoreRayCast
				gObject.transform.position = transform.position;
				gObject.transform.rotation = transform.rotation;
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
				gObject.rigidbody.mass = 1;
				
				// Set the parent object
				gObject.transform.parent = transform;
								
				// Add mirroring
				gObject.AddComponent("mirrorScript");
			}
		}
		
		// The shards are ready for the final fracture
		readyTofracture = true;
	}
	
	// Calculate the damage based on physics
	public virtual float getImpactEnergy(Collision collision, int partner){
		// Kinetic energy 0.5·m·v² divided by scaleConst. At v = 20 and mass 8 that is
		// 0.5·8·400/1000 = 1.6.
		if(partner == 1){ // Block to block interaction
			return (0.5f)*(rigidbody.mass+collision.rigidbody.mass)*Mathf.Pow(collision.relativeVelocity.magnitude,2)/scaleConst;
		} else { // Block to entity interaction
			return (0.5f)*rigidbody.mass*Mathf.Pow(collision.relativeVelocity.magnitude,2)/scaleConst;
		}
	}
	
	// Burst
	public virtual void explode(){
		// Get the blocl center
		Vector3 explosionPosition = transform.position;
	
		// Get all the colliders
		Collider[] xplosionHit = Physics.OverlapSphere(explosionPosition, xplosionRadius);
		
		// Hit the surrounding blocks
		foreach (Collider hit in xplosionHit ){
		    // OverlapSphere may return colliders destroyed earlier this frame, which are skipped
		    // here.
		    if (!hit){
		    	continue;
		    }
		    
		    // Block and shard based explosion force
		    if(hit.rigidbody && hit.gameObject.layer == 10 || hit.rigidbody && hit.gameObject.layer == 9){
		    	// Force is scaled by mass so heavy and light bodies get similar speed. Only blocks
		    	// on layer 10 and shards on layer 9 are pushed.
		    	hit.rigidbody.AddExplosionForce(explosionForce*hit.rigidbody.mass, explosionPosition, xplosionRadius, 0);
		    }
	    }
	    
	    // Spawn animation
	    Instantiate( explosion, transform.position, Quaternion.LookRotation (Vector3.up) );
	    
	    // Trigger screen shake
	    if(Application.loadedLevelName != "premium_outro") GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setShakeIntensity", 0.5f);
	}
	
	// Play the collision sound
	public virtual void playSound(float volume, AudioClip[] soundArray){
		// Index range 0..Length-1; an empty array throws.
		gameObject.audio.clip = soundArray[(int)Mathf.Ceil(Random.Range(0, soundArray.Length))];
		gameObject.audio.volume = PlayerPrefs.GetInt("sound")*volume;
		gameObject.audio.Play();
	}
}
