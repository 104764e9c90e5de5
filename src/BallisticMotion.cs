/*
 * Moves a projectile along a parabola that starts where it was when enabled, using a launch speed
 * and an angle in degrees, and sends it toward negative x. Each frame, Update adds the elapsed
 * time and recomputes the whole offset from the start point instead of stepping a velocity. When
 * the lifetime runs out, the projectile destroys itself and leaves a random ground-hit clip
 * parented to the main camera. Disabling it destroys it at once without that sound.
 */
using System.Collections.Generic;
using UnityEngine;
public class BallisticMotion : InteractableObject 
{
	public float m_velocity = 15;
	public float m_alpha = 35;
    /// <summary>
    /// Cosine and sine are cached in OnEnable, so a change to m_alpha takes effect only on the next
    /// enable.
    /// </summary>
    private float COS_ALPHA;
    private float SIN_ALPHA;

    private List<AudioClip> m_HitSounds = new List<AudioClip>();

    public float m_LifetimeBallistic = 4;

    private Vector3 m_BallisticStartPosition;
    private float m_time;

    private GameObject m_HitSound;

    private void Start()
    {
        m_HitSounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.HitGround1));
        m_HitSounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.HitGround2));
        m_HitSounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.HitGround3));
        m_HitSounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.HitGround4));
    }

    private void OnEnable()
    {
        base.Start();
        COS_ALPHA = Mathf.Cos(m_alpha * Mathf.Deg2Rad);
        SIN_ALPHA = Mathf.Sin(m_alpha * Mathf.Deg2Rad);
        m_BallisticStartPosition = transform.position;
    }

    private void OnDisable()
    {
        DestroyThisProjectile(true);
    }

    private Vector3 GetBallisticUpdate(float dt)
    {
        m_time += dt;
        float offsetX = m_velocity * m_time * COS_ALPHA;
        // The 4.9 is half of 9.8, giving y = v·t·sin(a) − g·t²/2. With v 15 and a 35, at t = 1 the
        // offset is about 12.29 left and 3.70 up.
        float offsetY = m_velocity * m_time * SIN_ALPHA - 4.9f * m_time * m_time;

        // x is negated so the arc runs leftward, and z stays 0, so the start position keeps its
        // own depth.
        return new Vector3(-offsetX, offsetY);
    }

    private void Update()
    {
        transform.position = m_BallisticStartPosition + GetBallisticUpdate(Time.deltaTime);
       
        m_LifetimeBallistic -= Time.deltaTime;
        if (m_LifetimeBallistic <= 0) DestroyThisProjectile();
    }

    private AudioClip GetRandomSound()
    {
        // With int arguments the upper bound is exclusive, so the index runs from 0 to Count − 1.
        int index = Random.Range(0, m_HitSounds.Count);

        return m_HitSounds[index];
    }

	public void DestroyThisProjectile(bool quick = false)
	{
        if (quick)
        {
            Destroy(this.gameObject);
            return;
        }

        m_HitSound = SoundManager.CreateAudio(GetRandomSound(), false);

        Transform cameraTransform = Camera.main.transform;
        Vector3 pos = cameraTransform.position;
        m_HitSound.transform.SetParent(cameraTransform);
        // The clip object gets the camera's x and y with z set to 0.
        m_HitSound.transform.position = new Vector3(pos.x, pos.y);

		Destroy (this.gameObject);
	}
}
