/*
 * A projectile that, after SetFired launches it and it hits something, collects every collider
 * within a quarter of its range and, for four seconds, flashes those on layer 10 that share the
 * struck object's tag in random colours with particles, then strips, scores and destroys them.
 * OnCollisionEnter records the first hit and hides the shot. Update then calls getBlocks a single
 * time, calls changeColors every frame, and calls removeBlocks once the delay has passed, which
 * also schedules the shot's own destruction.
 */
using System.Collections;
using UnityEngine;

public partial class rainbowShotScript : MonoBehaviour
{
    public GameObject rainbowBlast;
    public Material particleMaterial;

    private bool fired;
    private bool collided;
    private bool tagged;
    /// <summary>
    /// getBlocks uses a quarter of this as its radius, so 20 gives a sphere of 5 units.
    /// </summary>
    private float range = 20;
    private string blockType;
    private float collisionTime;
    /// <summary>
    /// Seconds after collisionTime before the marked blocks are removed.
    /// </summary>
    private float destroyTime = 4.0f;
    private Collider[] blockCollidersArray;
    private int baseParticleCount = 10;

    void Start()
    {
    }

    void Update()
    {
    if (collided == true)
    {
    // tagged limits the overlap query to the first frame after the hit, so the set of blocks is
    // fixed from then on.
    if (!tagged)
     getBlocks();
        if (blockCollidersArray != null)
        changeColors();
        // For example, with a hit at time 10.0 the removal first runs on the first frame at or
        // after 14.0.
        if ((Time.time - collisionTime >= destroyTime))
       {
      removeBlocks();
      Destroy(gameObject, 5);
       }
    }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first collision counts, and turning the collider into a trigger stops later
        // physical contacts.
        if (!collided)
        {
        audio.Play();
        collider.isTrigger = true;
        collisionTime = Time.time;
        Instantiate(rainbowBlast, transform.position, Quaternion.identity);
        // The struck object's tag decides which nearby blocks are affected.
        blockType = collision.gameObject.tag;

        collided = true;
        rigidbody.isKinematic = true;
        renderer.enabled = false;
        Destroy(GetComponent("mirrorScript"));
        }
    }

    /// <summary>
    /// Reads angleX, angleY, relativeForce and relativeTorgue from the table, detaches the shot
    /// from its parent, reports it to the main camera and pushes it off.
    /// </summary>
    IEnumerator SetFired(Hashtable projectileProps)
    {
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
        // Forces only take effect on a physics step, so velocity reads zero at first; fired is set
        // only once both linear and angular speed are non-zero.
        while (transform.rigidbody.velocity.magnitude == 0 || transform.rigidbody.angularVelocity.magnitude == 0)
         yield return null;
         fired = true;
    }

    void changeColors()
    {
    for (int i = 0; i < blockCollidersArray.Length; i++)
    {
     // The blocks that removeBlocks will clear flash in random colours and give off particles until then.
     if (blockCollidersArray[i] && blockCollidersArray[i].gameObject.layer == 10 && blockCollidersArray[i].tag == blockType)
        {
         blockCollidersArray[i].renderer.material.color = new Color(Random.value, Random.value, Random.value);
         ((ParticleEmitter)blockCollidersArray[i].gameObject.GetComponent(typeof(ParticleEmitter))).particleEmitter.emit = true;
        }
    }
    }

    void getBlocks()
    {
     tagged = true;
    // Takes every collider touching the sphere, and changeColors and removeBlocks filter them
    // afterwards.
    blockCollidersArray = Physics.OverlapSphere(transform.position, range / 4);
    }

   void removeBlocks()
     {
    if (blockCollidersArray != null)
    {
     for (int i = 0; i < blockCollidersArray.Length; i++)
   {
     // The Unity bool check skips colliders that have been destroyed since the query ran.
     if (blockCollidersArray[i] && blockCollidersArray[i].gameObject.layer == 10 && blockCollidersArray[i].tag == blockType)
        {
         ((ParticleEmitter)blockCollidersArray[i].gameObject.GetComponent(typeof(ParticleEmitter))).particleEmitter.emit = false;
         // Physics and the mesh renderer are removed at once so the block vanishes and stops
         // interacting, while the object itself lives for 5 more seconds.
         Destroy(blockCollidersArray[i].gameObject.constantForce);
        Destroy(blockCollidersArray[i].gameObject.rigidbody);
        Destroy(blockCollidersArray[i].gameObject.collider);
        Destroy(blockCollidersArray[i].gameObject.GetComponent<MeshRenderer>());
        blockCollidersArray[i].gameObject.SendMessage("addScore", 0.3f);
        Destroy(blockCollidersArray[i].gameObject, 5);
    }
}
}
}
}
