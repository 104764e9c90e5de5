/*
 * Runs the island map screen. Start caches the map, its animation, the back, reload and water
 * buttons and three island buttons, then wires them. If a reload was requested, Start reopens the
 * map over the intro. Enable records whether the map came from the ship; that flag sends island 0,
 * Back and Escape to PressBackToGame instead of PressIsland or PressBack. Transitions go through
 * GameHUD fades, and state changes happen inside the fade-to-black callback while the screen is
 * covered.
 */
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IslandSelection : GUIComponent
{
    /// <summary>
    /// Set by every Enable call from its fromShip argument, so Enable(false) clears it too.
    /// </summary>
    private static bool m_OpenedFromShip = false;

    /// <summary>
    /// Static so it outlives the scene reload started in PressReload; Start reads it and clears it.
    /// </summary>
    private static bool m_RestartToIslandSelection = false;

    private static List<Button> m_Islands = new List<Button>();

    public Animator m_ShipAnimator;

    private static GameObject m_Map;

    private static GameObject m_MapParent;

    private static Animation m_MapAnimation;

    private static Button m_BackButton;

    private static Button m_ReloadButton;

    private static Button m_WaterButton;

    /// <summary>
    /// Zoom target offsets by island index for ScaleIn; index 0 pans toward (-150, -400). The
    /// length must match the three islands built in Start.
    /// </summary>
    private static Vector2[] m_TweenPositions = new Vector2[3]
        {new Vector2(-150f, -400f), new Vector2(558f, 72f), new Vector2(-347f, 357f)};

    /// <summary>
    /// Gates Escape handling in Update.
    /// </summary>
    private static bool m_IsOpen = false;

    private void Start()
    {
        m_Map = m_GUI.transform.Find("Map").gameObject;
        m_MapAnimation = m_Map.transform.Find("MapParent").GetComponent<Animation>();
        m_MapParent = m_Map.transform.Find("MapParent").gameObject;
        m_BackButton = m_Map.transform.Find("Back").GetComponent<Button>();
        m_ReloadButton = m_Map.transform.Find("Reload").GetComponent<Button>();
        m_WaterButton = m_MapParent.transform.Find("Color").GetComponent<Button>();
        // The list is static and survives scene loads, so a fresh one keeps buttons from the
        // previous scene out.
        m_Islands = new List<Button>();
        for (int i = 0; i < 3; i++)
        {
            // Children must be named Island0 to Island2; if one is missing, Find returns null and
            // GetComponent throws.
            m_Islands.Add(m_MapParent.transform.Find("Island" + i).GetComponent<Button>());
        }
        m_Islands[0].onClick.AddListener(delegate
        {
            if (m_OpenedFromShip)
            {
                PressBackToGame();
            }
            else
            {
                PressIsland(0);
            }
        });
        m_BackButton.onClick.AddListener(delegate
        {
            if (m_OpenedFromShip)
            {
                PressBackToGame();
            }
            else
            {
                PressBack();
            }
        });
        m_WaterButton.onClick.AddListener(PressWaterEffect);
        m_ReloadButton.onClick.AddListener(PressReload);
        SetUpButton(m_ReloadButton);
        SetUpButton(m_BackButton);
        m_Islands.ForEach(delegate(Button x)
        {
            SetUpButton(x);
        });
        // Reached after PressReload reloaded the scene: skip the intro and show the map directly.
        if (m_RestartToIslandSelection)
        {
            Enable(true);
            Intro.Enable(false);
            m_RestartToIslandSelection = false;
        }
    }

    /// <summary>
    /// MapStart plays only with fromIntro. The back and reload buttons slide in only when showing;
    /// hiding does not slide them out, which PressBack does itself.
    /// </summary>
    public static void Enable(bool value, bool fromShip = false, bool fromIntro = false)
    {
        m_Map.SetActive(value);
        m_IsOpen = value;
        if (fromIntro)
        {
            m_MapAnimation.Play("MapStart");
        }
        m_OpenedFromShip = fromShip;
        if (value)
        {
            EnableBackButton(value);
            EnableReloadButton(value);
        }
        if (value)
        {
            AnalyticsManager.Instance.SetScreen("Map", "Map");
        }
    }

    public void Disable()
    {
        Enable(false);
        m_IsOpen = false;
    }

    private void Update()
    {
        if (m_IsOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_OpenedFromShip)
            {
                PressBackToGame();
            }
            else
            {
                PressBack();
            }
        }
    }

    /// <summary>
    /// The zoom starts at once and runs under the fade; the map is swapped for LevelSelection only
    /// while the screen is black.
    /// </summary>
    private void PressIsland(int index)
    {
        ScaleIn(index);
        GameHUD.CallFadeToBlack(delegate
        {
            Enable(false);
            LevelSelection.Enable(true);
            GameHUD.CallFadeToAlpha();
        });
        AnalyticsManager.Instance.SetScreen("Island", "Map");
        AnalyticsManager.Instance.guiLogEvent("Map_select_island_" + index + "_button");
    }

    private void PressBack()
    {
        // Slides the buttons out and plays MapEnd. Intro.Enable(true, true) then plays the intro's
        // FromIslandsToIntro animation.
        EnableBackButton(false);
        EnableReloadButton(false);
        m_MapAnimation.Play("MapEnd");
        m_OpenedFromShip = false;
        Intro.Enable(true, true);
        AnalyticsManager.Instance.guiLogEvent("Map_back_to_intro_button");
    }

    private void PressBackToGame()
    {
        AnalyticsManager.Instance.guiLogEvent("Island_back_to_game_button");
        AudioSource audio = m_GUI.transform.Find("ThemeAudio").GetComponent<AudioSource>();
        // The theme fades from 1 to 0 over 3 s and stops at the end, next to the visual fade.
        TweenAudioVolume.Begin(audio.gameObject, 3f, 1f, 0f, delegate
        {
            audio.Stop();
        });
        GameHUD.CallFadeToBlack(delegate
        {
            GameHUD.m_IsInGame = true;
            m_OpenedFromShip = false;
            Enable(false);
            GameHUD.CallFadeToAlpha();
            InputProcess.EnableInputs(true);
            SoundManager.EnableGameSounds(true);
            SoundManager.EnableMenuSounds(false);
            // m_ShipAnimator is an instance field set on this component, unlike the static UI
            // references.
            m_ShipAnimator.SetTrigger("SailIn");
            GameHUD.m_Instance.ToggleMapButton(true);
        });
    }

    private void PressReload()
    {
        AnalyticsManager.Instance.guiLogEvent("Map_reload_button");
        // Set before the reload so the new scene's Start reopens the map.
        m_RestartToIslandSelection = true;
        GameHUD.CallFadeToBlack(delegate
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        });
    }

    private static void EnableBackButton(bool value)
    {
        // Interactable changes at once, while the slide takes 0.5 s.
        m_BackButton.interactable = value;
        TweenAnchorPosition.Begin(m_BackButton.gameObject, 0.5f, new Vector3(102f, value ? 89 : (-89), 0f), new Vector3(102f, value ? (-89) : 89, 0f), 0f);
    }

    private static void EnableReloadButton(bool value)
    {
        m_ReloadButton.interactable = value;
        TweenAnchorPosition.Begin(m_ReloadButton.gameObject, 0.5f, new Vector3(-91f, value ? 89 : (-89), 0f), new Vector3(-91f, value ? (-89) : 89, 0f), 0f);
    }

    private void PressWaterEffect()
    {
        AnalyticsManager.Instance.guiLogEvent("Island_water_effect_pressed");
        // The mouse maps to a canvas 1152 units tall and 1152*aspect wide, centred on the origin.
        // At 1920x1080, aspect is 1.778; a click at (960, 540) gives x 1024 and y 576, and
        // subtracting (1024, 576) yields (0, 0, -15).
        float aspect = 1f * (float)Screen.width / (float)Screen.height;
        float x = 1152f * aspect * Input.mousePosition.x / (float)Screen.width;
        float y = 1152f * Input.mousePosition.y / (float)Screen.height;
        ParticleManager.CreateEffect(ParticleType.GUIWaterEffect, new Vector3(x, y, -15f) - new Vector3(1152f * aspect / 2f, 576f, 0f), new Vector3(2f, 2f, 2f), m_MapParent.transform);
        SoundManager.CreateAudio(CastleSounds.WaterSplash, 0f, false, m_MapParent.transform);
    }

    private void ScaleIn(int islandIndex)
    {
        // Scales to 1.4 and pans to the island's offset over 0.7 s with ease-in. The completion
        // callbacks reset scale and position so the map opens normally next time.
        TweenScale.Begin(m_MapParent, 0.7f, new Vector3(1.4f, 1.4f, 1f), delegate
        {
            m_MapParent.transform.localScale = Vector3.one;
        }, UITweener.Method.EaseIn);
        TweenAnchorPosition.Begin(m_MapParent, 0.7f, Vector3.zero, m_TweenPositions[islandIndex], delegate
        {
            m_MapParent.transform.localPosition = Vector3.zero;
        }, UITweener.Method.EaseIn);
    }
}
