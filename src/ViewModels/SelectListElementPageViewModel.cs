/*
 * View model for a reusable picker page that lists items, filters them by search text and returns
 * the chosen item to the page that opened it. Initialize takes the items, title, search flag and
 * an identifier from the navigation parameters. FilteredData is recomputed from Data and
 * SearchText on every read, so both setters raise its change notification. Selecting an item marks
 * only that item as selected and navigates back with the item, title and identifier, so the caller
 * can tell which list the choice came from.
 */
using System;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace TelreRen.ViewModels
{
    public class SelectListElementPageViewModel : BaseViewModel
    {
        private ObservableCollection<IGeneralItem> _data;
        /// <summary>
        /// FilteredData depends on Data, so its change is raised as well.
        /// </summary>
        public ObservableCollection<IGeneralItem> Data
        {
            get => _data;
            set
            {
                if (Equals(Data, value)) return;
                _data = value;
                OnPropertyChanged(nameof(FilteredData));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Rebuilt on every read. The match is a case-insensitive substring test made with ToLower,
        /// so "ab" matches "Cabin". With no search text, the same Data instance is returned. With
        /// null Data and some text, an empty collection is returned.
        /// </summary>
        public ObservableCollection<IGeneralItem> FilteredData
        {
            get
            {
                if (!string.IsNullOrEmpty(SearchText))
                {
                    return new ObservableCollection<IGeneralItem>(Data?.Where(s =>
                        s.Name.ToLower().Contains(SearchText.ToLower())) ?? Enumerable.Empty<IGeneralItem>());
                }
                else
                {
                    return Data;
                }
            }
        }

        private bool _hasSearch;

        /// <summary>
        /// Set from the "HasSearch" parameter and exposed for binding.
        /// </summary>
        public bool HasSearch
        {
            get => _hasSearch;
            set
            {
                if (_hasSearch == value) return;
                _hasSearch = value;
                OnPropertyChanged();
            }
        }

        private string _searchText;
        
        public string SearchText
        {
            get => _searchText;
            set
            {
                // Uses an ordinal comparison, so a change only in letter case still refilters and
                // notifies.
                if (string.Equals(_searchText, value, StringComparison.Ordinal)) return;
                _searchText = value;
                OnPropertyChanged(nameof(FilteredData));
                OnPropertyChanged();
            }
        }

        private string _id;

        /// <summary>
        /// Identifier given by the caller as "DataId" and sent back unchanged on selection.
        /// </summary>
        public string Id
        {
            get => _id;
            set
            {
                if (string.Equals(_id, value, StringComparison.Ordinal)) return;
                _id = value;
                OnPropertyChanged();
            }
        }

        public SelectListElementPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            
        }


        public DelegateCommand<IGeneralItem> SelectItemCommand
        {
            get
            {
                return new DelegateCommand<IGeneralItem>(async (obj) =>
                {
                    // Clearing every item first leaves exactly one item selected in Data.
                    Data.ForEach(data => data.IsSelected = false);
                    obj.IsSelected = true;
                    var navigationParameters = new NavigationParameters
                    {
                        { "DataSelected", obj },
                        { "Title", Title },
                        { "DataId", Id }
                    };
                    // Returns to the previous page, handing the selection back as "DataSelected".
                    await _navigationService.GoBackAsync(navigationParameters);
                });
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.ContainsKey("Data"))
            {
                // Copies the passed list into a new collection.
                Data = new ObservableCollection<IGeneralItem>(parameters["Data"] as IList<IGeneralItem>);
            }
            if (parameters.ContainsKey("Title"))
            {
                Title = $"{ parameters["Title"]}";
            }
            if (parameters.ContainsKey("HasSearch"))
            {
                // The value is formatted as a string and parsed, so a bool or the text
                // "True"/"false" is accepted.
                HasSearch = bool.Parse($"{parameters["HasSearch"]}");
            }
            if (parameters.ContainsKey("DataId"))
            {
                Id = $"{parameters["DataId"]}";
            }
        }
    }
}
