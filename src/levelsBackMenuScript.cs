/*
 * Back button of the levels view: it runs the levels camera clip backwards from its end and hides
 * the level cubes, ignoring clicks while the camera moves.
 */
using UnityEngine;

[System.Serializable]
public partial class levelsBackMenuScript : MonoBehaviour
{
    public GameObject mainCamera;

    public GameObject levelsAnchor;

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
        mainCamera.animation["menuCameraLevels"].speed = -1;
        mainCamera.animation["menuCameraLevels"].time = mainCamera.animation["menuCameraLevels"].length;
        cameraAnimation.animation.Play("menuCameraLevels");
        // The cubes hide at the click, while the camera is still moving back.
        levelsAnchor.SetActive(false);
    }

    public virtual void Main()
    {
    }
}
