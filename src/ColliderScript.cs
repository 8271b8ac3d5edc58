/*
 * Scores a hit for any trigger that enters this collider: plays a strike sound, bumps MainScript's
 * score and speed-step counter, spawns sparks that vanish after 0.3 seconds, and destroys the
 * entering object.
 */
using UnityEngine;

public class ColliderScript : MonoBehaviour {
	
	public GameObject MainScript;
	public AudioClip SwordStrike;
	public GameObject Sparks;
	
	void Start () {
		
	}
	
	
	
	void OnTriggerEnter2D(Collider2D coll) {
			print("hit");
			audio.PlayOneShot(SwordStrike);
			MainScript.GetComponent<MainScript>().score++;
			MainScript.GetComponent<MainScript>().ScoreStepCounter++;
			Object spark = 
					Instantiate(Sparks, 
								coll.gameObject.transform.position, 
								transform.rotation);
			
			Destroy(spark,0.3f);
			Destroy(coll.gameObject);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
