using UnityEngine;

[System.Serializable]public class globalOptionsScript : MonoBehaviour {

public virtual void  Start (){
	Screen.sleepTimeout = -1;
	PlayerPrefs.SetInt("premium", 1);
	
	print ("level at start = "+PlayerPrefs.GetInt("level"));
	
	PlayerPrefs.SetInt("testing_mode", 0);
	PlayerPrefs.SetInt("showFps", 0);

	if(PlayerPrefs.GetInt("quality")==0) QualitySettings.antiAliasing = 0;
	if(PlayerPrefs.GetInt("quality")==1) QualitySettings.antiAliasing = 4;
	PlayerPrefs.Save();
	
	if(PlayerPrefs.GetInt("firstRun") != 1) firstRun();
}

public virtual void  Update (){
}

public virtual void  firstRun (){
	PlayerPrefs.SetInt("firstRun", 1);

	PlayerPrefs.SetInt("reflections", 1);
	PlayerPrefs.SetInt("showDemage", 1);
	PlayerPrefs.SetInt("fracturing", 1);
	PlayerPrefs.SetInt("quality", 1);
	PlayerPrefs.SetInt("sound", 1);
	PlayerPrefs.SetInt("music", 1);
	
	
	PlayerPrefs.SetInt("antialiasing", 0);
	GameObject.FindGameObjectWithTag("musicPlayer").audio.Play();
	QualitySettings.SetQualityLevel(1);
	
	
	PlayerPrefs.SetInt("credits", 5);
	PlayerPrefs.SetInt("cumulativeScore", 0);
	PlayerPrefs.SetInt("level", 1);
	
	if(PlayerPrefs.GetInt("testing_mode") == 1){
			PlayerPrefs.SetInt("premium", 1);
			PlayerPrefs.SetInt("credits", 30);
		}
		
	PlayerPrefs.Save();
	
}

public virtual void  OnLevelWasLoaded ( int level  ){
	PlayerPrefs.SetInt("levelScore", 0);
}
}
