/*
 * Analytics logging contract. LogEvent takes a name alone, with one parameter or with a
 * dictionary, alongside helpers for screens, content, time and clicks, and calls that set or clear
 * Firebase user properties.
 */
using System.Collections.Generic;

namespace FenveTro.MVVM.Services
{
    public interface IAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void LogScreen(string screenName);
        /// <summary>
        /// Duration, percentage and timeSpent arrive as strings, and timeSpent is optional.
        /// </summary>
        void LogContent(string contentName, string contentType, string screenName, string duration, string percentage, string timeSpent = null);
        void LogTime(string screenName, string duration);
        void LogClick(string itemName, string itemValue = null);

        void LogEventWithCustomProperyToFirebase(string eventId, IDictionary<string, string> parameters, string propertyName, string propertyValue);
        void SetUserPropertiesToFirebase();
        void ClearUserPropertiesForFirebase();
    }
}
