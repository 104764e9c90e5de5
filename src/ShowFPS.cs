using UnityEngine;

public class ShowFPS : MonoBehaviour
{
	//FPS counter
	public float m_DeltaTime = 0.0f;
	private float m_MiliSec;
	private float m_FPS;

	void Update()
	{
		// An exponential moving average with weight 0.1 smooths the value. The unscaled delta is
		// the real frame time, also while the game is paused with a timeScale of 0.
		m_DeltaTime += (Time.unscaledDeltaTime - m_DeltaTime) * 0.1f;
		m_MiliSec = m_DeltaTime * 1000.0f;
		m_FPS = 1.0f / m_DeltaTime;
	}

	void OnGUI()
	{
		//Display FPS
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", m_MiliSec, m_FPS);
		GUI.color = Color.red;
		GUI.Label(new Rect(0, 0, 100, 30), text);
	}
}
