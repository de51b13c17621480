/*
 * A notice that hides itself when clicked or after five seconds, and the timer starts again each
 * time the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class restartNeededScript : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
    StartCoroutine("deactivate");
    }

    void OnMouseDown()
    {
    gameObject.SetActive(false);
    }

    IEnumerator deactivate()
    {
    yield return new WaitForSeconds(5);
        gameObject.SetActive(false);
    }
}
