/*
 * Reacts to a left click that lands on this object's 2D collider and chooses the action by the
 * object's name: start or reload the game scene, toggle pause, or quit.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	
	public GameObject HighScore;
	public GameObject Score;
	public GameObject MainObject;
	public Sprite PauseImg;
	public Sprite PlayImg;
	
	
	int h,s,hs,ss;
	
	bool flag;
	bool PauseFlag;

	// Use this for initialization
	void Start () {
		PauseFlag = false;
		if(gameObject.name == "Replay") {
		}
	}
	
	void EnableRenderer() {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			
			Vector2 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
			if(gameObject.collider2D.OverlapPoint(mousePos)) {
				if(gameObject.name == "PlayButton") {
					gameObject.GetComponent<Animator>().SetTrigger("IsPlay");
					Application.LoadLevel("GameScene");
				}
				else if(gameObject.name == "PauseButton") {
					
					// Pausing sets Time.timeScale to 0, which freezes scaled movement; the sprite
					// then shows the action the next click will take.
					if(!PauseFlag) {
						gameObject.GetComponent<SpriteRenderer>().sprite = PlayImg;
						PauseFlag = true;
						Time.timeScale = 0;
					}
					else {
						gameObject.GetComponent<SpriteRenderer>().sprite = PauseImg;
						PauseFlag = false;
						Time.timeScale = 1;
					}
				}
				else if(gameObject.name == "ExitButton") {
					Application.Quit();
				}
				else {
					// Any other name, such as Replay, reloads the game scene.
					Application.LoadLevel("GameScene");
				}
			}
			
		}
	}
}
