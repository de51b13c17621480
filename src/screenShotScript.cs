/*
 * Takes four screenshots from one spot, named front, right, back and left, by setting the camera's
 * yaw to 0 and turning it 90 degrees between shots, then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class screenShotScript : MonoBehaviour
{

    IEnumerator Start()
    {
    float quality = 0.5f;
    // A depth of 100 draws this camera above cameras with a lower depth.
    camera.depth = 100;
    GUI.enabled = false;
    Vector3 angles = transform.localEulerAngles;
    angles.y = 0;
    transform.localEulerAngles = angles;
    Application.CaptureScreenshot("front.png", (int)quality);
    // The capture is written at the end of the frame, and the one-second wait lets it finish
    // before the camera turns.
    yield return new WaitForSeconds(1);
    angles = transform.localEulerAngles;
    angles.y = (transform.localEulerAngles.y) + 90;
    transform.localEulerAngles = angles;
    Application.CaptureScreenshot("right.png", (int)quality);
    yield return new WaitForSeconds(1);
    angles = transform.localEulerAngles;
    angles.y = (transform.localEulerAngles.y) + 90;
    transform.localEulerAngles = angles;
    Application.CaptureScreenshot("back.png", (int)quality);
    yield return new WaitForSeconds(1);
    angles = transform.localEulerAngles;
    angles.y = (transform.localEulerAngles.y) + 90;
    transform.localEulerAngles = angles;
    Application.CaptureScreenshot("left.png", (int)quality);
    yield return new WaitForSeconds(1);
    Destroy(gameObject);
    }

    void Update()
    {
    }
}
