// Stand-in for the outside library AbWpfRegistration, the registration service. It never
// registers anyone and makes no key: ShowRegistrationDialogIfNecessary always answers false
// and NewlyRegistered is always false.
using AbFlexTrans;
using AbSettingsKeeper;

namespace AbWpfRegistration
{
    public static class AbWpfRegistration
    {
        public static bool NewlyRegistered
        {
            get { return false; }
        }

        public static bool ShowRegistrationDialogIfNecessary(LanguageInfo lang, SettingsKeeper sk, string affiliate, string appName, bool a, bool b)
        {
            return false;
        }
    }
}
