/*
 * Opens the shop by showing the shop tab, activating the coin indicator and playing menuRotate on
 * the menu background.
 */
using System.Collections;
using UnityEngine;

public class shopButtonScript : MonoBehaviour
{
    public GameObject menuBackground;
    public GameObject shopTab;
    public GameObject disableClicksAnchor;
    private Animation rotateAnimation;

    void Start()
    {
    // menuBackground must be assigned before Start and must hold an Animation component.
    rotateAnimation = menuBackground.GetComponent<Animation>();
    }

   void Update()
    {
    }

    void OnMouseDown()
    {
    StartCoroutine("openShop");
    }

    IEnumerator openShop()
    {
    shopTab.SetActive(true);
    GameObject.FindGameObjectWithTag("coinIndicator").SendMessage("activate");
    rotateAnimation.Play("menuRotate");
    // disableClicksAnchor stays active while the animation plays, which blocks other clicks during
    // the rotation.
    disableClicksAnchor.SetActive(true);
    while (rotateAnimation.isPlaying == true)
    yield return null;
    disableClicksAnchor.SetActive(false);
    }
}
