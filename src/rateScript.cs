/*
 * A rating prompt button that acts on its own object name. A click on "yes" posts a yes response,
 * opens the store page, then swaps the rating panel for the thank-you panel. A click on "no" shows
 * the cry panel, posts no and loads level_2_1 through the loading screen, while "play" loads that
 * level directly.
 */
using System.Collections;
using UnityEngine;

public class rateScript : MonoBehaviour
{
    public GameObject rateAnchor;
    public GameObject thankyouAnchor;
    public GameObject cryAnchor;
    public WWW webRequest;
    private string URL = "http://rating.example/onager/rate.php";
    public WWW current;

    void Start()
    {
    }

    void Update()
    {

    }

    IEnumerator OnMouseDown()
    {
    // Turning the collider off blocks repeat clicks while the coroutine waits on the request.
    gameObject.GetComponent<Collider>().enabled = false;

    WWWForm @params = new WWWForm();
    if (gameObject.name == "yes")
    {
        @params.AddField("response", "yes");
        webRequest = new WWW(URL, @params);
        // Waits for the request to finish, and an error is only logged, so the flow goes on either
        // way.
        yield return webRequest;
        if (webRequest.error != null)
            Debug.Log("Error: " + webRequest.error);
        else
            Debug.Log("Response: " + webRequest.text);
        webRequest.Dispose();

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Galrarex.onager");
        // Gives the store page a second before the panels are swapped.
        yield return new WaitForSeconds(1);
        rateAnchor.SetActive(false);
        thankyouAnchor.SetActive(true);
    }

    if (gameObject.name == "play")
    {
    GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "level_2_1");
            Application.LoadLevel("loadingscreen");

    }

    if (gameObject.name == "no")
    {
        cryAnchor.SetActive(true);
        @params.AddField("response", "no");
        webRequest = new WWW(URL, @params);
        yield return webRequest;
        if (webRequest.error != null)
            Debug.Log("Error: " + webRequest.error);
        else
            Debug.Log("Response: " + webRequest.text);
        webRequest.Dispose();

        rateAnchor.SetActive(false);
        GameObject.FindGameObjectWithTag("loading").SendMessage("setLevelToLoad", "level_2_1");
        Application.LoadLevel("loadingscreen");
    }

   // Set for every click, whatever the object's name.
   PlayerPrefs.SetInt("rated", 1);
        PlayerPrefs.Save();
    }
}
