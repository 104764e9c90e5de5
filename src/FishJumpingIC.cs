/*
 * Instance creator on a child of the fish. Pressing it restarts the parent's jump cycle, and each
 * creation logs a one-time "Fish_catched" analytics event before the base creation runs.
 */
using UnityEngine;

public class FishJumpingIC : ObjectInstanceCreator
{
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_FishJumping.RestartFish();
    }

    public override void InitComponents()
    {
        base.InitComponents();
        // Key 1 is the FishJumping on the parent, which m_FishJumping reads.
        m_Components.Add(1, transform.parent.GetComponent<FishJumping>());
    }

	public override GameObject CreateObject(int id)
	{
        AnalyticsManager.Instance.SingleTimeObject("Fish_catched");
        return base.CreateObject(id);
	}

	FishJumping m_FishJumping { get { return Get<FishJumping>(1); } }
}
