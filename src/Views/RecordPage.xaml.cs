/*
 * Builds the record page and, each time it appears for a Classicare account, adds one secondary
 * toolbar item bound to GoToMoopCommand.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelreRen.Constants;
using TelreRen.Resources.Resx;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordPage : ContentPage
    {
        public RecordPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Config.AccountUserType == "Classicare")
			{
                // OnAppearing runs on every appearance, so this check by text stops repeat visits
                // from adding a second item.
                if (!ToolbarItems.Any(item => item.Text == GeneralMessagesResource.Moop))
                {
                    var moopItem = new ToolbarItem
                    {
                        Text = GeneralMessagesResource.Moop,
                        Priority = 0,
                        Order = ToolbarItemOrder.Secondary
                    };
                    // The path resolves against the page's BindingContext, which the item takes
                    // once added.
                    moopItem.SetBinding(ToolbarItem.CommandProperty, "GoToMoopCommand");
                    ToolbarItems.Add(moopItem);
                }
            }
        }
    }
}
