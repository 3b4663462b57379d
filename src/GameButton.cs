/*
 * Loads the Tutorials scene when this object is pressed. It does so at most once, and only while
 * the Navigator has no scene load pending.
 */
using EduUtils.Events;
using EduUtils.Interface.Events;
using EduUtils.Interface.Navigation;
using EduUtils.Interface.NavigationLogic;
using UnityEngine;

public class GameButton : MonoBehaviour
{
    public bool canClick = true;
    // Start is called before the first frame update
    void Start()
    {
		gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += gameClick;
	}
	void gameClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN && canClick)
		{
			// An empty sceneToLoad is read as no load in progress. canClick is cleared before
			// loading, so later presses on this button do nothing.
			if (Navigator.getInstance().sceneToLoad == "") { 
				canClick = false; 
				Navigator.getInstance().LoadLevel("Tutorials");
			}
		}
	}
}
