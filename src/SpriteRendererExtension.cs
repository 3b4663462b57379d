/*
 * Applies one color to this renderer and every SpriteRenderer below it, including inactive ones.
 */
using UnityEngine;

public static class SpriteRendererExtension  {      

    public static void SetColorWithChildren(this SpriteRenderer sRenderer, Color c)
	{
		var childRenderers = sRenderer.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		foreach(var r in childRenderers) {
			r.color = c;
		}
	}
}
