/// <summary>
/// Keeps one anchor object alive across scene loads, destroying itself at start when more than one
/// object tagged "inappAnchor" exists.
/// </summary>
[System.Serializable]
public class inappAnchorScript : UnityEngine.MonoBehaviour
{
    // Fields...
    public UnityEngine.GameObject reciever;

    public inappAnchorScript()
    {
    }

    public virtual void Start()
    {
        // A count above one means another tagged object is already present.
        if (UnityEngine.GameObject.FindGameObjectsWithTag("inappAnchor").Length > 1) 
            UnityEngine.Object.Destroy(this.gameObject);
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
