/*
 * Instance creator for eggs. Each created object is moved 10 units toward negative z, plays a fast
 * laugh expression and logs a one-time analytics event named after the object.
 */
using System.Collections;
using UnityEngine;

public class EggInstanceCreator : ObjectInstanceCreator
{
	public string m_EggTitle;

    protected override IEnumerator CreateInstance(Vector3 position, int index = 0)
    {
        yield return null;
    }

    public override GameObject CreateObject(GameObject g)
    {
        GameObject result = base.CreateObject(g);

        Vector3 newPosition = result.transform.position;
        newPosition.z += -10;
        result.transform.position = newPosition;

        CharacterBase resultCharacter = result.GetComponent<CharacterBase>();

		// The created object must have a CharacterBase with m_Emotions already set, or this line
		// throws.
		resultCharacter.m_Emotions.PlayFacialExpressionFast(ExpressionType.Laugh);

		AnalyticsManager.Instance.SingleTimeObject ("Egg_result_" + result.name);

        return result;
    }
}
