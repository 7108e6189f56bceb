/*
 * Runs one level from load to finish. On load it adds one to this scene's attempt count in
 * PlayerPrefs and shows it. A once-per-second timer then counts seconds until the shared
 * Globals.LevelCompleted flag turns true. Update polls that flag and starts LevelEnds a single
 * time. LevelEnds scores stars from the number of shapes and the time, saves the best star count
 * and the highest unlocked build index, and shows the completion panel. The public button handlers
 * reset shared Globals flags before loading another scene, because those static values outlive the
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class InLevelButtons : MonoBehaviour {

	public Text AttemptsCountText;
	private int levelTimer = 0;
	public GameObject LevelCompletePanel;
	/// <summary>
	/// Latch that stops LevelEnds from being started more than once per scene load.
	/// </summary>
	private int RunOnce = 0;
	public Sprite StarOn;
	public Image Star2;
	public Image Star3;
	private int CountShapesInLevel = 0;
	public Button Play;
	public int oncead;
	public int ShapesforStars = 3;
	public int SecondsForStars = 30;
	private int StarsGained = 1;
    public GameObject Ball;
    public GameObject BallPlay;
    public bool ShowDrawOn;

	void Start(){

        Globals.CountShapesInLevel = 0;

        Ball = GameObject.Find("CircleRed");
        BallPlay = GameObject.Find("CircleBlue");

        // A missing key reads as 0, so the first attempt stores 1; each later load adds one, for
        // example 4 becomes 5.
        if (PlayerPrefs.GetInt("Level" + SceneManager.GetActiveScene().name) == 0) {
	    PlayerPrefs.SetInt ("Level" + SceneManager.GetActiveScene ().name, 1);
		} 
		else {
				PlayerPrefs.SetInt("Level" + SceneManager.GetActiveScene().name,  PlayerPrefs.GetInt("Level" + SceneManager.GetActiveScene().name)+1);
		}

		AttemptsCountText.text = "Attempts: " + PlayerPrefs.GetInt ("Level" + SceneManager.GetActiveScene ().name);
		
        // Calls CountTime after 1 second and then every second, so levelTimer holds whole seconds.
        InvokeRepeating ("CountTime", 1, 1);
    }
	void CountTime(){
		if (Globals.LevelCompleted == false) {
			levelTimer += 1;
		}
	}
    void Update(){

		ShowDrawOn = Globals.StopDraw;
		// Publishes the count that LevelEnds records; it stays 0 until that coroutine has run.
		Globals.CountShapesInLevel = CountShapesInLevel;

		if (Globals.HintWithAd == 1) {
		}

		if (Globals.HintWithAd == 0) {
		}

		if (Globals.LevelCompleted == true && RunOnce == 0) {
			RunOnce = 1;
			StartCoroutine(LevelEnds());
		}
    }


    IEnumerator DelayAd(){
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator LevelEnds(){

        Destroy(BallPlay);

        GetComponent<AudioSource>().Play();

        AdmobAd.Instance().LoadInterstitialAd();

        // The timer has already stopped by now, because CountTime checks the same LevelCompleted
        // flag.
        yield return new WaitForSeconds(2.3f);

        CountShapesInLevel = GameObject.FindGameObjectsWithTag ("DynamicScribble").Length;

		// With the defaults 3 and 30, 2 shapes in 25 seconds give 3 stars, 2 shapes in 40 seconds
		// give 2, and 5 shapes in 40 seconds give 1.
		if (CountShapesInLevel <= ShapesforStars && levelTimer <= SecondsForStars) {
			StarsGained = 3;
		}else if (CountShapesInLevel <= ShapesforStars && levelTimer >= SecondsForStars || CountShapesInLevel >= ShapesforStars && levelTimer <= SecondsForStars) {
			StarsGained = 2;
		}else if (CountShapesInLevel >= ShapesforStars && levelTimer >= SecondsForStars) {
			StarsGained = 1;
		}

		if (StarsGained ==2) {
			Star2.sprite = StarOn;
		}
		if (StarsGained == 3) {
			Star2.sprite = StarOn;
			Star3.sprite = StarOn;
		}

        // Seeds an unset record with 1 so the comparison below has a baseline; a run overwrites
        // the record only when it earns at least as many stars.
        if (PlayerPrefs.GetInt("LevelStars" + SceneManager.GetActiveScene().name) == 0) {
		PlayerPrefs.SetInt ("LevelStars" + SceneManager.GetActiveScene ().name, 1);
		}

		if (StarsGained >= PlayerPrefs.GetInt("LevelStars" + SceneManager.GetActiveScene().name)) {
			PlayerPrefs.SetInt("LevelStars" + SceneManager.GetActiveScene().name,  StarsGained);
		}

		// The Play button becomes usable only after scoring has finished.
		Play.interactable = true;

		// Stores this scene's build index only when it is higher, so finishing an earlier level
		// keeps later ones unlocked.
		if (SceneManager.GetActiveScene ().buildIndex > PlayerPrefs.GetInt ("LevelsUnlocked")) {
			PlayerPrefs.SetInt ("LevelsUnlocked", SceneManager.GetActiveScene ().buildIndex);
		}

		LevelCompletePanel.SetActive (true);

	}

	public void RestartTheLevel(){
		Globals.RestartCounter += 1;
		// Every third restart raises ShowHintOption, and the counter starts over.
		if (Globals.RestartCounter >= 3) {
			Globals.ShowHintOption = 1;
			Globals.RestartCounter = 0;
		}
		Globals.TouchInArea = 0;
		Globals.LevelCompleted = false;
        Globals.HintWithAd = 0;
    
		// Reloading by build index runs Start again, so the restart counts as another attempt.
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
	}
	public void BackToLevelSelect(){
		Globals.TouchInArea = 0;
		Globals.LevelCompleted = false;
		SceneManager.LoadScene ("LevelSelect");
	}
	public void MoveToNextLevel(){
		Globals.TouchInArea = 0;
		Globals.LevelCompleted = false;
		// Loads the scene at the next build index.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
	}

	public void BackToMainMenu(){
		Globals.TouchInArea = 0;
		Globals.LevelCompleted = false;
		SceneManager.LoadScene ("MainMenu");
	}
}
