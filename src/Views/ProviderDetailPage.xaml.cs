/*
 * Builds the provider detail page and attaches code-built item templates to the OfficeHours and
 * Flags bindable layouts declared in XAML. Both templates share one text style, looked up in the
 * page's resources first and then in the application's. Office-hour rows show a day label beside a
 * begin–end range, and each flag is drawn as a rounded gray chip.
 */
using Xamarin.Forms;

namespace TelreRen.Views
{
    public partial class ProviderDetailPage : ContentPage
    {
        public ProviderDetailPage ()
        {
            InitializeComponent ();
            // The templates are set after InitializeComponent because that call creates the
            // OfficeHours and Flags fields.
            BindableLayout.SetItemTemplate (OfficeHours, CreateOfficeHourTemplate ());
            BindableLayout.SetItemTemplate (Flags, CreateTextChipTemplate ());
        }

        Style NormalTextStyle ()
        {
            object style;
            // A page-level "NormalTextSyle" overrides the application-level one; both lookups cast
            // the stored value to Style.
            if (Resources != null && Resources.TryGetValue ("NormalTextSyle", out style))
                return (Style)style;
            return (Style)Application.Current.Resources ["NormalTextSyle"];
        }

        DataTemplate CreateOfficeHourTemplate ()
        {
            return new DataTemplate (() =>
            {
                var grid = new Grid ();

                var dayLabel = new Label ();
                // The string format appends a colon, so a value X shows as "X:".
                dayLabel.SetBinding (Label.TextProperty, new Binding ("DOWDescription", stringFormat: "{0}:"));
                dayLabel.Style = NormalTextStyle ();
                Grid.SetColumn (dayLabel, 0);
                grid.Children.Add (dayLabel);

                var hoursLabel = new Label ();
                hoursLabel.SetBinding (Label.TextProperty, "OfficeHourBegin");
                hoursLabel.Style = NormalTextStyle ();
                Grid.SetColumn (hoursLabel, 1);

                // Begin and end bind as separate spans, so begin "08:00" and end "12:00" render as
                // "08:00 - 12:00".
                var hoursText = new FormattedString ();
                var beginSpan = new Span ();
                beginSpan.SetBinding (Span.TextProperty, "OfficeHourBegin");
                hoursText.Spans.Add (beginSpan);
                hoursText.Spans.Add (new Span { Text = " - " });
                var endSpan = new Span ();
                endSpan.SetBinding (Span.TextProperty, "OfficeHourEnd");
                hoursText.Spans.Add (endSpan);
                hoursLabel.FormattedText = hoursText;

                grid.Children.Add (hoursLabel);
                return grid;
            });
        }

        DataTemplate CreateTextChipTemplate ()
        {
            return new DataTemplate (() =>
            {
                var chipLabel = new Label ();
                // Binding to "." uses the item itself, so each Flags entry is shown as its own
                // text.
                chipLabel.SetBinding (Label.TextProperty, ".");
                chipLabel.HorizontalOptions = LayoutOptions.Start;
                chipLabel.Style = NormalTextStyle ();

                var chipFrame = new Frame
                {
                    CornerRadius = 10f,
                    BackgroundColor = Color.LightGray,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness (15, 1),
                    Content = chipLabel
                };

                // The wrapper adds a 2-unit vertical margin between chips, and Start alignment
                // keeps each frame only as wide as its text.
                var layout = new StackLayout
                {
                    Margin = new Thickness (0, 2)
                };
                layout.Children.Add (chipFrame);
                return layout;
            });
        }
    }
}
