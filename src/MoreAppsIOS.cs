using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    /// <summary>
    /// The side banner of other apps behind an intro button: the button opens and closes the
    /// banners, whose store links go through KidLock as in SideBanner.
    /// </summary>
    public class MoreAppsIOS : SideBanner
    {
        public static MoreAppsIOS m_Instance;

        private Button m_Button;

        private bool m_Shown = false;

        /// <summary>
        /// SideBanner's Awake subscribes to the remote config, so this class has none of its own.
        /// </summary>
        private void Start()
        {
            m_Instance = this;
            m_Button = transform.Find("Button").GetComponent<Button>();
            m_Button.onClick.AddListener(delegate
            {
                if (m_Shown)
                {
                    HideBanners();
                }
                else
                {
                    ShowBanners();
                }
            });
        }

        /// <summary>
        /// Hiding the button also closes the banners.
        /// </summary>
        public void EnableButton(bool value)
        {
            m_Button.gameObject.SetActive(value);
            if (!value)
            {
                HideBanners();
            }
        }

        /// <summary>
        /// Nothing is shown until the banners have loaded and one of them has a screenshot.
        /// </summary>
        public override void ShowBanners()
        {
            if (m_Shown || !m_IsCreated || !m_Components.Exists(x => x.m_Object != null))
            {
                return;
            }
            m_Shown = true;
            base.ShowBanners();
        }

        /// <summary>
        /// Stops the screenshot carousel that ShowBanners started; loading has ended by then.
        /// </summary>
        public override void HideBanners()
        {
            if (!m_Shown)
            {
                return;
            }
            m_Shown = false;
            StopAllCoroutines();
            for (int i = 0; i < m_Components.Count; i++)
            {
                if (m_Components[i].m_Object != null)
                {
                    m_Components[i].m_Object.SetActive(false);
                }
            }
        }
    }
}
