using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Start screen of a custom workout: the workout types, the monitor pairing reward and the start.</summary>
    public class CustomVideoDetailViewModel : BaseViewModel
    {
        /// <summary>The first entry of SessionContext.CachedWorkoutTypes, standing for a name the user types.</summary>
        public const string AddNewTypeName = "+ ADD NEW TYPE";

        /// <summary>Where the workout was opened from: 0 dashboard, 1 my program, 2 workouts.</summary>
        public int PreviousSection { get; set; } = 2;

        /// <summary>
        /// Fills SessionContext.CachedWorkoutTypes with the add-new entry and the user's types from
        /// the service (api/workouts/getworkouttypes); blocks until it answers.
        /// </summary>
        public void GetWorkoutTypeList()
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.GetAsync("api/workouts/getworkouttypes").Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());

                    var types = JsonBaseConverter.DeserializeObject<List<WorkoutTypesCache>>(response.Content.ReadAsStringAsync().Result);
                    types.Insert(0, new WorkoutTypesCache { Name = AddNewTypeName });
                    SessionContext.CachedWorkoutTypes = new ObservableCollection<WorkoutTypesCache>(types);
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        /// <summary>
        /// Tells the service that the user paired a heart-rate monitor (api/workouts/earnpointsforhrmpairing),
        /// which rewards the first pairing; blocks until it answers.
        /// </summary>
        public void EarnPointsForHRMPairing()
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.PostAsync("api/workouts/earnpointsforhrmpairing", null).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    HasException = response.StatusCode != HttpStatusCode.OK;
                    if (!HasException)
                        SecurityContext.PairedHRM = true;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        /// <summary>Starts a custom workout and opens its session.</summary>
        public IMvxCommand StartSession => new MvxCommand(() =>
        {
            BeginWorkout(new WorkoutsCache { PreviousSection = PreviousSection }, WorkoutTypes.Custom);
            NavigationService.Navigate<CustomWorkoutSessionViewModel>();
        });
    }
}
