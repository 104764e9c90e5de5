/*
 * Runs the castle level-select screen. Start builds seven LevelButton entries, each pairing a
 * polygon click target with a floor, a side and a room animation, and shows each room's lock state
 * from IAP. Each click logs, starts PressLevel, plays a sound, fades out the theme audio and marks
 * the game as started. PressLevel blocks further clicks, then behind the fade moves the camera and
 * switches input and sound to game mode. A coroutine cycles the room animations forever, and Back
 * or Escape returns to the island map.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : GUIComponent
{
    /// <summary>
    /// A value type, so the list holds copies; m_Button and m_Animation are references, so changes
    /// made through a copy still reach the real components.
    /// </summary>
    struct LevelButton
    {
        public LevelSelectPollygonButton m_Button;

        /// <summary>
        /// Floor 0 to 2 goes to the IAP lock check and the camera. Side is 0 for outside, which
        /// only floor 0 uses, 1 for left and 2 for right.
        /// </summary>
        public int m_Floor;

		public int m_Side;

		public Animation m_Animation;

        public LevelButton(LevelSelectPollygonButton b, int f, int s, Animation a)
        {
            m_Button = b;
            m_Floor = f;
			m_Side = s;
			m_Animation = a;
        }
    }

    private static AudioSource m_Audio;

    private static GameObject m_LevelSelect;

    private static GameObject m_LevelSelectionParent;

    private static Button m_BackButton;

    private static List<LevelButton> m_Buttons = new List<LevelButton>();

    private static bool m_IsOpen = false;

    private void Start()
    {
        m_LevelSelect = m_GUI.transform.Find("LevelSelect").gameObject;
        m_LevelSelectionParent = m_LevelSelect.transform.Find("Background_Bounce/SelectionParent").gameObject;
        m_BackButton = m_LevelSelect.transform.Find("Back").GetComponent<Button>();
        m_Audio = m_GUI.transform.Find("ThemeAudio").GetComponent<AudioSource>();
        // The static list survives scene reloads, so it is rebuilt to drop entries from the old
        // scene.
        m_Buttons = new List<LevelButton>();
        // Room animations sit beside SelectionParent under Background_Bounce, hence
        // transform.parent.
        m_Buttons.Add(new LevelButton(m_LevelSelectionParent.transform.Find("Floor1 Outside").GetComponent<LevelSelectPollygonButton>(), 0, 0, m_LevelSelectionParent.transform.parent.Find("Laukas").GetComponent<Animation>()));
        m_Buttons.Add(new LevelButton(m_LevelSelectionParent.transform.Find("Floor1 Left").GetComponent<LevelSelectPollygonButton>(), 0, 1, m_LevelSelectionParent.transform.parent.Find("Arklides").GetComponent<Animation>()));
        m_Buttons.Add(new LevelButton(m_LevelSelectionParent.transform.Find("Floor1 Right").GetComponent<LevelSelectPollygonButton>(), 0, 2, m_LevelSelectionParent.transform.parent.Find("Kalejimas").GetComponent<Animation>()));
        m_Buttons.Add(new LevelButton(m_LevelSelectionParent.transform.Find("Floor2 Left").GetComponent<LevelSelectPollygonButton>(), 1, 1, m_LevelSelectionParent.transform.parent.Find("Mene").GetComponent<Animation>()));
        m_Buttons.Add(new LevelButton(m_LevelSelectionParent.transform.Find("Floor2 Right").GetComponent<LevelSelectPollygonButton>(), 1, 2, m_LevelSelectionParent.transform.parent.Find("Virtuve").GetComponent<Animation>()));
        m_Buttons.Add(new LevelButton(m_LevelSelectionParent.transform.Find("Floor3 Left").GetComponent<LevelSelectPollygonButton>(), 2, 1, m_LevelSelectionParent.transform.parent.Find("Miegamasis").GetComponent<Animation>()));
        m_Buttons.Add(new LevelButton(m_LevelSelectionParent.transform.Find("Floor3 Right").GetComponent<LevelSelectPollygonButton>(), 2, 2, m_LevelSelectionParent.transform.parent.Find("Kareivines").GetComponent<Animation>()));
        for (int i = 0; i < m_Buttons.Count; i++)
        {
            // Each delegate captures its own copy of the index. Capturing i directly would leave
            // every delegate with its final value 7, which is past the end of the list.
            int temp = i;
            // Lock state is read once here and not refreshed while the screen stays loaded.
            bool value = IAP.m_Instance.IsFloorLocked(m_Buttons[i].m_Floor);
            m_Buttons[i].m_Animation.transform.Find("Locks/Locked").gameObject.SetActive(value);
            m_Buttons[i].m_Animation.transform.Find("Locks/Unlocked").gameObject.SetActive(!value);
            m_Buttons[i].m_Button.m_clickDelegate = delegate
            {
                AnalyticsManager.Instance.guiLogEvent("Island_part_select_" + m_Buttons[temp].m_Button.name + "_" + m_Buttons[temp].m_Floor + "_" + m_Buttons[temp].m_Side + "_button");
                PressLevel(m_Buttons[temp].m_Floor, m_Buttons[temp].m_Side);
                SoundManager.CreateAudio(PickSounds.Plastic, 0f, false, m_GUI.transform);
                TweenAudioVolume.Begin(m_Audio.gameObject, 3f, 1f, 0f, delegate
                {
                    m_Audio.Stop();
                });
                // These flags are set on the click itself, before the fade finishes.
                GameHUD.m_IsInGame = true;
                Intro.SetInIntro(false);
            };
            SetUpButton(m_Buttons[i].m_Button);
        }
        SetUpButton(m_BackButton);
        m_BackButton.onClick.AddListener(PressBack);
        StartCoroutine(AnimationRoutines());
    }

    public static void Enable(bool value)
    {
        m_LevelSelect.SetActive(value);
        m_IsOpen = value;
    }

    private void Update()
    {
        if (m_IsOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            PressBack();
        }
    }

    /// <summary>
    /// Plays one room every 1.5 s, so with seven rooms each replays every 10.5 s.
    /// </summary>
    private IEnumerator AnimationRoutines()
    {
        while (true)
        {
            for (int i = 0; i < m_Buttons.Count; i++)
            {
                m_Buttons[i].m_Animation.Play();
                yield return new WaitForSeconds(1.5f);
            }
        }
    }

    private void PressLevel(int index, int side)
    {
        // Blocks repeat clicks during the fade; the buttons are re-enabled inside the callback
        // before the screen hides.
        m_Buttons.ForEach(delegate(LevelButton x)
        {
            x.m_Button.m_Interactable = false;
        });
        GameHUD.CallFadeToBlack(delegate
        {
            m_Buttons.ForEach(delegate(LevelButton x)
            {
                x.m_Button.m_Interactable = true;
            });
            CameraControll.CallSwitchFloorFast(index, side);
            GameHUD.CallReactivateButtons();
            Enable(false);
            InputProcess.EnableInputs(true);
            SoundManager.EnableGameSounds(true);
            SoundManager.EnableMenuSounds(false);
            GameHUD.CallFadeToAlpha();
        });
    }

    private void PressBack()
    {
        AnalyticsManager.Instance.guiLogEvent("Island_back_to_map_button");
        // Reopens the map without fromIntro, so MapStart does not replay.
        GameHUD.CallFadeToBlack(delegate
        {
            IslandSelection.Enable(true);
            Enable(false);
            GameHUD.CallFadeToAlpha();
        });
    }
}
