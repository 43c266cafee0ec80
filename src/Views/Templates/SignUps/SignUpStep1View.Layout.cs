/*
 * Builds the first sign-up step in code: a presenter, then a scrolling two-column grid with 7:3
 * star widths holding entries, a date picker, a gender selector and a card pair. The grid's
 * binding context is the templated parent's, so each field binding reads that context's
 * properties, which expose Value, IsValid and Errors. Helpers create bound entries and their error
 * labels, and read styles, colours and converters from application resources.
 */
using TelreRen.Controls;
using TelreRen.Helpers;
using TelreRen.Helpers.Behaviours;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views.Templates.SignUps
{
    public partial class SignUpStep1View : StackLayout
    {
        private void InitializeComponent()
        {
            Padding = GetResource<Thickness>("PageUpMargin");
            Children.Add(new ContentPresenter());

            var scrollView = new ScrollView();

            var grid = new Grid
            {
                Padding = GetResource<Thickness>("PageSmall"),
                RowSpacing = 5.0
            };
            grid.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            for (int i = 0; i < 15; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResource<Color>("NormalLightTextColor"),
                Style = GetResource<Style>("NormalTextSyle")
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("SignUpTitle"));
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 2);
            Grid.SetRow(titleLabel, 0);
            grid.Children.Add(titleLabel);

            var firstNameEntry = CreateValidatedEntry("FirstName", "FirstName");
            Grid.SetColumn(firstNameEntry, 0);
            Grid.SetRow(firstNameEntry, 1);
            firstNameEntry.Keyboard = Keyboard.Text;
            grid.Children.Add(firstNameEntry);

            grid.Children.Add(CreateErrorLabel("FirstName", 0, 2, 1));

            var initialEntry = CreateValidatedEntry("Initial", "Initial");
            initialEntry.MaxLength = 1;
            Grid.SetColumn(initialEntry, 1);
            Grid.SetRow(initialEntry, 1);
            grid.Children.Add(initialEntry);

            grid.Children.Add(CreateErrorLabel("Initial", 1, 2, 1));

            var lastNameEntry = CreateValidatedEntry("LastName", "LastName");
            Grid.SetColumn(lastNameEntry, 0);
            Grid.SetRow(lastNameEntry, 3);
            Grid.SetColumnSpan(lastNameEntry, 2);
            grid.Children.Add(lastNameEntry);

            grid.Children.Add(CreateErrorLabel("LastName", 0, 4, 2));

            var birthDayPicker = new ExtendedMaterialDatePicker
            {
                Format = "dd MMMM yyyy"
            };
            birthDayPicker.Placeholder = Translate("BirthDay");
            birthDayPicker.SetBinding(DatePicker.DateProperty, new Binding("BirthDay.Value"));
            Grid.SetColumn(birthDayPicker, 0);
            Grid.SetRow(birthDayPicker, 5);
            Grid.SetColumnSpan(birthDayPicker, 2);
            birthDayPicker.TextColor = Color.Black;
            grid.Children.Add(birthDayPicker);

            var dateIcon = new Image
            {
                Source = ImageSource.FromFile("ic_date"),
                Style = GetResource<Style>("SmallIconSize"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(dateIcon, 1);
            Grid.SetRow(dateIcon, 5);
            grid.Children.Add(dateIcon);

            grid.Children.Add(CreateErrorLabel("BirthDay", 0, 6, 2));

            var genderLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("SelectGender"),
                Margin = new Thickness(0, 20, 0, 10),
                LineHeight = 1.5,
                TextColor = GetResource<Color>("NormalLightTextColor"),
                Style = GetResource<Style>("NormalTextSyle"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(genderLabel, 0);
            Grid.SetColumnSpan(genderLabel, 2);
            Grid.SetRow(genderLabel, 7);
            grid.Children.Add(genderLabel);

            var genderSwitchControl = new GenderSwitchControl();
            Grid.SetColumn(genderSwitchControl, 0);
            Grid.SetColumnSpan(genderSwitchControl, 2);
            Grid.SetRow(genderSwitchControl, 8);
            genderSwitchControl.SetBinding(SegmentedControl.ItemSelectedProperty, new Binding("UserGender", BindingMode.OneWayToSource));
            genderSwitchControl.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(genderSwitchControl);

            var groupEntry = CreateValidatedEntry("Group", "Group");
            groupEntry.Keyboard = Keyboard.Numeric;
            groupEntry.MaxLength = 6;
            groupEntry.Margin = new Thickness(0, 10, 0, 0);
            Grid.SetColumn(groupEntry, 0);
            Grid.SetColumnSpan(groupEntry, 2);
            Grid.SetRow(groupEntry, 9);
            grid.Children.Add(groupEntry);

            grid.Children.Add(CreateErrorLabel("Group", 0, 10, 2));

            var contractEntry = CreateValidatedEntry("Contract", "Contract");
            contractEntry.Keyboard = Keyboard.Numeric;
            contractEntry.MaxLength = 11;
            Grid.SetColumn(contractEntry, 0);
            Grid.SetColumnSpan(contractEntry, 2);
            Grid.SetRow(contractEntry, 11);
            grid.Children.Add(contractEntry);

            grid.Children.Add(CreateErrorLabel("Contract", 0, 12, 2));

            var tapOnCardLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("TapOnCard"),
                Margin = new Thickness(0, 20, 0, 0),
                TextColor = GetResource<Color>("NormalLightTextColor"),
                Style = GetResource<Style>("NormalTextSyle"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(tapOnCardLabel, 0);
            Grid.SetColumnSpan(tapOnCardLabel, 2);
            Grid.SetRow(tapOnCardLabel, 13);
            grid.Children.Add(tapOnCardLabel);

            var cardsAnimationView = new XFTwoCardsAnimationView();
            Grid.SetColumn(cardsAnimationView, 0);
            Grid.SetColumnSpan(cardsAnimationView, 2);
            Grid.SetRow(cardsAnimationView, 14);
            cardsAnimationView.SetValue(XFTwoCardsAnimationView.BackViewProperty, CreateCardImage("card_group_prinefen"));
            cardsAnimationView.SetValue(XFTwoCardsAnimationView.FrontViewProperty, CreateCardImage("card_group_default"));
            grid.Children.Add(cardsAnimationView);

            scrollView.Content = grid;
            Children.Add(scrollView);
        }

        private static Entry CreateValidatedEntry(string placeholderKey, string field)
        {
            var entry = new Entry
            {
                Placeholder = Translate(placeholderKey)
            };
            // Two-way, so typing writes back: field "Group" binds Group.Value.
            entry.SetBinding(Entry.TextProperty, new Binding(field + ".Value", BindingMode.TwoWay));

            var validationBehaviour = new EntryLineValidationBehaviour();
            validationBehaviour.SetBinding(EntryLineValidationBehaviour.IsValidProperty, new Binding(field + ".IsValid"));
            entry.Behaviors.Add(validationBehaviour);

            return entry;
        }

        private static Label CreateErrorLabel(string field, int column, int row, int columnSpan)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(field + ".Errors", converter: GetResource<IValueConverter>("FirstValidationErrorConverter")));
            // The error text comes from the first entry in Errors, and the label shows only while
            // IsValid is false.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(field + ".IsValid", converter: GetResource<IValueConverter>("InverseBoolConverter")));
            label.TextColor = GetResource<Color>("ErrorColor");
            label.Style = GetResource<Style>("SmallTextSyle");
            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(label, columnSpan);
            }
            return label;
        }

        private static Image CreateCardImage(string source)
        {
            return new Image
            {
                Source = ImageSource.FromFile(source),
                HeightRequest = 180.0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        private static T GetResource<T>(string key)
        {
            // A missing key throws, and so does a value of another type, so every key used above
            // must exist in the application resources.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
