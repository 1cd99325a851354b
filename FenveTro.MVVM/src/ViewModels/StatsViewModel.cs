/*
 * Two view models load and change workout stats and subscription data through the tracker,
 * user-management and subscription service endpoints. Every StatsViewModel method opens a
 * ServicesClient with SecurityContext.AuthCookie and sends one request. It resets HasException
 * first, then sets it again on a non-OK status or an exception. Successful results go into
 * properties that raise change notifications. GetStats and GetSubscriptionStatusInformation also
 * record the HTTP outcome in the shared SessionContext.StatusCode.
 */
namespace FenveTro.MVVM.ViewModels
{
    using System;
    using System.Net;
    using System.Linq;
    using System.Text;
    using System.Net.Http;
    using System.Threading.Tasks;
    using MvvmCross.Base;
    using MvvmCross.Commands;
    using FenveTro.MVVM.Models;
    using MvvmCross.ViewModels;
    using FenveTro.MVVM.Helpers;
    using FenveTro.MVVM.Services;
    using System.Collections.ObjectModel;
    using Microsoft.Maui.Devices;

    /// <summary>
    /// Holds the stats screen state: overall stats in Model, per-workout stats in WorkoutModel, and
    /// two child view models.
    /// </summary>
    public class StatsViewModel : BaseViewModel
    {
        MeasurementsViewModel measurementsModel;
        ProgressPicsViewModel progressPics;
        StatsModel model;
        WorkoutStatsModel workoutmodel;

        #region Public properties

        public int WorkoutId { get; set; }
        /// <summary>
        /// Every request method sets this to false on entry, so it reflects only the latest call.
        /// </summary>
        public bool HasException { get; set; }
        /// <summary>
        /// Holds the body of the last non-OK response from DeleteWorkoutLog or WorkoutStats;
        /// success and exceptions leave it unchanged, so it may hold an older call's text.
        /// </summary>
        public string ErrorResponse { get; set; }
        #endregion

        #region Constructor

        public StatsViewModel()
        {
            // The child view models are created here, so MeasurementsModel and ProgressPicsModel
            // are non-null from construction on.
            MeasurementsModel = new MeasurementsViewModel();
            ProgressPicsModel = new ProgressPicsViewModel();
        }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            // WorkoutId is read from dictionaryParams only on Android and keeps its value on other
            // platforms. int.Parse throws if the value is not numeric.
            if (DeviceInfo.Platform == DevicePlatform.Android)
                if (dictionaryParams.ContainsKey("workoutId")) WorkoutId = int.Parse(dictionaryParams["workoutId"]);
        }
        #endregion

        #region Public properties

        public MeasurementsViewModel MeasurementsModel
        {
            get { return measurementsModel; }
            set
            {
                measurementsModel = value;
                RaisePropertyChanged(() => MeasurementsModel);
            }
        }

        public ProgressPicsViewModel ProgressPicsModel
        {
            get { return progressPics; }
            set
            {
                progressPics = value;
                RaisePropertyChanged(() => ProgressPicsModel);
            }
        }

        public StatsModel Model
        {
            get { return model; }
            set
            {
                model = value;
                RaisePropertyChanged(() => Model);
            }
        }

