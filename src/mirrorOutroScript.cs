/*
 * Keeps a reflected copy of this object. Start creates a mirror object on the mirrored layer that
 * shares this mesh. Each physics step copies the renderer's enabled state and material onto the
 * copy and places it flipped in y with a negated y scale. The copy is destroyed when this
 * component is disabled or destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class mirrorOutroScript : MonoBehaviour
{

	private GameObject mirrorObject;
	private Quaternion mirrorRotation;
	private int interval;
	
	
	public virtual void Start()
	{
		// The mirror copy is made once, as mirrorScript makes its own.
		this.mirrorObject = new GameObject("mirror");
		this.mirrorObject.AddComponent(typeof( MeshFilter));
		this.mirrorObject.AddComponent(typeof( MeshRenderer));
		this.mirrorObject.layer = LayerMask.NameToLayer("mirrored");
		((MeshFilter)this.mirrorObject.GetComponent(typeof( MeshFilter))).mesh = ((MeshFilter)this.GetComponent(typeof( MeshFilter))).mesh;
		this.mirrorObject.renderer.material.shader = Shader.Find("Custom/ReflectiveGlow");
	}

	public virtual void FixedUpdate()
	{
		// Once this object's MeshRenderer is gone, the copy's renderer is removed too, so the
		// reflection disappears with it.
		if (!this.gameObject.GetComponent(typeof( MeshRenderer)))
		{
			UnityEngine.Object.Destroy(((MeshRenderer)this.mirrorObject.GetComponent(typeof( MeshRenderer))));
		}
		if (!this.gameObject)
		{
			return;
		}
		if (this.renderer && this.mirrorObject)
		{
			this.mirrorObject.renderer.enabled = this.renderer.enabled;
			this.mirrorObject.renderer.material = this.renderer.material;
		}
		this.mirrorRotation = new Quaternion(-this.transform.localRotation.x, this.transform.localRotation.y, -this.transform.localRotation.z, this.transform.localRotation.w);
		// y' = -y - 219.14 reflects about the plane y = -109.57: y = 0 maps to -219.14, and a
		// point on the plane maps to itself.
		this.mirrorObject.transform.position = new Vector3(this.transform.position.x, -this.transform.position.y - 219.14f, this.transform.position.z);
		this.mirrorObject.transform.rotation = new Quaternion(this.transform.localRotation.x, -this.transform.localRotation.y, this.transform.localRotation.z, -this.transform.localRotation.w);
		// The negative y scale flips the mesh upside down. lossyScale is used so that parent
		// scaling carries over to the copy, which has no parent.
		this.mirrorObject.transform.localScale = new Vector3(this.transform.lossyScale.x, -this.transform.lossyScale.y, this.transform.lossyScale.z);
	}

	/// <summary>
	/// Performs the same renderer sync as FixedUpdate, and can be called to apply it at once
	/// instead of waiting for the next step.
	/// </summary>
	public virtual void updateRenderer()
	{
		if (this.renderer && this.mirrorObject)
		{
			this.mirrorObject.renderer.enabled = this.renderer.enabled;
			this.mirrorObject.renderer.material = this.renderer.material;
		}
	}

	public virtual void OnDestroy()
	{
		UnityEngine.Object.Destroy(this.mirrorObject);
	}

	public virtual void OnDisable()
	{
		UnityEngine.Object.Destroy(this.mirrorObject);
	}

	public virtual void Main()
	{
	}
}
