/*
 * Plays its four particle systems in two pairs: the first call starts the first two and the second
 * call starts the other two.
 */
using UnityEngine;

public class LightningWeapon : MonoBehaviour
{
    public ParticleSystem m_PS1;
    public ParticleSystem m_PS2;
    public ParticleSystem m_PS3;
    public ParticleSystem m_PS4;

    public void PlayFirstParticles()
    {
        m_PS1.Play();
        m_PS2.Play();
    }

    public void PlaySecondParticles()
    {
        m_PS3.Play();
        m_PS4.Play();
    }
}
