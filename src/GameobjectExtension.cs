/*
 * Returns the target's existing component of type T, or adds one when none is found.
 */
using UnityEngine;

public static class GameObjectExtension  {      

    public static T GetOrAddComponent<T>(this GameObject target) where T : Component
    {
        T value = target.GetComponent<T>();
		if (value != null) {
			return value;
		} else {
			return target.AddComponent<T> ();
		}
    }

}
