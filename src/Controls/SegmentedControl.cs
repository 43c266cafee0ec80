/*
 * Builds one equal-width grid column per item of ItemsSource, each holding a view made from
 * ItemTemplate with the item as its binding context. A tap on a tab assigns that item to
 * ItemSelected. The property's change callback then uses reflection to rewrite the bool named by
 * SelectionIndicator on every item, and raises SelectedItemChanged with the item's index. Changing
 * ItemsSource or ItemTemplate rebuilds all tabs, and no tab appears until both are set.
 */
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace TelreRen.Controls
{
    /// <summary>
    /// A row of equal tabs, one per item of ItemsSource, each drawn with ItemTemplate. Tapping a
    /// tab makes its item ItemSelected: the item's SelectionIndicator property (a bool, e.g.
    /// "IsSelected") is set on it and cleared on the others, and SelectedItemChanged is raised.
    /// </summary>
    public class SegmentedControl : Grid
    {
        #region Properties
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(SegmentedControl),
            propertyChanged: (bindable, oldValue, newValue) => ((SegmentedControl)bindable).BuildTabs());

        /// <summary>
        /// A BindableProperty runs this callback only when the new value differs, so tapping the
        /// already selected tab again raises no event.
        /// </summary>
        public static readonly BindableProperty ItemSelectedProperty = BindableProperty.Create(
            nameof(ItemSelected),
            typeof(object),
            typeof(SegmentedControl),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((SegmentedControl)bindable).SelectItem(newValue));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate),
            typeof(DataTemplate),
            typeof(SegmentedControl),
            propertyChanged: (bindable, oldValue, newValue) => ((SegmentedControl)bindable).BuildTabs());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object ItemSelected
        {
            get => GetValue(ItemSelectedProperty);
            set => SetValue(ItemSelectedProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Name of the items' bool property that marks the selected one.
        /// </summary>
        public string SelectionIndicator { get; set; }
        #endregion

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        public SegmentedControl()
        {
            ColumnSpacing = 0;
        }

        /// <summary>
        /// Clearing children and columns first means a rebuild never keeps tabs from the previous
        /// source.
        /// </summary>
        private void BuildTabs()
        {
            Children.Clear();
            ColumnDefinitions.Clear();

            if (ItemsSource == null || ItemTemplate == null)
                return;

            int column = 0;
            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector picks a template per item; when the content is a
                // ViewCell, its inner View becomes the tab, so templates made for list cells also
                // work.
                var content = ItemTemplate is DataTemplateSelector selector
                    ? selector.SelectTemplate(item, this).CreateContent()
                    : ItemTemplate.CreateContent();
                var tab = content is ViewCell cell ? cell.View : (View)content;
                tab.BindingContext = item;

                var tapGesture = new TapGestureRecognizer();
                // The handler captures this loop's item, so each tab selects its own item, and
                // setting the property runs SelectItem.
                tapGesture.Tapped += (sender, e) => ItemSelected = item;
                tab.GestureRecognizers.Add(tapGesture);

                // Star widths split the row evenly: three items give three columns of one third
                // each.
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Children.Add(tab, column++, 0);
            }

            // With nothing selected yet, the item already marked by SelectionIndicator becomes ItemSelected.
            if (ItemSelected == null && !string.IsNullOrEmpty(SelectionIndicator))
                ItemSelected = ItemsSource.Cast<object>().FirstOrDefault(i => i.GetType().GetProperty(SelectionIndicator)?.GetValue(i) is true);

            UpdateSelectionIndicator();
        }

        private void SelectItem(object item)
        {
            UpdateSelectionIndicator();

            if (item != null)
            {
                // The index is the item's position in ItemsSource, or -1 when it is absent or
                // ItemsSource is null.
                int index = ItemsSource?.Cast<object>().ToList().IndexOf(item) ?? -1;
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
            }
        }

        private void UpdateSelectionIndicator()
        {
            // With no selection nothing is written, so setting ItemSelected to null leaves every
            // indicator as it was.
            if (ItemsSource == null || ItemSelected == null || string.IsNullOrEmpty(SelectionIndicator))
                return;

            foreach (var item in ItemsSource)
                item.GetType().GetProperty(SelectionIndicator)?.SetValue(item, Equals(item, ItemSelected));
        }
    }
}
