using System;
using System.Net;
using System.Net.Http;
using System.Text;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Summary of the finished workout (SessionContext.CachedWorkout): its points from the service,
    /// the details shown, and logging it. The service calls block until it answers.
    /// </summary>
    public class WorkoutSummaryViewModel : BaseViewModel
    {
        private WorkoutSummaryModel summaryDetails;
        private bool logWorkout = true;

        public WorkoutSummaryModel SummaryDetails
        {
            get => summaryDetails;
            set => SetProperty(ref summaryDetails, value);
        }

        /// <summary>Whether CompleteWorkoutCommand logs the workout (the screen's log box).</summary>
        public bool LogWorkout
        {
            get => logWorkout;
            set => SetProperty(ref logWorkout, value);
        }

        /// <summary>Set when logging the workout failed; it is then kept on the device for a later sync.</summary>
        public bool HasSyncException { get; set; }

        /// <summary>Asks the service what the workout earns (api/workouts/calculatepoints) and keeps it on the workout.</summary>
        public void CalculateWorkoutEarnedPoints(WorkoutsCache workout)
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.PostAsync("api/workouts/calculatepoints", Json(workout)).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    workout.PointsEarned = JsonBaseConverter.DeserializeObject<int>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        public void GetSummaryDetails()
        {
            SummaryDetails = WorkoutSummaryModel.From(SessionContext.CachedWorkout);
        }

        /// <summary>
        /// Logs the workout when LogWorkout is set (see SynchronizeWorkoutData) and takes the
        /// service's points and prize wheel offer; when that fails the workout is stored for the
        /// resume sync and HasSyncException is set.
        /// </summary>
        public IMvxCommand CompleteWorkoutCommand => new MvxCommand(() =>
        {
            var workout = SessionContext.CachedWorkout;
            HasSyncException = false;
            SessionContext.PrwhCanShowPopup = false;
            if (workout == null || !LogWorkout)
                return;

            var result = SynchronizeWorkoutData(workout);
            if (result == null)
            {
                HasSyncException = true;
                DBService.InsertUpdateItem(workout);
                return;
            }

            workout.PointsEarned = result.PointsEarned;
            SessionContext.PrwhCanShowPopup = result.CanShowPrizeWheel;
            SessionContext.PrwhBonusPts = result.BonusPoints;
            SessionContext.PrwhPointAngle = result.PointAngle;
            SessionContext.PrwhRedeemablePts = result.RedeemablePoints;
            GetSummaryDetails();
        });

        /// <summary>Deletes one of the user's custom workout types.</summary>
        public void DeleteWorkoutType(int typeId)
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.PostAsync("api/workouts/deleteworkouttype?typeId=" + typeId, null).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    HasException = response.StatusCode != HttpStatusCode.OK;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        private StringContent Json(object value)
        {
            return new StringContent(JsonBaseConverter.SerializeObject(value), Encoding.UTF8, "application/json");
        }
    }
}
