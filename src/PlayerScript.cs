/*
 * Treats any trigger that enters the player as a miss: plays a hit sound, counts the miss and
 * drops health in MainScript, shows a flash, shakes the camera and destroys the object.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {
	
	public GameObject MainScriptProbe;
	public GameObject FlashPrefab;
	public AudioClip BodyHit;
	
	// Use this for initialization
	void Start () {
	}
	
	
	
	void OnTriggerEnter2D(Collider2D coll) {
		
			print("missed");
			
			audio.PlayOneShot(BodyHit);
			MainScriptProbe.GetComponent<MainScript>().missed++;
			MainScriptProbe.GetComponent<MainScript>().DropHealth();
			
			Instantiate(FlashPrefab);
			
			Camera.main.gameObject.GetComponent<Animator>().SetTrigger("IsShake");
			
			Destroy(coll.gameObject);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
