/*
 * Back button of the options screen: it runs the options camera clip backwards from its end, so
 * the camera returns to where the options button started it, and ignores clicks while the camera
 * moves.
 */
using UnityEngine;

[System.Serializable]
public partial class optionsBackMenuScript : MonoBehaviour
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
        mainCamera.animation["menuCameraOptions"].speed = -1;
        mainCamera.animation["menuCameraOptions"].time = mainCamera.animation["menuCameraOptions"].length;
        cameraAnimation.animation.Play("menuCameraOptions");
    }

    public virtual void Main()
    {
    }
}
