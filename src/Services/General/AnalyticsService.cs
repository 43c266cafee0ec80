using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using TelreRen.Constants;
using TelreRen.Contracts.General;

namespace TelreRen.Services.General
{
    /// <summary>
    /// Sends events to App Center. A screen view is the "Screen Appeared" event with the screen
    /// name as its "screen_name" property.
    /// </summary>
    public class AnalyticsService : IAnalyticsService
    {
        public void LogEvent(string eventId)
        {
            Analytics.TrackEvent(eventId, null);
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            Analytics.TrackEvent(eventId, parameters);
        }

        public void SetScreenName(string screenName)
        {
            Analytics.TrackEvent(AnalyticsConstants.ScreenAppeared, new Dictionary<string, string> { { AnalyticsConstants.ScreenNameParam, screenName } });
        }

        public void SetUserId(string userId)
        {
            AppCenter.SetUserId(userId);
        }
    }
}
