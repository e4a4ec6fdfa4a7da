// Stand-in for SmartLocalization's SmartCultureInfo: the culture LanguageManager has loaded.
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }
}
