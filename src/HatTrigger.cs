/*
 * After the base mount, shifts the mounted hat by the standing character's hat offset in local
 * space.
 */
using UnityEngine;

public class HatTrigger : CharacterTrigger 
{
    public override void Mount(Mount mount, bool useEffects = true)
    {
        base.Mount(mount, useEffects);
        Vector3 offset = GetComponentInParent<CharacterStanding>().m_Parameters.m_HatOffset;

        mount.transform.localPosition += offset;
    }
}
