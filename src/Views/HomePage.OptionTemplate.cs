/*
 * Builds, in code, the card view for each option item: a white frame holding a two-row grid with
 * the title and description on the left and an icon on the right. Styles, colours and converters
 * are fetched by key through FindResource, which checks the page's resources before the
 * application's. The text and icon bind to the item's Title, Description and Icon. A tap runs the
 * command on the ItemOptions control's binding context and passes the tapped item as the
 * parameter.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Builds a new view on every call, so each item gets its own frame and gesture recognizer.
        /// </summary>
        private object LoadOptionTemplate() => CreateOptionItemView();

        /// <summary>
        /// Page resources win over application resources with the same key, and the method returns
        /// null when neither dictionary has the key.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        private View CreateOptionItemView()
        {
            var frame = new Frame();
            frame.BackgroundColor = Color.White;
            frame.BorderColor = (OnPlatform<Color>)FindResource("FrameColor");
            // Unboxing null to Thickness throws, so the HomeCardMarging key must resolve.
            frame.Padding = (Thickness)FindResource("HomeCardMarging");

            var tapGesture = new TapGestureRecognizer();
            // The command is read from the list control's binding context, not from the item,
            // while the "." parameter binding passes the tapped item itself.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ItemSelectedCommand", source: ItemOptions));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            frame.GestureRecognizers.Add(tapGesture);

            var grid = new Grid { RowSpacing = 3d };
            // Column 0 takes the remaining width for the text, and column 1 sizes itself to the
            // icon.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            titleLabel.Style = (Style)FindResource("NormalTextSyle");
            Grid.SetColumn(titleLabel, 0);
            Grid.SetRow(titleLabel, 0);
            grid.Children.Add(titleLabel);

            var descriptionLabel = new Label();
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            descriptionLabel.TextColor = (Color)FindResource("NormalLightTextColor");
            descriptionLabel.Style = (Style)FindResource("SmallTextSyle");
            // This local FontSize takes precedence over any font size set by the style.
            descriptionLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            Grid.SetColumn(descriptionLabel, 0);
            Grid.SetRow(descriptionLabel, 1);
            grid.Children.Add(descriptionLabel);

            var iconImage = new Image();
            iconImage.Style = (Style)FindResource("IconSize");
            // Visibility comes from Icon through the converter from resources, separately from the
            // Source binding below.
            iconImage.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Icon", converter: (IValueConverter)FindResource("EmptyValueToBoolConverter")));
            iconImage.SetBinding(Image.SourceProperty, new Binding("Icon"));
            Grid.SetColumn(iconImage, 1);
            Grid.SetRow(iconImage, 0);
            // Spanning both rows keeps the icon beside the title and the description together.
            Grid.SetRowSpan(iconImage, 2);
            iconImage.Opacity = 0.4;
            grid.Children.Add(iconImage);

            frame.Content = grid;
            return frame;
        }
    }
}
