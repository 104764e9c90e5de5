/*
 * Collects the first T component of each node in a transform's subtree, depth-first in hierarchy
 * order, but does not descend into a child that has a TE component; the start transform is checked
 * even when it has TE.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal static class GOFinder
{
	public static Transform[] GetChildTransforms(GameObject o)
	{
		if (o != null)
		{
			return GetChildTransforms(o.transform);
		}

		return null;
	}

	public static Transform[] GetChildTransforms(Transform t)
	{
		if (t == null) return null;

		// Enumerating a Transform yields only its direct children, one level deep.
		return t.Cast<Transform>().ToArray();
	}

	public static List<T> FindComponentsWithTreeException<T, TE>(Transform t)
	{
		List<T> result = new List<T>();
		FindComponentsWithTreeExceptionReq<T, TE>(t, result);
		return result;
	}

	public static void FindComponentsWithTreeExceptionReq<T, TE>(Transform t, List<T> result)
	{
		T comp = t.GetComponent<T>();
		if (comp != null)
		{
			result.Add(comp);
		}

		Transform[] childTs = GetChildTransforms(t);
		// GetChildTransforms returns null only for a null transform, and t has already been used
		// above.
		foreach (Transform childT in childTs)
		{
			if (childT.GetComponent<TE>() == null)
			{
				FindComponentsWithTreeExceptionReq<T, TE>(childT, result);
			}
		}
	}
}
