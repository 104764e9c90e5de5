/// <summary>
/// Pressing the picture reports a single-time analytics event after the base handling.
/// </summary>
public class PictureSnapper : Snapper
{
	public override void ActionDown(UnityEngine.Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		AnalyticsManager.Instance.SingleTimeObject("Picture_revealed");
	}
}
