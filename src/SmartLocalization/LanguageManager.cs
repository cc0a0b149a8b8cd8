using UnityEngine;

namespace SmartLocalization{
	/// <summary>
	/// Used to call functions, when the language gets changed.
	/// </summary>
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
}
