/*
 * Each time the object is enabled, an enabled UITweener on it is sampled at its end value.
 */
using UnityEngine;
public class MoveToTweenEndOnDisable : MonoBehaviour
{
	private void OnEnable()
	{
		UITweener component = GetComponent<UITweener>();
		if (component != null && component.enabled)
		{
			component.Sample(1f, false);
		}
	}
}
