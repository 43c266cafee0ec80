/*
 * Looks up localized strings by key in a resource set whose base name is given at construction,
 * using the current culture.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using TelreRen.Contracts.General;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Helpers
{
    public class ResourceManagerHelper: IResourceManagerHelper
    {
        string ResourceId = "";

        public ResourceManagerHelper(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string GetValue(string text)
        {
            var ci = CultureInfo.CurrentCulture;
            // The resources come from the assembly holding TranslateExtension.
            var rm = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);

            return rm.GetString(text, ci);
        }
    }
}
