using UnityEngine;
using System.Collections;

[System.Serializable]
public class mirrorScript : MonoBehaviour
{
    private GameObject mirrorObject;//object that will be created as a mirror
    private Quaternion mirrorRotation;//rotation of the mirror
    /// <summary>
    /// 1 updates the mirror every frame; 3 would update it every third frame.
    /// </summary>
    private int interval;//number of frames in between transform and renderer updates

    public mirrorScript()
    {
        interval = 1;
    }

    /// <summary>
    /// Runs once and ends with yield break; the work continues in the coroutines it starts.
    /// </summary>
    public System.Collections.IEnumerator Start()
    {
        foreach (Component rendererComponent in GetComponentsInChildren(typeof(MeshRenderer)))//use all mesh renderers in children of this object
        {
            mirrorObject = new GameObject("mirror");//create an empty object
            mirrorObject.AddComponent(typeof(MeshFilter));//add all components necessary to make it visible
            mirrorObject.AddComponent(typeof(MeshRenderer));
            // The "mirrored" layer must exist in the project's layer settings.
            mirrorObject.layer = LayerMask.NameToLayer("mirrored");//assing it to the right layer
            ((MeshFilter)(mirrorObject.GetComponent(typeof(MeshFilter)))).mesh = ((MeshFilter)(rendererComponent.GetComponent(typeof(MeshFilter)))).mesh;//using the mesh filter of this object, assign it's mesh to the mirrored object
            StartCoroutine_Auto(updateTransform());//start the coroutines that will be constantly matching the transform and renderer values of the copied object
            StartCoroutine_Auto(updateRenderer());//to this object
            mirrorObject.renderer.material.shader = Shader.Find("Custom/ReflectiveGlow");//set the material of this object to a shader similar to the original one
            // The coroutines started above already ran their first pass before this line, so the
            // mirror stays hidden until updateRenderer's next pass copies the visibility.
            mirrorObject.renderer.enabled = false;//disable the visibility (it could have been set to 'true' while copying the material by default)
        }
        yield break;
    }

    public System.Collections.IEnumerator updateTransform()
    {
        // Unity's object check turns false once this object is destroyed, which ends the loop.
        while (gameObject)
        {
            if (!((MeshRenderer)(gameObject.GetComponent(typeof(MeshRenderer)))))//if this object has no renderer then destroy the mirror as well
                Destroy((MeshRenderer)(mirrorObject.GetComponent(typeof(MeshRenderer))));//destroy only the renderer component of the mirror
            mirrorRotation = new Quaternion(-transform.localRotation.x, transform.localRotation.y, -transform.localRotation.z, transform.localRotation.w);//use the inverted rotation
            // Reflects across the y = 0 plane: a position of (2, 3, 5) gives (2, -3, 5).
            mirrorObject.transform.position = new Vector3(transform.position.x, -transform.position.y, transform.position.z);//set the mirror position to be inverted on Y axis and convert to world space
            // (x, -y, z, -w) is (-x, y, -z, w) with every sign flipped, and a quaternion and its
            // negation give the same rotation.
            mirrorObject.transform.rotation = new Quaternion(transform.localRotation.x, -transform.localRotation.y, transform.localRotation.z, -transform.localRotation.w);//set the mirror rotation to be inverted on Y axis and convert to world space
            // The negative Y scale flips the mesh upside down: a lossyScale of (1, 2, 1) becomes
            // (1, -2, 1).
            mirrorObject.transform.localScale = new Vector3(transform.lossyScale.x, -transform.lossyScale.y, transform.lossyScale.z);//set the scale so it's inverted in world space

            {
                int i = 0;
                while (i < interval)//wait X interval
                {
                    yield return null;
                    i++;
                }
            }
        }
    }

    public System.Collections.IEnumerator updateRenderer()
    {
        while (gameObject)
        {
            // Either renderer can be destroyed between passes, so both are checked every time.
            if (renderer && mirrorObject)
            {
                mirrorObject.renderer.enabled = renderer.enabled;//set the mirror visibility
                // Copied on every pass so that material changes on the original also show in the
                // mirror.
                mirrorObject.renderer.material = renderer.material;//set the material to match current (like burned coins, when they disappear)
            }

            {
                int i = 0;
                while (i < interval)//wait X interval
                {
                    yield return null;
                    i++;
                }
            }
        }
    }

    public void OnDestroy()
    {
        Destroy(mirrorObject);//destroy the mirror object
    }

    public void OnDisable()
    {
        Destroy(mirrorObject);//destroy the mirror object
    }
}
