/*
 * Introduction screen that fills four localized title and description slides when constructed and
 * moves to the login page on command. The constructor runs LoadData, and NavigateCommand leaves
 * the introduction.
 */
using System;
using System.Collections.ObjectModel;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Services.Data;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using Acr.UserDialogs;
using TelreRen.Resources.Resx;

namespace TelreRen.ViewModels
{
    public class IntroductionPageViewModel : BaseViewModel
    {
        private ObservableCollection<ItemOption> _data;
        public IntroductionPageViewModel(

        INavigationService navigationService,
        IUserDialogs userDialogs,
        ICachingService cachingService,
        IAnalyticsService analyticsService
        ) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            // The lambda has no awaits, so it completes synchronously and Data is set before the
            // constructor returns.
            LoadData.Execute();
        }

        public ObservableCollection<ItemOption> Data
        {
            get => _data;
            set
            {
                if (Equals(Data, value))
                {
                    return;
                }

                _data = value;
                RaisePropertyChanged(nameof(Data));
            }
        }

        DelegateCommand LoadData => new DelegateCommand(async () =>
{
    // The third argument counts 1 to 4 in slide order.
    Data = new ObservableCollection<ItemOption>
                    {
                    new ItemOption(GeneralMessagesResource.IntroFirstTitle, GeneralMessagesResource.IntroFirstDescription, "1"),
                    new ItemOption(GeneralMessagesResource.IntroSecondTitle, GeneralMessagesResource.IntroSecondDescription, "2"),
                    new ItemOption(GeneralMessagesResource.IntroThirdTitle, GeneralMessagesResource.IntroThirdDescription, "3"),
                    new ItemOption(GeneralMessagesResource.IntroFourthTitle, GeneralMessagesResource.IntroFourthDescription, "4")
                    }; 
        });

        public DelegateCommand NavigateCommand => new DelegateCommand(async () =>
        {
            // The leading slash makes this an absolute navigation, replacing the stack with
            // LoginPage inside a new NavigationPage so Back cannot return here.
            await _navigationService.NavigateAsync("/NavigationPage/LoginPage");
        });
    }
}
