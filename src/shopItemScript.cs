/*
 * A shop item whose Start, Update and click handler contain no code.
 */
using UnityEngine;

public class shopItemScript : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    void OnMouseDown()
    {
    }
}
