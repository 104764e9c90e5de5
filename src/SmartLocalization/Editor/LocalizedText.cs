/// <summary>
/// Localized text.
/// A simple localized text component you can attach to a text to have it automatically update to 
/// the current value on the selected language.
/// It will also observe for language changing messages, and update the text automatically in that case.
/// </summary>
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor 
{
    /// <summary>
    /// A simple localized text component you can attach to a text to have it automatically update to 
    /// the current value on the selected language.
    /// It will also observe for language changing messages, and update the text automatically in that case.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour 
    {
        /// Inspector value for the localized keyword for the string this text must hold.
        public string localizedKey = "INSERT_KEY_HERE";
        
        private Text textObject;
        
        /// <summary>
        /// Subscribes, then applies the current language at once, so the text is right before any
        /// change event.
        /// </summary>
        void Start() 
        {
            textObject = GetComponent<Text>();
                        
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }
        
        void OnDestroy() 
        {
            // Checked first so that teardown touches Instance only when a manager exists.
            if(LanguageManager.HasInstance) 
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }
        
        /// Callback from the language manager when it changes the language. 
        void OnChangeLanguage(LanguageManager _languageManager)
        {
            // The manager passed in is ignored; the singleton supplies the value for localizedKey.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
