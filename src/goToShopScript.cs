/*
 * Shop button reached from the levels view: unless the camera is still moving, a click plays the
 * camera's "goToShop" clip and hides the level cubes.
 */
using UnityEngine;

[System.Serializable]
public partial class goToShopScript : MonoBehaviour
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
        cameraAnimation.animation.Play("goToShop");
        // The level anchor is switched off at the click, not when the camera move ends.
        levelsAnchor.SetActive(false);
    }

    public virtual void Main()
    {
    }
}
