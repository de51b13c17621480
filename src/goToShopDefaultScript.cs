/*
 * Shop button on the main menu: it shows itself only when the free game is finished and premium is
 * not owned, and a click plays the camera's shop clip forward from its start with a swoosh.
 */
using UnityEngine;

[System.Serializable]
public partial class goToShopDefaultScript : MonoBehaviour
{
    public GameObject mainCamera;

    private Animation cameraAnimation;

    public virtual void Start()
    {
        cameraAnimation = (Animation)mainCamera.GetComponent(typeof(Animation));
        testShow();
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        // Clicks while any camera clip is running are ignored, so a move can't be restarted
        // midway.
        if (cameraAnimation.isPlaying)
            return;
        GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playSwoosh");
        mainCamera.animation["menuCameraShop"].speed = 1;
        mainCamera.animation["menuCameraShop"].time = 0;
        cameraAnimation.animation.Play("menuCameraShop");
    }

    public virtual void testShow()
    {
        if (PlayerPrefs.GetInt("freeGameCompleted") == 1 && PlayerPrefs.GetInt("premium") != 1)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

    public virtual void Main()
    {
    }
}
