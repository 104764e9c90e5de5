/*
 * Instantiates particle prefabs looked up by ParticleType from m_Parameters. Static wrappers
 * forward to the instance stored in Start, so Start must have run first. Every path begins with
 * the base CreateParticle, which spawns at a world position with identity rotation and schedules
 * destruction. Parented overloads then reparent, reapply pos as a local position, zero the local
 * rotation, and may set scale or a start delay. EffectEmission instead turns off continuous
 * emission and emits one burst of count particles.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager m_Instance;

    public DataParticleManager m_Parameters;

    private void Start()
    {
        m_Instance = this;
    }

    public static GameObject CreateEffect(ParticleType type, Vector3 pos, float destroy = 2f)
    {
        return m_Instance.CreateParticle(type, pos, destroy);
    }

    public static GameObject CreateEffect(ParticleType type, Vector3 pos, Transform parent, float destroy = 2f)
    {
        return m_Instance.CreateParticle(type, pos, parent, destroy);
    }

    public static GameObject CreateEffect(ParticleType type, Vector3 pos, Vector3 scale, Transform parent, float destroy = 2f)
    {
        return m_Instance.CreateParticle(type, pos, scale, parent, destroy);
    }

    public static GameObject EmitParticles(ParticleType type, Vector3 pos, int count, float destroy = 2f)
    {
        return m_Instance.EffectEmission(type, pos, count, destroy);
    }

    public static GameObject CreateEffect(ParticleType type, Vector3 pos, Transform parent, float delay, float destroy = 2f)
    {
        return m_Instance.CreateParticle(type, pos, parent, destroy, delay);
    }

    private GameObject EffectEmission(ParticleType type, Vector3 pos, int count, float destroy = 2f)
    {
        ParticleSystem p = CreateParticle(type, pos, destroy).GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule em = p.emission;
        // With the rate at zero, only the manual burst below appears, for example exactly count =
        // 10 particles.
        em.rateOverTime = 0f;
        p.Emit(count);
        return p.gameObject;
    }

    private GameObject CreateParticle(ParticleType type, Vector3 pos, float destroy = 2f)
    {
        GameObject go = Instantiate(m_Parameters.GetEffect(type), pos, Quaternion.identity);
        // A negative destroy, such as -1, keeps the effect alive until something else removes it.
        if (destroy >= 0f)
        {
            Destroy(go, destroy);
        }
        return go;
    }

    private GameObject CreateParticle(ParticleType type, Vector3 pos, Transform parent, float destroy = 2f)
    {
        // pos is first used as a world spawn point, then reapplied as a local offset after
        // parenting. For example, (0, 0, -15) places the effect at z -15 relative to the parent.
        GameObject go = CreateEffect(type, pos, destroy);
        go.transform.SetParent(parent);
        go.transform.localPosition = pos;
        go.transform.localEulerAngles = Vector3.zero;
        return go;
    }

    private GameObject CreateParticle(ParticleType type, Vector3 pos, Vector3 scale, Transform parent, float destroy = 2f)
    {
        GameObject go = CreateParticle(type, pos, parent, destroy);
        go.transform.localScale = scale;
        return go;
    }

    private GameObject CreateParticle(ParticleType type, Vector3 pos, Transform parent, float destroy = 2f, float delay = -1f)
    {
        GameObject go = CreateParticle(type, pos, parent, destroy);
        // Zero and negative delays both become 0, so the default of -1 means no delay.
        go.GetComponent<ParticleSystem>().startDelay = ((delay > 0f) ? delay : 0f);
        return go;
    }
}
