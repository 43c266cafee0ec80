/*
 * Single shared instance holding the app's branding: Init merges the style dictionaries into the
 * running application's resources, and the properties expose the resource file name and the logo
 * name.
 */
using TelreRen.Styles;
using Xamarin.Forms;

namespace TelreRen.Helpers
{
    public sealed class WhiteLabelingConfig
    {
        private static readonly WhiteLabelingConfig _instance = new WhiteLabelingConfig();

        public static WhiteLabelingConfig Instance => _instance;

        public void Init()
        {
            // Needs Application.Current to exist; each call adds the dictionaries again.
            LoadAppStyles();
        }

        private void LoadAppStyles()
        {
            // Dictionaries merged later take precedence, so the general styles override same-key
            // entries from BRANELORStyle.
            Application.Current.Resources.MergedDictionaries.Add(new BRANELORStyle());
            Application.Current.Resources.MergedDictionaries.Add(new GeneralAppStyles());
        }

        /// <summary>
        /// Base name of a resx resource set, in the form ResourceManager expects.
        /// </summary>
        public string AppResourceFile => "TelreRen.Resources.Resx.MyBRANELORResources";
        public string AppCenter => "ios=YOUR_IOS_APPCENTER_SECRET;android=YOUR_ANDROID_APPCENTER_SECRET";
        public string LoginLogo => "ic_branelor_logo";
    }
}
