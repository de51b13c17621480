/*
 * A help entry: a click plays the page-turn clip on the help anchor and starts a coroutine that
 * polls its progress each frame. Halfway through the turn it either shows picture pictureIndex on
 * the picture anchor or, for -1, goes back to the menu items.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class helpItemScript : MonoBehaviour
{
    public GameObject mainCamera;

    public GameObject helpAnchor;

    public GameObject pictureAnchor;

    public GameObject menuItemsAnchor;

    public int pictureIndex;

    private Animation cameraAnimation;

    private Animation helpAnchorAnimation;

    public virtual void Start()
    {
        cameraAnimation = (Animation)mainCamera.GetComponent(typeof(Animation));
        helpAnchorAnimation = (Animation)helpAnchor.GetComponent(typeof(Animation));
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        // Both the camera and the page turn must be idle, so a second click can't start another
        // turn.
        if (cameraAnimation.isPlaying || helpAnchorAnimation.isPlaying)
            return;
        GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playClick");
        helpAnchorAnimation.animation["helpNextAnimation"].speed = 1;
        helpAnchorAnimation.animation["helpNextAnimation"].time = 0;
        helpAnchorAnimation.animation.Play("helpNextAnimation");
        StartCoroutine(setPicture());
    }

    public virtual IEnumerator setPicture()
    {
        // Polls once per frame, so the content switches at the turn's midpoint rather than at the
        // click.
        while (helpAnchorAnimation.animation["helpNextAnimation"].normalizedTime < 0.5f)
            yield return null;
        // An index of -1 marks the entry that leads from the pictures back to the item list.
        if (pictureIndex == -1)
        {
            pictureAnchor.SetActive(false);
            menuItemsAnchor.SetActive(true);
        }
        else
        {
            pictureAnchor.SetActive(true);
            pictureAnchor.SendMessage("setPicture", pictureIndex);
            menuItemsAnchor.SetActive(false);
        }
    }

    public virtual void Main()
    {
    }
}
