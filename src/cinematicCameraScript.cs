/*
 * Plays the intro cutscene as one timed coroutine. It mutes the menu music, steps the caption
 * through fixed lines with waits between them, and cuts between the animated main view and a
 * build-scene camera placed at three marker transforms. It also reveals enemy-tagged objects and
 * starts the weapon build on the onager object, then fades in a header. Finally it marks the first
 * tutorial playable and loads it through the loading screen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cinematicCameraScript : MonoBehaviour {
	public GameObject opacity;
	public GUIText text;
	public GUIText header;
	public Camera buildSceneCamera;
	public GameObject fallingBlock;
	public Transform buildSceneCameraPosition1;
	public Transform buildSceneCameraPosition2;
	public Transform buildSceneCameraPosition3;
	public GameObject onager;
	public GameObject cinematicMusicPlayer;
	
	public virtual IEnumerator Start () {
		// The music player is muted only when an object tagged musicPlayer exists; otherwise this
		// step is skipped.
		if(GameObject.FindGameObjectWithTag("musicPlayer"))
			GameObject.FindGameObjectWithTag("musicPlayer").audio.volume = 0;
		
		// The stored music setting is an int used directly as volume, so 0 mutes and 1 plays at
		// full volume.
		cinematicMusicPlayer.audio.volume = PlayerPrefs.GetInt("music");
		
		animation.Play("cinematicCameraAnimation1");
		
		yield return new WaitForSeconds(4);
		
		text.text = "Our peaceful world...";
		
		yield return new WaitForSeconds(6);
		
		// Font size scales with screen width: at 800 pixels wide the title gets 80 and the later
		// captions go back to 48.
		text.fontSize = (int)(Screen.width * 0.1f);
				
		text.text = "Cubeworld!";
		
		yield return new WaitForSeconds(3);
		
		text.fontSize = (int)(Screen.width * 0.06f);
		
		text.text = "We live here in harmony.";
		
		yield return new WaitForSeconds(3);
		
		text.text = "We wage no wars.";
		
		yield return new WaitForSeconds(3);
		
		text.text = "We build.";
		// Depth 1 draws the build-scene camera over cameras of lower depth; setting -1 later hands
		// the view back.
		buildSceneCamera.depth = 1;
		
		buildSceneCamera.transform.position = buildSceneCameraPosition1.position;
		buildSceneCamera.transform.rotation = buildSceneCameraPosition1.rotation;
		buildSceneCamera.animation.Play();
		
		yield return new WaitForSeconds(3);
		
		text.text = "Cubes are just perfect for building...";
		
		yield return new WaitForSeconds(3);
		
		text.text = "They fit perfectly to each other!";
		
		yield return new WaitForSeconds(3);
		
		text.text = "Suddenly something happened.";
		buildSceneCamera.depth = -1;
		
		animation.Play("cinematicCameraAnimation2");
		
		// Waits frame by frame until the second camera clip ends, so the next caption follows the
		// clip's real length rather than a fixed delay.
		while (animation.isPlaying)
			yield return null;
		
		text.text = "Something bad.";
		
		// Enemies are shown and animated one at a time, 0.05 s apart.
		foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) {
			enemy.renderer.enabled = true;
			enemy.animation.Play();
			yield return new WaitForSeconds(0.05f);
		};
		
		yield return new WaitForSeconds(3);
		
		text.text = "Alien Cones invaded our world.";
		
		yield return new WaitForSeconds(6);
		
		text.text = "They do not belong here.";
		
		buildSceneCamera.transform.position = buildSceneCameraPosition2.position;
		buildSceneCamera.transform.rotation = buildSceneCameraPosition2.rotation;
		buildSceneCamera.depth = 1;
		
		yield return new WaitForSeconds(3);
		
		text.text = "Nothing can be built on them.";
		
		fallingBlock.SetActive(true);
		
		yield return new WaitForSeconds(3);

		text.text = "We must get rid of them.";
		
		yield return new WaitForSeconds(3);
		
		text.text = "First in our history...";
		
		buildSceneCamera.transform.position = buildSceneCameraPosition3.position;
		buildSceneCamera.transform.rotation = buildSceneCameraPosition3.rotation;
		
		onager.SendMessage("constructOnager");
		
		yield return new WaitForSeconds(3);
		
		text.text = "...we constructed a weapon!";
		
		yield return new WaitForSeconds(3);
		
		text.text = "The only weapon in our world.";

		yield return new WaitForSeconds(3);
		
		text.text = "The weapon, that will save us.";
		
		yield return new WaitForSeconds(3);
		
		text.text = "Your weapon...";
		
		yield return new WaitForSeconds(3);
		
		text.text = string.Empty;
		
		// Starting at the clip's end with speed -2 plays the opacity clip backwards at double
		// speed.
		opacity.animation["cinematicOpacity"].normalizedTime = 1;
		opacity.animation["cinematicOpacity"].speed = -2;
		opacity.animation.Play();
		
		yield return new WaitForSeconds(1);
		
		header.gameObject.layer = 25;
		
		header.text = "Onager";
		header.guiText.enabled = true;
		
		yield return new WaitForSeconds(8);
		
		PlayerPrefs.SetInt("tutorial_1_1_playable", 1);
		PlayerPrefs.Save();
		
		if(GameObject.FindGameObjectWithTag("musicPlayer")) {
			GameObject.FindGameObjectWithTag("musicPlayer").audio.volume = 0.8f;
			GameObject.FindGameObjectWithTag("musicPlayer").SendMessage("setNewTrack", 3);
		}
			
		// The loading object gets the target level before the loading screen scene replaces this
		// one.
		GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "tutorial_1_1");
		Application.LoadLevel("loadingscreen");
	}
	
	public virtual void Update () {
	}
}
