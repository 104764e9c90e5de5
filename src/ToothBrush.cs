/*
 * Brush that cleans a mouth. While it is pressed, loaded with toothpaste and inside a MouthEater
 * trigger, it emits particles and loops a drag sound. Once more than three seconds of brushing add
 * up within one hold, the paste fades out, magic dust plays at the mouth and brushing stops.
 * Releasing resets the timer. ToothPaste reloads the brush through EnableToothPaste.
 */
using UnityEngine; 
 
 
public class ToothBrush : LoopSoundWhileDragging 
{ 
	public GameObject m_Toothpaste;
    public ParticleSystem m_Particle;

    /// <summary>
    /// Adds up time spent in a mouth across repeated entries during one hold; only release or
    /// emptying resets it.
    /// </summary>
    private float m_BrushTimer = 0f;

    private Transform m_CurrentMouth = null;

    private bool m_HasToothpaste = true;

    public override void Start()
    {
        base.Start();

        // The drag sound stays off until the brush enters a mouth while it has paste.
        EnableDragSound(false);
    }

    public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

        EnableDragSound(false);
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

        m_Particle.EnableEmission(false);

        m_BrushTimer = 0;

        m_CurrentMouth = null;
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);

		if (m_HasToothpaste)
		{
			if (m_BrushTimer > 3f) return;

			if (m_CurrentMouth != null)
			{
				m_BrushTimer += Time.deltaTime;

				// For example, at 0.016 seconds per frame about 188 frames in a mouth pass 3
				// seconds and empty the brush.
				if(m_BrushTimer > 3f)
				{
					EnableToothPaste(false);

					ParticleManager.CreateEffect(ParticleType.MagicDust, new Vector3(0, 0, -1), m_CurrentMouth, 2f);

					SoundManager.PlayAudio(CastleSounds.MagicDust);

					StopInteraction();
				}
			}
		}	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Contacts while the brush is not held are ignored, so a brush resting against a mouth
		// does nothing.
		if (!m_Pressed) return;

		if(other.GetComponent<MouthEater>() != null)
		{
			m_CurrentMouth = other.transform;

            if (m_HasToothpaste)
			{
				EnableDragSound(true);

				m_Particle.EnableEmission(true);
			}           
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (!m_Pressed) return;

		// Only leaving the tracked mouth stops brushing; leaving some other MouthEater does not.
		if (other.GetComponent<MouthEater>() != null && m_CurrentMouth == other.transform)
		{
			StopInteraction();
        }
	}
 
	public bool EnableToothPaste(bool value)
	{
		if (!value)
		{
            m_Particle.EnableEmission(false);

            Destroy(m_Audio.gameObject);

            m_BrushTimer = 0;
        }

		// The removal steps above run even when the brush is already empty. The fade and the true
		// result happen only on an actual change.
		if (m_HasToothpaste == value) return false;
		
		m_HasToothpaste = value;

		TweenSVGColor.Begin(m_Toothpaste, 0.4f, value ? Color.white : new Color(1, 1, 1, 0));

		return true;
	}

    public void StopInteraction()
    {
        m_Particle.EnableEmission(false);

        EnableDragSound(false);

        m_CurrentMouth = null;
    }
}   
