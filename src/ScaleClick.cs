/*
 * Shrinks an object a step on each mouse press while the StarCatcher on the object named SCRIPT
 * allows clicks.
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;

public class ScaleClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(gameObject.name.Contains("shape") || gameObject.name.Contains("Circles") || gameObject.name.Contains("Squares") || gameObject.name.Contains("Triangles")){
			gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += scaleDown;
 		}else{
			// Other objects listen on their parent, sharing its mouse event component with
			// siblings.
			gameObject.transform.parent.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent +=  scaleDown;
		}
	}

	private void scaleDown(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN) {
			if(GameObject.Find("SCRIPT").GetComponent<StarCatcher>().canClick){
				// Each press subtracts 0.05 in x and y and sets z to 0: 0.2 goes to 0.15, then
				// 0.10, where the 0.12 limit stops it.
				if(gameObject.transform.localScale.x>0.120f){
					gameObject.transform.DOScale (new Vector3(gameObject.transform.localScale.x-0.05f, gameObject.transform.localScale.y-0.05f, 0f), 0.1f).SetEase(Ease.Linear);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
