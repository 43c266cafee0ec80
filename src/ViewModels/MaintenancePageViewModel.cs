/*
 * Backs a maintenance screen whose one action, CloseCommand, ends the running app instead of
 * navigating anywhere.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Validators;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Resources.Resx;
using System;
using Xamarin.Essentials;

using Action = System.Action;

namespace TelreRen.ViewModels
{
    public class MaintenancePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaintenancePageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>  
        /// <param name="resourceManagerHelper">Resource Manager helper to handle all the .resx files</param>
        public MaintenancePageViewModel(INavigationService navigationService, 
                                        IResourceManagerHelper resourceManagerHelper, 
                                        IUserDialogs userDialogs,
                                        ICachingService cachingService,
                                        IAnalyticsService analyticsService) 
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
        }

        public  DelegateCommand CloseCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // Kill ends the current process at once, so no navigation, saving or cleanup
                    // in this view model runs after it.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                });
            }
        }
    }
}
