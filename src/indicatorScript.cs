using UnityEngine;

public class indicatorScript : MonoBehaviour {
	
	void Start () {
		
	}
	
	
	
	/// <summary>
	/// The indicator removes itself on its first trigger contact of any kind.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll) {
		
			Destroy(gameObject);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
