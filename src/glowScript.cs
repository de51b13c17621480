/*
 * Moves the object back and forth between two border objects along one axis, z when zx is set and
 * x otherwise, along a lane copied from a randomly chosen entry of positions. Start places it at a
 * random lane and border, then waits before Update begins moving it. Update slides it toward the
 * opposite border and, on arrival, starts change. change pauses, then calls randomPosition to pick
 * a new lane, side and speed. The changing flag keeps more than one change coroutine from running
 * while the object waits at a border.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class glowScript : MonoBehaviour {

	public GameObject firstBorder;
	public GameObject secondBorder;
	public GameObject[] positions;
	public bool zx = true;
	
	private int FIRST;
	private int SECOND= 1;
	private int currentPostition;
	private bool changing;
	private bool ready;
	private int waitingTimeMin = 5;
	private int waitingTimeMax = 10;
	private int speed;

	/// <summary>
	/// Integer Random.Range excludes its upper bound, so the start delay is a whole number of
	/// seconds from 0 to 9, which staggers objects sharing this script.
	/// </summary>
	public virtual IEnumerator Start () {
		randomPosition();
	
		yield return new WaitForSeconds(Random.Range(0,waitingTimeMax));
		ready = true;
	}
	
	public virtual void Update () {
		if(!ready) return;
		if(zx)
		{
			// The 0.1 tolerance counts as arrival; MoveTowards never overshoots, so the gap closes
			// exactly and change is then started once.
			if(Mathf.Abs(transform.position.z-otherBorderPosition().z) > 0.1f)
			{
				Vector3 position = transform.position;
				position.z = Mathf.MoveTowards(transform.position.z, otherBorderPosition().z, Time.deltaTime*speed);
				transform.position = position;
			}
			else if(!changing) StartCoroutine(change());
		}
		else
		{
			if(Mathf.Abs(transform.position.x-otherBorderPosition().x) > 0.1f)
			{
				Vector3 position = transform.position;
				position.x = Mathf.MoveTowards(transform.position.x, otherBorderPosition().x, Time.deltaTime*speed);
				transform.position = position;
			}
			else if(!changing) StartCoroutine(change());
		}
	}
	
	/// <summary>
	/// Sets speed to 20 to 69 units per second, copies the lane coordinate from a random positions
	/// entry, and places the object on a border chosen with even odds. An empty positions array
	/// makes the index call throw.
	/// </summary>
	public virtual void randomPosition()
	{
		speed = Random.Range(20,70);
		Transform pos = positions[Random.Range(0,positions.Length)].transform;
		Vector3 position;
		
		if(zx)
		{
			position = transform.position;
			position.x = pos.position.x;
			transform.position = position;
			
			if(Random.value < 0.5f)
			{
				position = transform.position;
				position.z = firstBorder.transform.position.z;
				transform.position = position;
				currentPostition = FIRST;
			}
			else
			{
				position = transform.position;
				position.z = secondBorder.transform.position.z;
				transform.position = position;
				currentPostition = SECOND;
			}
		}
		else
		{
			position = transform.position;
			position.z = pos.position.z;
			transform.position = position;
			
			if(Random.value < 0.5f)
			{
				position = transform.position;
				position.x = firstBorder.transform.position.x;
				transform.position = position;
				currentPostition = FIRST;
			}
			else
			{
				position = transform.position;
				position.x = secondBorder.transform.position.x;
				transform.position = position;
				currentPostition = SECOND;
			}
		}
	}
	
	/// <summary>
	/// The integer range gives a pause of 5 to 9 whole seconds at the border before the object is
	/// repositioned.
	/// </summary>
	public virtual IEnumerator change()
	{
		changing = true;
	
		yield return new WaitForSeconds(Random.Range(waitingTimeMin,waitingTimeMax));
		
		speed = Random.Range(10,70);
		
		currentPostition = (currentPostition + 1)%2;
		randomPosition();
		changing = false;
	}
	
	/// <summary>
	/// Returns the destination border: an object on SECOND heads to firstBorder, and one on FIRST
	/// heads to secondBorder.
	/// </summary>
	public virtual Vector3 otherBorderPosition()
	{
		return (currentPostition != FIRST) ? firstBorder.transform.position : secondBorder.transform.position;
	}
}
