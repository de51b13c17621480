/*
 * Drives one on/off settings button whose PlayerPrefs key is chosen in Start from the GameObject's
 * name. Clicking flips the stored 0/1 value and saves it. It then refreshes the indicator material
 * after a short delay and applies side effects in doStuff. For keys flagged restartNeeded it opens
 * a restart window, except in the main menu.
 */
using System;
using UnityEngine;

[Serializable]
public class optionButtonScript : MonoBehaviour
{
    public GameObject indicator;

    public Material[] indicatorMaterial;

    public GameObject restartNeededWindow;

    private bool restartNeeded;

    private string option;
    
    public virtual void Start()
    {
        // A child named "qualityText", where one exists, is relabelled "Antialiasing" and moved
        // along x.
        Transform qualityText = transform.Find("qualityText");

        if (qualityText)
        {
            qualityText.transform.localPosition = new Vector3(-2.04f, qualityText.transform.localPosition.y, qualityText.transform.localPosition.z);
            ((TextMesh)qualityText.gameObject.GetComponent(typeof(TextMesh))).text = "Antialiasing";
        }

        // Only these six object names set a key; any other name leaves option null.
        if (gameObject.name == "reflectionsAnchor")
        {
            option = "reflections";
            restartNeeded = true;
        }

        if (gameObject.name == "demageAnchor")
        {
            option = "showDemage";
            restartNeeded = false;
        }
        if (gameObject.name == "fracturingAnchor")
        {
            option = "fracturing";
            restartNeeded = true;
        }
        if (gameObject.name == "musicAnchor")
        {
            option = "music";
            restartNeeded = false;
        }
        if (gameObject.name == "soundAnchor")
        {
            option = "sound";
            restartNeeded = false;
        }

        if (gameObject.name == "qualityAnchor")
        {
            option = "quality";
            restartNeeded = false;
        }

        StartCoroutine(setIndicator());
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnable()
    {
        StartCoroutine(setIndicator());
    }

    public virtual void OnMouseDown()
    {
        GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playClick");
        // (n + 1) % 2 flips 0 and 1: a stored 1 becomes 0. A key not yet stored reads 0, so the
        // first click stores 1.
        int switchNumber = PlayerPrefs.GetInt(option);

        PlayerPrefs.SetInt(option, (switchNumber + 1) % 2);
        StartCoroutine(setIndicator());
        PlayerPrefs.Save();
        doStuff();

        if (restartNeeded && Application.loadedLevelName != "mainMenu")
        {
            restartNeededWindow.SetActive(true);
        }
    }

    /// <summary>
    /// The stored value indexes indicatorMaterial, so the array needs entries at 0 and 1.
    /// </summary>
    public virtual System.Collections.IEnumerator setIndicator()
    {
        yield return new WaitForSeconds(0.1f);

        indicator.renderer.material = indicatorMaterial[PlayerPrefs.GetInt(option)];
    }

    public virtual void doStuff()
    {
        // Quality 0 turns antialiasing off, and 1 sets 4 samples.
        if (option == "quality")
        {
            if (PlayerPrefs.GetInt("quality") == 0)
            {
                QualitySettings.antiAliasing = 0;
            }
            if (PlayerPrefs.GetInt("quality") == 1)
            {
                QualitySettings.antiAliasing = 4;
            }
        }

        if (option == "music")
        {
            GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("toggleMusic");
        }

        // Toggling sound updates master volume on both sound players and also sends toggleMusic to
        // the music player.
        if (option == "sound")
        {
            GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("setMasterVolume");
            GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("setMasterVolume");
            GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("toggleMusic");
        }

        PlayerPrefs.Save();
    }
}
