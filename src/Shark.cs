/*
 * Moves the object back and forth between its starting position and endPoint without end, each leg
 * taking animSpeed seconds and mirroring the x scale on the way back.
 */
using UnityEngine;
using DG.Tweening;

public class Shark : MonoBehaviour {

	public float animSpeed = 4f;
	public Vector3 startPoint, endPoint;
	public bool atEnd;
	// Use this for initialization
	void Start () {
		startPoint = transform.position;
		doAnim ();
	}

	public void doAnim(){
		if (!atEnd) {
			transform.localScale = new Vector3 (1f, 1f, 1f);
			transform.DOMove (endPoint, animSpeed).SetEase (Ease.Linear).OnComplete (doAnim);
			atEnd = true;
		} else {
			atEnd = false;
			transform.localScale=new Vector3(-1f, 1f, 1f);
			transform.DOMove (startPoint, animSpeed).SetEase (Ease.Linear).OnComplete (doAnim);
		}
	}
}
