using System.Collections;
using UnityEngine;

public class resumeScript : MonoBehaviour
{
    public GameObject menuBackground;
    public GUITexture menuOpacityTexture;
    public GUITexture opacityTexture;

    void Start()
    {

    }

    void Update()
    {

    }

    IEnumerator OnMouseDown()
    {
    // Waits one frame, then plays a click through the object tagged genericSoundPlayer and hides
    // both opacity overlays and the menu background.
    yield return null;
    GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");

    menuOpacityTexture.gameObject.SetActive(false);
    opacityTexture.gameObject.SetActive(false);
    menuBackground.SetActive(false);
    }
}
