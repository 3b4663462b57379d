/*
 * When this object gets a mouse press, it dispatches a navigation start event aimed at the CAPITOL
 * target through the NavigationEventSystem singleton. It loads no scene itself.
 */
using UnityEngine;

using EduUtils.Events;

using EduUtils.Interface.NavigationLogic;
using EduUtils.Interface.Events;
using EduUtils.Interface.CapitolInterface;

public class GameCloseButtonGerman : MonoBehaviour
{
    void Start()
    {
		gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += handleCloseGame;
	}
	void handleCloseGame(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN)
		{
			// There is no click flag here, so every press dispatches another start event. The last
			// argument is passed as an empty string.
			NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(
				new NavigationEventParams(
					NavigationEventParams.EventType.START,
					NavigationEventParams.NavigationTargetType.CAPITOL,
					""
					)
				);
		}
	}
	void Update()
    {
        
    }
}
