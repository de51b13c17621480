/*
 * Shatters this object's mesh into falling pieces. For each submesh and each of its triangles it
 * builds a one-triangle mesh at this object's transform, with that submesh's material, a box
 * collider, a rigidbody and mirrorScript, destroyed 5 to 6 s later. It yields one frame after each
 * submesh to spread the work, then hides and destroys the source.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class bombToExplodeScript : MonoBehaviour
{

	private float xplosionRadius = 1;
	
	
	public virtual IEnumerator Start()
	{
		MeshFilter MF = (MeshFilter)GetComponent(typeof( MeshFilter));
		MeshRenderer MR = (MeshRenderer)GetComponent(typeof( MeshRenderer));
		Mesh M = MF.mesh;
		Vector3[] verts = M.vertices;
		Vector3[] normals = M.normals;
		Vector2[] uvs = M.uv;
		int submesh = 0;
		while (submesh < M.subMeshCount)
		{
			int[] indices = M.GetTriangles(submesh);
			int i = 0;
			while (i < indices.Length)
			{
				Vector3[] newVerts = new Vector3[3];
				Vector3[] newNormals = new Vector3[3];
				Vector2[] newUvs = new Vector2[3];
				for (int n = 0; n < 3; n++)
				{
					// Indices come in triples, and each copied vertex is renumbered 0 to 2 in the
					// new mesh: triangle indices 7, 3, 9 become 0, 1, 2.
					int index = indices[(i + n)];
					newVerts[n] = verts[index];
					newUvs[n] = uvs[index];
					newNormals[n] = normals[index];
				}
				Mesh mesh = new Mesh();
				mesh.vertices = newVerts;
				mesh.normals = newNormals;
				mesh.uv = newUvs;
				// Listing the triangle in both windings makes the piece visible from either side.
				mesh.triangles = new int[]{0, 1, 2, 2, 1, 0};
				GameObject GO = new GameObject(RuntimeServices.op_Addition("Triangle ", (i / 3)));
				GO.layer = 9;
				GO.transform.position = this.transform.position;
				GO.transform.rotation = this.transform.rotation;
				GO.transform.localScale = this.transform.localScale;
				((MeshRenderer)GO.AddComponent(typeof(MeshRenderer))).material = MR.materials[submesh];
				((MeshFilter)GO.AddComponent(typeof(MeshFilter))).mesh = mesh;
				GO.AddComponent(typeof(BoxCollider));
				GO.AddComponent(typeof(Rigidbody));
				GO.AddComponent("mirrorScript");
				// 4 plus a random 1 to 2 gives each piece a lifetime of 5 to 6 seconds.
				UnityEngine.Object.Destroy(GO, 4 + UnityEngine.Random.Range(1f, 2f));
				i += 3;
			}
			yield return null;
			submesh++;
		}
		MR.enabled = false;
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
