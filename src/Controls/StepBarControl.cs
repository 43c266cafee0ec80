/*
 * Draws a horizontal row of numbered circles joined by short lines. Every child is rebuilt from
 * scratch whenever Steps, StepSelected, StepColor or StepSize changes, and once in the constructor
 * with the defaults of one step, selected. Steps numbered up to StepSelected are filled; the rest
 * are white with a coloured outline and number.
 */
using Xamarin.Forms;

namespace TelreRen.Controls
{
    /// <summary>
    /// Numbered step circles joined by lines; the steps up to StepSelected are filled with
    /// StepColor, the later ones only outlined.
    /// </summary>
    public class StepBarControl : StackLayout
    {
        #region Properties
        /// <summary>
        /// Each property's change callback rebuilds the whole bar, so setting all four in XAML can
        /// build it up to four more times.
        /// </summary>
        public static readonly BindableProperty StepsProperty = BindableProperty.Create(
            nameof(Steps),
            typeof(int),
            typeof(StepBarControl),
            1,
            propertyChanged: (bindable, oldValue, newValue) => ((StepBarControl)bindable).BuildSteps());

        public static readonly BindableProperty StepSelectedProperty = BindableProperty.Create(
            nameof(StepSelected),
            typeof(int),
            typeof(StepBarControl),
            1,
            propertyChanged: (bindable, oldValue, newValue) => ((StepBarControl)bindable).BuildSteps());

        public static readonly BindableProperty StepColorProperty = BindableProperty.Create(
            nameof(StepColor),
            typeof(Color),
            typeof(StepBarControl),
            Color.Black,
            propertyChanged: (bindable, oldValue, newValue) => ((StepBarControl)bindable).BuildSteps());

        public static readonly BindableProperty StepSizeProperty = BindableProperty.Create(
            nameof(StepSize),
            typeof(double),
            typeof(StepBarControl),
            30.0,
            propertyChanged: (bindable, oldValue, newValue) => ((StepBarControl)bindable).BuildSteps());

        public int Steps
        {
            get => (int)GetValue(StepsProperty);
            set => SetValue(StepsProperty, value);
        }

        public int StepSelected
        {
            get => (int)GetValue(StepSelectedProperty);
            set => SetValue(StepSelectedProperty, value);
        }

        public Color StepColor
        {
            get => (Color)GetValue(StepColorProperty);
            set => SetValue(StepColorProperty, value);
        }

        public double StepSize
        {
            get => (double)GetValue(StepSizeProperty);
            set => SetValue(StepSizeProperty, value);
        }
        #endregion

        public StepBarControl()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
            BuildSteps();
        }

        /// <summary>
        /// For N steps it adds N circles and N - 1 lines, 2N - 1 children in all; a Steps of zero
        /// or less leaves the bar empty.
        /// </summary>
        private void BuildSteps()
        {
            Children.Clear();

            for (int step = 1; step <= Steps; step++)
            {
                // The connecting line goes before every circle except the first, so lines appear
                // only between circles.
                if (step > 1)
                {
                    Children.Add(new BoxView
                    {
                        Color = StepColor,
                        HeightRequest = 2,
                        WidthRequest = StepSize,
                        VerticalOptions = LayoutOptions.Center
                    });
                }

                // Example: Steps 4 with StepSelected 2 fills circles 1 and 2 and outlines 3 and 4;
                // StepSelected 0 fills none, and any value of Steps or more fills all.
                bool isDone = step <= StepSelected;
                // A corner radius of half the side rounds the square frame into a circle, e.g. 30
                // gives 15; filled circles show their number in white on StepColor.
                Children.Add(new Frame
                {
                    Padding = 0,
                    HasShadow = false,
                    WidthRequest = StepSize,
                    HeightRequest = StepSize,
                    CornerRadius = (float)(StepSize / 2),
                    BorderColor = StepColor,
                    BackgroundColor = isDone ? StepColor : Color.White,
                    Content = new Label
                    {
                        Text = step.ToString(),
                        TextColor = isDone ? Color.White : StepColor,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                });
            }
        }
    }
}
