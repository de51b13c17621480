/*
 * Breaks a glass box on impact: the first collision starts a coroutine that turns each triangle of
 * the mesh into its own physics shard, flung outward and spun, and then removes the box. Shards
 * copy the box's transform, so each starts where its triangle was, and each is destroyed after
 * five to six seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class menuGlassBox : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        StartCoroutine(SplitMesh());
        // SplitMesh removes the box once every submesh is split; until then it takes no more hits.
        collider.enabled = false;
    }

    public virtual IEnumerator SplitMesh()
    {
        MeshFilter MF = (MeshFilter)GetComponent(typeof(MeshFilter));
        MeshRenderer MR = (MeshRenderer)GetComponent(typeof(MeshRenderer));
        Mesh M = MF.mesh;
        // Vertex data is read once here; each shard copies its three corners by index from these
        // arrays.
        Vector3[] verts = M.vertices;
        Vector3[] normals = M.normals;
        Vector2[] uvs = M.uv;
        for (int submesh = 0; submesh < M.subMeshCount; submesh++)
        {
            int[] indices = M.GetTriangles(submesh);
            for (int i = 0; i < indices.Length; i += 3)
            {
                Vector3[] newVerts = new Vector3[3];
                Vector3[] newNormals = new Vector3[3];
                Vector2[] newUvs = new Vector2[3];
                for (int n = 0; n < 3; n++)
                {
                    int index = indices[i + n];
                    newVerts[n] = verts[index];
                    newUvs[n] = uvs[index];
                    newNormals[n] = normals[index];
                }
                Mesh mesh = new Mesh();
                mesh.vertices = newVerts;
                mesh.normals = newNormals;
                mesh.uv = newUvs;
                // The triangle is listed in both windings, so the shard shows from either side.
                mesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 };
                // Names count from 0 within each submesh; for example, indices 6 to 8 give
                // "Triangle 2".
                GameObject GO = new GameObject("Triangle " + (i / 3));
                GO.layer = 9;
                GO.transform.position = transform.position;
                // Each shard takes the box's rotation, so it starts where its triangle sat.
                GO.transform.rotation = transform.rotation;
                GO.transform.localScale = transform.localScale;
                ((MeshRenderer)GO.AddComponent(typeof(MeshRenderer))).material = MR.materials[submesh];
                ((MeshFilter)GO.AddComponent(typeof(MeshFilter))).mesh = mesh;
                GO.AddComponent(typeof(BoxCollider));
                GO.AddComponent(typeof(Rigidbody));
                // A force of 400 pushes outward from the box's centre, within a radius of 1.
                GO.rigidbody.AddExplosionForce(400, transform.position, 1);
                GO.rigidbody.AddTorque(Random.value * 10, Random.value * 10, Random.value * 10);
                GO.AddComponent("mirrorScript");
                // The lifetime is 4 seconds plus 1 to 2 more.
                Destroy(GO, 4 + Random.Range(1f, 2f));
            }
            // One submesh is split per frame, which spreads the work over several frames.
            yield return null;
        }
        MR.enabled = false;
        Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
