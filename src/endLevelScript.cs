/*
 * Runs the end of a level: it counts tagged enemies at start, shows the win menu when the last one
 * is removed, and shows the fail menu once every shot is spent and the blocks have settled. Both
 * paths open the menu, wait for the menuOpened flag, then animate the level score through
 * setScore. The score feeds a per-player cumulative total in PlayerPrefs, which awards a credit
 * and a level each time it passes a level-scaled threshold. It also records completion percentage,
 * high score and unlocks the next level.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class endLevelScript : MonoBehaviour
{
	public GameObject endGameMenuBackground;

	public GameObject menuBackground;

	public GameObject bonusShotAnchor;

	public GameObject disableClicks;

	public TextMesh scoreValue;

	public GameObject coin;

	public GameObject progressBar;

	public GameObject star;

	public GameObject projectileSpawn;

	public GameObject fireButton;

	public GameObject menuButton;

	public GameObject magicButton;

	public GameObject reloadButton;

	public GameObject blocksAnchor;

	public TextMesh headerFailed;

	public TextMesh headerComplete;

	public GameObject nextLevel;

	public ParticleSystem particleEffect;

	public GameObject playerLevel;

	/// <summary>
	/// Set in Start and decremented by removeEnemy; reaching zero triggers the win sequence.
	/// </summary>
	private int enemyCount;

	private bool scoreSet;

	/// <summary>
	/// Credit threshold per player level: at level 3 the cumulative score must exceed 60000.
	/// </summary>
	private int addCreditValue = 20000;

	private float fullScore;

	private int scoreBegin;

	private int scoreEnd;

	private int cumulativeScore;

	/// <summary>
	/// Scales the cumulative total: 1 on a first play, 0.25 once a high score exists, and 0.1 after
	/// a first-play failure.
	/// </summary>
	private float scoreModificator = 1f;

	private float percentageMultiplyer = 1f;

	private bool completed;

	/// <summary>
	/// Full progress bar width and its left edge in local units; updateProgressBar keeps the left
	/// edge fixed while the width grows.
	/// </summary>
	private float progressBarMaxScale = 0.6585692f;

	private float progressBarX = -0.4391769f;

	private bool menuOpened;

	public AudioClip failSound;

	public AudioClip winSound;

	public void Start()
	{
		PlayerPrefs.SetInt("levelScore", 0);
		// Counted once here, so enemies spawned later are not included.
		this.enemyCount = GameObject.FindGameObjectsWithTag("enemy").Length;
		this.StartCoroutine(this.getFullScore());
		this.setScoreModificator();
	}

	public void Update()
	{
	}

	/// <summary>
	/// Started once per destroyed enemy; only the call that brings the count to zero runs the win
	/// sequence.
	/// </summary>
	public IEnumerator removeEnemy()
	{
		this.enemyCount--;
		if (this.enemyCount == 0)
		{
			this.completed = true;
			this.fireButton.SetActive(false);
			this.menuButton.SetActive(false);
			this.magicButton.SetActive(false);
			this.reloadButton.SetActive(false);
			this.projectileSpawn.SendMessage("setLevelWon");
			// Unlocks the next level by name; getNextLevel may set freeGameCompleted, so the check
			// below must follow it.
			PlayerPrefs.SetInt(this.getNextLevel() + "_playable", 1);
			if (PlayerPrefs.GetInt("freeGameCompleted") == 1)
			{
				PlayerPrefs.SetInt("level_101_1_playable", 1);
			}
			PlayerPrefs.Save();
			yield return new WaitForSeconds(3f);
			this.endGameMenuBackground.GetComponent<AudioSource>().clip = this.winSound;
			this.StartCoroutine(this.openEndLevelMenu());
			// openEndLevelMenu waits a frame before activating the menu, so the headers are
			// switched only after it is shown.
			while (!this.menuOpened)
			{
				yield return null;
			}
			 this.headerFailed.gameObject.SetActive(false);
			 this.headerComplete.gameObject.SetActive(true);
			this.nextLevel.SetActive(true);
			this.StartCoroutine(this.setScore(0));
			// addScoreForUnusedShots adds to levelScore, so it must wait until the base score has
			// finished counting.
			while (!this.scoreSet)
			{
				yield return new WaitForSeconds(0.1f);
			}
			this.StartCoroutine(this.addScoreForUnusedShots());
		}
	}

	public IEnumerator allShot( GameObject lastShot)
	{
		GameObject.FindGameObjectWithTag("MainCamera").SendMessage("setAllShot");
		float timeout = Time.time;
		// Waits while the last shot still exists or blocks are moving, polling every 0.3 s and
		// giving up after 60 s; a win during the wait cancels the fail path.
		while ((lastShot || this.checkMovement()) && (Time.time - timeout) < 60)
		{
			if (this.completed)
			{
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(0.5f);
		if (this.completed)
		{
			yield break;
		}
		this.endGameMenuBackground.GetComponent<AudioSource>().clip = this.failSound;
		this.StartCoroutine(this.openEndLevelMenu());
		while (!this.menuOpened)
		{
			yield return null;
		}
		 this.headerFailed.gameObject.SetActive(true);
		 this.headerComplete.gameObject.SetActive(false);
		this.nextLevel.SetActive(false);
		// A first-play failure adds only a tenth of the score to the cumulative total; a replay
		// keeps 0.25.
		if (this.scoreModificator == 1f)
		{
			this.scoreModificator = 0.1f;
		}
		this.StartCoroutine(this.setScore(0));
		while (!this.scoreSet)
		{
			yield return new WaitForSeconds(0.1f);
		}
		this.disableClicks.SetActive(false);
	}

	public IEnumerator openEndLevelMenu()
	{
		UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("iconCursor"));
		this.bonusShotAnchor.SendMessage("disable");
		this.bonusShotAnchor.SendMessage("setCanCancel", true);
		this.menuBackground.SetActive(false);
		// One frame passes between hiding the game menu and showing the end menu.
		yield return null;
		this.endGameMenuBackground.SetActive(true);
		this.menuOpened = true;
	}

	public IEnumerator addScoreForUnusedShots()
	{
        // Each icon gets moveToScore 1.2 s apart; icons destroyed meanwhile are skipped by the
        // existence check.
        GameObject[] iconArray;
        
		iconArray = GameObject.FindGameObjectsWithTag("shotIcon");
		yield return null;
		for (int i = 0; i < iconArray.Length; i++)
		{
			if (iconArray[i])
			{
				iconArray[i].SendMessage("moveToScore");
				yield return new WaitForSeconds(1.2f);
			}
		}
		GameObject.FindGameObjectWithTag("genericSoundPlayer").SendMessage("resetPitch");
		this.setPercentage();
		this.getHighScore();
		this.disableClicks.SetActive(false);
	}

	/// <summary>
	/// Counts the displayed score up to levelScore. Under a 100 gain the cumulative total is
	/// credited at once; otherwise each 0.02 s tick adds levelScore/100 (integer division). For
	/// levelScore 2550 and modificator 0.25 the step is 25, about 102 ticks, each adding ceil(6.25)
	/// = 7 to the cumulative total.
	/// </summary>
	public IEnumerator setScore(int begin)
	{
		this.scoreBegin = begin;
		this.scoreEnd = PlayerPrefs.GetInt("levelScore");
		this.cumulativeScore = PlayerPrefs.GetInt("cumulativeScore");
		if ((this.scoreEnd - this.scoreBegin) < 100)
		{
			this.cumulativeScore = (int)(this.cumulativeScore + (this.scoreEnd * this.scoreModificator));
			this.checkCredits();
		}
		else
		{
			 this.progressBar.SendMessage("toggleSound", true);
			while (this.scoreBegin < this.scoreEnd)
			{
				this.scoreBegin += (int) Mathf.Max(Mathf.Ceil(this.scoreEnd / 100), 1f);
				this.cumulativeScore = (int)(this.cumulativeScore + Mathf.Max(Mathf.Ceil(this.scoreEnd / 100 * this.scoreModificator), 1f));
				this.scoreValue.text = this.scoreBegin.ToString();
				this.checkCredits();
				yield return new WaitForSeconds(0.02f);
			}
			this.progressBar.SendMessage("toggleSound", false);
		}
		PlayerPrefs.SetInt("cumulativeScore", this.cumulativeScore);
		PlayerPrefs.Save();
		this.scoreValue.text = PlayerPrefs.GetInt("levelScore").ToString();
		this.scoreSet = true;
	}

	/// <summary>
	/// Called per unused shot; it raises both the level score and the scaled cumulative total, so
	/// the percentage and high score computed afterwards include the bonus.
	/// </summary>
	public void updateScoreFromUnusedShot( int val)
	{
		this.particleEffect.Emit(100);
		this.cumulativeScore = (int)(this.cumulativeScore + (val * this.scoreModificator));
		PlayerPrefs.SetInt("levelScore", PlayerPrefs.GetInt("levelScore") + val);
		PlayerPrefs.SetInt("cumulativeScore", this.cumulativeScore);
		PlayerPrefs.Save();
		this.scoreValue.text = PlayerPrefs.GetInt("levelScore").ToString();
		this.checkCredits();
	}

	/// <summary>
	/// Awards at most one credit per call; any surplus carries over in cumulativeScore.
	/// </summary>
	public void checkCredits()
	{
		if (this.cumulativeScore > (this.addCreditValue * PlayerPrefs.GetInt("level")))
		{
			this.cumulativeScore -= this.addCreditValue * PlayerPrefs.GetInt("level");
			this.addCredit();
		}
		this.updateProgressBar();
	}

	public void addCredit()
	{
		PlayerPrefs.SetInt("credits", (PlayerPrefs.GetInt("credits") + 1));
		PlayerPrefs.SetInt("level", PlayerPrefs.GetInt("level") + 1);
		PlayerPrefs.Save();
		this.playerLevel.SendMessage("setText");
		this.coin.SendMessage("updateCredits");
		PlayerPrefs.SetInt("cumulativeScore", this.cumulativeScore);
		PlayerPrefs.Save();
	}

	public void updateProgressBar()
	{
        float score = this.cumulativeScore;
        float threshold = this.addCreditValue * PlayerPrefs.GetInt("level");
		// For half the threshold the width is 0.329 and the centre moves to -0.439 + 0.165 =
		// -0.275, keeping the left edge in place; the texture tiles at 20 times the fraction so
		// the pattern is not stretched.
		var scaleX = score / threshold * this.progressBarMaxScale;
		 this.progressBar.transform.localScale = new Vector3 (scaleX, this.progressBar.transform.localScale.y, this.progressBar.transform.localScale.z);
		var positionX = this.progressBarX + (score / threshold * this.progressBarMaxScale / 2);
        this.progressBar.transform.localPosition = new Vector3 (positionX,
			this.progressBar.transform.localPosition.y, this.progressBar.transform.localPosition.z);
		this.progressBar.GetComponent<Renderer>().material.mainTextureScale = new Vector2 (this.progressBar.GetComponent<Renderer>().material.mainTextureScale.x, 1);
		this.progressBar.GetComponent<Renderer>().material.mainTextureScale = new Vector2(score / threshold * 20,
			this.progressBar.GetComponent<Renderer>().material.mainTextureScale.y);
	}

	public void getHighScore()
	{
		// A new high score lights the star and also makes later plays use the 0.25 modificator.
		var highScore = PlayerPrefs.GetInt(Application.loadedLevelName + "__highScore");
		if (PlayerPrefs.GetInt("levelScore") > highScore)
		{
			PlayerPrefs.SetInt(Application.loadedLevelName + "__highScore", PlayerPrefs.GetInt("levelScore"));
			PlayerPrefs.Save();
			this.star.SetActive(true);
		}
	}

	public void setScoreModificator()
	{
		if (PlayerPrefs.GetInt(Application.loadedLevelName + "__highScore") > 0)
		{
			this.scoreModificator = 0.25f;
		}
	}

	/// <summary>
	/// Builds the name after prefix_world_stage: "level_2_3" tries "level_2_4", then "level_3_1".
	/// If neither loads, a tutorial goes to "level_1_1"; otherwise free play is marked complete,
	/// premium players with world up to 100 try world 101, and null comes back if nothing loads.
	/// </summary>
	public string getNextLevel()
	{
		string levelName = Application.loadedLevelName;
		string rest = levelName.Substring(levelName.IndexOf("_") + 1);
		string prefix = levelName.Substring(0, levelName.IndexOf("_"));
		int world = System.Convert.ToInt32(rest.Substring(0, rest.IndexOf("_")));
		int stage = System.Convert.ToInt32(rest.Substring(rest.IndexOf("_") + 1));
		string next = prefix + "_" + world.ToString() + "_" + (stage + 1).ToString();
		if (!Application.CanStreamedLevelBeLoaded(next))
		{
			next = prefix + "_" + (world + 1).ToString() + "_1";
			if (!Application.CanStreamedLevelBeLoaded(next))
			{
				if (prefix == "tutorial")
				{
					next = "level_1_1";
				}
				else
				{
					PlayerPrefs.SetInt("freeGameCompleted", 1);
					PlayerPrefs.Save();
					if (PlayerPrefs.GetInt("premium") == 1)
					{
						if (world <= 100)
						{
							next = prefix + "_101" + "_1";
						}
					}
				}
				if (!Application.CanStreamedLevelBeLoaded(next))
				{
					return null;
				}
			}
		}
		return next;
	}

	public IEnumerator getFullScore()
	{
		// The short delay lets the scene's blocks settle before they are totalled; one frame
		// passes per active block.
		yield return new WaitForSeconds(0.5f);
        int scoreValue;
        foreach (Transform block in this.blocksAnchor.transform) 
        {
		 {
			if (!block.gameObject.activeSelf)
			{
			} else {
			if (block.gameObject.GetComponent<commonBlockScript>())
			{
				scoreValue = block.gameObject.GetComponent<commonBlockScript>().score;
				// Blocks with these names add nothing; other blocks count at 40 % of their score
				// and enemies at full score.
				if (block.name == "metalBlock" || block.name == "rubberBlock")
				{
					this.fullScore += 0;
				}
				else
				{
					this.fullScore += scoreValue * 0.4f;
				}
			}
			if (block.gameObject.GetComponent<enemyScript>())
			{
				scoreValue = block.gameObject.GetComponent<enemyScript>().score;
				this.fullScore += scoreValue;
			}
			yield return null;
			}
		}
		}
	}

	public void setPercentage()
	{
		float score = PlayerPrefs.GetInt("levelScore");
		 // Capped at 100 and rounded up: a score of 300 against a fullScore of 400 gives 75; it is
		 // stored only if it beats the saved value.
		 var percentage = Mathf.Ceil(Mathf.Min(score * this.percentageMultiplyer / this.fullScore * 100, 100));
		if (percentage > PlayerPrefs.GetInt(Application.loadedLevelName + "_percentage"))
		{
			PlayerPrefs.SetInt(Application.loadedLevelName + "_percentage", (int)percentage);
		}
	}

	public void playSound( float volume,  AudioClip[] soundArray,  float pitch)
	{
		 this.gameObject.GetComponent<AudioSource>().clip = soundArray[(int) Mathf.Ceil(UnityEngine.Random.Range(0, soundArray.Length))];
		 this.gameObject.GetComponent<AudioSource>().pitch = pitch;
		 this.gameObject.GetComponent<AudioSource>().volume = PlayerPrefs.GetInt("sound") * volume;
		 this.gameObject.GetComponent<AudioSource>().Play();
	}

	public bool checkMovement()
	{
		// Only layer 10 children faster than 0.5 units per second count as movement.
		foreach ( Transform child in GameObject.Find("blocksAnchor").transform)
		{
			if (child.gameObject.layer == 10)
			{
				if (child.gameObject.GetComponent<Rigidbody>().velocity.magnitude > 0.5f)
				{
					return true;
				}
			}
		}
		return false;
	}
}
