/*
 * A menu cube that starts a cinematic: each time it is enabled it starts its idle and bump clips.
 * A click passes its own object name to the loading object as the level and loads the loading
 * screen scene.
 */
using UnityEngine;

[System.Serializable]
public partial class loadCinematicMenuScript : MonoBehaviour
{
    public GameObject mainCamera;

    private Animation cameraAnimation;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnable()
    {
        animate();
    }

    public virtual void OnMouseDown()
    {
        // cameraAnimation is set in animate, so this relies on OnEnable having run first.
        if (cameraAnimation.isPlaying)
            return;
        GameObject.FindGameObjectWithTag("menuSoundPlayer").SendMessage("playClick");
        GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", gameObject.name);
        Application.LoadLevel("loadingscreen");
    }

    public virtual void animate()
    {
        cameraAnimation = (Animation)mainCamera.GetComponent(typeof(Animation));
        gameObject.animation["levelCubeBump"].layer = 2;
        // The bump runs on layer 2 above the idle loop on layer 1, and Play stops only clips on
        // the same layer, so both play together.
        gameObject.animation["menuLevelAnimation"].layer = 1;
        gameObject.animation["menuLevelAnimation"].normalizedTime = Random.value;
        gameObject.animation.Play("menuLevelAnimation");
        gameObject.animation["levelCubeBump"].normalizedTime = 0;
        gameObject.animation.Play("levelCubeBump");
    }

    public virtual void Main()
    {
    }
}
