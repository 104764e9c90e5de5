/*
 * A garment made of head, neck and body pieces that attach to a horse's bones when snapped and
 * return when released. InitComponents registers the pieces and stores their starting local
 * positions. OnSnapped reparents each piece under the holder's Model/Body, Model/Body/Neck and
 * Model/Body/Neck/Head and applies offsets looked up by the holder's name. OnReleased brings the
 * pieces back to this object. Head and neck hide when the garment lands and show again on press.
 */
using UnityEngine;

public class HorseClothes : Snapper 
{
	private Transform m_Head {get { return Get<Transform>(1); } }
	private Transform m_Neck {get { return Get<Transform>(2); } }
	private Transform m_Body {get { return Get<Transform>(3); } }

	public DataHorseClothes m_Parameters {get { return (DataHorseClothes)m_ParameterObject; } }

	private Vector3 m_InitHeadPosition;
	private Vector3 m_InitNeckPosition;
	private Vector3 m_InitBodyPosition;

 	public override void Start()
	{
		base.Start();
		// When the garment hits the ground only the body piece stays visible; ActionDown shows
		// head and neck again.
		m_GravityObject.m_HitGroundDelegate = delegate()
		{
			m_Head.gameObject.SetActive(false);
			m_Neck.gameObject.SetActive(false);
		};
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		m_Head.gameObject.SetActive(true);
		m_Neck.gameObject.SetActive(true);
	}

	public override void OnSnapped(SnapperHolder sh)
	{
		base.OnSnapped(sh);

		// Offsets are keyed by the holder's GameObject name, so each holder name needs a matching
		// entry.
		HorseClothesParameters p = m_Parameters.GetParameter(sh.name);

		m_Head.SetParent(sh.transform.Find("Model/Body/Neck/Head"));
		p.m_HeadTransform.ApplyToTransform(m_Head);

		m_Neck.SetParent(sh.transform.Find("Model/Body/Neck"));
		p.m_NeckTransform.ApplyToTransform(m_Neck);

		m_Body.SetParent(sh.transform.Find("Model/Body"));
		p.m_BodyTransform.ApplyToTransform(m_Body);

		Horse horse = sh.GetComponent<Horse>();
		// The holder need not be a Horse; the Wow face plays only when it is one.
		if (horse != null)
		{
			horse.m_Emotions.PlayFacialExpressionDelayed(ExpressionType.Wow);
		}
	}

	public override void OnReleased(SnapperHolder sh)
	{
		base.OnReleased(sh);
		m_Head.SetParent(transform);
		m_Neck.SetParent(transform);
		m_Body.SetParent(transform);

		m_Head.localPosition = m_InitHeadPosition;
		// Rotation and scale go back to identity, not to stored values; InitComponents captures
		// only positions.
		m_Head.localEulerAngles = Vector3.zero;
		m_Head.localScale = Vector3.one;

		m_Neck.localPosition = m_InitNeckPosition;
		m_Neck.localEulerAngles = Vector3.zero;
		m_Neck.localScale = Vector3.one;

		m_Body.localPosition = m_InitBodyPosition;
		m_Body.localEulerAngles = Vector3.zero;
		m_Body.localScale = Vector3.one;
	}

	public override void InitComponents()
	{
		base.InitComponents();

		m_Components.Add(1, transform.Find("Head"));
		m_Components.Add(2, transform.Find("Neck"));
		m_Components.Add(3, transform.Find("Body"));

		// Captured right after lookup, before any snap has moved the pieces.
		m_InitHeadPosition = m_Head.localPosition;
		m_InitNeckPosition = m_Neck.localPosition;
		m_InitBodyPosition = m_Body.localPosition;
	}
}
