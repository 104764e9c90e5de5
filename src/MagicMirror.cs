/*
 * Reveals a picture in the mirror. On the first press, ActionDown plays the curtain sound and the
 * Animation, and further presses are ignored until Close clears m_IsOpened. Open and Close show
 * and hide one entry of m_Images together with the camera. m_Current counts the openings and is
 * the only state saved and restored through JSON, so the image shown moves on by one with each
 * opening.
 */
using UnityEngine;

public class MagicMirror : InteractableObject
{
	private TweenMaterialColor m_Tween;
	public Camera m_Camera;
	public AnimationCurve m_Curve;
	public float m_TweenDuration = 10f;
	public SoundType m_SoundType;
	GameObject m_SoundObj;

	IntVariable m_Current = new IntVariable();

	public GameObject[] m_Images;
	bool m_IsOpened;

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

		// m_IsOpened blocks the animation from replaying, so presses while the mirror is open only
		// run the base handling.
		if (!m_IsOpened)
		{
			m_IsOpened = true;
			SoundManager.PlayAudio(CastleSounds.CurtainsOpen);
			m_Animation.Play();
		}
	}

	void Open()
	{
		// The count goes up before it is used as an index, so with three images the counts 1, 2,
		// 3, 4 show images 1, 2, 0, 1.
		m_Current.m_IntValue++;

		m_Images[m_Current.m_IntValue % m_Images.Length].SetActive(true);
		m_Camera.gameObject.SetActive(true);
		m_Camera.enabled = true;


		AnalyticsManager.Instance.SingleTimeObject("Magic_mirror_opened");
	}

	void Close()
	{
		m_IsOpened = false;
		SoundManager.PlayAudio(CastleSounds.CurtainsClose);
		// Uses the same modulo index as Open, so it hides the image Open showed, provided
		// m_Current has not changed in between.
		m_Images[m_Current.m_IntValue % m_Images.Length].SetActive(false);
		Destroy(m_SoundObj);
		m_Camera.gameObject.SetActive(false);
		m_Camera.enabled = false;
	}

	public void PlayEmotion()
	{
		m_Audio.Play();
	}

	public override void OnActionDownReceived()
	{
		base.OnActionDownReceived();
	}

	public override string GetState()
	{
		return JsonUtility.ToJson(m_Current);
	}

	public override void ApplyState(string json)
	{
		// Replaces the counter object outright, and the next Open continues from the restored
		// count.
		m_Current = JsonUtility.FromJson<IntVariable>(json);
	}

	Animation m_Animation => Get<Animation>(1);
	GameObject m_Particle3 => Get<GameObject>(4);
	AudioSource m_Audio => Get<AudioSource>(5);

	public override void InitComponents()
	{
		base.InitComponents();

		// Keys 1, 4 and 5 must match the Get indices used by the properties above.
		m_Components.Add(1, GetComponent<Animation>());
		m_Components.Add(4, transform.Find("Particle").gameObject);
		m_Components.Add(5, GetComponent<AudioSource>());
	}
}
