/*
 * Runs the title screen. Awake caches the intro panel, its background animator and three buttons
 * in static fields, then restarts the theme audio at full volume. Start wires the play and wifi
 * buttons, puts sound in menu mode, turns off game input and hides the floors. Other screens call
 * the static Enable to show or hide the panel without a reference, so Awake must have run first.
 * Pressing play runs the exit animation, opens IslandSelection and slides the side buttons away.
 * While the intro is flagged as enabled, Update ties the wifi button to connection availability.
 */
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

public class Intro : GUIComponent
{
    /// <summary>
    /// Gates the wifi polling in Update; it starts true, so polling runs before any Enable call.
    /// </summary>
    public static bool m_Enabled = true;

    /// <summary>
    /// Cleared by LevelSelection once a level is picked; read and written only through
    /// CheckIfInIntro and SetInIntro.
    /// </summary>
    public static bool m_InIntro = true;

    private static Animator m_Animator;

    private static GameObject m_Intro;

    private static Button m_PlayButton;

    private static Button m_WifiButton;

    private static Button m_GrownUpsButton;

    /// <summary>
    /// Hidden in Start so the intro shows without level geometry; nothing here turns them back on.
    /// </summary>
    public List<GameObject> m_Floors = new List<GameObject>();

    /// <summary>
    /// fromIslandSelection plays the return animation whatever value is. The side buttons slide in
    /// only when showing, because PressPlay has already slid them out.
    /// </summary>
    public static void Enable(bool value, bool fromIslandSelection = false)
    {
        m_Enabled = value;
        m_Intro.SetActive(value);
        if (value)
        {
            MoreAppsIOS.m_Instance.EnableButton(true);
            EnableWifiButton(true);
            EnableGrownUpsButton(true);
        }
        if (fromIslandSelection)
        {
            m_Animator.Play("FromIslandsToIntro");
        }
        if (value)
        {
            AnalyticsManager.Instance.SetScreen("Intro", "Intro");
        }
    }

    public void Disable()
    {
        Enable(false);
    }

    private void Awake()
    {
        m_Intro = m_GUI.transform.Find("Intro").gameObject;
        m_Animator = m_Intro.transform.Find("Background").GetComponent<Animator>();
        m_PlayButton = m_Intro.transform.Find("Background/PlayScale/PlayButton").GetComponent<Button>();
        m_WifiButton = m_Intro.transform.Find("Wifi").GetComponent<Button>();
        m_GrownUpsButton = m_Intro.transform.Find("GrownUps").GetComponent<Button>();
        // Turns off a volume tween that may still be running on the theme audio, so it does not
        // keep changing the volume set below.
        if (m_GUI.transform.Find("ThemeAudio").GetComponent<TweenAudioVolume>() != null && m_GUI.transform.Find("ThemeAudio").GetComponent<TweenAudioVolume>().isActiveAndEnabled)
        {
            m_GUI.transform.Find("ThemeAudio").GetComponent<TweenAudioVolume>().enabled = false;
        }
        m_GUI.transform.Find("ThemeAudio").GetComponent<AudioSource>().volume = 1f;
        m_GUI.transform.Find("ThemeAudio").GetComponent<AudioSource>().Play();
    }

    private void Start()
    {
        m_PlayButton.onClick.AddListener(delegate
        {
            PressPlay();
        });
        m_WifiButton.onClick.AddListener(delegate
        {
            PressConnect();
        });
        SetUpButton(m_PlayButton);
        SetUpButton(m_WifiButton);
        SoundManager.EnableGameSounds(false);
        SoundManager.EnableMenuSounds(true);
        InputProcess.EnableInputs(false);
        m_Floors.ForEach(delegate(GameObject x)
        {
            x.SetActive(false);
        });
        AnalyticsManager.Instance.SetScreen("Intro", "Intro");
    }

    private void Update()
    {
        if (m_Enabled)
        {
            m_WifiButton.interactable = WifiDirectManager.IsConnectionAvailable();
        }
    }

    private void PressPlay()
    {
        m_Animator.Play("IntroEnd");
        IslandSelection.Enable(true, false, true);
        MoreAppsIOS.m_Instance.EnableButton(false);
        EnableWifiButton(false);
        EnableGrownUpsButton(false);
        AnalyticsManager.Instance.guiLogEvent("Intro_play_button");
    }

    private void PressConnect()
    {
        WifiDirectManager.ConnectToServer(0);
    }

    private static void EnableWifiButton(bool value)
    {
        // The two x positions, -130 and 130, swap with value, so true and false move the button in
        // opposite directions over 0.5 s at a fixed y of -236.
        TweenAnchorPosition.Begin(m_WifiButton.gameObject, 0.5f, new Vector3(value ? (-130) : 130, -236f, 0f), new Vector3(value ? 130 : (-130), -236f, 0f), 0f);
    }

    private static void EnableGrownUpsButton(bool value)
    {
        // Same scheme on y, swapping 50 and -50 at x 250.
        TweenAnchorPosition.Begin(m_GrownUpsButton.gameObject, 0.5f, new Vector3(250f, value ? 50 : (-50)), new Vector3(250f, value ? (-50) : 50), 0f);
    }

    public static bool CheckIfInIntro()
    {
        return m_InIntro;
    }

    public static void SetInIntro(bool value)
    {
        m_InIntro = value;
    }
}
