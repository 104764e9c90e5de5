/*
 * Sends the named message to m_Target, with no error if nothing receives it.
 */
using UnityEngine;

public class PlayFunction : MonoBehaviour
{
	public GameObject m_Target;
	public string m_FunctionName;

	public void CallFunction(string functionName)
	{
		m_Target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
