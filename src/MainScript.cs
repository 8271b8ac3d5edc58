/*
 * Runs the game as a string state machine, HelpScreen to InGame to GameOver, and toggles UI
 * objects every frame in Update. ThrowBall keeps rescheduling itself every half second and spawns
 * a ball only while InGame. Other scripts report into it: hits raise score and ScoreStepCounter,
 * and misses call DropHealth. Health is measured as the health bar's pixel width; it regenerates
 * slowly, and once it is below zero the scores go to PlayerPrefs and the state turns to GameOver.
 */
using UnityEngine;

public class MainScript : MonoBehaviour {
	
	public GameObject Ball;
	public GameObject Bat;
	public GameObject Hands;
	public GameObject sword;
	public GameObject bottom;
	public GameObject hat;
	public GameObject BatCollider;
	public AudioClip Woosh;
	
	public int score;
	public int Count;
	public int ChangePatternatCount;
	public int PatternCount;
	public int ScoreStepCounter;
	
	public int missed;
	
	public float CurrentHealth;
	public float MaxHealth;
	public float BallSpeed;
	
	
	public GameObject ScoreLabel;
	public GameObject HealthBar;
	private float ShurikenThrowTime = 0.5f;
	
	
	private GUITexture healthbarDisplay;
	
	public bool SideFlag;
	
	public string GameStat = "HelpScreen";
	
	public GameObject Ads;
	
	public GameObject HelpScreen;
	public GameObject PauseButton;
	public GameObject ExitButton;
	
	public GameObject gameOverLogo;
	public GameObject highscorelabel;
	public GameObject GOscorelabel;
	public GameObject replaybutton;
	// Use this for initialization
	void Start () {
		PauseButton.SetActive(false);
		ScoreStepCounter = 0;
		BallSpeed = 5;
		GameStat = "HelpScreen";
		ScoreLabel.GetComponent<GUIText>().fontSize = Screen.height / 15;
		DeactivateGameOverObjects();
		ActivateInGameObjects();
		score = 0;
		missed = 0;
		Count = 0;
		ChangePatternatCount = 3;
		PatternCount = 0;
		SideFlag = true;
		healthbarDisplay = HealthBar.GetComponent<GUITexture>();
		// Maximum health is the bar texture's starting width in pixels, so health and bar width
		// share the same units.
		MaxHealth = healthbarDisplay.pixelInset.width;
		CurrentHealth = MaxHealth;
		// The first throw waits three seconds; after that ThrowBall keeps itself scheduled
		// whatever the state.
		Invoke("ThrowBall", 3);
	}
	
	
	

	void ThrowBall () {
		if(GameStat == "InGame") {
			
			Instantiate(Ball);
		}
		Invoke("ThrowBall", ShurikenThrowTime);
	}
	
	
	public void DropHealth () {
		// Each miss removes about 30% of maximum. With MaxHealth 100 and no regeneration in
		// between: 100 → 69.97 → 39.94 → 9.91 → -20.12, so the fourth miss goes below zero.
		CurrentHealth = CurrentHealth - MaxHealth/3.33f;
		healthbarDisplay.pixelInset = new Rect(healthbarDisplay.pixelInset.x, 
												healthbarDisplay.pixelInset.y, 
												CurrentHealth, 
												healthbarDisplay.pixelInset.height);
	}
	
	void ChangeToGameOverScene () {
		GameStat = "GameOver";
		Ads.GetComponent<AdsScript>().showinterstitial();
	}
	
	void HealthBarFunc () {
		if(CurrentHealth < 0) {
			
			PlayerPrefs.SetInt("Score", score);
			
			
			// Score was just written, so this compares the current run with the stored best; a
			// missing HighScore key reads as 0.
			if(PlayerPrefs.GetInt("Score") > PlayerPrefs.GetInt("HighScore")) {
				PlayerPrefs.SetInt("HighScore", score);
			}
			Invoke("ChangeToGameOverScene", 0);
		}
		
		// Regeneration adds 1/700 of maximum per frame, so an empty bar refills in 700 unpaused
		// frames; the timeScale check stops refilling while paused, because Update still runs.
		if(CurrentHealth < MaxHealth && GameStat == "InGame" && Time.timeScale > 0) {
			CurrentHealth += MaxHealth / 700;
			healthbarDisplay.pixelInset = new Rect(healthbarDisplay.pixelInset.x, 
												healthbarDisplay.pixelInset.y, 
												CurrentHealth, 
												healthbarDisplay.pixelInset.height);
		}
	}
	
