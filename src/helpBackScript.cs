/*
 * Back button of the help screen: it plays the help camera clip in reverse, so the camera returns
 * the way the help button brought it.
 */
using UnityEngine;

[System.Serializable]
public partial class helpBackScript : MonoBehaviour
{
    public GameObject mainCamera;

    private Animation cameraAnimation;

    public virtual void Start()
    {
        cameraAnimation = (Animation)mainCamera.GetComponent(typeof(Animation));
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        if (cameraAnimation.isPlaying)
            return;
        GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playSwoosh");
        mainCamera.animation["menuCameraHelp"].speed = -1;
        // Starting at the clip's length with speed -1 makes it run backwards to time 0.
        mainCamera.animation["menuCameraHelp"].time = mainCamera.animation["menuCameraHelp"].length;
        cameraAnimation.animation.Play("menuCameraHelp");
    }

    public virtual void Main()
    {
    }
}
