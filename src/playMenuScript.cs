/*
 * Play button of the main menu: unless the camera is already moving, it runs the levels camera
 * clip forward from its start and shows the level cubes.
 */
using UnityEngine;

[System.Serializable]
public partial class playMenuScript : MonoBehaviour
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
        mainCamera.animation["menuCameraLevels"].speed = 1;
        mainCamera.animation["menuCameraLevels"].time = 0;
        cameraAnimation.animation.Play("menuCameraLevels");
        // The cubes appear at the click, while the camera is still moving in.
        levelsAnchor.SetActive(true);
    }

    public virtual void Main()
    {
    }
}
