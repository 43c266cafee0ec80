/*
 * Builds CardCarousel's card view in code: each card is a 200x200 image, bound to the item's
 * Base64CardImage through a converter looked up by key and wrapped in a stack layout. Tapping the
 * image runs the carousel's CardSelectedCommand with the tapped item as parameter.
 */
using Prism.Navigation;
using TelreRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The card template of CardCarousel; the view model comes from Prism's locator.
        /// </summary>
        private object LoadCardTemplate() => CreateCardTemplate().CreateContent();

        private DataTemplate CreateCardTemplate()
        {
            return new DataTemplate(() =>
            {
                var cardImage = new Image
                {
                    HeightRequest = 200d,
                    WidthRequest = 200d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                cardImage.SetBinding(Image.SourceProperty,
                    new Binding("Base64CardImage", converter: FindConverter("Base64ToImageConverter")));

                var cardTap = new TapGestureRecognizer();
                // The source is CardCarousel rather than the card, because the card's own context
                // is the item and the command lives on the carousel's context.
                cardTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.CardSelectedCommand", source: CardCarousel));
                cardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                cardImage.GestureRecognizers.Add(cardTap);

                var cardLayout = new StackLayout();
                cardLayout.Children.Add(cardImage);
                return cardLayout;
            });
        }

        private IValueConverter FindConverter(string key)
        {
            // Page resources win; otherwise the application dictionary is read, giving null when
            // no application exists or the entry isn't a converter.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            return Application.Current?.Resources[key] as IValueConverter;
        }
    }
}
