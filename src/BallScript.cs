/*
 * Spawns a projectile on a random side, moves it toward the mirrored point on the other side at
 * MainScript's BallSpeed, and destroys it after ten seconds.
 */
using UnityEngine;

public class BallScript : MonoBehaviour {
	
	public GameObject MainController;
	public float ballSpeed = 7.0f;
	
	private Vector2 StartPos;

	void Start () {
		MainController = GameObject.Find("Main");
		
		// Integer Random.Range excludes its upper bound, so this yields 0 or 1, an even chance for
		// each side.
		if(Random.Range(0,2) == 1) {
			StartPos = new Vector2(11.0f, -2.2f);
		}
		else {
			StartPos = new Vector2(-11.0f, -2.2f);
		}
		
		transform.position = StartPos;
		
		Destroy(gameObject,10);
	}
	

	void FixedUpdate () {
		ballSpeed = MainController.GetComponent<MainScript>().BallSpeed;
		
		Vector2 currentPos = transform.position;
		print("BallSpeed " + ballSpeed);
		transform.position = Vector2.MoveTowards(currentPos, new Vector2(-StartPos.x,StartPos.y), Time.deltaTime * ballSpeed);
	}
}
