/*
 * Help button of the main menu: unless the camera is already moving, it plays the help camera clip
 * forward from time 0, the reverse of the help back button's move.
 */
using UnityEngine;

[System.Serializable]
public partial class helpMenuScript : MonoBehaviour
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
        mainCamera.animation["menuCameraHelp"].speed = 1;
        mainCamera.animation["menuCameraHelp"].time = 0;
        cameraAnimation.animation.Play("menuCameraHelp");
    }

    public virtual void Main()
    {
    }
}
