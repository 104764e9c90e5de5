// Stand-in for the Unity engine (UnityEngine): UnityEvent (UnityEngine.Events), UI widgets (UnityEngine.UI), EventTrigger and EventSystem (UnityEngine.EventSystems).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_Calls = new List<Delegate>();

		public void RemoveAllListeners() { m_Calls.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }

		public void Invoke()
		{
			foreach (UnityAction call in m_Calls.ToArray())
				call();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_Calls.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped here, unlike Unity, which keeps it in the event
		/// data.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField]
		List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get { return m_Delegates ?? (m_Delegates = new List<Entry>()); }
			set { m_Delegates = value; }
		}
	}

	// current: the enabled EventSystem of the scene, else one kept outside the scene; a pointer (a touch's
	// finger id) is over UI only when a test or the host puts it in pointersOverGameObject.
	public class EventSystem : UIBehaviour
	{
		static EventSystem m_Current;
		static EventSystem m_Detached;

		public static readonly HashSet<int> pointersOverGameObject = new HashSet<int>();

		public static EventSystem current
		{
			get { return m_Current != null ? m_Current : (m_Detached ?? (m_Detached = new EventSystem())); }
			set { m_Current = value; }
		}

		public bool IsPointerOverGameObject(int pointerId) { return pointersOverGameObject.Contains(pointerId); }

		void OnEnable() { m_Current = this; }

		void OnDisable()
		{
			if (m_Current == this)
				m_Current = null;
		}

		internal static void ResetState()
		{
			m_Current = null;
			pointersOverGameObject.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		Color m_Color = Color.white;
		[SerializeField]
		Material m_Material;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		/// <summary>
		/// With no material set this gives null, unlike Unity, which falls back to the graphic's
		/// default material.
		/// </summary>
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField]
		string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField]
		Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		public void SetNativeSize()
		{
			RectTransform rt = GetComponent<RectTransform>();
			// The size is copied in pixels from textureRect, unlike Unity, which divides the
			// sprite rect by the image's pixels per unit and also sets anchorMax to anchorMin.
			if (m_Sprite != null && rt != null)
				rt.sizeDelta = new Vector2(m_Sprite.textureRect.width, m_Sprite.textureRect.height);
		}
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField]
		bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : Events.UnityEvent { }

		[SerializeField]
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class InputField : Selectable
	{
		[SerializeField]
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField]
		Vector2 m_CellSize = new Vector2(100, 100);

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
	}
}
