/*
 * A level cube in the levels menu. On enable it animates, reads from preferences keyed by its
 * object name whether the level is unlocked, and shows its saved percentage. A click on an
 * unlocked level passes its name to the loading object, asks the music player for a random track
 * and loads the loading screen.
 */
using UnityEngine;

[System.Serializable]
public partial class loadLevelMenuScript : MonoBehaviour
{
    public GameObject mainCamera;

    public TextMesh text;

    public Material textMaterial;

    public TextMesh percentage;

    private Animation cameraAnimation;

    private bool playable;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnable()
    {
        animate();
        playable = isPlayable();
        // A locked level's label gets textMaterial, and OnMouseDown ignores its clicks.
        if (playable == false)
            text.renderer.material = textMaterial;
        // For an object named x the key is "x_percentage"; an unset key reads 0, so no percentage
        // is shown.
        if (PlayerPrefs.GetInt(gameObject.name + "_percentage") > 0)
        {
            percentage.gameObject.SetActive(true);
            percentage.text = PlayerPrefs.GetInt(gameObject.name + "_percentage") + "%";
        }
    }

    public virtual void OnMouseDown()
    {
        if (cameraAnimation.isPlaying || playable == false)
            return;
        GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playClick");
        GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", gameObject.name);
        GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("setRandomTrack");
        Application.LoadLevel("loadingscreen");
    }

    public virtual void animate()
    {
        cameraAnimation = (Animation)mainCamera.GetComponent(typeof(Animation));
        gameObject.animation["levelCubeBump"].layer = 2;
        gameObject.animation["menuLevelAnimation"].layer = 1;
        // A random start point keeps the idle loops of the cubes out of step.
        gameObject.animation["menuLevelAnimation"].normalizedTime = Random.value;
        gameObject.animation.Play("menuLevelAnimation");
        gameObject.animation["levelCubeBump"].normalizedTime = 0;
        gameObject.animation.Play("levelCubeBump");
    }

    public virtual bool isPlayable()
    {
        // testing_mode set to 1 unlocks every level, whatever its own _playable key holds.
        return (PlayerPrefs.GetInt(gameObject.name + "_playable") == 1 || PlayerPrefs.GetInt("testing_mode") == 1) ? true : false;
    }

    public virtual void Main()
    {
    }
}
