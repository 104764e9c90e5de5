// Stand-in for SmartLocalization's LanguageManager: language tables read from Resources/Localization/<languageCode>.json beside the build.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
	}

	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager
	{
		const string DefaultLanguage = "en";
		static LanguageManager s_Instance;
		Dictionary<string, string> m_Texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new LanguageManager();
					s_Instance.ChangeLanguage(DefaultLanguage);
				}
				return s_Instance;
			}
		}
		public static bool HasInstance { get { return s_Instance != null; } }

		public event ChangeLanguageEventHandler OnChangeLanguage;

		static string TablePath(string languageCode) { return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".json"); }

		public void ChangeLanguage(string languageCode)
		{
			string path = TablePath(languageCode);
			m_Texts = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
			if (OnChangeLanguage != null)
				OnChangeLanguage(this);
		}

		public string GetTextValue(string key)
		{
			string text;
			return m_Texts.TryGetValue(key, out text) ? text : null;
		}

		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return File.Exists(TablePath(code)) ? new SmartCultureInfo(code) : null;
		}
	}
}
