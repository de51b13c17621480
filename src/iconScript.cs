/*
 * Spins an icon. After moveToScore it slides and grows toward the score object, adds 1000 to the
 * score, plays a sound and deactivates itself. Trash-tagged icons that fall below y = 0 are
 * destroyed.
 */
using UnityEngine;

[System.Serializable]
public class iconScript : MonoBehaviour {

	private Vector3 pos;
	private float movementState;
	private float startTime;
	private int journeyTime = 20;
	public GameObject burst;
	private int scoreValue = 1000;
	
	public virtual void Start ()
	{
		// The else belongs to the inner if: in a tutorial, the burst is hidden if assigned,
		// otherwise the renderer is hidden.
		if(GameObject.FindGameObjectWithTag("tutorial"))
			if(burst) burst.SetActive(false);
			else renderer.enabled = false;
	}
	
	public virtual void Update ()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.y = transform.localEulerAngles.y + 100*Time.deltaTime;
		transform.localEulerAngles = angles;
		
		// A zero pos means moveToScore has not been called; a score object at the world origin
		// would never start the move.
		if(pos.magnitude != 0)
		{
			transform.position = Vector3.Slerp(transform.position, pos, movementState);
			transform.localScale = Vector3.Slerp(transform.localScale, new Vector3(1,1,1)*20, movementState);
			
			// With journeyTime 20, this threshold is reached 0.8 seconds after moveToScore.
			if(movementState >= 0.04f)
			{
				GameObject.FindGameObjectWithTag("endLevelAnchor").SendMessage("updateScoreFromUnusedShot",scoreValue);
				GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("playExpAdd");
				gameObject.SetActive(false);
			}
		
			movementState = (Time.time - startTime) / journeyTime;
		}
		
		if(transform.position.y < 0 && tag == "trashIcon") Destroy(gameObject);
	}
	
	public virtual void moveToScore()
	{
		pos = GameObject.FindGameObjectWithTag("scoreValue").transform.position;
		startTime = Time.time;
	}
}
