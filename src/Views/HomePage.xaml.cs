/*
 * Builds the home page layout in code and binds it to the page's binding context. A carousel of
 * member cards shows when there are carousel items, with a placeholder image shown otherwise. It
 * is followed by three status frames (balance, maintenance, unavailable), each shown by its own
 * flag and each tapping into the same GoToTePaga command. Below them is a templated list of
 * options. Styles and colors come from page resources first, then from application resources.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MonkeyCache.FileStore;
using TelreRen.Helpers;
using PanCardView;
using PanCardView.Controls;

namespace TelreRen.Views
{
    public partial class HomePage : ContentPage
    {
        ToolbarItem SettingsItem;
        PanCardView.CarouselView CardCarousel;
        Frame TePagaBalance, TePagaUnavailable, TePagaMaintenance;
        StackLayout ItemOptions;

        public HomePage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Visual = VisualMarker.Material;

            SettingsItem = new ToolbarItem
            {
                IconImageSource = "ic_settings",
                Text = Translate("Settings"),
                Order = ToolbarItemOrder.Primary,
                Priority = -1
            };
            SettingsItem.SetBinding(MenuItem.CommandProperty, "SettingsCommand");
            ToolbarItems.Add(SettingsItem);

            var content = new StackLayout { Spacing = 0 };

            content.Children.Add(new Label
            {
                Text = Translate("MemberList"),
                Padding = GetResource<Thickness>("ItemGeneralMargin"),
                TextColor = GetResource<Color>("NormalLightTextColor")
            });

            var placeholder = new Image
            {
                Source = "card_placeholder",
                HeightRequest = 200,
                WidthRequest = 200,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            placeholder.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("HasCarouselItems", converter: GetResource<IValueConverter>("InverseBoolConverter")));
            content.Children.Add(placeholder);

            CardCarousel = new PanCardView.CarouselView
            {
                HeightRequest = 200,
                ItemTemplate = new DataTemplate(LoadCardTemplate)
            };
            CardCarousel.SetValue(CardsView.IsAutoNavigatingAnimationEnabledProperty, false);
            CardCarousel.SetBinding(CardsView.ItemsSourceProperty, "MemberCardList");
            CardCarousel.SetBinding(VisualElement.IsVisibleProperty, "HasCarouselItems");
            CardCarousel.SetBinding(CardsView.SelectedIndexProperty, "CurrentSelectedMemberCard");
            CardCarousel.Children.Add(new IndicatorsControl());
            content.Children.Add(CardCarousel);

            content.Children.Add(new Label
            {
                Text = Translate("TapCard"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10),
                TextColor = GetResource<Color>("NormalLightTextColor"),
                Style = GetResource<Style>("SmallTextSyle")
            });

            TePagaBalance = new Frame
            {
                Margin = new Thickness(20, 0),
                BackgroundColor = GetResource<Color>("MainAppColor"),
                HasShadow = false,
                HeightRequest = 80,
                Padding = new Thickness(15)
            };
            TePagaBalance.SetBinding(VisualElement.IsVisibleProperty, "IsAvalilable");
            TePagaBalance.GestureRecognizers.Add(CreateTePagaGesture(TePagaBalance));

            var balanceGrid = CreateTePagaGrid(new GridLength(2, GridUnitType.Star));

            var logo = new Image
            {
                Aspect = Aspect.Fill,
                WidthRequest = 5,
                HeightRequest = 50,
                Margin = new Thickness(0, 15, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            logo.SetBinding(Image.SourceProperty, "AvaliableBalance.LogoPic");
            balanceGrid.Children.Add(logo, 0, 0);

            var amountSpan = new Span { FontSize = 30, TextColor = Color.White };
            amountSpan.SetBinding(Span.TextProperty, new Binding("AvaliableBalance.AvailableResponse", stringFormat: "${0}"));
            var balanceLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0),
                Padding = new Thickness(0, 5, 0, 0),
                FormattedText = new FormattedString
                {
                    Spans = { amountSpan, new Span { Text = "\n" } }
                }
            };
            balanceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsAvalilable");
            balanceGrid.Children.Add(balanceLabel, 1, 0);

            balanceGrid.Children.Add(new Label
            {
                Text = Translate("CurrentBalance"),
                FontSize = 15,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                Padding = new Thickness(0, 45, 3, 0)
            }, 1, 0);

            TePagaBalance.Content = balanceGrid;
            content.Children.Add(TePagaBalance);

            TePagaMaintenance = new Frame
            {
                Margin = new Thickness(20, 0),
                Opacity = 0.4,
                BackgroundColor = GetResource<Color>("MainAppColor"),
                HeightRequest = 80,
                Padding = new Thickness(15),
                Content = CreateTePagaStatusGrid("TePagaMaintenance")
            };
            TePagaMaintenance.SetBinding(VisualElement.IsVisibleProperty, "IsMaintenance");
            TePagaMaintenance.GestureRecognizers.Add(CreateTePagaGesture(TePagaMaintenance));
            content.Children.Add(TePagaMaintenance);

            TePagaUnavailable = new Frame
            {
                Margin = new Thickness(20, 0),
                BackgroundColor = GetResource<Color>("MainAppColor"),
                HeightRequest = 60,
                Content = CreateTePagaStatusGrid("TePagaUnavailable")
            };
            TePagaUnavailable.SetBinding(VisualElement.IsVisibleProperty, "IsUnavailable");
            TePagaUnavailable.GestureRecognizers.Add(CreateTePagaGesture(TePagaUnavailable));
            content.Children.Add(TePagaUnavailable);

            ItemOptions = new StackLayout
            {
                Padding = GetResource<Thickness>("ItemGeneralMargin"),
                Spacing = 15
            };
            ItemOptions.SetBinding(BindableLayout.ItemsSourceProperty, "ItemOptions");
            BindableLayout.SetItemTemplate(ItemOptions, new DataTemplate(LoadOptionTemplate));
            content.Children.Add(ItemOptions);

            Content = new ScrollView { Content = content };
        }

        TapGestureRecognizer CreateTePagaGesture(Frame frame)
        {
            var gesture = new TapGestureRecognizer();
            // The binding source is the frame itself, so the command is read from whatever
            // BindingContext the frame inherits from the page.
            gesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoToTePaga", source: frame));
            return gesture;
        }

        Grid CreateTePagaGrid(GridLength firstColumnWidth)
        {
            // The second column is fixed at 6*, so the first column's share follows from its star
            // value: 2* gives 2/8 of the width and 3* gives 3/9.
            return new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = firstColumnWidth },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Padding = new Thickness(0, 0, 0, 15),
                Margin = new Thickness(0)
            };
        }

        Grid CreateTePagaStatusGrid(string messageKey)
        {
            var grid = CreateTePagaGrid(new GridLength(3, GridUnitType.Star));

            grid.Children.Add(new Image
            {
                Source = "TePagaPicture",
                Aspect = Aspect.Fill,
                WidthRequest = 5,
                HeightRequest = 50,
                Margin = new Thickness(0, 0, 0, 25)
            }, 0, 0);

            // The -40 top margin pulls the label up over the row, and the "$-.--" span stands in
            // place of an amount while the service is not available.
            grid.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, -40, 0, 0),
                Padding = new Thickness(0),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "$-.--", FontSize = 30, TextColor = Color.White },
                        new Span { Text = "\n" },
                        new Span { Text = Translate(messageKey), FontSize = 15, TextColor = Color.White }
                    }
                }
            }, 1, 0);

            return grid;
        }

        string Translate(string key)
        {
            // The extension is resolved directly with a null service provider, so the result does
            // not depend on any XAML context.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        T GetResource<T>(string key)
        {
            // The page's own dictionary wins over the application's. A key missing from both makes
            // the indexer throw, and a stored value of another type fails the cast.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Handles the missing item.
        /// </summary>
        void HandleMissingItem(object value, ItemInvalidatedEventArgs e)
        {
            // Removes the item at the current selected index, regardless of which item the event
            // arguments refer to.
            CardCarousel.RemoveItemAt(CardCarousel.SelectedIndex);
        }
    }
}
