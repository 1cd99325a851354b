using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The user's preferences (PrefResult): content rating, units, bandwidth, e-mails, target
    /// heart-rate zone and reminders. GetPreferences and SavePreferencesCommand block.
    /// </summary>
    public class PreferencesViewModel : BaseViewModel
    {
        private const int LowestHR = 40;
        private const int HighestHR = 220;

        private PreferencesResult prefResult;
        private IMvxCommand savePreferencesCommand;

        public PreferencesResult PrefResult
        {
            get => prefResult;
            set => SetProperty(ref prefResult, value);
        }

        /// <summary>The choices for the zone's lower bound (up to the upper bound) and upper bound (from the lower bound).</summary>
        public List<HeartRateModel> MinTargetHRZones { get; private set; } = new List<HeartRateModel>();
        public List<HeartRateModel> MaxTargetHRZones { get; private set; } = new List<HeartRateModel>();

        public int UserMinHR => PrefResult?.TargetHrZoneLB ?? 0;
        public int UserMaxHR => PrefResult?.TargetHrZoneUB ?? 0;
        public string UserMinHRTxt => UserMinHR + " bpm";
        public string UserMaxHRTxt => UserMaxHR + " bpm";

        /// <summary>Saves PrefResult and reloads it from the answer (blocks); HasException on failure.</summary>
        public IMvxCommand SavePreferencesCommand => savePreferencesCommand ??= new MvxCommand(SavePreferences);

        /// <summary>Loads PrefResult (blocks); HasException on failure.</summary>
        public void GetPreferences()
        {
            Call(client => client.Client.GetAsync("api/preferences/getpreferences").Result);
        }

        /// <summary>Sets the zone's lower (isMin) or upper bound and narrows the other bound's choices.</summary>
        public void UpdateMinMaxValue(bool isMin, int value)
        {
            if (isMin)
                PrefResult.TargetHrZoneLB = value;
            else
                PrefResult.TargetHrZoneUB = value;
            SetZones();
        }

        private void SavePreferences()
        {
            var p = PrefResult;
            var json = JsonBaseConverter.SerializeObject(new
            {
                p.LowBandwithWeb, p.LowBandwithMobile, p.IsMetric, p.HasMarketingMailRestriction, p.HasSystemMailRestriction,
                p.TargetHrZoneLB, p.TargetHrZoneUB, p.PgRating, p.IsWatchAudioAllowed, p.IsReminderOniOS, p.IsReminderOnAndroid, p.IsReminderOnAmazon
            });
            Call(client => client.Client.PostAsync("api/preferences/savepreferences", new StringContent(json, Encoding.UTF8, "application/json")).Result);
        }

        /// <summary>Sends the request and takes the answer as PrefResult, the reminder and mail flags into the session.</summary>
        private void Call(Func<ServicesClient, HttpResponseMessage> send)
        {
            try
            {
                HasException = false;
                SessionContext.StatusCode = 200;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = send(client);
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        SessionContext.StatusCode = (int)response.StatusCode;
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }
                    PrefResult = JsonBaseConverter.DeserializeObject<PreferencesResult>(response.Content.ReadAsStringAsync().Result);
                    SessionContext.IsCalendarReminderOn = PrefResult.IsReminderOnAndroid;
                    SecurityContext.HasSystemMailRestriction = PrefResult.HasSystemMailRestriction;
                    SetZones();
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        private void SetZones()
        {
            MinTargetHRZones = Enumerable.Range(LowestHR, Math.Max(1, UserMaxHR - LowestHR)).Select(v => new HeartRateModel { Value = v }).ToList();
            MaxTargetHRZones = Enumerable.Range(UserMinHR + 1, Math.Max(1, HighestHR - UserMinHR)).Select(v => new HeartRateModel { Value = v }).ToList();
            RaisePropertyChanged(nameof(MinTargetHRZones));
            RaisePropertyChanged(nameof(MaxTargetHRZones));
            RaisePropertyChanged(nameof(UserMinHRTxt));
            RaisePropertyChanged(nameof(UserMaxHRTxt));
        }
    }
}
