using UnityEngine;

public class FlashScript : MonoBehaviour {
	
	
	void Start () {
		gameObject.GetComponent<Animator>().SetTrigger("IsFlash");
		// Removes the flash after 0.2 s; the string must match the method name.
		Invoke("DestoryObject", 0.2f);
	}
	
	void DestoryObject () {
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
