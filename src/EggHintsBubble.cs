/*
 * Hint bubble that hides itself four seconds after each activation.
 */
using UnityEngine;
using System.Collections;

public class EggHintsBubble : MonoBehaviour
{
	private void OnEnable()
	{
		StartCoroutine (HideAgain ());
	}

	IEnumerator HideAgain()
	{
		yield return new WaitForSeconds (4);
		gameObject.SetActive (false);
	}
}
