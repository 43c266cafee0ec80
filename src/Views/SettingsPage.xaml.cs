/*
 * Builds the settings screen entirely in code: a close toolbar item that goes back through modal
 * navigation, then a three-section table of account rows, a TouchID switch, support links, legal
 * links, social icons, logout and version. Every tappable element gets a TapGestureRecognizer
 * bound, through the page, to a command on the page's BindingContext. Texts are resolved through
 * TranslateExtension with a minimal value-target provider. Styles and sizes are looked up first in
 * page resources, then in application resources.
 */
using System;
using System.Windows.Input;
using Prism.Navigation.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using TelreRen.Helpers;

namespace TelreRen.Views {
	public partial class SettingsPage : ContentPage {
		/// <summary>
		/// Set to the page itself, matching the "TableView" name registered in the name scope.
		/// </summary>
		private SettingsPage TableView;
		private TableSection tableSection;
		private ViewCell toucIdCell;

		public SettingsPage() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("TableView", this);
			if (StyleId == null) {
				StyleId = "TableView";
			}
			tableSection = new TableSection();
			toucIdCell = new ViewCell();
			nameScope.RegisterName("tableSection", tableSection);
			nameScope.RegisterName("toucIdCell", toucIdCell);
			if (toucIdCell.StyleId == null) {
				toucIdCell.StyleId = "toucIdCell";
			}
			TableView = this;

			Title = TranslateText("Settings", this, Page.TitleProperty);

			var closeItem = new ToolbarItem {
				IconImageSource = ImageSource.FromFile("ic_close")
			};
			var goBack = new GoBackExtension();
			goBack.SetValue(NavigationExtensionBase.UseModalNavigationProperty, true);
			closeItem.Command = ((IMarkupExtension<ICommand>)goBack).ProvideValue(new ValueTargetProvider(closeItem, MenuItem.CommandProperty));
			closeItem.Order = ToolbarItemOrder.Primary;
			closeItem.Priority = 0;
			ToolbarItems.Add(closeItem);

			var tableView = new Xamarin.Forms.TableView {
				Intent = TableIntent.Menu,
				HasUnevenRows = true,
				BackgroundColor = Color.Transparent
			};

			tableSection.Title = TranslateText("UpdateInformation", tableSection, TableSectionBase.TitleProperty);
			tableSection.SetValue(TableSectionBase.TextColorProperty, Color.Gray);
			tableSection.Add(CreateNavigationCell("ChangePassword", "BindingContext.OnChangePasswordCommand"));
			tableSection.Add(CreateNavigationCell("ChangeSecurityQuestion", "BindingContext.OnChangeSecurityQuestionCommand"));

			var touchIdLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Margin = FindResource<OnPlatform<Thickness>>("SectionTableMarginHack"),
				Padding = FindResource<Thickness>("SectionMargin"),
				BackgroundColor = Color.White
			};
			var touchIdLabel = new Label();
			touchIdLabel.Text = TranslateText("TouchID", touchIdLabel, Label.TextProperty);
			touchIdLabel.VerticalOptions = LayoutOptions.Center;
			touchIdLabel.Style = FindResource<Style>("MediumTextSyle");
			touchIdLayout.Children.Add(touchIdLabel);
			var touchIdSwitch = new Switch {
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			touchIdSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsTouchIdEnabled"));
			touchIdSwitch.Margin = new Thickness(10, 0, 0, 0);
			touchIdLayout.Children.Add(touchIdSwitch);
			toucIdCell.View = touchIdLayout;
			tableSection.Add(toucIdCell);

			var supportSection = new TableSection();
			supportSection.Title = TranslateText("SupportAndFeedback", supportSection, TableSectionBase.TitleProperty);
			supportSection.SetValue(TableSectionBase.TextColorProperty, Color.Gray);
			supportSection.Add(new ViewCell { View = CreateLinkLabel("ContactSupport", "BindingContext.ContactSupportCommand") });
			supportSection.Add(new ViewCell { View = CreateLinkLabel("SendFeedback", "BindingContext.SendFeedbackCommand") });
			supportSection.Add(new ViewCell { View = CreateLinkLabel("RateApp", "BindingContext.RateAppCommand") });

			var aboutSection = new TableSection();
			aboutSection.SetValue(TableSectionBase.TitleProperty, "");
			var privacyLabel = CreateLinkLabel("PrivacyPolicy", "BindingContext.OpenPrivacyPolicyCommand");
			privacyLabel.Margin = FindResource<OnPlatform<Thickness>>("SectionTableMarginHack");
			aboutSection.Add(new ViewCell { View = privacyLabel });
			aboutSection.Add(new ViewCell { View = CreateLinkLabel("TermsConditions", "BindingContext.OpenTermsAndConditionCommand") });

			var socialLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				Padding = new Thickness(5),
				BackgroundColor = Color.White
			};
			socialLayout.Children.Add(CreateSocialImage("ic_facebook", SocialTypeEnum.Facebook));
			socialLayout.Children.Add(CreateSocialImage("ic_twitter", SocialTypeEnum.Twitter));
			socialLayout.Children.Add(CreateSocialImage("ic_linkedin", SocialTypeEnum.Linkedin));
			socialLayout.Children.Add(CreateSocialImage("ic_youtube", SocialTypeEnum.Youtobe));

