using UnityEngine;
using System.Collections;

[System.Serializable]
public class musicPlayerScript : MonoBehaviour
{
    public AudioClip[] track;//tracks available in a list
    private int currentTrack;//currently played track

    public musicPlayerScript()
    {
    }

    public void Start()
    {
        Object.DontDestroyOnLoad(transform.gameObject);//keep this object alive between scenes
    }

    public void Update()
    {
        // The clip at index 0 plays for the first 6.5 seconds after a scene loads, then index 1
        // takes over, so the array needs at least two clips.
        if (audio.clip == track[0] && !(Time.timeSinceLevelLoad <= 6.5f))//switch from the intro track to the main menu track after the beginning of the scene
            setNewTrack(1);
    }

    public void setNewTrack(int trackNumber)
    {
        audio.clip = track[trackNumber];//asign the track
        toggleMusic();//start or stop the music depending on the settings
    }

    public void setRandomTrack()
    {
        // The upper bound of Random.Range for ints is exclusive, so with 5 tracks it picks index
        // 2, 3 or 4. This needs at least three tracks.
        currentTrack = UnityEngine.Random.Range(2, track.Length);//set the new track, skipping 0..1 track (main menu)
        setNewTrack(currentTrack);//assign the track
    }

    public void toggleMusic()
    {
        // Both "music" and "sound" must be 1; keys that were never saved read as 0, so the music
        // stays off.
        if (PlayerPrefs.GetInt("music") == 1 && Application.loadedLevelName != "loadingscreen" && PlayerPrefs.GetInt("sound") == 1) //if music and sound are enabled and this is not the loading screen
        {
            audio.Play();
            StartCoroutine_Auto(checkNextTrack());//coroutine for checking when next song shoud play
        }
        else//if music is turned off, on the loading screen, or sound is set off then stop the music
            audio.Stop();
    }

    public System.Collections.IEnumerator checkNextTrack()//check next track
    {
        // Checked once per second, so the next track can start up to one second after the previous
        // one ends.
        while (audio.isPlaying)//wait until it stops playing something (and restarts with a new track)
            yield return new WaitForSeconds(1);
        if (Application.loadedLevelName == "mainMenu")
            currentTrack = 1;//force the main menu track
        else
            currentTrack = UnityEngine.Random.Range(2, track.Length);//random track, but not a main menu track
        setNewTrack(currentTrack);//set the track as 'current'
    }
}
