/*
 * Removes a fired chain one second after the average speed of its links drops to 0.15 or less;
 * SetFired detaches the chain and starts this check.
 */
using UnityEngine;

[System.Serializable]
public class chainScript : MonoBehaviour
{
  private bool fired;

  public chainScript()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    if (!this.fired)
      return;
    bool moving = false;
    float totalSpeed = 0.0f;
    int linkCount = 0;
    foreach (Transform child in this.transform)
    {
      totalSpeed += child.rigidbody.velocity.magnitude;
      ++linkCount;
    }
    // With no child links the average is NaN, so the test fails and nothing is destroyed.
    if (!(totalSpeed / linkCount <= 0.15f))
      moving = true;
    else if (!moving)
      Object.Destroy(this.gameObject, 1f);
  }

  public virtual void SetFired()
  {
    this.transform.parent = null;
    this.fired = true;
  }
}
