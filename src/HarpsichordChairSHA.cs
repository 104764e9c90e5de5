/*
 * Seats a character at the harpsichord. Snapping starts the note particles, marks the harpsichord
 * as occupied and lets it start its loop. Releasing stops the particles and lets the harpsichord
 * remove the loop. MoveToHolder handles placement itself: it shifts the seat height by character
 * size and tweens rotation and local position, playing effects when the position tween finishes.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

public class HarpsichordChairSHA : SnapperHolderAnimation
{
    public ParticleSystem m_MusicParticles;
    
    private Harpsichord m_Harpsichord
    {
        get { return Get<Harpsichord>(1); }
    }

    private void OnEnable()
    {
        // Re-running OnSnapped on enable restarts the particles and music for a character who was
        // already seated.
        if (m_SnappedCharacter != null)
        {
            OnSnapped(m_SnappedObjects[0]);
        }
    }

    public override void OnSnapped(Snapper snapper)
    {
        base.OnSnapped(snapper);
        AnalyticsManager.Instance.SingleTimeObject("Harpsicord_revealed");
        m_MusicParticles.Play();
        m_Harpsichord.m_CharSitting = true;
        m_Harpsichord.PlayAudio();
    }

    public override void OnReleased(Snapper snapper)
    {
        base.OnReleased(snapper);
        m_MusicParticles.Stop();
        m_Harpsichord.m_CharSitting = false;
        m_Harpsichord.PlayAudio();
        
    }
    
    protected override void MoveToHolder(Snapper snapper, Vector3 position = default(Vector3), 
        Vector3 rotation = default(Vector3), bool animate = false, bool useEffects = true)
    {
        SetParent(snapper.transform);
        
        // Big characters sit 0.5 lower, small ones 0.15 higher, and normal ones at the given
        // position.
        Vector3 tempPos = position;
        switch (GetCharSize(snapper))
        {
            case CharacterSize.Big:
                tempPos += new Vector3(0, -0.5f, 0);
                break;
            case CharacterSize.Small:
                tempPos += new Vector3(0, 0.15f, 0);
                break;
        }
        
        
        // When animate is false the duration is 0, so the snapper jumps straight into place.
        TweenRotation.Begin(snapper.gameObject,
          animate ? m_Parameters.m_TransitionSpeed : 0,
          rotation);
        
        TweenLocalPosition.Begin(snapper.gameObject,
            animate ? m_Parameters.m_TransitionSpeed : 0,
            snapper.transform.localPosition,
            tempPos,
            () =>
            {
                if (useEffects)
                {
                    PlayEffects(snapper);
                }
            });
        
        m_SnappedCharacter.SetAnimatorState(GetStateName(), true);
    }
    
    private CharacterSize GetCharSize(Snapper CharSnapper)
    {
        // A snapper without a Character component counts as Normal and gets no height shift.
        Character character = CharSnapper.GetComponent<Character>();

        if (character == null)
            return CharacterSize.Normal;

        return character.m_Size;
    }
    
    public override void InitComponents()
    {
        base.InitComponents();
        
        // The harpsichord is found among the chair's parents.
        m_Components.Add(1, GetComponentInParent<Harpsichord>());
    }
}
