/*
 * Drops a glass box every three seconds, then moves the spawner to a random x and z, so each box
 * lands where the last move placed it.
 */
using UnityEngine;

[System.Serializable]
public class glassBoxSpawnScript : MonoBehaviour {
	public GameObject glassBox;

	private int updateInterval = 3;
	
	private float accum = 0;
	private int frames = 0;
	private float timeleft;

	public virtual void Start () {
	}
	
	public virtual void Update () {
		// timeleft starts at 0, so the first frame spawns at once, before any random move.
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		if(timeleft <= 0) {
			spawnBox();
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
	
	public virtual void spawnBox() {
		Instantiate(glassBox, transform.position, transform.rotation);
		
		// The x range is about -47.7 to 46.8 and the z range about -44.0 to 46.8; y never changes.
		var xPosition = Random.Range(-47.73611f, 46.81256f);
		var pos = transform.position;
		
		pos.x = xPosition;
		transform.position = pos;
		
		var zPosition = Random.Range(-43.95197f, 46.80482f);
		pos = transform.position;
		
		pos.z = zPosition;
		transform.position = pos;
	}
}
