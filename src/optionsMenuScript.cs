/*
 * Options button of the main menu: unless the camera is already moving, it plays the options
 * camera clip forward from time 0 with a swoosh.
 */
using UnityEngine;

[System.Serializable]
public partial class optionsMenuScript : MonoBehaviour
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
        // Speed 1 and time 0 undo the reverse setup the back button leaves on the same clip.
        mainCamera.animation["menuCameraOptions"].speed = 1;
        mainCamera.animation["menuCameraOptions"].time = 0;
        cameraAnimation.animation.Play("menuCameraOptions");
    }

    public virtual void Main()
    {
    }
}
