using UnityEngine;

public class StarCollider : MonoBehaviour {

	public StarCatcher mainReference;
	// Use this for initialization
	void Start () {
		
	}


	/// <summary>
	/// Only objects named as one of the shape sets count; the star hides itself before StarCatcher
	/// advances the level.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.name.Contains ("Circles") || other.gameObject.name.Contains ("Squares") || other.gameObject.name.Contains ("Triangles")) {
			gameObject.SetActive (false);
			GameObject.Find ("SCRIPT").GetComponent<StarCatcher> ().starHit (other.gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
