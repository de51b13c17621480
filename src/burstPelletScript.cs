/*
 * Drives one pellet of a burst. SetFired detaches it, shifts its launch angles by a small random
 * amount, applies the shared force and torque, and marks it fired once it moves. Update watches
 * its speed, and when it has nearly stopped the destroy coroutine removes it after a one-second
 * delay with a particle poof. Hard collisions play a random clip, at a limited rate.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class burstPelletScript : MonoBehaviour
{
  private bool fired;
  public ParticleSystem destroyPoof;
  public AudioClip[] sounds;
  private float soundPlayTime;
  private bool destroyed;

  public burstPelletScript()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    // Only a fired pellet slower than 0.15 units per second starts the delayed removal.
    if (this.rigidbody.velocity.magnitude >= 0.15f || !this.fired)
      return;
    this.StartCoroutine(this.destroy());
  }

  public virtual IEnumerator destroy()
  {
    if (this.fired && !this.destroyed)
    {
      yield return new WaitForSeconds(1f);
      this.destroyed = true;
      // The poof is a separate instance, not a child, so its 20 particles outlive the pellet
      // destroyed just after.
      ParticleSystem poofInstance = (ParticleSystem) Instantiate(this.destroyPoof, this.transform.position, this.transform.rotation);
      poofInstance.Emit(20);
      Object.Destroy(this.gameObject);
    }
  }

  public virtual void OnCollisionEnter(Collision collision)
  {
    // Only impacts faster than 5 count, and at most one sound plays per 0.2 s. Volume is speed *
    // 0.05 capped at 1, so a hit at 10 plays at 0.5 and anything from 20 up plays at full volume.
    if (collision.relativeVelocity.magnitude <= 5 || Time.time - this.soundPlayTime <= 0.2f)
      return;
    this.soundPlayTime = Time.time;
    this.playSound(Mathf.Min(1f, collision.relativeVelocity.magnitude * 0.05f));
  }

  public virtual IEnumerator SetFired(Hashtable projectileProps)
  {
    this.transform.parent = null;
    float angleX = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(projectileProps["angleX"]);
    float angleY = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(projectileProps["angleY"]);
    Vector3 relativeForce = (Vector3) projectileProps["relativeForce"];
    Vector3 relativeTorgue = (Vector3) projectileProps["relativeTorgue"];
    // The integer Random.Range excludes its upper bound, so each pellet's angle shifts by a whole
    // degree from -5 to 4. This spreads the pellets of one pack apart.
    float newAngleX = angleX + UnityEngine.Random.Range(-5, 5);
    Vector3 eulerAngles = this.transform.localEulerAngles;
    eulerAngles.x = newAngleX;
    this.transform.localEulerAngles = eulerAngles;
    float newAngleY = angleY + UnityEngine.Random.Range(-5, 5);
    eulerAngles = this.transform.localEulerAngles;
    eulerAngles.y = newAngleY;
    this.transform.localEulerAngles = eulerAngles;
    this.rigidbody.AddRelativeForce(relativeForce);
    this.rigidbody.AddRelativeTorque(relativeTorgue);
    // fired stays false until the rigidbody has both velocity and spin, so Update cannot remove a
    // pellet in the frames before the force takes effect.
    while (this.transform.rigidbody.velocity.magnitude == 0 || this.transform.rigidbody.angularVelocity.magnitude == 0)
      yield return null;
    this.fired = true;
    yield return new WaitForSeconds(1f);
    // The layer changes one second after the pellet starts counting as fired.
    this.gameObject.layer = 16;
  }

  public virtual void playSound(float volume)
  {
    this.gameObject.audio.clip = this.sounds[(int) Mathf.Ceil(UnityEngine.Random.Range(0, this.sounds.Length))];
    // The "sound" preference scales volume (0 mutes); a quarter of it plays so seven pellets stay
    // quiet together.
    this.gameObject.audio.volume = 0.25f * PlayerPrefs.GetInt("sound") * volume;
    this.gameObject.audio.Play();
  }
}