			var separator = new BoxView {
				Style = FindResource<Style>("SeparatorLine"),
				HeightRequest = 1
			};

			var logoutLabel = new Label();
			logoutLabel.Text = TranslateText("Logout", logoutLabel, Label.TextProperty);
			Grid.SetRow(logoutLabel, 0);
			logoutLabel.HorizontalTextAlignment = TextAlignment.Center;
			logoutLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
			logoutLabel.FontAttributes = FontAttributes.Bold;
			logoutLabel.Padding = new Thickness(0, 0, 0, 40);
			logoutLabel.TextColor = FindResource<Color>("MainAppColor");
			logoutLabel.GestureRecognizers.Add(CreateTapGesture("BindingContext.LogOutCommand"));

			var versionLabel = new Label();
			versionLabel.SetBinding(Label.TextProperty, new Binding("AppVersion"));
			Grid.SetRow(versionLabel, 1);
			versionLabel.HorizontalTextAlignment = TextAlignment.Center;
			versionLabel.Padding = new Thickness(0, 0, 0, 100);
			versionLabel.TextColor = FindResource<Color>("MainAppColor");

			var footerGrid = new Grid {
				ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			footerGrid.Children.Add(logoutLabel);
			footerGrid.Children.Add(versionLabel);

			var footerLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 80, 0, 0)
			};
			footerLayout.Children.Add(footerGrid);

			var bottomLayout = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};
			bottomLayout.Children.Add(socialLayout);
			bottomLayout.Children.Add(separator);
			bottomLayout.Children.Add(footerLayout);
			aboutSection.Add(new ViewCell { View = bottomLayout });

			tableView.Root = new TableRoot { tableSection, supportSection, aboutSection };
			Content = tableView;
		}

		private ViewCell CreateNavigationCell(string textKey, string commandPath) {
			var layout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Padding = FindResource<Thickness>("SectionMargin"),
				BackgroundColor = Color.White
			};
			// The recognizer sits on the whole row, so a tap anywhere in it runs the command, not
			// only a tap on the label.
			layout.GestureRecognizers.Add(CreateTapGesture(commandPath));
			var title = new Label();
			title.Text = TranslateText(textKey, title, Label.TextProperty);
			title.VerticalOptions = LayoutOptions.Center;
			title.Style = FindResource<Style>("MediumTextSyle");
			layout.Children.Add(title);
			var next = new Label {
				Style = FindResource<Style>("NextElementStyle")
			};
			layout.Children.Add(next);
			return new ViewCell { View = layout };
		}

		private Label CreateLinkLabel(string textKey, string commandPath) {
			var label = new Label();
			label.Text = TranslateText(textKey, label, Label.TextProperty);
			label.BackgroundColor = Color.White;
			label.HorizontalTextAlignment = TextAlignment.Center;
			label.Padding = FindResource<Thickness>("SectionMargin");
			label.TextColor = FindResource<Color>("MainAppColor");
			label.VerticalOptions = LayoutOptions.Center;
			label.Style = FindResource<Style>("MediumTextSyle");
			label.GestureRecognizers.Add(CreateTapGesture(commandPath));
			return label;
		}

		private Image CreateSocialImage(string source, SocialTypeEnum socialType) {
			var image = new Image {
				Source = ImageSource.FromFile(source),
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			// All four icons share OpenSocialCommand, and the enum parameter tells the command
			// which network was tapped.
			image.GestureRecognizers.Add(CreateTapGesture("BindingContext.OpenSocialCommand", socialType));
			return image;
		}

		private TapGestureRecognizer CreateTapGesture(string commandPath, object commandParameter = null) {
			var tap = new TapGestureRecognizer();
			// Because the source is the page, the path "BindingContext.X" finds the command on
			// whatever context is current and follows later context changes.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
			// CommandParameter is set only when one is passed, so navigation and link cells leave
			// it at its default.
			if (commandParameter != null) {
				tap.CommandParameter = commandParameter;
			}
			return tap;
		}

		private T FindResource<T>(string key) {
			// A page resource wins over an application resource with the same key. The cast throws
			// if the stored value is not of type T.
			if (Resources != null && Resources.TryGetValue(key, out object value)) {
				return (T)value;
			}
			return (T)Application.Current.Resources[key];
		}

		private static string TranslateText(string key, object target, BindableProperty property) {
			// The provider hands TranslateExtension the target object and property it is filling,
			// and the result is cast to string.
			return (string)new TranslateExtension { Text = key }.ProvideValue(new ValueTargetProvider(target, property));
		}

		private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget {
			public ValueTargetProvider(object targetObject, object targetProperty) {
				TargetObject = targetObject;
				TargetProperty = targetProperty;
			}

			public object TargetObject { get; }

			public object TargetProperty { get; }

			public object GetService(Type serviceType) {
				// Only IProvideValueTarget is supplied, and every other service request returns
				// null.
				return serviceType == typeof(IProvideValueTarget) ? this : null;
			}
		}
	}
}
