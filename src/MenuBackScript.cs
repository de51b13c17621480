using UnityEngine;
using System.Collections;

[System.Serializable]
public class menuBackScript : MonoBehaviour
{
    public GameObject menuBackground;//anchor where the menu background is attached to
    public GameObject thisTab;//tab on which this script is attached to
    public GameObject disableClicksAnchor;//anchor to disable clicks while the menu is moving
    public AudioClip menuRotateSound;//sound to play while rotating
    private Animation rotateAnimation;//animation of the background, to see if it's playing

    public void Start()
    {
        rotateAnimation = (Animation)menuBackground.GetComponent(typeof(Animation));//find the animation of the background
    }

    public void Update()
    {

    }

    /// <summary>
    /// Unity runs OnMouseDown as a coroutine, so the loop below can wait across frames while clicks
    /// stay blocked.
    /// </summary>
    public System.Collections.IEnumerator OnMouseDown()
    {
        GameObject.FindGameObjectWithTag("coinIndicator").SendMessage("deactivate");//hide the coin indicator
        rotateAnimation.Play("menuRotateBack");//play animation
        // The stored "sound" value doubles as the volume: 1 plays at full volume, 0 (also the
        // default when the key was never saved) mutes it.
        menuBackground.audio.PlayOneShot(menuRotateSound, PlayerPrefs.GetInt("sound"));//play the sound, regarding to the sound status
        disableClicksAnchor.SetActive(true);//block clicking
        while (rotateAnimation.isPlaying)//wait until the animation stops playing
            yield return null;
        disableClicksAnchor.SetActive(false);//allow clicking
        // Done last because deactivating this object stops its coroutines; doing it before
        // re-enabling clicks would leave them blocked.
        thisTab.SetActive(false);//disable this tab
    }
}
