/*
 * Mountable weapon that also moves a child named SharpeningEdge, when one exists, between the
 * pressed mount layer and its starting layer. An object tagged Spear gets an extra mounted action:
 * when the trigger's parent snapper is held by a HorseSHA, that holder rotates the spear, told
 * whether the trigger's name contains Right.
 */
using UnityEngine;


public class Weapon : ArmsUpMount
{
	public override void Start()
	{
		base.Start();

		if (CompareTag("Spear"))
		{
            m_ExtraOnMountedEvent = () =>
            {
                SnapperHolder sh = m_Trigger.m_Parent.GetComponent<Snapper>().m_Parent;

                Debug.Log("bbb");

                if (sh != null && sh is HorseSHA)
                {
                    Debug.Log("aaaa");

                    ((HorseSHA)sh).RotateSpear(m_Trigger, m_Trigger.name.Contains("Right"), this);
                }
            };

        }
	}

	protected override void SetPressedLayer()
	{
		base.SetPressedLayer();

		if (transform.Find("SharpeningEdge") != null)
			LayerManager.SetLayer(transform.Find("SharpeningEdge").gameObject, LayerManager.Layers.MountPressed);
	}

	protected override void SetIdleLayer()
	{
		base.SetIdleLayer();

		if(transform.Find("SharpeningEdge") != null)
		LayerManager.SetLayer(transform.Find("SharpeningEdge").gameObject, m_StartedLayer);
	}
}
