/*
 * Fades the volume of this object's AudioSource by its 2D distance from the camera found at Start.
 * Each frame, while the source is playing, it sets full volume within 2 units and a linearly lower
 * volume beyond that.
 */
using UnityEngine;

public class AudioController : MonoBehaviour 
{
    private AudioSource m_SourceCache;
    public Transform m_Camera;
    public float m_MaxVolume = 1;

    void Start()
    {
        m_Camera = CameraControll.CallGetCamera().transform;
    }

    void Update ()
    {
        if (m_Source == null)
        {
            return;
        }
        if (!m_Source.isPlaying)
        {
            return;
        }
        float dist = Vector2.Distance(m_Camera.position, transform.position);

        if (dist < 2)
        {
            m_Source.volume = m_MaxVolume;
        }
        else
        {
            // Example: at distance 5, (5 - 2) / 6 = 0.5, so the volume is half of m_MaxVolume.
            m_Source.volume = (1 - ((Mathf.Clamp(dist, 2, 12) - 2) / 6)) * m_MaxVolume;
        }
    }

    AudioSource m_Source
    {
        get
        {
            if (m_SourceCache == null)
            {
                m_SourceCache = GetComponent<AudioSource>();
            }
            return m_SourceCache;
        }
    }
}
