/*
 * Launches a pack that turns into a chain in flight. SetFired aims and pushes this object with the
 * shared launch properties and spawns the chain. It then waits until this body both moves and
 * spins, points the camera at the link named Chain7, and starts the chain. Finally it passes this
 * body's velocity and spin to each link before destroying itself.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class chainPackScript : MonoBehaviour
{
  public GameObject chain;
  private catapultScript catapultScript;
  private int READY;

  public chainPackScript()
  {
  }

  public virtual void Start() => this.catapultScript = (catapultScript) GameObject.FindGameObjectWithTag("catapult").GetComponent("catapultScript");

  public virtual void Update()
  {
  }

  public virtual IEnumerator SetFired(Hashtable projectileProps)
  {
    object angleX = projectileProps["angleX"];
    Vector3 eulerAngles = this.transform.localEulerAngles;
    eulerAngles.x = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(angleX);
    this.transform.localEulerAngles = eulerAngles;
    object angleY = projectileProps["angleY"];
    eulerAngles = this.transform.localEulerAngles;
    eulerAngles.y = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(angleY);
    this.transform.localEulerAngles = eulerAngles;
    this.rigidbody.AddRelativeForce((Vector3) projectileProps["relativeForce"]);
    this.rigidbody.AddRelativeTorque((Vector3) projectileProps["relativeTorgue"]);
    GameObject chain = (GameObject) Instantiate(this.chain, this.transform.position, this.transform.rotation);
    while (!chain || this.transform.rigidbody.velocity.magnitude == 0 || this.transform.rigidbody.angularVelocity.magnitude == 0)
      yield return null;
    GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setProjectile", chain.transform.Find("Chain7").gameObject);
    chain.SendMessage("SetFired");
    // Each link inherits the pack's motion, so the chain continues along the same path. The raised
    // solver iteration count increases physics accuracy for the joined links.
    foreach (Transform child in chain.transform)
    {
      child.rigidbody.velocity = this.rigidbody.velocity;
      child.rigidbody.angularVelocity = this.rigidbody.angularVelocity;
      child.gameObject.AddComponent("mirrorScript");
      child.rigidbody.solverIterationCount = 10;
    }
    // The pack itself is removed once the chain has taken over.
    Object.Destroy(this.gameObject);
  }
}
