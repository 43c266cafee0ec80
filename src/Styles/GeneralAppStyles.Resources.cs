/*
 * Fills a resource dictionary with shared value converters, spacing thicknesses and control
 * styles.
 */
using System;
using TelreRen.Helpers.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Styles
{
    public partial class GeneralAppStyles : ResourceDictionary
    {
        /// <summary>
        /// Reads colors from Application.Current.Resources, so those keys must already exist.
        /// </summary>
        private void InitializeComponent()
        {
            this.Add("FirstValidationErrorConverter", new FirstValidationErrorConverter());
            this.Add("InverseBoolConverter", new InverseBoolConverter());
            this.Add("EmptyValueToBoolConverter", new EmptyValueToBoolConverter());
            this.Add("IsObjectNullConverter", new IsObjectNullConverter());
            this.Add("MessageTypeToIconConverter", new MessageTypeToIconConverter());
            this.Add("ToUpperConverter", new ToUpperConverter());
            this.Add("EmptyListToBoolConverter", new EmptyListToBoolConverter());
            this.Add("Base64ToImageConverter", new Base64ToImageConverter());

            this.Add("CornerMimimunMarging", new Thickness(20, 0, 20, 0));

            this.Add("ItemSeparatorPadding", new Thickness(20,30,20,5));

            this.Add("TopButtomPadding", new Thickness(0, 10));

            this.Add("BottonPadding", new Thickness(0, 0, 0, 20));

            this.Add("PageSmall", new Thickness(20));

            this.Add("PageMargin", new Thickness(20, 40));

            this.Add("LeftRightPadding", new Thickness(20, 0));

            this.Add("ItemGeneralMargin", new Thickness(20));

            this.Add("ItemGeneralSmallMargin", new Thickness(20, 10));

            this.Add("HomeCardMarging", new Thickness(15));

            this.Add("PageUpMargin", new Thickness(0, 20, 0, 0));

            this.Add("EntrySeparator", new Thickness(0, 5, 0, 0));

            this.Add("SectionMargin", new Thickness(20, 12));

            this.Add("SectionUpMargin", new Thickness(0, 12, 0, 0));

            this.Add("SectionMultipleMargin", new Thickness(20, 5));

            this.Add("SectionTableMarginHack", new OnPlatform<Thickness>()
            {
                iOS = new Thickness(0),
                Android = new Thickness(0, 40, 0, 0)
            });

            this.Add("ButtonSize", new OnPlatform<double>()
            {
                iOS = 25,
                Android = 25
            });

            this.Add("FrameColor", new OnPlatform<Color>()
            {
                iOS = Color.Gray,
                Android = Color.Transparent
            });

            var NavigationPageStyle = new Style(typeof(NavigationPage))
            {
                ApplyToDerivedTypes = true,
                Setters = {
                    new Setter
                                {
                                    Property = NavigationPage.BarTextColorProperty,
                                    Value = Color.White
                                },
                    new Setter
                    {
                        Property = NavigationPage.BarBackgroundColorProperty,
                        Value = Application.Current.Resources["MainAppColor"]
                     }
                }
            };
            this.Add(NavigationPageStyle);


            var ContentPageStyle = new Style(typeof(ContentPage))
            {
                ApplyToDerivedTypes = true,
                Setters =
                 {
                    new Setter
                     {
                         Property = ContentPage.BackgroundColorProperty,
                         Value = Color.FromHex("#F1F1F1")
                     }
                 }
            };
            this.Add(ContentPageStyle);

            var ActivityIndicatorStyle = new Style(typeof(ActivityIndicator))
            {
                Setters =
                 {
                    new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                    new Setter
                     {
                         Property = ActivityIndicator.IsRunningProperty,
                         Value = new Binding("IsBusy")
                     },
                     new Setter
                     {
                         Property = VisualElement.IsVisibleProperty,
                         Value = new Binding("IsBusy")
                     },
                     new Setter
                     {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 30d
                     },
                     new Setter
                     {
                        Property = ActivityIndicator.ColorProperty,
                        Value = Application.Current.Resources["MainAppColor"]
                     }
                 }
            };
            this.Add(ActivityIndicatorStyle);


            var EntryStyle = new Style(typeof(Entry))
            {
                ApplyToDerivedTypes = true,
                Setters = {
                    new Setter
                     {
                         Property = VisualElement.BackgroundColorProperty,
                         Value = Color.Transparent,
                     },
                    new Setter
                     {
                         Property = Entry.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Large : NamedSize.Medium, typeof(Entry))
                     },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                                {
                                    new VisualStateGroup{ Name = "CommonStates",
                                        States = {
                                            new VisualState{Name = "Normal", Setters =
                                                {
                                                    new Setter
                                                     {
                                                         Property = Entry.PlaceholderColorProperty,
                                                         Value = Color.Gray
                                                     }
                                                }
                                            },
                                            new VisualState{Name = "Focused", Setters =
                                                {
                                                    new Setter
                                                     {
                                                         Property = Entry.PlaceholderColorProperty,
                                                         Value = Application.Current.Resources["MainAppColor"]
                                                     }
                                                }
                                            }
                                        }
                                    }
                                }
                    }
                }
            };
            this.Add(EntryStyle);

            var PickerStyle = new Style(typeof(Picker))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                    new Setter
                     {
                         Property = Picker.TitleColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                    new Setter
                    {
                        Property = Picker.FontSizeProperty,
                        Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Large : NamedSize.Medium, typeof(Picker))
                    },
                    new Setter
                     {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = Application.Current.Resources["AppBackgroundColor"]
                     },
                    new Setter
                    {
                        Property = Picker.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                                {
                                    new VisualStateGroup{ Name = "PickerStates",
                                        States = {
                                            new VisualState{Name = "Normal", Setters =
                                                {
                                                    new Setter
                                                     {
                                                         Property = Picker.TitleColorProperty,
                                                         Value = Color.Gray
                                                     }
                                                }
                                            },
                                            new VisualState{Name = "Focused", Setters =
                                                {
                                                    new Setter
                                                     {
                                                         Property = Picker.TitleColorProperty,
                                                         Value = Application.Current.Resources["MainAppColor"]
                                                     }
                                                }
                                            }
                                        }
                                    }
                                }
                    }
                }
            };
            this.Add(PickerStyle);

            var CheckBoxStyle = new Style(typeof(CheckBox))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = CheckBox.ColorProperty,
                         Value = Application.Current.Resources["MainAppColor"]
                     },
                     new Setter
                     {
                         Property = VisualElement.WidthRequestProperty,
                         Value = 40d
                     }

                }
            };
            this.Add(CheckBoxStyle);

            var DatePickerStyle = new Style(typeof(DatePicker))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                    new Setter
                     {
                         Property = DatePicker.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Large : NamedSize.Medium, typeof(DatePicker))
                     },
                    new Setter
                     {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = Application.Current.Resources["AppBackgroundColor"]
                     },
                    new Setter
                    {
                        Property = DatePicker.TextColorProperty,
                        Value = Color.Black
                    },
                }
            };
            this.Add(DatePickerStyle);

            var ImageButtonStyle = new Style(typeof(ImageButton))
            {
                ApplyToDerivedTypes = true,
                Setters =
                 {
                     new Setter
                     {
                         Property = VisualElement.BackgroundColorProperty,
                         Value = Color.Transparent
                     },
                     new Setter
                     {
                         Property = VisualStateManager.VisualStateGroupsProperty,
                         Value = new VisualStateGroupList
                                 {
                                     new VisualStateGroup{
                                         States = {
                                             new VisualState
                                             {
                                                 Name = "Disabled",
                                                 Setters =
                                                 {
                                                     new Setter
                                                     {
                                                         Property = VisualElement.BackgroundColorProperty,
                                                         Value = Color.LightGray
                                                     }
                                                 }
                                             },
                                             // Going back to Normal drops the Disabled background.
                                             new VisualState { Name = "Normal" },
                                         }
                                     }
                                 }
                     },
                 }
            };
            this.Add(ImageButtonStyle);

            var AuthenticationPagesStyle = new Style(typeof(ContentPage))
            {
                Setters = {
                    new Setter
                     {
                         Property = VisualElement.BackgroundColorProperty,
                         Value = Application.Current.Resources["AppBackgroundColor"]
                     },
                 }
            };
            this.Add("AuthenticationPagesStyle", AuthenticationPagesStyle);

            var ButtonStyle = new Style(typeof(Button))
            {
                Setters =

                {
                    new Setter
                     {
                         Property = VisualElement.BackgroundColorProperty,
                         Value = Application.Current.Resources["MainAppColor"]
                     },
                    new Setter
                     {
                         Property = Button.TextColorProperty,
                         Value = Application.Current.Resources["ButtonTextColor"]
                     },
                    new Setter
                     {
                         Property = View.MarginProperty,
                         Value = new Thickness(40, 0)
                     },
                    new Setter
                     {
                         Property = Button.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Large : NamedSize.Body, typeof(Button))
                     },
                    new Setter
                     {
                         Property = VisualElement.VisualProperty,
                         Value = VisualMarker.Default
                     },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                                {
                                    new VisualStateGroup{
                                        States = {
                                            new VisualState
                                            {
                                                Name = "Disabled",
                                                Setters =
                                                {
                                                    new Setter
                                                     {
                                                         Property = VisualElement.BackgroundColorProperty,
                                                         Value = Color.LightGray
                                                     }
                                                }
                                            },
                                            new VisualState
                                            {
                                                Name = "Normal",
                                                Setters =
                                                {
                                                    new Setter
                                                     {
                                                         Property = VisualElement.BackgroundColorProperty,
                                                         Value = Application.Current.Resources["MainAppColor"]
                                                     }
                                                }
                                            }
                                        }
                                    }
                                }
                    }
                }
            };
            this.Add("MainButtonStyle", ButtonStyle);

            var TitleText = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                    new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(NamedSize.Title,typeof(Label))
                     },
                    new Setter
                     {
                         Property = View.HorizontalOptionsProperty,
                         Value = LayoutOptions.Center
                     },
                    new Setter
                     {
                         Property = Label.HorizontalTextAlignmentProperty,
                         Value = TextAlignment.Center
                     },
                    new Setter
                     {
                         Property = Label.FontAttributesProperty,
                         Value = FontAttributes.Bold
                     },
                }
            };
            this.Add("TitleTextSyle", TitleText);

            var NextElementStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextProperty,
                         Value = "❯"
                     },
                     new Setter
                     {
                         Property = View.HorizontalOptionsProperty,
                         Value = LayoutOptions.EndAndExpand
                     },
                     new Setter
                     {
                         Property = View.VerticalOptionsProperty,
                         Value = LayoutOptions.Center
                     },
                     new Setter
                     {
                         Property = Label.HorizontalTextAlignmentProperty,
                         Value = TextAlignment.End
                     },
                     new Setter
                     {
                         Property = Label.FontAttributesProperty,
                         Value = FontAttributes.Bold
                     },
                     new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Color.LightGray
                     },
                     new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(NamedSize.Body,typeof(Label))
                     },
                     new Setter
                     {
                         Property = View.MarginProperty,
                         Value = new Thickness(0, 2)
                     }
                }
            };
            this.Add("NextElementStyle", NextElementStyle);

            var SeparatorLine = new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = View.HorizontalOptionsProperty,
                         Value = LayoutOptions.FillAndExpand
                     },
                     new Setter
                     {
                         Property = VisualElement.HeightRequestProperty,
                         Value = 0.5
                     },
                     new Setter
                     {
                         Property = BoxView.ColorProperty,
                         Value = Color.LightGray
                     },
                }
            };
            this.Add("SeparatorLine", SeparatorLine);

            var SemiTitleTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                     new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(NamedSize.Subtitle,typeof(Label))
                     },
                }
            };
            this.Add("SemiTitleTextSyle", SemiTitleTextStyle);

            var SemiTitleLightTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalLightTextColor"]
                     },
                     new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(NamedSize.Subtitle,typeof(Label))
                     },
                }
            };
            this.Add("SemiTitleLightTextSyle", SemiTitleLightTextStyle);

            var LargeElementStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                    new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Title : NamedSize.Large, typeof(Label))
                     },
                }
            };
            this.Add("LargeTextSyle", LargeElementStyle);

            var NormalTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                     new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Large : NamedSize.Medium, typeof(Label))
                     },
                }
            };
            this.Add("NormalTextSyle", NormalTextStyle);

            var TextSpanStyle = new Style(typeof(Span))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Span.TextColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                     new Setter
                     {
                         Property = Span.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Large : NamedSize.Medium, typeof(Label))
                     },
                }
            };
            this.Add("NormalSpanSyle", TextSpanStyle);


            var NormalSpanLightTextStyle = new Style(typeof(Span))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Span.TextColorProperty,
                         Value = Application.Current.Resources["NormalLightTextColor"]
                     },
                     new Setter
                     {
                         Property = Span.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Large : NamedSize.Medium, typeof(Label))
                     },
                }
            };
            this.Add("NormalSpanLightTextSyle", NormalSpanLightTextStyle);

            var SmallTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                     new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(Device.Idiom == TargetIdiom.Tablet ? NamedSize.Medium : NamedSize.Small, typeof(Label))
                     },
                }
            };
            this.Add("SmallTextSyle", SmallTextStyle);

            var MediumLightTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalLightTextColor"]
                     },
                     new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(NamedSize.Body,typeof(Label))
                     },
                }
            };
            this.Add("MediumLightTextSyle", MediumLightTextStyle);

            var MediumTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Label.TextColorProperty,
                         Value = Application.Current.Resources["NormalTextColor"]
                     },
                     new Setter
                     {
                         Property = Label.FontSizeProperty,
                         Value = Device.GetNamedSize(NamedSize.Body,typeof(Label))
                     },
                }
            };
            this.Add("MediumTextSyle", MediumTextStyle);

            var SmallBoldLightButtonTextStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = Button.TextColorProperty,
                         Value = Application.Current.Resources["NormalLightTextColor"]
                     },
                     new Setter
                     {
                         Property = Button.FontSizeProperty,
                         Value = Device.GetNamedSize(NamedSize.Small,typeof(Button))
                     },
                     new Setter
                     {
                         Property = Button.FontAttributesProperty,
                         Value = FontAttributes.Bold
                     },
                      new Setter
                     {
                         Property = VisualElement.BackgroundColorProperty,
                         Value = Color.Transparent
                     },
                      new Setter
                     {
                         Property = Button.BorderWidthProperty,
                         Value = 0d
                     }
                }
            };
            this.Add("SmallBoldLightButtonTextSyle", SmallBoldLightButtonTextStyle);

            var SocialIconStyle = new Style(typeof(Image))
            {
                Setters =

                {
                    new Setter
                     {
                         Property = VisualElement.HeightRequestProperty,
                         Value = 50d
                     },
                     new Setter
                     {
                         Property = VisualElement.WidthRequestProperty,
                         Value = 50d
                     }
                }
            };
            this.Add("SocialIconStyle", SocialIconStyle);

            var MainIconStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = VisualElement.HeightRequestProperty,
                         Value = 80d
                     },
                     new Setter
                     {
                         Property = Image.AspectProperty,
                         Value = Aspect.AspectFit
                     }
                }
            };
            this.Add("MainIconSize", MainIconStyle);

            var IconStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = VisualElement.HeightRequestProperty,
                         Value = 25d
                     },
                     new Setter
                     {
                         Property = VisualElement.WidthRequestProperty,
                         Value = 25d
                     },

                }
            };
            this.Add("IconSize", IconStyle);

            var SmallIconStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                     {
                         Property = VisualElement.WidthRequestProperty,
                         Value = 20d
                     },
                     new Setter
                     {
                         Property = VisualElement.HeightRequestProperty,
                         Value = 20d
                     }
                }
            };
            this.Add("SmallIconSize", SmallIconStyle);
        }
    }
}
