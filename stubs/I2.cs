// Stand-in for the I2 Localization asset's SetLanguage component: ApplyLanguage makes _Language
// the current language, kept in a static that the host and tests can read.
namespace I2.Loc
{
    public class SetLanguage : UnityEngine.MonoBehaviour
    {
        public static string Current = "English";
        public string _Language;

        public void ApplyLanguage()
        {
            Current = _Language;
        }
    }
}
