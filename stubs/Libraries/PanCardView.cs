// Stand-in for PanCardView: with no swiping here, the cards view is a vertical layout that shows one view
// per item (made from ItemTemplate, BindingContext = the item) followed by the extra children (indicators).
using System.Collections;
using System.Collections.Specialized;
using PanCardView.Controls;
using Xamarin.Forms;

namespace PanCardView
{
    public class CardsView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CardsView),
            propertyChanged: (b, o, n) => ((CardsView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), -1,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CardsView)b).UpdateIndicators());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView),
            propertyChanged: (b, o, n) => ((CardsView)b).Rebuild());

        /// <summary>
        /// Only stored here: nothing moves or animates, whereas the library animates the move to a
        /// SelectedIndex set from code.
        /// </summary>
        public static readonly BindableProperty IsAutoNavigatingAnimationEnabledProperty = BindableProperty.Create(nameof(IsAutoNavigatingAnimationEnabled), typeof(bool), typeof(CardsView), true);

        readonly List<View> _itemViews = new List<View>();

        public CardsView() => Spacing = 10;

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public bool IsAutoNavigatingAnimationEnabled { get => (bool)GetValue(IsAutoNavigatingAnimationEnabledProperty); set => SetValue(IsAutoNavigatingAnimationEnabledProperty, value); }

        public int ItemsCount => ItemsSource?.Count ?? 0;

        public void RemoveItemAt(int index)
        {
            var items = ItemsSource;
            if (items == null || index < 0 || index >= items.Count || items.IsFixedSize || items.IsReadOnly) return;
            items.RemoveAt(index);
            if (!(items is INotifyCollectionChanged)) Rebuild();
        }

        void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null) oldItems.CollectionChanged -= OnCollectionChanged;
            if (newItems != null) newItems.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            foreach (var view in _itemViews) Children.Remove(view);
            _itemViews.Clear();
            var template = ItemTemplate;
            if (template != null && ItemsSource != null)
                foreach (var item in ItemsSource)
                {
                    var t = template is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : template;
                    var content = t.CreateContent();
                    if ((content as View ?? (content as ViewCell)?.View) is not View view) continue;
                    view.BindingContext = item;
                    Children.Insert(_itemViews.Count, view);
                    _itemViews.Add(view);
                }
            var count = ItemsCount;
            SelectedIndex = count == 0 ? -1 : Math.Clamp(SelectedIndex, 0, count - 1);
            UpdateIndicators();
        }

        void UpdateIndicators()
        {
            foreach (var indicators in Children.OfType<IndicatorsControl>())
                indicators.Text = string.Join(" ", Enumerable.Range(0, ItemsCount).Select(i => i == SelectedIndex ? "●" : "○"));
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is IndicatorsControl) UpdateIndicators();
        }
    }

    /// <summary>
    /// Adds nothing, so it lays out exactly like CardsView, without the library's carousel
    /// behaviour.
    /// </summary>
    public class CarouselView : CardsView
    {
    }

    // Not in the library: the app's HomePage names it in a handler.
    public class ItemInvalidatedEventArgs : EventArgs
    {
    }
}

namespace PanCardView.Controls
{
    // The position dots, as text: ● marks the selected card.
    public class IndicatorsControl : Label
    {
        public IndicatorsControl() => HorizontalOptions = LayoutOptions.Center;
    }
}
