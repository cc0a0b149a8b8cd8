// Stand-in for the SmartLocalization plug-in.
namespace SmartLocalization
{
    public class LanguageManager : UnityEngine.MonoBehaviour
    {
        public static LanguageManager Instance { get => default; }
        public string LoadedLanguage { get => default; }

        public void ChangeLanguage(string languageName)
        {
        }
    }
}