        public WorkoutStatsModel WorkoutModel
        {
            get { return workoutmodel; }
            set
            {
                workoutmodel = value;
                RaisePropertyChanged(() => WorkoutModel);
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Sends the delete as a GET with the id in the query and blocks on .Result. A failed
        /// request surfaces as an exception, which is logged as a warning without setting
        /// ErrorResponse.
        /// </summary>
        public void DeleteWorkoutLog(int workoutId)
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var url = @"api/tracker/DeleteWorkoutLog?workoutId=" + workoutId;

                    var message = client.Client.GetAsync(url).Result;

                    if (message.StatusCode != HttpStatusCode.OK)
                    {
                        ErrorResponse = message.Content.ReadAsStringAsync().Result;

                        HasException = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        public void UpdateCustomWorkoutName(UpdateCustomWorkoutNameModel updateCustomWorkoutNameModel)
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var url = @"api/tracker/UpdateCustomWorkoutName";

                    var json = JsonBaseConverter.SerializeObject(updateCustomWorkoutNameModel);
                    var dataJson = new StringContent(json, Encoding.UTF8, "application/json");

                    // On a non-OK status only HasException is set; ErrorResponse is not updated
                    // here.
                    var message = client.Client.PostAsync(url, dataJson).Result;

                    if (message.StatusCode != HttpStatusCode.OK)
                    {
                        var strResult = message.Content.ReadAsStringAsync().Result;

                        HasException = true;
                    }
                }

            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }
        /// <summary>
        /// The default filter is the integer value of WorkoutType.All. A null filter is
        /// interpolated as an empty string, giving "filter=&amp;...", and leaves result.Filter at
        /// its deserialized value.
        /// </summary>
        public async Task GetStats(int? filter = (int)Enums.WorkoutType.All)
        {

            try
            {
                HasException = false;
                // Starts at 200 so the catch blocks can tell "no HTTP error recorded" apart from a
                // real error code stored below.
                SessionContext.StatusCode = 200;
                using (var servicesClient = new ServicesClient(SecurityContext.AuthCookie))
                {
                    try
                    {
                        // Takes the base UTC offset in hours and adds one when daylight saving
                        // time is in effect now. For example, a base of +1 in summer gives 2, and
                        // -5 in summer gives -4.
                        var realOffset =TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now)?  TimeZoneInfo.Local.BaseUtcOffset.TotalHours+1: TimeZoneInfo.Local.BaseUtcOffset.TotalHours;

                        var url = $@"api/tracker/overallstats?filter={filter}&timezoneoffset={realOffset}";

                        var requestMessage = await servicesClient.Client.GetAsync(url);

                        if (requestMessage.StatusCode != HttpStatusCode.OK)
                        {
                            var errorResponse = requestMessage.Content.ReadAsStringAsync();

                            HasException = true;
                            // The real status code is stored so the catch handlers keep it instead
                            // of replacing it with -1.
                            SessionContext.StatusCode = (int)requestMessage.StatusCode;
                            return;
                        }

                        var strResult = await requestMessage.Content.ReadAsStringAsync();

                        var result = JsonBaseConverter.DeserializeObject<StatsModel>(strResult);


                        // When no entries come back, MemberSince is filled from the locally known
                        // account creation date.
                        if (result.WorkoutEntries == null)
                        {
                            result.WorkoutAllStats.MemberSince = SecurityContext.CreatedOn;
                        }
                        else
                        {
                            // Filtering on the custom flag is also done on the client: 2 keeps
                            // only non-custom entries, 3 keeps only custom ones, and any other
                            // value keeps every entry.
                            switch (filter)
                            {
                                case 2:
                                    result.WorkoutEntries = new ObservableCollection<WorkoutEntryModel>(result.WorkoutEntries.Where(w => w.IsCustomWorkout == false).ToList());
                                    break;
                                case 3:
                                    result.WorkoutEntries = new ObservableCollection<WorkoutEntryModel>(result.WorkoutEntries.Where(w => w.IsCustomWorkout == true).ToList());
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Filter is assigned only when a filter value was given.
                        if (filter.HasValue)
                            result.Filter = filter.Value;

                        Model = result;
                    }
                    catch (AggregateException)
                    {
                        // Only AggregateException is handled here, and it is not logged; other
                        // exceptions reach the outer handler, which logs them. Both handlers turn
                        // 200 (nothing recorded) or 503 into -1 and keep any other code, so a
                        // stored 401 stays 401.
                        HasException = true;
                        if (SessionContext.StatusCode == 200 || SessionContext.StatusCode == 503)
                        {
                            SessionContext.StatusCode = -1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HasException = true;

                if (SessionContext.StatusCode == 200 || SessionContext.StatusCode == 503)
                {
                    SessionContext.StatusCode = -1;
                }

                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        /// <summary>
        /// On a non-OK status this sets HasException and ErrorResponse, and WorkoutModel keeps
        /// its previous value.
        /// </summary>
        public async Task WorkoutStats(int workoutId)
        {
            try
            {
                HasException = false;

                using (var servicesClient = new ServicesClient(SecurityContext.AuthCookie))
                {
                    // Builds the offset from whole hours only, because the cast truncates toward
                    // zero. A +5:30 zone gives 5 hours, sent as "05:00:00", and -3:30 gives
                    // "-03:00:00".
                    var offset = new TimeSpan(0, (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalHours, 0, 0);
                    var url = $@"api/tracker/workoutstats?id={workoutId}&offset={offset}";

                    // The request is awaited, but the body reads below block on .Result.
                    var requestMessage = await servicesClient.Client.GetAsync(url);

                    if (requestMessage.StatusCode != HttpStatusCode.OK)
                    {
                        var errorResponse = requestMessage.Content.ReadAsStringAsync().Result;
                        ErrorResponse = errorResponse;
                        HasException = true;
                        return;
                    }

                    var strResult = requestMessage.Content.ReadAsStringAsync().Result;

                    var result = JsonBaseConverter.DeserializeObject<WorkoutStatsModel>(strResult);

                    WorkoutModel = result;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }
        #endregion
    }
    /// <summary>
    /// Loads the user's subscription information and checks whether a store purchase token has
    /// already been processed by the service.
    /// </summary>
    public class SubscriptionViewModel : BaseViewModel
    {
        #region Constructor

        public SubscriptionViewModel()
        {
        }

        #endregion

        #region Public properties
        SubscriptionResult subscriptionInfoResult;
        
        public SubscriptionResult SubscriptionInfoResult
        {
            get { return subscriptionInfoResult; }
            set { subscriptionInfoResult = value; RaisePropertyChanged(() => SubscriptionInfoResult); }
        }
        #endregion
        #region Public methods
        public void GetSubscriptionStatusInformation()
        {
            // Cleared first, so after any failure SubscriptionInfoResult is null rather than
            // holding an earlier result.
            SubscriptionInfoResult = null;

            HasException = false;
            // Starts at 200 so the catch below can tell whether a real HTTP status was recorded.
            SessionContext.StatusCode = 200;

            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var requestMessage = client.Client.GetAsync("api/usermanagement/GetUserSubscriptionInfo").Result;
                    
                    if (requestMessage.StatusCode != HttpStatusCode.OK)
                    {
                        var errorResponse = requestMessage.Content.ReadAsStringAsync().Result;
                        SessionContext.StatusCode = (int)requestMessage.StatusCode;
                        // Throwing routes the non-OK case into the catch below, which sets
                        // HasException and logs the error, after the status code has been stored.
                        throw new InvalidOperationException(requestMessage.StatusCode.ToString());
                    }

                    var strResult = requestMessage.Content.ReadAsStringAsync().Result;

                    if (strResult != null)
                    {
                        var result = JsonBaseConverter.DeserializeObject<SubscriptionResult>(strResult);
                        if (subscriptionInfoResult == null)
                        {
                            SubscriptionInfoResult = new SubscriptionResult();
                        }
                        SubscriptionInfoResult = result;

                    }
                }
            }
            catch (Exception ex)
            {
                HasException = true;

                // A status stored from a non-OK response survives unless it is 503, which becomes
                // -1 like the no-status case; for example, 404 stays 404.
                if (SessionContext.StatusCode == 200 || SessionContext.StatusCode == 503)
                {
                    SessionContext.StatusCode = -1;
                }

                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        /// <summary>True when the service has already processed the store purchase with this token, so it may be consumed.</summary>
        public async Task<bool> CheckGooglePlayNonRenewablePurchase(string purchaseToken)
        {
            // A null token is sent as an empty string. Escaping keeps characters such as '+' or
            // '&' from breaking the query string.
            var (status, text) = await CallService(HttpMethod.Get, "api/subscription/isprocessed?purchaseToken=" + Uri.EscapeDataString(purchaseToken ?? string.Empty));
            HasException = status != 200;
            // Short-circuiting means the body is deserialized only when the status was 200; any
            // other status returns false.
            return !HasException && JsonBaseConverter.DeserializeObject<bool>(text);
        }
        #endregion
    }
}
