/*
 * Shows the player's stored credits on two text meshes, visible only in the scene named mainMenu.
 * setCredits rereads the credits preference on each call; with add set, it also plays the buy
 * particles and sound.
 */
using UnityEngine;

[System.Serializable]
public class coinIndicatorScript : MonoBehaviour
{
  public GameObject coin;
  public GameObject text1;
  public GameObject text2;
  public GameObject texts;
  public ParticleSystem buyEffect;
  private int credits;

  public coinIndicatorScript()
  {
  }

  public virtual void Start()
  {
    if (Application.loadedLevelName == "mainMenu")
      this.activate();
    else
      this.deactivate();
  }

  public virtual void Update()
  {
  }

  public virtual void activate()
  {
    this.coin.SetActive(true);
    this.text1.SetActive(true);
    this.text2.SetActive(true);
    this.texts.SetActive(true);
    this.setCredits(false);
  }

  public virtual void deactivate()
  {
    this.coin.SetActive(false);
    this.text1.SetActive(false);
    this.text2.SetActive(false);
    this.texts.SetActive(false);
  }

  public virtual void setCredits(bool add)
  {
    this.credits = PlayerPrefs.GetInt("credits");
    ((TextMesh) this.text1.GetComponent(typeof (TextMesh))).text = this.credits.ToString();
    ((TextMesh) this.text2.GetComponent(typeof (TextMesh))).text = this.credits.ToString();
    if (!add)
      return;
    // A purchase bursts 100 particles and plays this object's sound.
    this.buyEffect.Emit(100);
    // Volume comes from the integer sound preference, so 0 mutes.
    this.audio.volume = PlayerPrefs.GetInt("sound");
    this.audio.Play();
  }
}
