/*
 * Controls a catapult from mouse input. Dragging elsewhere on screen turns the base. Pressing the
 * fire icon in the right 30% of the screen and dragging down sets a launch power between silaMin
 * and silaMax. The power is stored as the spring strength of the motor's hinge joint and shown
 * through the lever animation, its colour, a percent label and a trajectory forecast. Releasing
 * above the minimum fires: the spring is switched on, and when the hinge reaches its target angle
 * the queued projectile is spawned and sent SetFired with its angles, force and random torque.
 * Other scripts use messages to queue projectiles, set the dummy and change state.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class catapultScript : MonoBehaviour
{
  public GameObject motor;
  public GameObject projectileSpawn;
  public GameObject podstava;
  public Camera powerCamera;
  public Camera mainCamera;
  public GameObject interactionAnchor;
  public GameObject fireIcon;
  public GameObject lever;
  public GameObject trailForecast;
  public GameObject impactIcon;
  public GameObject poof;
  public Transform poofPosition;
  public GUITexture opacity;
  public GUITexture menuOpacity;
  public TextMesh powerIndicator;
  public AudioClip fireSound;
  public AudioClip reloadSound;
  private GameObject projectileReadyToFire;
  private GameObject dummyProjectile;
  /// <summary>
  /// READY is left at 0, the same as the default of state, so the catapult starts ready.
  /// </summary>
  private int READY;
  private int FIRED;
  private int RELOADING;
  private int COCKING;
  /// <summary>
  /// Spring strength is firePower / springConst, so the hinge spring holds a third of the power
  /// value.
  /// </summary>
  private int springConst;
  private int state;
  private Vector3 oldPosition;
  private Quaternion oldRotation;
  private bool canMove;
  private bool canFire;
  private float lastPosition;
  private float moveSensitivity;
  private float fireSensitivity;
  private bool observing;
  /// <summary>
  /// Power range in force units; firePower starts at the minimum, and a shot happens only above it.
  /// </summary>
  private int silaMin;
  private int silaMax;
  private float firePower;
  private int mousePosXPercentage;
  private int mousePosYPercentage;
  private float defaultMousePosXPercentage;
  private float defaultMousePosYPercentage;
  private Vector2 defaultMousePos;
  private float defaultCatapultRotationX;
  private bool poofed;
  private GameObject currentProjectile;

  public catapultScript()
  {
    this.FIRED = 1;
    this.RELOADING = 2;
    this.COCKING = 3;
    this.springConst = 3;
    this.moveSensitivity = 0.25f;
    this.fireSensitivity = 120f;
    this.silaMin = 3000;
    this.silaMax = 11000;
    this.firePower = this.silaMin;
  }

  public virtual void Start()
  {
    this.lever.GetComponent(typeof (Animation)).animation.Play();
    // Start sets the spring to the minimum power but leaves it switched off; only fire turns it
    // on.
    int springStrength = this.silaMin / this.springConst;
    JointSpring spring = this.motor.rigidbody.hingeJoint.spring;
    spring.spring = springStrength;
    this.motor.rigidbody.hingeJoint.spring = spring;
    this.motor.rigidbody.hingeJoint.useSpring = false;
    // Speed 0 freezes the lever animation, so normalizedTime can be set by hand to show the power.
    this.lever.animation["leverAnimation"].speed = 0.0f;
    this.lever.animation["leverAnimation"].normalizedTime = 0.0f;
    this.oldPosition = this.motor.transform.position;
    this.oldRotation = this.motor.transform.rotation;
    // Launch pitch is the base pitch plus the motor pitch; it is recomputed whenever the base
    // turns.
    this.defaultCatapultRotationX = this.podstava.transform.localEulerAngles.x + this.motor.transform.localEulerAngles.x;
    Vector3 forecastAngles = this.trailForecast.transform.localEulerAngles;
    forecastAngles.x = 65;
    this.trailForecast.transform.localEulerAngles = forecastAngles;
    this.checkGUIButtonClick();
  }

  public virtual void Update()
  {
    // Mouse position as a percentage of screen size, so the thresholds below hold at any
    // resolution.
    float mouseXPercent = Input.mousePosition.x / Screen.width * 100f;
    float mouseYPercent = Input.mousePosition.y / Screen.height * 100f;
    if (Input.GetMouseButtonDown(0))
    {
      this.defaultMousePos = Input.mousePosition;
      this.defaultMousePosXPercentage = Input.mousePosition.x / Screen.width * 100f;
      this.defaultMousePosYPercentage = Input.mousePosition.y / Screen.height * 100f;
      // Pressing on the fire icon resets the power to the minimum before dragging begins.
      if (this.checkIfCanFire(mouseXPercent))
      {
        this.firePower = this.silaMin;
        float springStrength = this.firePower / this.springConst;
        JointSpring spring = this.motor.rigidbody.hingeJoint.spring;
        spring.spring = springStrength;
        this.motor.rigidbody.hingeJoint.spring = spring;
        this.motor.rigidbody.hingeJoint.useSpring = false;
      }
    }
    if (Input.GetMouseButtonDown(0) && this.checkIfCanMove())
      this.canMove = true;
    if (Input.GetMouseButtonUp(0))
      this.canMove = false;
    if (this.canMove)
    {
      // The reference point is reset after each applied step, so rotation follows the drag frame
      // by frame. Moving the mouse 4% of the screen width to the right gives deltaX = -4 and turns
      // the base 1 degree.
      float deltaX = this.defaultMousePosXPercentage - mouseXPercent;
      float deltaY = this.defaultMousePosYPercentage - mouseYPercent;
      if (this.state == this.READY)
      {
        float newAngleY = this.podstava.transform.localEulerAngles.y - deltaX * this.moveSensitivity;
        Vector3 angles = this.podstava.transform.localEulerAngles;
        angles.y = newAngleY;
        this.podstava.transform.localEulerAngles = angles;
        float newAngleX = this.podstava.transform.localEulerAngles.x + deltaY * this.moveSensitivity;
        angles = this.podstava.transform.localEulerAngles;
        angles.x = newAngleX;
        this.podstava.transform.localEulerAngles = angles;
        this.oldPosition = this.motor.transform.position;
        this.oldRotation = this.motor.transform.rotation;
        this.defaultMousePosXPercentage = Input.mousePosition.x / Screen.width * 100f;
        this.defaultMousePosYPercentage = Input.mousePosition.y / Screen.height * 100f;
        // Euler angles come back in 0 to 360. These checks keep yaw within 90 degrees of 0 either
        // way and pitch within 15 degrees, snapping to the nearest limit.
        if (this.podstava.transform.localEulerAngles.y > 90 && this.podstava.transform.localEulerAngles.y < 180)
        {
          angles = this.podstava.transform.localEulerAngles;
          angles.y = 90f;
          this.podstava.transform.localEulerAngles = angles;
        }
        if (this.podstava.transform.localEulerAngles.y < 270 && this.podstava.transform.localEulerAngles.y > 180)
        {
          angles = this.podstava.transform.localEulerAngles;
          angles.y = 270f;
          this.podstava.transform.localEulerAngles = angles;
        }
        if (this.podstava.transform.localEulerAngles.x > 15 && this.podstava.transform.localEulerAngles.x < 180)
        {
          angles = this.podstava.transform.localEulerAngles;
          angles.x = 15f;
          this.podstava.transform.localEulerAngles = angles;
        }
        if (this.podstava.transform.localEulerAngles.x < 345 && this.podstava.transform.localEulerAngles.x > 180)
        {
          angles = this.podstava.transform.localEulerAngles;
          angles.x = 345f;
          this.podstava.transform.localEulerAngles = angles;
        }
        this.defaultCatapultRotationX = this.podstava.transform.localEulerAngles.x + this.motor.transform.localEulerAngles.x;
      }
    }
    if (Input.GetMouseButtonDown(0) && this.checkIfCanFire(mouseXPercent))
    {
      this.lastPosition = 0.0f;
      this.canFire = true;
    }
    // Leaving the right 30% of the screen cancels the pull, even with the button still held.
    if (mouseXPercent < 70)
      this.canFire = false;
    if (this.canFire)
    {
      float pullDistance = mouseYPercent - this.defaultMousePosYPercentage;
      // Dragging down makes pullDistance negative and raises the power: a drag of 10% of screen
      // height gives 3000 + 10 * 120 = 4200. The clamps below stop it at 11000, which a drag of
      // about 67% reaches.
      this.firePower = this.silaMin - pullDistance * this.fireSensitivity;
      float powerPercent = 0.0f;
      if (this.firePower > this.silaMax)
        this.firePower = this.silaMax;
      if (this.firePower < this.silaMin)
        this.firePower = this.silaMin;
      // Maps the spring back to 0..1 of the power range: a spring of 7000 / 3 gives (7000 - 3000)
      // / 8000 = 0.5. This reads the spring set on the previous frame, before the update below.
      this.lever.animation["leverAnimation"].normalizedTime = (this.motor.rigidbody.hingeJoint.spring.spring * this.springConst - this.silaMin) / (this.silaMax - this.silaMin);
      // At minimum power the lever is grey and no forecast is shown, since releasing here would
      // not fire.
      if (this.lever.animation["leverAnimation"].normalizedTime == 0)
      {
        this.lever.renderer.material.color = Color.gray;
        this.impactIcon.SetActive(false);
        this.trailForecast.SetActive(false);
        this.powerIndicator.gameObject.SetActive(false);
      }
      else
      {
        this.lever.renderer.material.color = Color.Lerp(Color.green, Color.red, this.lever.animation["leverAnimation"].normalizedTime);
        this.powerIndicator.gameObject.SetActive(true);
        this.powerIndicator.text = Mathf.Ceil(this.lever.animation["leverAnimation"].normalizedTime * 100f).ToString() + "%";
        powerPercent = Mathf.Ceil(this.lever.animation["leverAnimation"].normalizedTime * 100f);
        // The aim sound plays only when the percentage has moved by 10 or more since it last
        // played; lastPosition is reset to 0 on each new press.
        if (Mathf.Abs(this.lastPosition - powerPercent) >= 10)
        {
          this.lastPosition = powerPercent;
          GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playAim", this.lastPosition);
        }
        this.trailForecast.SetActive(true);
        this.impactIcon.SetActive(true);
      }
      float springStrength = this.firePower / this.springConst;
      JointSpring spring = this.motor.rigidbody.hingeJoint.spring;
      spring.spring = springStrength;
      this.motor.rigidbody.hingeJoint.spring = spring;
      this.motor.rigidbody.hingeJoint.useSpring = false;
      // The trajectory forecast uses a fifth of the power.
      BasicTrajectorySimulation.fireStrength = this.firePower / 5f;
    }
    else
    {
      this.impactIcon.SetActive(false);
      this.trailForecast.SetActive(false);
      this.lever.animation["leverAnimation"].normalizedTime = 0.0f;
      this.powerIndicator.gameObject.SetActive(false);
      this.lever.renderer.material.color = Color.gray;
    }
    if (Input.GetMouseButtonUp(0) && this.canFire)
    {
      // At or below the minimum power, the release just cancels without firing.
      if (this.canFire && this.firePower > this.silaMin)
        this.fire();
      this.canFire = false;
      this.lever.animation["leverAnimation"].normalizedTime = 0.0f;
      this.powerIndicator.gameObject.SetActive(false);
      GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("resetPitch");
    }
    // Once the spring has swung the hinge to its target, the projectile leaves.
    // projectileReadyToFire is cleared after spawning, so this runs once per shot, while useSpring
    // is switched off on every frame the angle stays there.
    if (this.motor.rigidbody.hingeJoint.angle >= this.motor.rigidbody.hingeJoint.spring.targetPosition)
    {
      if (this.state == this.FIRED && this.projectileReadyToFire)
      {
        this.dummyProjectile.SetActive(false);
        GameObject projectile = (GameObject) Instantiate(this.projectileReadyToFire, this.poofPosition.position, Quaternion.identity);
        Hashtable projectileProps = new Hashtable();
        // The launch pitch adds the hinge target to the aim pitch; yaw is taken from this object's
        // world rotation.
        projectileProps["angleX"] = this.defaultCatapultRotationX + this.motor.rigidbody.hingeJoint.spring.targetPosition;
        projectileProps["angleY"] = this.transform.eulerAngles.y;
        projectileProps["relativeForce"] = Vector3.forward * this.firePower;
        projectileProps["relativeTorgue"] = new Vector3(UnityEngine.Random.Range(-1000, 1000), UnityEngine.Random.Range(-1000, 1000), UnityEngine.Random.Range(-1000, 1000));
        projectile.SendMessage("SetFired", projectileProps);
        // Tells the spawner that the queued projectile has been used.
        this.projectileSpawn.SendMessage("popFirst", projectile);
        this.projectileReadyToFire = null;
      }
      this.motor.rigidbody.hingeJoint.useSpring = false;
    }
    if (this.projectileReadyToFire && this.dummyProjectile)
    {
      this.dummyProjectile.SetActive(true);
      GameObject poofInstance = null;
      // poofed is cleared by setDummyProjectile, so the reload poof and sound play once per dummy;
      // the poof instance is destroyed after 2 s.
      if (!this.poofed && !poofInstance)
      {
        this.poofed = true;
        poofInstance = (GameObject) Instantiate(this.poof, this.poofPosition.position, Quaternion.identity);
        this.playSound(this.reloadSound);
        Object.Destroy(poofInstance, 2f);
      }
    }
    GameObject.FindGameObjectWithTag("fingerPrint").SendMessage("setShow", this.canMove);
    if (this.fireIcon.gameObject.activeSelf)
      this.fireIcon.SendMessage("setDrag", this.canFire);
  }

  public virtual IEnumerator setProjectileReadyToFire(GameObject proj)
  {
    // The one-second delay keeps the fire icon hidden and firing blocked briefly after a new
    // projectile is queued.
    yield return new WaitForSeconds(1f);
    this.projectileReadyToFire = proj;
    // The icon appears only when the catapult is ready and not observing.
    if (this.state == this.READY && !this.observing)
      this.fireIcon.guiTexture.enabled = true;
  }

  public virtual void fire()
  {
    this.playSound(this.fireSound);
    this.state = this.FIRED;
    this.motor.rigidbody.hingeJoint.useSpring = true;
    // The camera follows the dummy in the cup while the arm swings; the dummy is hidden when the
    // real projectile spawns.
    this.mainCamera.SendMessage("setProjectile", this.dummyProjectile.gameObject);
  }

  public virtual void reload() => this.projectileSpawn.SendMessage("reload");

  public virtual int getState() => this.state;

  public virtual void setState(int state) => this.state = state;

  public virtual void setMotorPositions()
  {
    this.oldPosition = this.motor.transform.position;
    this.oldRotation = this.motor.transform.rotation;
  }

  public virtual void setObserving(bool obs)
  {
    this.fireIcon.guiTexture.enabled = !obs;
    // Leaving observe mode shows the icon only if the catapult is ready.
    if (this.state != this.READY && !obs)
      this.fireIcon.guiTexture.enabled = false;
    this.observing = obs;
  }

  public virtual void setDummyProjectile(GameObject dummy)
  {
    if (this.dummyProjectile)
      this.dummyProjectile.SetActive(false);
    this.dummyProjectile = dummy;
    this.poofed = false;
  }

  /// <summary>
  /// Turning is allowed only when the press is not on the fire icon, the catapult is ready and not
  /// pulling or observing, and no overlay or object tagged tutorial is present.
  /// </summary>
  public virtual bool checkIfCanMove() => !this.fireIcon.guiTexture.HitTest(Input.mousePosition) && this.state == this.READY && !this.canFire && !this.observing && !this.opacity.gameObject.activeSelf && !this.menuOpacity.gameObject.activeSelf && !GameObject.FindGameObjectWithTag("tutorial");

  /// <summary>
  /// Firing needs the same free screen, plus a press on the icon within the right 30% and a queued
  /// projectile.
  /// </summary>
  public virtual bool checkIfCanFire(float mousePosXPercentage) => mousePosXPercentage > 70 && this.fireIcon.guiTexture.HitTest(Input.mousePosition) && this.projectileReadyToFire && this.state == this.READY && !this.observing && !this.opacity.gameObject.activeSelf && !this.menuOpacity.gameObject.activeSelf && !GameObject.FindGameObjectWithTag("tutorial");

  public virtual bool checkGUIButtonClick()
  {
    // Returns false when the mouse is over any GUI element, and true otherwise, including when
    // none exist.
    GUIElement[] guiElements = (GUIElement[]) Object.FindObjectsOfType(typeof (GUIElement));
    int index = 0;
    while (index < guiElements.Length)
    {
      if (guiElements[index].HitTest(Input.mousePosition))
        return false;
      ++index;
    }
    return true;
  }

  public virtual void playSound(AudioClip sound)
  {
    this.gameObject.audio.clip = sound;
    // The sound preference is an integer, so 0 mutes and 1 plays at full volume.
    this.gameObject.audio.volume = PlayerPrefs.GetInt("sound");
    this.gameObject.audio.Play();
  }
}
