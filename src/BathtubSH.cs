/*
 * Bathtub snap holder: a snapped object that has a CharacterBase is made wet and logged once, and
 * its particle effect is placed above the snapper.
 */
using UnityEngine;

public class BathtubSH : SnapperHolder
{
    public override void OnSnapped(Snapper snapper)
    {
        base.OnSnapped(snapper);

        CharacterBase character = snapper.GetComponent<CharacterBase>();

        if (character != null)
        {
            character.SetWet(true);
            AnalyticsManager.Instance.SingleTimeObject("Bath_use_on_character");
        }
    }

    protected override GameObject PlayParticle(Transform snapper)
    {
        // A Null effect type means no particle, and callers receive null.
        if (m_Parameters.m_Effect == ParticleType.Null)
        {
            return null;
        }

        Vector3 position = snapper.position;
        position.y += 0.5f;
        // The effect sits 0.5 above the snapper, with z reduced by 1.
        return ParticleManager.CreateEffect(m_Parameters.m_Effect, position - Vector3.forward, 2);
    }
}
