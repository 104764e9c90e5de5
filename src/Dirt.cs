/*
 * A dirt patch that fades while a collider tagged "Cleaner" rubs over it. At zero alpha it plays a
 * magic-dust sound, spawns particles and destroys itself.
 */
using UnityEngine;

public class Dirt : MonoBehaviour
{
    private Vector3 m_LastPosition;
    private SpriteRenderer m_Sprite;
    private const string m_CleanTag = "Cleaner";

    private void Start()
    {
        m_Sprite = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.CompareTag(m_CleanTag))
        {
            Clear(c.transform.position);
        }
    }

    private void Clear(Vector3 pos)
    {
        // The analytics event is sent on every contact, before the movement check.
        AnalyticsManager.Instance.SingleTimeObject("Dirt_cleaned");

        // A cleaner that has not moved 0.1 since the last scrub does nothing. The first comparison
        // is against the origin.
        if (Vector3.Magnitude(pos - m_LastPosition) < 0.1f) return;

        m_LastPosition = pos;
        // Inside a physics callback, deltaTime is the fixed step. At 0.02 that removes about
        // 0.0067 alpha per moving step, so full alpha lasts 150 steps, or 3 s.
        m_Sprite.color = new Color(m_Sprite.color.r, m_Sprite.color.g, m_Sprite.color.b, m_Sprite.color.a - Time.deltaTime / 3f);

        if (m_Sprite.color.a <= 0)
        {
            SoundManager.PlayAudio(CastleSounds.MagicDust);
            ParticleManager.CreateEffect(ParticleType.MagicDust, transform.position, 2f);
            Destroy(gameObject);
        }
    }
}
