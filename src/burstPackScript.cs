/*
 * Splits one launch into a cluster of pellets and gives the camera a single cursor to follow.
 * Start creates the cursor. SetFired arrives by message with the launch properties, spawns the
 * pellets and forwards the same properties to each one. FixedUpdate then keeps the cursor easing
 * toward the average position of the pellets still alive, and destroys both the cursor and this
 * pack once every pellet is gone. The main camera is pointed at the cursor through a setProjectile
 * message.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class burstPackScript : MonoBehaviour
{
  public GameObject pellet;
  public GameObject centreCursor;
  private GameObject[] pellets;
  private Vector3 cameraLookPosition;
  private int numberOfPellets;
  private int remainingPellets;
  private GameObject cursor;
  private bool cursorSet;

  /// <summary>
  /// Seven pellets per pack; the array and every loop below use this count.
  /// </summary>
  public burstPackScript() => this.numberOfPellets = 7;

  public virtual void Start() => this.cursor = (GameObject) Instantiate(this.centreCursor, this.transform.position, this.transform.rotation);

  public virtual IEnumerator SetFired(Hashtable projectileProps)
  {
    this.pellets = (GameObject[]) new Array(this.numberOfPellets).ToBuiltin(typeof (GameObject));
    this.cameraLookPosition = this.transform.position;
    int index = 0;
    while (index < this.numberOfPellets)
    {
      GameObject pelletInstance = (GameObject) Instantiate(this.pellet, this.transform.position, this.transform.rotation);
      pelletInstance.SendMessage("SetFired", projectileProps);
      this.pellets[index] = pelletInstance;
      ++index;
    }
    // Waits until this pack's own rigidbody has both linear and angular motion before handing the
    // cursor to the camera.
    while (!this.pellet || (this.transform.rigidbody.velocity.magnitude == 0 || this.transform.rigidbody.angularVelocity.magnitude == 0))
      yield return null;
    GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setProjectile", this.cursor);
  }

  public virtual void FixedUpdate()
  {
    bool anyRemaining = false;
    bool moveCursor = false;
    this.remainingPellets = 0;
    int index = 0;
    while (index < this.numberOfPellets)
    {
      // Destroyed pellets compare false through Unity's object equality, so only live pellets are
      // counted.
      if (this.pellets[index])
      {
        anyRemaining = true;
        moveCursor = true;
        ++this.remainingPellets;
      }
      ++index;
    }
    if (!anyRemaining)
    {
      Object.Destroy(this.cursor);
      Object.Destroy(this.gameObject);
    }
    if (moveCursor)
    {
      Vector3 positionSum = Vector3.zero;
      index = 0;
      while (index < this.numberOfPellets)
      {
        if (this.pellets[index])
          positionSum += this.pellets[index].transform.position;
        ++index;
      }
      // Centroid of the live pellets: three pellets at x = 0, 3 and 6 give x = 3. The cursor then
      // moves a fraction deltaTime * 10 of the remaining gap per step, so it trails smoothly
      // instead of jumping.
      this.cameraLookPosition = positionSum / this.remainingPellets;
      this.cursor.transform.position = Vector3.Lerp(this.cursor.transform.position, this.cameraLookPosition, Time.deltaTime * 10f);
    }
    // cursorSet makes this camera hand-off happen once, on the first step where the cursor exists.
    if (!this.cursor || this.cursorSet)
      return;
    this.cursorSet = true;
    GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setProjectile", this.cursor);
  }
}
