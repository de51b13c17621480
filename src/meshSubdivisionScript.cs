using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Subdivides the mesh of its object so that large blocks break into more, smaller shards.
/// </summary>
[System.Serializable]
public class meshSubdivisionScript : MonoBehaviour {
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	// Split every triangle: into four at its edge midpoints, or into three at its centre
	public virtual void subdivide(bool center){
		MeshFilter filter = (MeshFilter) GetComponent(typeof(MeshFilter));
		Mesh mesh = filter.mesh;
		
		// The new vertices, normals and uvs are appended after the old ones
		List<Vector3> vertices = new List<Vector3>(mesh.vertices);
		List<Vector3> normals = new List<Vector3>(mesh.normals);
		List<Vector2> uv = new List<Vector2>(mesh.uv);
		
		Mesh newMesh = new Mesh();
		int[][] submeshes = new int[mesh.subMeshCount][];
		
		// Submeshes are kept, so each material stays on its own triangles
		for( int submesh = 0 ; submesh < mesh.subMeshCount ; submesh++ ) {
			int[] triangles = mesh.GetTriangles(submesh);
			List<int> newTriangles = new List<int>();
			
			for( int i = 0 ; i < triangles.Length ; i += 3 ) {
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				
				if(center) {
					// One new vertex at the centre, three triangles around it
					int m = addVertex(vertices, normals, uv, new int[] { a, b, c });
					newTriangles.AddRange(new int[] { a, b, m, b, c, m, c, a, m });
				} else {
					// A new vertex in the middle of each edge, four triangles between them
					int ab = addVertex(vertices, normals, uv, new int[] { a, b });
					int bc = addVertex(vertices, normals, uv, new int[] { b, c });
					int ca = addVertex(vertices, normals, uv, new int[] { c, a });
					newTriangles.AddRange(new int[] { a, ab, ca, ab, b, bc, ca, bc, c, ab, bc, ca });
				}
			}
			submeshes[submesh] = newTriangles.ToArray();
		}
		
		// Assemble the new mesh
		newMesh.vertices = vertices.ToArray();
		newMesh.normals = normals.ToArray();
		newMesh.uv = uv.ToArray();
		newMesh.subMeshCount = submeshes.Length;
		for( int submesh = 0 ; submesh < submeshes.Length ; submesh++ ) newMesh.SetTriangles(submeshes[submesh], submesh);
		
		filter.mesh = newMesh;
	}
	
	// Add the average of the given vertices, with their normal and uv interpolated
	public virtual int addVertex(List<Vector3> vertices, List<Vector3> normals, List<Vector2> uv, int[] corners){
		Vector3 vertex = Vector3.zero;
		Vector3 normal = Vector3.zero;
		Vector2 texture = new Vector2(0, 0);
		
		foreach( int corner in corners ) {
			vertex += vertices[corner] / corners.Length;
			// Meshes without normals or uvs get none for the new vertex either
			if( normals.Count > corner ) normal += normals[corner] / corners.Length;
			if( uv.Count > corner ) texture = new Vector2(texture.x + uv[corner].x / corners.Length, texture.y + uv[corner].y / corners.Length);
		}
		
		vertices.Add(vertex);
		if( normals.Count > 0 ) normals.Add(normal.normalized);
		if( uv.Count > 0 ) uv.Add(texture);
		return vertices.Count - 1;
	}
}
