/*
 * Bucket holder that accepts trigger entries only while it sits above the HiddenEdge transform,
 * checking that height every tenth physics step.
 */
using UnityEngine;

public class WellSnapperHolder : SnapperHolder
{
	public Transform HiddenEdge;
	protected int m_Time = 0;

	public override void OnSnapped (Snapper snapper)
	{
		base.OnSnapped (snapper);

		if(m_SnappedObjects != null && m_SnappedObjects[0] != null)
		{
			GameObject bucket = m_SnappedObjects[0].gameObject;
			BucketCharSnapper charSnapper = bucket.GetComponent<BucketCharSnapper>();
		}
	}

	protected override void OnTriggerEnter2D (Collider2D other)
	{
		if(m_CanInteract)
			base.OnTriggerEnter2D(other);
	}

	protected void FixedUpdate()
	{
		m_Time++;

		// Between checks m_CanInteract keeps its last value, so crossing the edge can take up to
		// nine more steps to register.
		if(m_Time % 10 == 0)
		{
			var hiddenEdgeHeight = HiddenEdge.transform.position.y;
			var holderHeight = transform.position.y;

			m_CanInteract = (holderHeight > hiddenEdgeHeight);
		}
	}

}
