using UnityEngine;

/// <summary>
/// The shop's whack-a-coin game: while it runs the coin hops between random spots, and each whack
/// earns a credit.
/// </summary>
[System.Serializable]
public class whackAcoinScript : MonoBehaviour {

	public GameObject coinIndicator;
	public float range = 2;
	public float hopTime = 1;
	
	private bool running;
	private Vector3 centre;
	private float lastHop;

	// The object stays active so that the menu scripts can find it by name; only the coin hides.
	public virtual void Start () {
		centre = transform.position;
		show(false);
	}
	
	public virtual void Update () {
		if(running && Time.time - lastHop >= hopTime) hop();
	}
	
	public virtual void startGame () {
		running = true;
		show(true);
		hop();
	}
	
	public virtual void stopGame () {
		running = false;
		show(false);
	}
	
	public virtual void OnMouseDown () {
		if(!running) return;
		
		PlayerPrefs.SetInt("credits", PlayerPrefs.GetInt("credits") + 1);
		PlayerPrefs.Save();
		coinIndicator.SendMessage("setCredits", true);
		
		// A whacked coin jumps away at once, so each appearance pays once.
		hop();
	}
	
	public virtual void hop () {
		lastHop = Time.time;
		transform.position = centre + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
	}
	
	public virtual void show (bool val) {
		renderer.enabled = val;
		collider.enabled = val;
	}
}
