/*
 * Draws a predicted flight path from playerFire on every physics step. The path starts at
 * playerFire's position, with a velocity along its up axis scaled by the static fireStrength. It
 * advances in segments of about equal length under gravity and raycasts each segment, then hands
 * the points to sightLine. Because fireStrength is static, one assignment drives every instance. A
 * hit moves impactIcon to the hit point and records the struck object, which getHitObject returns
 * until the next step.
 */
using System;
using UnityEngine;

[Serializable]
public class BasicTrajectorySimulation : MonoBehaviour
{

	public LineRenderer sightLine;
	public GameObject playerFire;
	
	[NonSerialized] public static float fireStrength;
	
	public int numVertices = 20;
	public float segmentScale = 1f;
	public GameObject impactIcon;
	private Vector3[] positions;
	private GameObject hitObject;
	
	
	public virtual void Start()
	{
		// positions is sized once here, so simulatePath relies on numVertices not growing after
		// Start, or its loops would index past the array.
		this.positions = new Vector3[this.numVertices];
		this.sightLine.material = new Material(Shader.Find("Particles/Additive"));
	}

	public virtual void FixedUpdate()
	{
		simulatePath();
	}

	public virtual void simulatePath()
	{
		this.positions[0] = this.playerFire.transform.position;
		float dist = 0;
		Vector3 velocity = this.playerFire.transform.up * fireStrength * Time.fixedDeltaTime;
		RaycastHit hit = default( RaycastHit );
		// Cleared each step so that a path with no hit reports null from getHitObject.
		this.hitObject = null;
		
		for (int index = 1; index < this.numVertices; index++)
		{
			if (velocity.sqrMagnitude != 0)
			{
				// dist is a time step chosen so that each segment is about segmentScale long: at
				// speed 4 with segmentScale 1 it is 0.25 s. A zero velocity gives a zero step, so
				// the point stays where the previous one was.
				dist = this.segmentScale / velocity.magnitude;
			}
			else
			{
				dist = 0;
			}
			velocity += Physics.gravity * dist;
			this.positions[index] = this.positions[(index - 1)] + velocity * dist;
			if (Physics.Raycast(this.positions[(index - 1)], velocity, out hit, this.segmentScale))
			{
				// After a hit the velocity is zero, so dist becomes 0 and every later point
				// repeats the current one, ending the drawn line at the impact.
				velocity = new Vector3(0, 0, 0);
				this.impactIcon.transform.position = hit.point;
				this.hitObject = hit.collider.gameObject;
			}
		}
		Color startCol = Color.green;
		startCol.a = 0;
		Color endCol = Color.red;
		endCol.a = 0.5f;
		this.sightLine.SetColors(startCol, endCol);
		this.sightLine.SetWidth(1, 0);
		this.sightLine.SetVertexCount(this.numVertices);
		for (int index = 0; index < this.numVertices; index++)
		{
			this.sightLine.SetPosition(index, this.positions[index]);
		}
	}

	public virtual GameObject getHitObject()
	{
		return this.hitObject;
	}

	public virtual void Main()
	{
	}
}
