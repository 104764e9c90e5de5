/*
 * Runs a character panel that holds characters moved out of the game in a horizontal queue, and it
 * can be scrolled by dragging when the queue is wider than the screen. TogglePanel opens or closes
 * it: it sorts the queue, snaps positions and tweens the panel, HUD buttons and camera. While
 * open, Update counts down an idle timer that any press resets to 10 seconds, slides characters
 * toward their slots while m_NeedToMakeSpace is set, and eases the scroll back when it has gone
 * past the end. m_WindowPosition holds the scroll distance, which WindowDisplace turns into the
 * panel's local x.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectionRefactor : MovingObject
{
	/// <summary>
	/// Returns the cached instance, or searches the scene when the cache is empty or points at a
	/// destroyed object, because Unity's bool conversion is false in both cases.
	/// </summary>
	public static CharacterSelectionRefactor m_Instance
	{
		get
		{
			if(m_PInstance)
				return m_PInstance;
			m_PInstance = FindObjectOfType<CharacterSelectionRefactor>();
		
			return m_PInstance;
		}
		set
		{
			m_PInstance = value;
		}
	}

	public float m_CharacterPlacementSpace = 1.5f;
	/// <summary>
	/// Index of a queue slot that the layout skips; -1 means no slot is skipped.
	/// </summary>
	public int m_IndexToMakeSpace = -1;

	public bool m_NeedToMakeSpace;
	public CharacterInGUI m_LastCharacter;
	private bool m_ButtonEnabled = true;

	public List<CharacterInGUI> m_CharactersToMoveOnStart = new List<CharacterInGUI>();

	public List<CharacterInGUI> m_CharactersInGUI = new List<CharacterInGUI>();
	public bool m_Opened;
	private float m_TimerToClose;

	private Transform m_Panel;
	private List<float> m_DragPowerList = new List<float>(30);
	private float m_DragPower;
	private TweenPositionY_NoOrder m_PanelTween;
	private TweenAnchorPosition m_ButtonTween;
	private TweenAnchorPosition m_UpTween;
	private TweenAnchorPosition m_DownTween;
	protected Vector3 m_InitialWindowPosition;
	protected float m_WindowPosition;
	private static CharacterSelectionRefactor m_PInstance;

	public static void CallMoveCharacterToGUI(CharacterInGUI c, Vector3 mousePosition)
	{
		CharacterSelectionRefactor.m_Instance.MoveCharacterToGUI(c, mousePosition);
	}

	public static void CallMoveCharactersToGame(CharacterInGUI c, Vector3 mousePosition)
	{
		CharacterSelectionRefactor.m_Instance.MoveCharactersToGame(c, mousePosition);
	}

	public static void CallTogglePanel()
	{
		CharacterSelectionRefactor.m_Instance.TogglePanel();
	}

	public static bool IsOpened()
	{
		return CharacterSelectionRefactor.m_Instance.m_Opened;
	}

	public override void Start()
	{
		base.Start();

		m_Instance = this;
		// These tweens are found by path under the GUI root. Find returns null for a missing path,
		// and the GetComponent call would then throw.
		m_ButtonTween = GameHUD.CallGetGUI().transform.Find("Selection/Button").GetComponent<TweenAnchorPosition>();
		m_UpTween = GameHUD.CallGetGUI().transform.Find("Up").GetComponent<TweenAnchorPosition>();
		m_DownTween = GameHUD.CallGetGUI().transform.Find("Down").GetComponent<TweenAnchorPosition>();

		m_Panel = this.transform;
		m_PanelTween = m_Panel.GetComponent<TweenPositionY_NoOrder>();
		m_ButtonTween.GetComponent<Button>().onClick.AddListener(() => {
			AnalyticsManager.Instance.guiLogEvent("Game_character_select_button");
			this.TogglePanel();
		});
		m_PanelTween.gameObject.SetActive(false);

		for (int i = 0; i < m_CharactersToMoveOnStart.Count; i++)
		{
			// Characters listed for the start go straight into the queue, with no mouse position,
			// and then have m_RealyMovedToGame cleared.
			this.MoveCharacterToGUI(m_CharactersToMoveOnStart[i], Vector3.zero);
			m_CharactersToMoveOnStart[i].m_RealyMovedToGame = false;
		}

		// This is recorded after setup, and WindowDisplace measures all scrolling from this local
		// position.
		m_InitialWindowPosition = this.transform.localPosition;
	}

	void Update()
	{
		if (!m_Opened)
			return;

		// Holding any queued character keeps the panel open, because the idle timer is reset every
		// frame.
		if (m_CharactersInGUI.Any(x => x.m_Pressed))
			m_TimerToClose = 10;

		m_TimerToClose -= Time.deltaTime;
		if (m_TimerToClose <= 0)
			TogglePanel();

		if (m_NeedToMakeSpace)
		{
			// Characters are slid first and the queue is then sorted by world x. A pressed
			// character, which the layout leaves at its x, therefore takes the slot matching where
			// it now sits.
			ProcessGUICharacterPositions(false);
			ReorderCharacterQueue();
		}

		ProcessAuto();
	}

	public void MoveCharactersToGame(CharacterInGUI c, Vector3 mousePosition)
	{
		c.m_Floor = CameraControll.CallGetCurrentFloor();
		c.transform.SetParent(CameraControll.CallGetCurrentFloorObject().transform);
		c.m_StartDragOffset.z = 0;
		c.EnableGravity(true);
		c.EnableOrder(true);
		c.m_InGUI = false;
		c.m_CanOrderWhileDragging = true;
		c.EnableMounts(true);
		c.EnableTriggers(true);
		c.EnableStaticIdle(false);

		//remove from the list
		m_CharactersInGUI.Remove(c);

		//make space in GUI queue in the correct position
		m_NeedToMakeSpace = true;
		m_LastCharacter = null;
		m_IndexToMakeSpace = -1;

		//change character size
		var originalSize = c is Character ? (c as Character).GetCharacterSize() : 1;
		var charScale = c.transform.localScale;
		charScale.x = originalSize;
		charScale.y = originalSize;
		if (c is Horse)
			charScale.z = originalSize;

		// A tween on an inactive object would not run, so the scale is set at once instead.
		if (c.gameObject.activeInHierarchy)
			TweenScale.Begin(c.gameObject, 0.3f, c.transform.localScale, charScale, (UITweener.OnFinished)null);
		else c.transform.localScale = charScale;
	}

	public void MoveCharacterToGUI(CharacterInGUI c, Vector3 mousePosition)
	{
		c.transform.SetParent(m_Panel);
		Object.Destroy(c.GetComponent<TweenStartDragOffset>());
		c.m_StartDragOffset.z = -9;
		c.EnableGravity(false);
		c.EnableOrder(false);
		c.m_InGUI = true;
		c.m_CanOrderWhileDragging = false;
		c.EnableMounts(false);
		c.EnableTriggers(false);
		c.EnableStaticIdle(true);

		m_CharactersInGUI.Add(c);

		//make space in GUI queue in the correct position
		m_LastCharacter = c;
		m_NeedToMakeSpace = true;

		var originalSize = c is Character ? (c as Character).GetCharacterSize() : 1;
		c.transform.localPosition = new Vector3(c.transform.localPosition.x, c.transform.localPosition.y, 0);
		var charScale = c.transform.localScale;
		// Queued characters are shown at three quarters of their game size; for example, a size of
		// 2 becomes 1.5.
		charScale.y = charScale.x = 0.75f * originalSize;
		if (c is Horse)
			charScale.z = 0.75f * originalSize;

		if (c.gameObject.activeInHierarchy)
			TweenScale.Begin(c.gameObject, 0.3f, c.transform.localScale, charScale, (UITweener.OnFinished)null);
		else c.transform.localScale = charScale;
	}

	private void TogglePanel()
	{
		m_Opened = !m_Opened;
		// The queue is sorted before positions are snapped with fast set, so each character jumps
		// straight to its sorted slot.
		ReorderCharacterQueue();
		ProcessGUICharacterPositions(true);
		TweenPanel(m_Opened);
		TweenUIButtons(m_Opened);
		TweenMainCamera(m_Opened);
		m_TimerToClose = 10;
	}

	public void EnableButton(bool value)
	{
		// Only a change of state starts the slide tween, so repeated calls with the same value do
		// nothing.
		if(value == m_ButtonEnabled)
			return;

		m_ButtonEnabled = value;
		TweenSelectionButton(value);
	}

	public void ReorderCharacterQueue()
	{
		// Sorts ascending by world x. The comparer never returns 0, so characters at equal x have
		// no fixed order.
		m_CharactersInGUI.Sort ( (x, y) => ( x.transform.position.x > y.transform.position.x ) ? 1 : -1);
	}

	private void MoveElementIfNeeded(int index, Character c)
	{
		if (m_IndexToMakeSpace == index)
			return;

		m_CharactersInGUI.Remove(c);
		m_CharactersInGUI.Insert(index, c);
	}

	private void ProcessGUICharacterPositions(bool fast)
	{
		var width = GetScreenWidth();
		var charWidth = GetCharactersWidth();
		// The row starts at 6 - width/2 + 0.4 and, when everything fits, shifts right by half the
		// spare width. Example: a width of 10 and two characters of width 2 (total 0.8 + 4 = 4.8)
		// give 1.4 + 2.6 = 4.0, so the first character is placed at 5.0 and the second at 7.0.
		var position = new Vector3(6f - width * 0.5f + 0.4f, -1.9f, -1f);

		if (charWidth < width)
			position.x += (width - charWidth) * 0.5f;

		for (int i = 0; i < m_CharactersInGUI.Count; i++)
		{
			// The skipped slot is neither positioned nor counted in the running x.
			if (i == m_IndexToMakeSpace)
				continue;

			var slotWidth = m_CharactersInGUI[i].m_WidthInGUI;
			position.x += slotWidth;

			if (!m_CharactersInGUI[i].m_Pressed)
			{
				// Each character is placed at the centre of its slot; without fast it moves there
				// at 4 units per second.
				Vector3 newPosition = new Vector3(position.x - 0.5f * slotWidth, position.y, position.z);
				if(fast)
					m_CharactersInGUI[i].transform.localPosition = newPosition;
				else m_CharactersInGUI[i].transform.localPosition = Vector3.MoveTowards(m_CharactersInGUI[i].transform.localPosition, newPosition, Time.deltaTime * 4);
			}
			else 
			{
				Vector3 p = m_CharactersInGUI[i].transform.localPosition;
				// A pressed character keeps its x and y and is only brought to z -2.
				p.z = -2;
				m_CharactersInGUI[i].transform.localPosition = p;
			}
		}
	}

	private void RecalculateGUICharacterPositions()
	{
		var position = new Vector3(-5, -0.1f, 0);
		for (int i = 0; i < m_CharactersInGUI.Count; i++)
		{
			m_CharactersInGUI[i].transform.localPosition = new Vector3(position.x - m_CharactersInGUI[i].m_WidthInGUI / 2, position.y, position.z);
			position.x += m_CharactersInGUI[i].m_WidthInGUI;
			m_CharactersInGUI[i].transform.localScale = Vector3.one * 0.75f;
		}
	}

	private void AddDragPower(float value)
	{
		m_DragPowerList.Insert(0, value);

		// The newest value goes first. Once the list reaches 10 items, the one at index 9 is
		// dropped, so at most 9 remain.
		if (m_DragPowerList.Count >= 10)
			m_DragPowerList.RemoveAt(9);
	}

	private float GetAvarageDragPower()
	{
		if (m_DragPowerList.Count == 0)
			return 0;

		return m_DragPowerList.Average();
	}

	protected override Vector3 GetBoarderLimitPosition(Vector3 v)
	{
		var cameraHeight = CameraControll.CallGetCamera().orthographicSize;
		var ratio = CameraControll.CallGetCameraRatio();
		var maxWidth = cameraHeight * ratio * 2;
		var charactersWidth = 0f;

		for (int i = 0; i < m_CharactersInGUI.Count; i++)
			charactersWidth += m_CharactersInGUI[i].m_WidthInGUI;
		
		// Both bounds start at -total/2, which pins x there. Only when the queue is wider than the
		// camera view are they widened by half the excess each way. Example: a total of 12 and a
		// view of 10 clamp x to -7..-5.
		var maxLeft = charactersWidth / -2f;
		var maxRight = charactersWidth / -2f;

		if (charactersWidth > maxWidth)
		{
			maxLeft -= (charactersWidth - maxWidth) / 2;
			maxRight += (charactersWidth - maxWidth) / 2;
		}

		v.x = Mathf.Clamp(v.x, maxLeft, maxRight);
		v.z = 0;
		v.y = 2;

		return v;
	}

	private void ProcessAuto()
	{
		var screenWidth = GetScreenWidth();
		var charWidth = GetCharactersWidth();

		// When less than a screen of queue is left to the right, the scroll eases back at 4 units
		// per second. Example: a queue of 14, a screen of 10 and a scroll of 6 leave 8, so the
		// scroll drops until it reaches 4, where 14 - 4 = 10 ends the correction.
		if ((charWidth - m_WindowPosition) < screenWidth && charWidth > screenWidth)
		{
			var newPos = screenWidth - (charWidth - m_WindowPosition);
			float pos = Mathf.MoveTowards(m_WindowPosition, newPos, Time.deltaTime * 4);
			WindowDisplace(pos, false);
		}
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		var screenWidth = GetScreenWidth();
		var charWidth = GetCharactersWidth();

		// A press only starts a drag when the queue is wider than the screen.
		if (charWidth > screenWidth)
		{
			base.ActionDown(mousePosition);
			// Stored as the last drag point, which ProcessMovement turns into per-frame deltas.
			m_StartDragOffset = mousePosition;
		}
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		// Any hold over the panel restarts the idle timer, even when no drag has started.
		m_TimerToClose = 10;

		if (m_Pressed)
		{
			base.ActionStay(mousePosition);
		}
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		if (m_Pressed)
		{
			base.ActionUp(mousePosition);
		}
	}

	/// <summary>
	/// This override and SetPosition are empty, so base-class calls to them do nothing here; the
	/// panel's position comes only from WindowDisplace.
	/// </summary>
	protected override void ProcessOffset()
	{}

	protected float GetScreenWidth()
	{
		var cameraHeight = CameraControll.CallGetCamera().orthographicSize;
		// Orthographic size is half the view height, so the width is 2 × size × aspect; a size of
		// 5 at 16:9 gives about 17.8 units.
		var ratio = (float)Screen.width / (float)Screen.height;
		var screenWidth = cameraHeight * ratio * 2f;
		return screenWidth;
	}

	protected float GetCharactersWidth()
	{
		// Starts at 0.8 as a margin on top of the summed slot widths, so an empty queue measures
		// 0.8.
		var totalCharWidth = 0.8f;
		for (int i = 0; i < m_CharactersInGUI.Count; i++)
			totalCharWidth += m_CharactersInGUI[i].m_WidthInGUI;
		return totalCharWidth;
	}

	protected void WindowDisplace(float pos, bool drag)
	{
		m_WindowPosition = pos;
		var screenWidth = GetScreenWidth();
		var totalCharWidth = GetCharactersWidth();

		// While dragging, the scroll cannot pass the last screenful. The floor of 0 is applied
		// afterwards, so it wins when the queue is narrower than the screen.
		if (drag && m_WindowPosition + screenWidth > totalCharWidth)
			m_WindowPosition = totalCharWidth - screenWidth;

		if (m_WindowPosition < 0)
			m_WindowPosition = 0;

		var nextPos = m_InitialWindowPosition;
		nextPos.x = m_InitialWindowPosition.x - m_WindowPosition;
		nextPos.z = 0;
		nextPos.y = 2;
		if (m_Parameters.m_Speed > 0)
			nextPos = Vector3.MoveTowards(this.transform.localPosition, nextPos, m_Parameters.m_Speed * Time.deltaTime);

		this.transform.localPosition = nextPos;
	}

	protected override void ProcessMovement(Vector3 mousePosition)
	{
		if (!m_CanDrag)
			return;

		var distance = mousePosition - m_StartDragOffset;
		m_StartDragOffset = mousePosition;

		// Dragging right gives a positive delta, which lowers the scroll and moves the panel
		// right.
		WindowDisplace(m_WindowPosition - distance.x, true);
	}

	protected override void SetPosition(Vector3 position)
	{}

	private void TweenSelectionButton(bool value)
	{
		m_ButtonTween.from = value ? new Vector3(-94.5f, 87.5f, 0) : new Vector3(94.5f, 87.5f, 0);
		m_ButtonTween.to = value ? new Vector3(94.5f, 87.5f, 0) : new Vector3(-94.5f, 87.5f, 0);
		m_ButtonTween.Reset();
		m_ButtonTween.Play(true);
	}

	private void TweenUIButtons(bool value)
	{
		// The button keeps its enabled or disabled x. The button, Up and Down all move 372 in y:
		// up when opening and back down when closing.
		m_ButtonTween.to = new Vector3(m_ButtonEnabled ? 94.5f : -94.5f, value ? 459.5f : 87.5f, 0);
		m_ButtonTween.from = new Vector3(m_ButtonEnabled ? 94.5f : -94.5f, value ? 87.5f : 459.5f, 0);
		m_ButtonTween.Reset();
		m_ButtonTween.Play(true);

		m_UpTween.to = value ? new Vector3(-80f, 634f, 0) : new Vector3(-80, 262f, 0);
		m_UpTween.from = value ? new Vector3(-80f, 262f, 0) : new Vector3(-80, 634f, 0);
		m_UpTween.Reset();
		m_UpTween.Play(true);

		m_DownTween.to = value ? new Vector3(-80f, 461f, 0) : new Vector3(-80, 89f, 0);
		m_DownTween.from = value ? new Vector3(-80f, 89f, 0) : new Vector3(-80, 461f, 0);
		m_DownTween.Reset();
		m_DownTween.Play(true);
	}

	public void TweenMainCamera(bool value)
	{
		var cam = CameraControll.CallGetCamera().transform;
		var ct = cam.GetComponent<TweenPosition>();
		// The top camera height is the floor rect's y plus the orthographic size. Opening lowers
		// the camera 2 below that after a 0.1 s delay.
		var maxCam = CameraControll.CallGetCurrentFloorRect().y + CameraControll.CallGetCamera().orthographicSize;
		ct.from = value ? new Vector3(cam.position.x, maxCam, cam.position.z) : new Vector3(cam.position.x, maxCam - 2, cam.position.z);
		ct.to = value ? new Vector3(cam.position.x, maxCam - 2, cam.position.z) : new Vector3(cam.position.x, maxCam, cam.position.z);
		ct.duration = 0.7f;
		ct.delay = value ? 0.1f : 0;
		ct.Reset();
		ct.Play(true);
	}

	private void TweenPanel(bool open)
	{
		m_PanelTween.from = open ? -0.8f : 2f;
		m_PanelTween.to = open ? 2f : -0.8f;
		m_PanelTween.delay = !open ? 0.1f : 0f;

		if (open)
		{
			// Clearing onFinished stops a deactivation queued by an earlier close from hiding the
			// panel that has just opened.
			m_PanelTween.onFinished = null;
			m_PanelTween.gameObject.SetActive(true);
		}
		else
			m_PanelTween.onFinished = ()=>
			{
				// The panel is only deactivated once the closing tween ends, so it stays visible
				// while sliding down.
				m_PanelTween.gameObject.SetActive(false);
			};
		
		m_PanelTween.Reset();
		m_PanelTween.enabled = true;
	}
}
