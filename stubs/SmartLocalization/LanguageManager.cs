// Stand-in for the SmartLocalization plug-in.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	// Texts come from SmartLocalization/Language.<code>.txt in the resources, one "key=value" a line.
	public class LanguageManager : MonoBehaviour
	{
		private const string DefaultLanguage = "en";
		private static LanguageManager _instance;
		private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

		// The existing manager, or a new one on a new GameObject "LanguageManager", with the default language loaded.
		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject();
					go.name = "LanguageManager";
					_instance = go.AddComponent<LanguageManager>();
					_instance.Load(DefaultLanguage);
				}
				return _instance;
			}
		}

		public string LoadedLanguage { get; private set; }

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public void ChangeLanguage(string languageName)
		{
			if (!Load(languageName))
			{
				Debug.LogWarning("SmartLocalization: no language " + languageName);
				return;
			}
			OnChangeLanguage?.Invoke(this);
		}

		public string GetTextValue(string key) => _texts.TryGetValue(key, out string text) ? text : null;

		internal static void ResetState() => _instance = null;

		private bool Load(string languageName)
		{
			TextAsset file = Resources.Load<TextAsset>("SmartLocalization/Language." + languageName);
			if (file == null)
			{
				return false;
			}
			_texts.Clear();
			foreach (string line in file.text.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split > 0)
				{
					_texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r');
				}
			}
			LoadedLanguage = languageName;
			return true;
		}
	}
}
