/*
 * Opens the options tab by playing "menuRotate" on the grandparent menu background. Meanwhile
 * disableClicksAnchor stays active, polled each frame, until the animation stops.
 */
using System;
using UnityEngine;

[Serializable]
public class optionsScript : MonoBehaviour
{
    public GameObject menuBackground;

    public GameObject optionsTab;

    public GameObject disableClicksAnchor;

    private Animation rotateAnimation;
    
    public virtual void Start()
    {
        // The grandparent replaces any inspector value, so the hierarchy must be at least two
        // levels deep.
        menuBackground = transform.parent.parent.gameObject;
        rotateAnimation = (Animation) menuBackground.GetComponent(typeof(Animation));
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        optionsTab.SetActive(true);
        rotateAnimation.Play("menuRotate");
        disableClicksAnchor.SetActive(true);

        while (rotateAnimation.isPlaying)
        {
            yield return null;
        }

        disableClicksAnchor.SetActive(false);
    }
}
