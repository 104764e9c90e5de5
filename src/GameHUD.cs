using System;
using System.Collections;
using Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game overlay on the menu GUI: the floor Up/Down buttons, the map button and the black
/// screen that menus fade through.
/// </summary>
public class GameHUD : GUIComponent
{
    public static GameHUD m_Instance;

    /// <summary>
    /// True while a room is being played; the menus set it when they hand over to the game.
    /// </summary>
    public static bool m_IsInGame = false;

    public float m_FadeTime = 0.5f;

    private Image m_Fade;

    private Button m_UpButton;

    private Button m_DownButton;

    private Button m_MapButton;

    public static GameObject CallGetGUI()
    {
        return m_Instance.m_GUI;
    }

    public static void CallFadeToBlack(Action onBlack)
    {
        m_Instance.StartCoroutine(m_Instance.Fade(1f, onBlack));
    }

    public static void CallFadeToAlpha()
    {
        m_Instance.StartCoroutine(m_Instance.Fade(0f, delegate
        {
            m_Instance.m_Fade.gameObject.SetActive(false);
        }));
    }

    public static void CallReactivateButtons()
    {
        m_Instance.ReactivateButtons();
    }

    public static void CallPressMap(bool fromShip)
    {
        m_Instance.PressMap(fromShip);
    }

    private void Awake()
    {
        m_Instance = this;
        m_Fade = m_GUI.transform.Find("Fade").GetComponent<Image>();
        m_UpButton = m_GUI.transform.Find("Up").GetComponent<Button>();
        m_DownButton = m_GUI.transform.Find("Down").GetComponent<Button>();
        m_MapButton = m_GUI.transform.Find("MapButton").GetComponent<Button>();
        m_Fade.color = new Color(0f, 0f, 0f, 0f);
        m_Fade.gameObject.SetActive(false);
    }

    private void Start()
    {
        m_UpButton.onClick.AddListener(delegate
        {
            PressFloor(CameraControll.CallGetCurrentFloor() + 1);
        });
        m_DownButton.onClick.AddListener(delegate
        {
            PressFloor(CameraControll.CallGetCurrentFloor() - 1);
        });
        m_MapButton.onClick.AddListener(delegate
        {
            AnalyticsManager.Instance.guiLogEvent("Game_map_button");
            ToggleMapButton(false);
            PressMap(false);
        });
        SetUpButton(m_UpButton);
        SetUpButton(m_DownButton);
        SetUpButton(m_MapButton);
    }

    /// <summary>
    /// The black Image is shown for the whole fade, so it also blocks taps on the GUI under it.
    /// Each fade starts from the current alpha and runs its callback once the target is reached.
    /// </summary>
    private IEnumerator Fade(float alpha, Action onDone)
    {
        m_Fade.gameObject.SetActive(true);
        float start = m_Fade.color.a;
        for (float t = 0f; t < m_FadeTime; t += Time.deltaTime)
        {
            m_Fade.color = new Color(0f, 0f, 0f, Mathf.Lerp(start, alpha, t / m_FadeTime));
            yield return null;
        }
        m_Fade.color = new Color(0f, 0f, 0f, alpha);
        onDone();
    }

    /// <summary>
    /// Up and Down can be used only when that floor exists; called after every floor switch.
    /// </summary>
    private void ReactivateButtons()
    {
        int floor = CameraControll.CallGetCurrentFloor();
        m_UpButton.interactable = floor < CameraControll.CallFloorCount() - 1;
        m_DownButton.interactable = floor > 0;
        ToggleMapButton(true);
    }

    /// <summary>
    /// The floor is switched only when the current view fits inside it, as CameraControll checks.
    /// </summary>
    private void PressFloor(int floor)
    {
        if (CameraControll.CallCanMoveToFloor(floor))
        {
            CameraControll.CallElevatorSwitchFloor(floor, 0);
            ReactivateButtons();
        }
    }

    /// <summary>
    /// Leaves the game for the island map behind the fade. Opened from the ship, the map returns
    /// to the game; otherwise it works as when it is opened from the intro.
    /// </summary>
    private void PressMap(bool fromShip)
    {
        InputProcess.EnableInputs(false);
        CallFadeToBlack(delegate
        {
            m_IsInGame = false;
            SoundManager.EnableGameSounds(false);
            SoundManager.EnableMenuSounds(true);
            AudioSource audio = m_GUI.transform.Find("ThemeAudio").GetComponent<AudioSource>();
            // A fade-out still running from entering the game would stop the theme again.
            TweenAudioVolume tween = audio.GetComponent<TweenAudioVolume>();
            if (tween != null)
            {
                tween.enabled = false;
            }
            audio.volume = 1f;
            audio.Play();
            IslandSelection.Enable(true, fromShip);
            CallFadeToAlpha();
            // Leaving a room with the map button plays a cross-promotion video over the map, as often as allowed a day.
            CrossPromoteVideo video = CrossPromoteVideo.m_Instance;
            if (!fromShip && video != null && video.IsReady() && video.m_Components.Count > 0 && video.CanShowAdToday())
            {
                video.Play();
            }
        });
    }

    public void ToggleMapButton(bool value)
    {
        m_MapButton.gameObject.SetActive(value);
    }
}
