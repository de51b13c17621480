/// <summary>
/// Removes its object at start when the saved "liked" value is 1; an unset key reads as 0, so the
/// object stays.
/// </summary>
[System.Serializable]
public class plusCoinScript : UnityEngine.MonoBehaviour
{
    public plusCoinScript()
    {
    }

    public virtual void Start()
    {
        if (UnityEngine.PlayerPrefs.GetInt("liked") == 1) 
            UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
