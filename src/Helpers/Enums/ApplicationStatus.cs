/*
 * Explicit values 0 and 1, each carrying a Description attribute with its display text.
 */
using System.ComponentModel;

namespace TelreRen.Helpers.Enums
{
    public enum ApplicationStatus
    {
        [Description("The application is available for use.")]
        HealthyApiEnvironment = 0,
        [Description("The application is under maintenance.")]
        AppMaintenanceInProgress = 1
    }
}
