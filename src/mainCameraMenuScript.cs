/*
 * Places the menu camera at startup. Coming back from a game it jumps to the default view with
 * music track 1; otherwise it starts at the intro view with track 0 and plays the first camera
 * move after six seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class mainCameraMenuScript : MonoBehaviour
{
    public Transform defaultPosition;

    public Transform introPosition;

    public virtual IEnumerator Start()
    {
        if (PlayerPrefs.GetInt("menuFromGame") == 1)
        {
            goToDefaultPosition();
            GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("setNewTrack", 1);
            // Clearing the flag makes the next start play the intro again.
            PlayerPrefs.SetInt("menuFromGame", 0);
        }
        else
        {
            goToIntroPosition();
            // The cast makes 0 choose the object overload; a bare literal 0 converts to the
            // SendMessageOptions enum and would choose that overload instead.
            GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("setNewTrack", (object)0);
            yield return new WaitForSeconds(6);
            gameObject.animation.Play("menuCameraAnimation1");
        }
    }

    public virtual void Update()
    {
    }

    public virtual void goToDefaultPosition()
    {
        transform.position = defaultPosition.position;
        transform.rotation = defaultPosition.rotation;
    }

    public virtual void goToIntroPosition()
    {
        transform.position = introPosition.position;
        transform.rotation = introPosition.rotation;
    }

    public virtual void Main()
    {
    }
}
