/*
 * Spins its object about the local Y axis at 100 degrees per second, independent of frame rate, so
 * one full turn takes 3.6 seconds.
 */
using UnityEngine;

[System.Serializable]
public class coinIndicatorRotateScript : MonoBehaviour
{
  public coinIndicatorRotateScript()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    float angleY = this.transform.localEulerAngles.y + 100f * Time.deltaTime;
    Vector3 eulerAngles = this.transform.localEulerAngles;
    eulerAngles.y = angleY;
    this.transform.localEulerAngles = eulerAngles;
  }
}
