/*
 * XAML markup extension that turns its Text into the matching string from the general messages
 * resource for the current culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Helpers
{
    [ContentProperty("Text")]
    public class TranslateExtension: IMarkupExtension
    {
        const string ResourceId = "TelreRen.Resources.Resx.GeneralMessagesResource";

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Text yields null, and a key absent from the resources also yields null from
            // GetString.
            if (Text == null)
                return null;

                var ci = CultureInfo.CurrentCulture;
                var rm = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);

                return rm.GetString(Text, ci);
        }
    }
}
