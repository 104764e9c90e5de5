/*
 * Lets the player drag a ship leftward from its start point, sends it sailing off to the left,
 * then returns it to the start. Dragging past 0.15 switches the anchor and sail off. Releasing
 * past 1 unit, or calling SailOut, turns interaction off, and Update then moves the ship until it
 * is reset.
 */
using UnityEngine;

public class ShipMoving : MovingObject
{
    public ShipAnchorClick m_Anchior;
    public ShipSailClick m_Sail;

    protected Vector3 m_InitialPozition;
    protected float m_Dragged = 0;
    protected bool m_SailedAway = false;
    protected float m_Speed = 0.0f;

    public override void Start()
    {
        m_InitialPozition = transform.position;
        base.Start();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        Vector3 newPosition = transform.position;
        newPosition.y = m_InitialPozition.y;
        newPosition.z = m_InitialPozition.z;
        // The ship moves only along x and never to the right of where it started.
        if (newPosition.x > m_InitialPozition.x) newPosition.x = m_InitialPozition.x;
        transform.position = newPosition;

        // Once the ship is more than 0.15 off the start, the anchor and sail are switched off.
        m_Dragged = Mathf.Abs(newPosition.x - m_InitialPozition.x);
        if(m_Dragged > 0.15f)
        {
            m_Anchior.SwitchState(false);
            m_Sail.SwitchState(false);
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        m_Dragged = 0;
        float distance = Mathf.Abs(transform.position.x - m_InitialPozition.x);
        // Released within 1 unit of the start, the ship tweens back to it over 0.4 s.
        if (distance > 1) SailOut(false);
        else
        {
            TweenPosition.Begin(gameObject, 0.4f, m_InitialPozition, transform.position);
        }
        base.ActionUp(mousePosition);
    }

    public void SailOut(bool bySign)
    {
        if (m_CanInteract)
        {
            var tween = GetComponent<TweenPosition>();
            if (tween != null) Destroy(tween);
            // A sign start ramps the speed up from 0, while a drag release starts at full speed.
            // Any TweenPosition left from an earlier release is removed first.
            m_Speed = bySign ? 0 : 1;
            m_Anchior.SwitchState(false);
            m_Sail.SwitchState(false);
            m_CanInteract = false;
        }
    }

    protected void Update()
    {
        if (!m_CanInteract)
        {
            // Speed rises by deltaTime up to 1, so the ship reaches 1.5 units per second after one
            // second. Starting from SailOut(true), it covers 0.75 units in that first second.
            m_Speed = Mathf.Clamp(m_Speed + Time.deltaTime, 0, 1);
            Vector3 position = transform.position + new Vector3(Time.deltaTime * -1.5f * m_Speed, 0, 0);
            transform.position = position;
            float distance = Mathf.Abs(position.x - m_InitialPozition.x);

            // Past 6 units the map opens and input is turned off once, guarded by m_SailedAway.
            // Past 8 units the ship snaps back to the start and can be dragged again.
            if (distance > 8)
            {
                transform.position = m_InitialPozition;
                m_CanInteract = true;
                m_SailedAway = false;
            }
            else if(distance > 6 && !m_SailedAway)
            {
                InputProcess.EnableInputs(false);
                GameHUD.CallPressMap(true);
                GameHUD.m_Instance.ToggleMapButton(false);
                m_SailedAway = true;
            }
        }
    }
}
