/*
 * Sends app analytics to Firebase Analytics on Android, turning screen, content, click and timing
 * calls into named events with string parameter bundles. Every event goes through the core
 * LogEvent overload, which first re-copies the user profile from SecurityContext into Firebase
 * user properties. Screen, content and click events also set one extra user property (ScreenName,
 * ContentName or ItemName) just before the event. That property's name is kept in a shared list,
 * and each LogEvent call overwrites every remembered name with "-" once its event is sent. One
 * Firebase instance, fetched in the constructor, is shared by all methods.
 */
using System;
using System.Collections.Generic;
using FenveTro.MVVM;
using FenveTro.MVVM.Constants;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;
using Firebase.Analytics;

namespace FenveTro.Android.Support
{
    public class AnalyticsServiceAndroid : IAnalyticsService
    {
        private readonly FirebaseAnalytics firebaseAnalytics;
        /// <summary>
        /// Names of custom user properties set by LogEventWithCustomProperyToFirebase; nothing
        /// removes entries, so once a name is added every later LogEvent resets that property to
        /// "-".
        /// </summary>
        private readonly List<string> customUserPropertiesToRemove;

        public AnalyticsServiceAndroid(global::Android.Content.Context context)
        {
            // One FirebaseAnalytics instance for the given Android context, used by every method.
            firebaseAnalytics = FirebaseAnalytics.GetInstance(context);
            customUserPropertiesToRemove = new List<string>();
            // Profile properties are pushed at construction, so they are already set before the
            // first event.
            SetUserPropertiesToFirebase();
        }

        public void LogEvent(string eventId)
        {
            // Passing null parameters makes the core overload send an empty bundle.
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // Wraps a single name/value pair in a dictionary and sends it through the core
            // overload.
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            // Returns without logging or resetting any property if no Firebase instance exists.
            if (firebaseAnalytics == null) return;

            // Refreshing before each event means a profile change since the last event shows up on
            // this one.
            SetUserPropertiesToFirebase();

            var bundle = new global::Android.OS.Bundle();

            if (parameters != null)
            {
                foreach (var param in parameters)
                {
                    // Each parameter becomes a string entry in the bundle, with its key used
                    // unchanged.
                    bundle.PutString(param.Key, param.Value);
                }
            }

            firebaseAnalytics.LogEvent(eventId, bundle);

            // Reset all custom properties immediately after the event is logged
            foreach (var customProperty in customUserPropertiesToRemove)
            {
                // This runs after the event is sent, so the event still carries the custom values;
                // names recorded by earlier calls are reset here too.
                firebaseAnalytics.SetUserProperty(customProperty, "-");
            }
        }

        public void LogScreen(string screenName)
        {
            // The visit date uses the current UTC time with the MM/dd/yyyy pattern, not the
            // device's local date.
            var parameters = new Dictionary<string, string>
            {
                { AnalyticsParameters.ScreenName, screenName },
                { AnalyticsParameters.VisitedDate, DateTime.UtcNow.ToString("MM/dd/yyyy") }
            };

            // Sets the ScreenName user property to this screen for the span of the event.
            LogEventWithCustomProperyToFirebase(AnalyticsEvents.ScreenDisplayed, parameters, "ScreenName", screenName);
        }

        public void LogContent(string contentName, string contentType, string screenName, string duration, string percentage, string timeSpent = null)
        {
            var parameters = new Dictionary<string, string>
            {
                { AnalyticsParameters.ContentName, contentName },
                { AnalyticsParameters.ContentType, contentType },
                { AnalyticsParameters.ScreenName, screenName },
                { AnalyticsParameters.Duration, duration },
                { AnalyticsParameters.Percentage, percentage }
            };

            // TimeSpent is added only when non-empty; otherwise the event has just the five base
            // parameters.
            if (!string.IsNullOrEmpty(timeSpent))
            {
                parameters.Add(AnalyticsParameters.TimeSpent, timeSpent);
            }

            LogEventWithCustomProperyToFirebase(AnalyticsEvents.ContentDisplayed, parameters, "ContentName", contentName);
        }

        public void LogTime(string screenName, string duration)
        {
            var parameters = new Dictionary<string, string>
            {
                { AnalyticsParameters.ScreenName, screenName },
                { AnalyticsParameters.Duration, duration }
            };

            // Timing events set no custom user property and go straight to LogEvent.
            LogEvent(AnalyticsEvents.TimeSpent, parameters);
        }

        public void LogClick(string itemName, string itemValue = null)
        {
            // A null or empty itemValue is replaced with "StandardItemClick", so ItemValue is
            // always present and non-empty.
            var parameters = new Dictionary<string, string>
            {
                { AnalyticsParameters.ItemName, itemName },
                { AnalyticsParameters.ItemValue, !string.IsNullOrEmpty(itemValue) ? itemValue : "StandardItemClick" }
            };

            LogEventWithCustomProperyToFirebase(AnalyticsEvents.ItemClicked, parameters, "ItemName", itemName);
        }

