/*
 * Holds the help textures and puts the one chosen by index onto the picture object's material.
 */
using UnityEngine;

[System.Serializable]
public partial class helpPictureAnchorScript : MonoBehaviour
{
    public Texture[] pictures;

    public GameObject picture;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void setPicture(int index)
    {
        // index must lie within the bounds of pictures.
        picture.renderer.material.mainTexture = pictures[index];
    }

    public virtual void Main()
    {
    }
}
