/*
 * On enable, sets the render queue on the materials of this object and its children; reading
 * .material gives each renderer its own instance, leaving shared materials untouched.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
	public int queue = 2002;

	private void OnEnable()
	{
		Renderer[] r = this.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in r)
		{
			rend.material.renderQueue = queue;
		}
	}

	static public void SetQueue(Renderer[] r, int queue)
	{
		foreach (Renderer rend in r) rend.material.renderQueue = queue;
	}
}
