/*
 * A snapper that turns off its own Collider2D while it sits in a SandwichSH and turns it back on
 * when released from one. Other holders see the base behaviour.
 */
using UnityEngine;

public class SandwichS : Snapper
{
    public override void OnSnapped(SnapperHolder sh)
    {
        base.OnSnapped(sh);

        if(sh is SandwichSH)
        {
            GetComponent<Collider2D>().enabled = false;
        }
    }

    public override void OnReleased(SnapperHolder sh)
    {
        base.OnReleased(sh);

        if (sh is SandwichSH)
        {
            GetComponent<Collider2D>().enabled = true;
        }
    }
}