	void ScoreLabelUpdate () {
		ScoreLabel.GetComponent<GUIText>().text = score.ToString();
		IncreaseBallSpeed();
	}
	
	void IncreaseBallSpeed () {
		// Every 15 hits raise BallSpeed by one, which BallScript reads on each physics step.
		if(ScoreStepCounter == 15) {
			ScoreStepCounter = 0;
			BallSpeed++;
		}
	}
	
	
	void ShurikenFunc () {
		// When Count reaches the threshold, the side flips and the threshold grows by one, so runs
		// lengthen 3, 4, 5 and so on.
		if(Count == ChangePatternatCount) {
			
			SideFlag = !SideFlag;
			Count = 0;
			
			ChangePatternatCount++;
			PatternCount++;
			
			
		}
		
	}
	
	void AttackFunc () {
		
		// A tap on the pause button only pauses.
		if(GameStat == "InGame" && Input.GetMouseButtonDown(0) && !PauseButton.collider2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))) {
			
			audio.PlayOneShot(Woosh);
			
			// A click left of world x = 0 faces the bat one way; a click on the right turns it
			// 180° about y.
			if(Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 0) {
				Bat.transform.rotation = Quaternion.Euler(new Vector2(0,0));
			}
			else {
				Bat.transform.rotation = Quaternion.Euler(new Vector2(0,180));
			}
			
			
			
			sword.GetComponent<Animator>().SetTrigger("IsHitTrig");
			Hands.GetComponent<Animator>().SetTrigger("IsHitTrig");
			BatCollider.SetActive(true);
		}
	}
	
	
	
	void ActivateInGameObjects () {
		Ball.SetActive(true);
		ActivateSamurai();
		ScoreLabel.SetActive(true);
		HealthBar.SetActive(true);
	}
	
	
	
	void ActivateSamurai () {
		Bat.SetActive(true);
		sword.SetActive(true);
		bottom.SetActive(true);
		Hands.SetActive(true);
	}
	
	void DeactivateInGameObjects () {
		Ball.SetActive(false);
		DeActivateSamurai();
		ScoreLabel.SetActive(false);
		HealthBar.SetActive(false);
	}
	
	
	
	void DeActivateSamurai () {
		Bat.SetActive(false);
		sword.SetActive(false);
		bottom.SetActive(false);
		Hands.SetActive(false);
	}
	
	void ActivateGameOverObjects () {
		gameOverLogo.SetActive(true);
		highscorelabel.SetActive(true);
		GOscorelabel.SetActive(true);
		replaybutton.SetActive(true);
	}
	
	
	void DeactivateGameOverObjects () {
		gameOverLogo.SetActive(false);
		highscorelabel.SetActive(false);
		GOscorelabel.SetActive(false);
		replaybutton.SetActive(false);
	}
	
	void TapToStartFunc () {
		if(Input.GetMouseButtonDown(0)) {
			GameStat = "InGame";
		}
	}
	
	// Update is called once per frame
	void Update () {
		ScoreLabelUpdate();
		if(GameStat == "HelpScreen") {
			ExitButton.SetActive(false);
			PauseButton.SetActive(false);
			HelpScreen.SetActive(true);
			// The starting click doesn't also swing, because AttackFunc runs only in the InGame
			// branch and GetMouseButtonDown is false on the next frame.
			TapToStartFunc();
		}
		else if(GameStat == "InGame") {
			ExitButton.SetActive(false);
			PauseButton.SetActive(true);
			HelpScreen.SetActive(false);
		    
			HealthBarFunc();
			
			ShurikenFunc();
			
			AttackFunc();
		}
		else if(GameStat == "GameOver") {
			ExitButton.SetActive(true);
			PauseButton.SetActive(false);
			// GameOver reapplies these activations every frame and reloads the stored scores into
			// the labels.
			DeactivateInGameObjects();
			ActivateGameOverObjects();
			
			highscorelabel.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("HighScore").ToString();
			GOscorelabel.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("Score").ToString();
		}
	}
}