        /// <summary>
        /// Order matters: the name is recorded, the property set, the event logged, then the
        /// property set to null. Inside LogEvent the property has already been overwritten with "-"
        /// after logging, and this method then clears it. Any exception is caught and discarded, so
        /// a failure partway leaves the later steps undone.
        /// </summary>
        public void LogEventWithCustomProperyToFirebase(string eventId, IDictionary<string, string> parameters, string propertyName, string propertyValue)
        {
            try
            {
                // The Contains check keeps each name in the list once, so repeated screen logs do
                // not grow it.
                if (!customUserPropertiesToRemove.Contains(propertyName))
                {
                    customUserPropertiesToRemove.Add(propertyName);
                }
                // Set the custom user property before logging the event
                firebaseAnalytics.SetUserProperty(propertyName, propertyValue);
                LogEvent(eventId, parameters);

                // Reset the custom user property to prevent unintended inheritance
                firebaseAnalytics.SetUserProperty(propertyName, null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the current SecurityContext profile into fifteen Firebase user properties,
        /// turning missing nullable values into empty strings. An exception stops the remaining
        /// assignments and is discarded.
        /// </summary>
        public void SetUserPropertiesToFirebase()
        {
            try
            {
                string gender = null;
                // Gender 0 maps to "Male" and any other value to "Female"; with no value,
                // UserGender is set to an empty string.
                if (SecurityContext.Gender.HasValue)
                {
                    gender = SecurityContext.Gender == 0 ? "Male" : "Female";
                }

                firebaseAnalytics.SetUserProperty("UserId", SecurityContext.UserId.ToString());
                firebaseAnalytics.SetUserProperty("Nickname", SecurityContext.Nickname ?? string.Empty);
                firebaseAnalytics.SetUserProperty("UserRole", SecurityContext.UserRoleType ?? string.Empty);
                firebaseAnalytics.SetUserProperty("UserAge", SecurityContext.Age?.ToString() ?? string.Empty);
                firebaseAnalytics.SetUserProperty("CurrentWeight", SecurityContext.CurrentWeight?.ToString() ?? string.Empty);
                firebaseAnalytics.SetUserProperty("StartWeight", SecurityContext.StartingWeight?.ToString() ?? string.Empty);
                // Weight loss and weight gained are both computed by CalculationHelper from the
                // same starting and current weights.
                firebaseAnalytics.SetUserProperty("UserWeightLoss", CalculationHelper.CalculateWeightLoss(SecurityContext.StartingWeight, SecurityContext.CurrentWeight));
                firebaseAnalytics.SetUserProperty("UserWeightGained", CalculationHelper.CalculateWeightGained(SecurityContext.StartingWeight, SecurityContext.CurrentWeight));
                firebaseAnalytics.SetUserProperty("TargetHRZoneLB", SecurityContext.TargetHRZoneLB?.ToString() ?? string.Empty);
                firebaseAnalytics.SetUserProperty("TargetHRZoneUB", SecurityContext.TargetHRZoneUB?.ToString() ?? string.Empty);
                // Uses the string form of the local TimeZoneInfo, so the value follows the
                // device's time zone settings.
                firebaseAnalytics.SetUserProperty("DeviceTimeZone", TimeZoneInfo.Local.ToString());
                firebaseAnalytics.SetUserProperty("UserGender", gender ?? string.Empty);
                // Boolean flags are sent as labels: HasHRM or NoHRM, and below, Metric or
                // Imperial.
                firebaseAnalytics.SetUserProperty("HRMStatus", SecurityContext.HasHRM ? "HasHRM" : "NoHRM");
                firebaseAnalytics.SetUserProperty("OrganizationName", SecurityContext.OrganizationName ?? string.Empty);
                firebaseAnalytics.SetUserProperty("MeasurementType", SecurityContext.IsMeasurementMetric ? "Metric" : "Imperial");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets to null the same fifteen names that SetUserPropertiesToFirebase fills; the next
        /// LogEvent call fills them again from SecurityContext.
        /// </summary>
        public void ClearUserPropertiesForFirebase()
        {
            try
            {
                firebaseAnalytics.SetUserProperty("UserId", null);
                firebaseAnalytics.SetUserProperty("Nickname", null);
                firebaseAnalytics.SetUserProperty("UserRole", null);
                firebaseAnalytics.SetUserProperty("UserAge", null);
                firebaseAnalytics.SetUserProperty("CurrentWeight", null);
                firebaseAnalytics.SetUserProperty("StartWeight", null);
                firebaseAnalytics.SetUserProperty("UserWeightLoss", null);
                firebaseAnalytics.SetUserProperty("UserWeightGained", null);
                firebaseAnalytics.SetUserProperty("TargetHRZoneLB", null);
                firebaseAnalytics.SetUserProperty("TargetHRZoneUB", null);
                firebaseAnalytics.SetUserProperty("DeviceTimeZone", null);
                firebaseAnalytics.SetUserProperty("UserGender", null);
                firebaseAnalytics.SetUserProperty("HRMStatus", null);
                firebaseAnalytics.SetUserProperty("OrganizationName", null);
                firebaseAnalytics.SetUserProperty("MeasurementType", null);
            }
            catch (Exception)
            {
            }
        }
    }
}
