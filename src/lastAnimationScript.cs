/*
 * Checked every physics step in level_103_10: once one or no enemy-tagged objects remain, plays
 * the animation named after the level plus _2. The finalAnimation flag makes this happen only
 * once.
 */
using UnityEngine;

[System.Serializable]
public class lastAnimationScript : MonoBehaviour {

	private bool finalAnimation;

	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{		
	}
	
	public virtual void FixedUpdate ()
	{
		if(Application.loadedLevelName == "level_103_10" && !finalAnimation)
		{
			var numberOfEnemies = GameObject.FindGameObjectsWithTag("enemy").Length;
			if(numberOfEnemies <= 1)
			{
				animation.Play(Application.loadedLevelName+"_2");
				finalAnimation = true;
			}
		}
	}
}
