/*
 * Analytics sink. LogEvent has two overloads, with and without string key-value parameters. There
 * are also setters for the screen name and the user id.
 */
using System.Collections.Generic;

namespace TelreRen.Contracts.General
{
    public interface IAnalyticsService
    {
        void LogEvent(string eventId);
        void SetScreenName(string screenName);
        void LogEvent(string eventId, IDictionary<string, string> parameters);

        void SetUserId(string userId);
    }

}
