/*
 * Spins the object about its local y axis at 200 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class impactIconScript : MonoBehaviour {

	public virtual void Start ()
	{
	
	}
	
	public virtual void Update ()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.y = transform.localEulerAngles.y + 200*Time.deltaTime;
		transform.localEulerAngles = angles;
	}
}
