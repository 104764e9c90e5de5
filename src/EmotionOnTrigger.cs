/*
 * Makes a character react while a pressed object touches its hat trigger. On entry it plays the
 * chosen facial expression unless the character is already playing a sound, and it can also close
 * the eyes.
 */
using UnityEngine;

public class EmotionOnTrigger : MonoBehaviour {

    public bool m_CloseEyes;
	public ExpressionType m_Emotion;
	
	void OnTriggerEnter2D(Collider2D c) {
		if (!GetComponent<MovingObject>().m_Pressed) {
			return;
		}
		HatTrigger hat = c.GetComponent<HatTrigger>();
		if (hat != null) {
			if (!hat.m_Parent.IsPlayingSound()) {
				hat.m_Parent.m_Emotions.PlayFacialExpressionFast(m_Emotion);
			}

            if (m_CloseEyes) hat.m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>().SetBool("Close", true);
		}
	}

    /// <summary>
    /// The eyes reopen on exit even when the object is no longer pressed.
    /// </summary>
    void OnTriggerExit2D(Collider2D c) {
        HatTrigger hat = c.GetComponent<HatTrigger>();
        if (hat != null && m_CloseEyes) hat.m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>().SetBool("Close", false);
    }
}
