/*
 * Watches each item as it appears and, when it is the last item of ItemsSource, runs
 * LoadMoreCommand so the bound view model can append the next page.
 */
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelreRen.Controls
{
    /// <summary>
    /// A ListView that runs LoadMoreCommand when its last item appears, to load the next page.
    /// </summary>
    public class ExtendedListView : ListView
    {
        #region Properties
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(
            nameof(LoadMoreCommand),
            typeof(ICommand),
            typeof(ExtendedListView));

        public ICommand LoadMoreCommand
        {
            get => (ICommand)GetValue(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }
        #endregion

        public ExtendedListView()
        {
            ItemAppearing += OnItemAppearing;
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // An ItemsSource that is not an IList is copied into a list on every appearing item,
            // just to reach its last element.
            var items = ItemsSource as IList ?? ItemsSource?.Cast<object>().ToList();
            if (items == null || items.Count == 0 || !Equals(e.Item, items[items.Count - 1]))
                return;

            // CanExecute with no parameter is asked first, and a command that reports false is
            // skipped.
            if (LoadMoreCommand?.CanExecute(null) == true)
                LoadMoreCommand.Execute(null);
        }
    }
}
