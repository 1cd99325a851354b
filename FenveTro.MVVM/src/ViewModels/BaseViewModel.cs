using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM.Constants;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;
using FenveTro.MVVM.Models.Subscription;
using FenveTro.MVVM.Services;
using Microsoft.Maui.Devices;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Base of the app's view models. The services are looked up in Mvx.IoCProvider when read
    /// (null while none is registered), so a view model can be created before setup.
    /// </summary>
    public class BaseViewModel : MvxViewModel<object>
    {
        private bool hasException;

        /// <summary>The navigation parameter as name/value strings, filled by Prepare(object); names match in any case.</summary>
        protected Dictionary<string, string> dictionaryParams = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IDatabaseService DBService => Service<IDatabaseService>();

        public IMvxJsonConverter JsonBaseConverter => Service<IMvxJsonConverter>();

        /// <summary>The registered navigation service, handed out with this view model as its owner (see PopAndClose).</summary>
        public IMvxNavigationService NavigationService =>
            Service<IMvxNavigationService>() is { } service ? new ViewModelNavigationService(service, this) : null;

        /// <summary>Set when the last service call of the view model failed.</summary>
        public bool HasException
        {
            get => hasException;
            set => SetProperty(ref hasException, value);
        }

        /// <summary>
        /// Reads the parameter's public values into dictionaryParams by a JSON round trip through
        /// the registered IMvxJsonConverter; without one, or for a parameter it cannot read, the
        /// dictionary stays empty.
        /// </summary>
        public override void Prepare(object parameter)
        {
            dictionaryParams.Clear();
            var json = JsonBaseConverter;
            if (parameter == null || json == null)
                return;
            try
            {
                var values = json.DeserializeObject<Dictionary<string, string>>(json.SerializeObject(parameter));
                foreach (var value in values)
                    dictionaryParams[value.Key] = value.Value;
            }
            catch (Exception ex)
            {
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        private static T Service<T>() where T : class
        {
            return Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve(out T service) ? service : null;
        }
    

        #region Start, login and account

        private string errorBaseMessage;

        /// <summary>The message of the last refusal a base call got (e.g. the version check's reason).</summary>
        public string ErrorBaseMessage
        {
            get => errorBaseMessage;
            set => SetProperty(ref errorBaseMessage, value);
        }

        /// <summary>
        /// Asks the service whether this app version may still be used, and sets
        /// SessionContext.IsAppVersionSupported and IsVersionUpdateAvailable. False means refused
        /// (ErrorBaseMessage says why) or under maintenance (SessionContext.IsMaintenanceMode); a
        /// failed call sets HasException and refuses nothing. Blocks until the service answers.
        /// </summary>
        public bool GetVersionCheckParams(string platform, string version, string deviceType)
        {
            try
            {
                HasException = false;
                SessionContext.StatusCode = 200;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var url = "api/account/versioncheck?platform=" + Uri.EscapeDataString(platform ?? DeviceInfo.Platform.ToString())
                        + "&version=" + Uri.EscapeDataString(version ?? string.Empty)
                        + "&deviceType=" + Uri.EscapeDataString(deviceType ?? SessionContext.DeviceType ?? string.Empty);
                    var message = client.Client.GetAsync(url).Result;
                    if (message.StatusCode != HttpStatusCode.OK)
                    {
                        HasException = true;
                        SessionContext.StatusCode = (int)message.StatusCode;
                        return !SessionContext.IsMaintenanceMode;
                    }

                    var result = JsonBaseConverter.DeserializeObject<LoginResult>(message.Content.ReadAsStringAsync().Result);
                    SessionContext.IsAppVersionSupported = result.PassedVersionControl;
                    SessionContext.IsVersionUpdateAvailable = !result.IsMostRecentVer;
                    ErrorBaseMessage = result.Reason;
                    return result.PassedVersionControl;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return true;
            }
        }

        /// <summary>
        /// Ends the session on the service, deletes the stored Login row, clears SecurityContext and
        /// opens the login screen (which no screen of the session stays behind).
        /// </summary>
        public async Task Logout()
        {
            try
            {
                if (SecurityContext.AuthCookie != null)
                    using (var client = new ServicesClient(SecurityContext.AuthCookie))
                        await client.Client.PostAsync("api/account/logout", null);
                DBService?.DeleteItems<Login>();
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
            SecurityContext.Clear();
            // The points hub connection is the signed-out user's now; the next screen connects again.
            SessionContext.IsRegisteredSignalRService = false;
            if (NavigationService != null)
                await NavigationService.Navigate<LoginViewModel>();
        }

        #endregion

        #region Sign-up and subscriptions

        /// <summary>What a screen shows when the service could not be reached.</summary>
        protected const string ConnectionProblemMessage = "Unable to connect to the server. Please try again later.";

        private bool isPurchaseBaseCompleted;
        private bool hasUserGiftSubscription;
        private List<SubscriptionTierModel> retrievedSignupTiers;
        private IMvxCommand showSubscriptionCommand;
        private IMvxCommand showProfileCommand;

        public IMvxCommand ShowSubscriptionCommand => showSubscriptionCommand ??= new MvxCommand(() => NavigationService?.Navigate<SubscriptionViewModel>());

        public IMvxCommand ShowProfileCommand => showProfileCommand ??= new MvxCommand(() => NavigationService?.Navigate<ProfileViewModel>());

        /// <summary>Referral sources and legal texts, filled by GetRegisterBasicData.</summary>
        public RegisterBasicInfoModel RegisterBasicInfoModel { get; set; } = new RegisterBasicInfoModel();

        public string PrivacyPolicy { get; set; }

        public string TermsConditions { get; set; }

        /// <summary>The tiers GetProductList loaded; null until then or when it failed.</summary>
        public List<SubscriptionTierModel> RetrievedSignupTiers
        {
            get => retrievedSignupTiers;
            set => SetProperty(ref retrievedSignupTiers, value);
        }

        /// <summary>True when the service accepted the receipt SendGooglePlayReceipt sent last.</summary>
        public bool IsPurchaseBaseCompleted
        {
            get => isPurchaseBaseCompleted;
            set => SetProperty(ref isPurchaseBaseCompleted, value);
        }

        public bool HasUserGiftSubscription
        {
            get => hasUserGiftSubscription;
            set => SetProperty(ref hasUserGiftSubscription, value);
        }

        /// <summary>Loads RegisterBasicInfoModel, PrivacyPolicy and TermsConditions; a failed call sets HasException.</summary>
        public async Task GetRegisterBasicData()
        {
            var (status, text) = await CallService(HttpMethod.Get, "api/signup/basicdata");
            HasException = status != 200;
            if (HasException)
                return;
            RegisterBasicInfoModel = JsonBaseConverter.DeserializeObject<RegisterBasicInfoModel>(text);
            PrivacyPolicy = RegisterBasicInfoModel.PrivacyPolicy;
            TermsConditions = RegisterBasicInfoModel.TermsConditions;
        }

        /// <summary>Loads the tiers sold on the platform (a SubscriptionPlatform value) into RetrievedSignupTiers.</summary>
        public async Task GetProductList(int platform)
        {
            RetrievedSignupTiers = null;
            var (status, text) = await CallService(HttpMethod.Get, "api/subscription/products?platform=" + platform);
            HasException = status != 200;
            if (!HasException)
                RetrievedSignupTiers = JsonBaseConverter.DeserializeObject<List<SubscriptionTierModel>>(text);
        }

        /// <summary>
        /// Sends a store purchase to the service as its receipt; IsPurchaseBaseCompleted tells whether
        /// the service accepted it, and the answer's userdata then makes the user what the service
        /// granted. A refusal leaves its reason in ErrorBaseMessage. The receipt is kept in the
        /// SubscriptionReceipt table until the service has answered it, so that a send that failed is
        /// retried on resume (isResend: the model is that kept copy).
        /// </summary>
        public async Task SendGooglePlayReceipt(GooglePlayRequestModel model, bool isResend = false)
        {
            IsPurchaseBaseCompleted = false;
            ErrorBaseMessage = null;
            var token = model.PurchaseToken;
            if (!isResend)
            {
                DBService?.DeleteItems<SubscriptionReceipt>(r => r.PurchaseToken == token);
                DBService?.InsertUpdateItem(new SubscriptionReceipt { PurchaseToken = token, subscriptionReceiptString = JsonBaseConverter.SerializeObject(model) });
            }

            var (status, text) = await CallService(HttpMethod.Post, "api/subscription/googleplayreceipt", model);
            IsPurchaseBaseCompleted = status == 200;
            var refused = status >= 400 && status < 500 && status != 401;
            HasException = !IsPurchaseBaseCompleted && !refused;
            if (IsPurchaseBaseCompleted || refused)
                DBService?.DeleteItems<SubscriptionReceipt>(r => r.PurchaseToken == token);
            if (!IsPurchaseBaseCompleted)
                ErrorBaseMessage = ReasonOf(status, text);
        }

        /// <summary>Asks whether the e-mail holds a gift subscription; sets HasUserGiftSubscription and SessionContext.HasUserGiftSubscription.</summary>
        public async Task CheckUserPurchasedGiftSubscription(string email)
        {
            var (status, text) = await CallService(HttpMethod.Get, "api/subscription/hasgiftsubscription?email=" + Uri.EscapeDataString(email ?? string.Empty));
            HasException = status != 200;
            HasUserGiftSubscription = !HasException && JsonBaseConverter.DeserializeObject<bool>(text);
            SessionContext.HasUserGiftSubscription = HasUserGiftSubscription;
        }

        /// <summary>
        /// Sends a request with the signed-in user's cookie (body as JSON) and records its status in
        /// SessionContext.StatusCode; returns the status (-1 when the call failed) and the answer's text.
        /// </summary>
        protected async Task<(int Status, string Text)> CallService(HttpMethod method, string url, object body = null)
        {
            var (status, text, _) = await ServiceCalls.SendAsync(method, url, body, message => message.Content.ReadAsStringAsync()).ConfigureAwait(false);
            return (status, text);
        }

        /// <summary>The service's reason for a refusal (the text of a 4xx answer), else ConnectionProblemMessage.</summary>
        protected static string ReasonOf(int status, string text)
        {
            return status >= 400 && status < 500 && !string.IsNullOrWhiteSpace(text) ? text : ConnectionProblemMessage;
        }

        #endregion

        #region Dashboard

        private IMvxCommand showDashboardCommand;

        /// <summary>Side-menu row: opens the dashboard (navigation not awaited).</summary>
        public IMvxCommand ShowDashboardCommand => showDashboardCommand ??= new MvxCommand(() => NavigationService?.Navigate<DashboardViewModel>());

        #endregion

        #region Workouts

        /// <summary>Opens the workouts list.</summary>
        public IMvxCommand ShowWorkoutCommand => new MvxCommand(() => NavigationService.Navigate<WorkoutsViewModel>());

        /// <summary>
        /// Whether the signed-in user's role may watch the item: Subscriber, Trial, Expired and
        /// Military each by their own flag; any other role may not.
        /// </summary>
        public static bool RoleCanWatch(IViewPermissions item)
        {
            return RoleCanWatch(item.SubsCanWatch, item.TrialCanWatch, item.ExpCanWatch, item.MilitaryCanWatch);
        }

        /// <summary>RoleCanWatch for an item that has the four watch flags but not IViewPermissions.</summary>
        public static bool RoleCanWatch(bool subsCanWatch, bool trialCanWatch, bool expCanWatch, bool militaryCanWatch)
        {
            switch (SecurityContext.UserRoleType)
            {
                case UserTypeResources.Subscribers: return subsCanWatch;
                case UserTypeResources.TrialUsers: return trialCanWatch;
                case UserTypeResources.ExpiredUsers: return expCanWatch;
                case UserTypeResources.MilitaryUsers: return militaryCanWatch;
                default: return false;
            }
        }

        /// <summary>
        /// Makes the workout the one in progress (SessionContext.CachedWorkout) for the signed-in
        /// user, starting now, and stores its resume record (SessionContext.SavedWorkout).
        /// </summary>
        protected void BeginWorkout(WorkoutsCache workout, WorkoutTypes type)
        {
            workout.UserId = SecurityContext.UserId;
            workout.StartTime = DateTime.Now;
            SessionContext.CachedWorkout = workout;
            SessionContext.WithoutHRM = true;
            SessionContext.SavedWorkout = new UnfinishedWorkout
            {
                UserId = workout.UserId,
                WorkoutType = type,
                VideoId = workout.VideoId,
                UserProgramVideoId = workout.UserProgramVideoId,
                PreviousSection = workout.PreviousSection
            };
            DBService.InsertUpdateItem(SessionContext.SavedWorkout);
        }

        /// <summary>
        /// Logs a finished workout on the service (api/workouts/completeworkout), which stores it
        /// and awards its points, and deletes its stored row, if any. Null when the service could
        /// not be reached or refused it; the row then stays for a later try. Blocks until the
        /// service answers.
        /// </summary>
        public CompleteWorkoutResult SynchronizeWorkoutData(WorkoutsCache workout)
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var content = new StringContent(JsonBaseConverter.SerializeObject(workout), Encoding.UTF8, "application/json");
                    var response = client.Client.PostAsync("api/workouts/completeworkout", content).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        return null;

                    var result = JsonBaseConverter.DeserializeObject<CompleteWorkoutResult>(response.Content.ReadAsStringAsync().Result);
                    if (workout.Id != 0)
                        DBService.DeleteItem(workout);
                    return result;
                }
            }
            catch (Exception ex)
            {
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return null;
            }
        }

        #endregion

        #region Program, calendar and preferences

        private MvvmCross.Commands.IMvxCommand showMyProgramCommand;
        private MvvmCross.Commands.IMvxCommand showPreferencesCommand;

        /// <summary>Opens my program (MyProgramViewModel).</summary>
        public MvvmCross.Commands.IMvxCommand ShowMyProgramCommand => showMyProgramCommand ??= new MvvmCross.Commands.MvxCommand(() => NavigationService.Navigate<MyProgramViewModel>());

        /// <summary>Opens the preferences (PreferencesViewModel).</summary>
        public MvvmCross.Commands.IMvxCommand ShowPreferencesCommand => showPreferencesCommand ??= new MvvmCross.Commands.MvxCommand(() => NavigationService.Navigate<PreferencesViewModel>());

        /// <summary>
        /// The user's workouts from today on, for the calendar reminders. Sends the stored
        /// ETag.CalendarEventTag and stores the new one; null when the service has nothing newer
        /// than that tag (the calendar holds these workouts already) or when the call failed
        /// (HasException).
        /// </summary>
        public async Task<ProgramForReminderModel> GetUserProgramForCalendarReminder()
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var eTag = DBService.GetItem<ETag>();
                    if (!string.IsNullOrEmpty(eTag?.CalendarEventTag))
                        client.AddETag(eTag.CalendarEventTag);
                    var response = await client.Client.GetAsync("api/userprograms/getuserprogramforcalendarreminder");
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        SessionContext.StatusCode = (int)response.StatusCode;
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }

                    var tag = client.GetEtagFromHttpResponseMessage(response);
                    if (string.IsNullOrEmpty(tag) && !string.IsNullOrEmpty(eTag?.CalendarEventTag))
                        return null;
                    var program = JsonBaseConverter.DeserializeObject<ProgramForReminderModel>(await response.Content.ReadAsStringAsync());
                    eTag ??= new ETag();
                    eTag.CalendarEventTag = tag;
                    DBService.InsertUpdateItem(eTag);
                    return program;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return null;
            }
        }

        /// <summary>
        /// The user's program with its weeks (api/userprograms/getuserprogram). Blocks; on failure
        /// sets HasException (never clears it) and returns null.
        /// </summary>
        protected Models.MyProgram.UserProgramModel GetUserProgram()
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.GetAsync("api/userprograms/getuserprogram").Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        SessionContext.StatusCode = (int)response.StatusCode;
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }
                    return JsonBaseConverter.DeserializeObject<Models.MyProgram.UserProgramModel>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return null;
            }
        }

        /// <summary>
        /// Puts the user on the program (api/userprograms/changeprogram): from week 1 this week
        /// when restart, else at the week the current program is in. Blocks; on failure sets
        /// HasException (never clears it) and returns false.
        /// </summary>
        protected bool ChangeProgram(int programId, bool restart)
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var content = new System.Net.Http.StringContent(JsonBaseConverter.SerializeObject(new { ProgramId = programId, Restart = restart }), System.Text.Encoding.UTF8, "application/json");
                    var response = client.Client.PostAsync("api/userprograms/changeprogram", content).Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        SessionContext.StatusCode = (int)response.StatusCode;
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }
                    SecurityContext.IsProgramFinished = false;
                    SessionContext.ReprocessCalendar = true;
                    return true;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return false;
            }
        }

        /// <summary>
        /// Saves a week's rows (api/userprograms/alterprogramweeklatest) and publishes
        /// SetCalendarEventsMesage; blocks. Week is the saved week with its new ids (null when the
        /// service sent none); Failed, with Week null, when the call was refused or threw.
        /// </summary>
        protected (bool Failed, ProgramWeekEditModel Week) PostWeek(Func<object> programToWeekSave)
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var content = new StringContent(JsonBaseConverter.SerializeObject(programToWeekSave()), Encoding.UTF8, "application/json");
                    var response = client.Client.PostAsync("api/userprograms/alterprogramweeklatest", content).Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());

                    var week = JsonBaseConverter.DeserializeObject<ProgramWeekEditModel>(response.Content.ReadAsStringAsync().Result);
                    // The calendar refresh is published before the answer is checked for a week.
                    Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new Messages.SetCalendarEventsMesage(this));
                    return (false, week);
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return (true, null);
            }
        }

        /// <summary>What PostWeek sends for a week: its UserProgramVideosList, "DAY OFF" rows included.</summary>
        protected static object WeekRows(UserProgramWeeks week)
        {
            return new { weekId = week.Id, programVideos = week.UserProgramVideosList.Select(x => new { x.Id, Day = x.DayNumber, x.Ordinal, x.VideoId }) };
        }

        #endregion

        #region Tracker

        /// <summary>Each Show* command here opens a tracker screen through the NavigationService.</summary>
        public IMvxCommand ShowScorecard => new MvxCommand(() => NavigationService.Navigate<ScoreCardViewModel>());

        public IMvxCommand ShowStatsCommand => new MvxCommand(() => NavigationService.Navigate<StatsViewModel>());

        /// <summary>Opens the measurements (weight first).</summary>
        public IMvxCommand ShowMeasureCommand => new MvxCommand(() => NavigationService.Navigate<MeasurementsViewModel>());

        public IMvxCommand ShowProgressPicsCommand => new MvxCommand(() => NavigationService.Navigate<ProgressPicsViewModel>());

        public IMvxCommand ShowLeaderboardCommand => new MvxCommand(() => NavigationService.Navigate<LeaderboardViewModel>());

        public IMvxCommand ShowPrizesBaseCommand => new MvxCommand(() => NavigationService.Navigate<PrizesViewModel>());

        #endregion

        #region Nutrition

        private IMvxCommand showNutritionPlanSelectionCommand;
        private IMvxCommand showNutritionDashboardCommand;
        private IMvxCommand showNutritionAllRecipesCommand;

        /// <summary>Opens the choice of an eating plan.</summary>
        public IMvxCommand ShowNutritionPlanSelectionCommand =>
            showNutritionPlanSelectionCommand ??= new MvxCommand(() => NavigationService.Navigate<NutritionPlanSelectionViewModel>());

        /// <summary>Opens the dashboard of SessionContext.UserCurrentNutritionPlan, which GetUserCurrentNutritionPlan loads.</summary>
        public IMvxCommand ShowNutritionDashboardCommand =>
            showNutritionDashboardCommand ??= new MvxCommand(() => NavigationService.Navigate<NutritionDashboardViewModel>());

        /// <summary>Opens the recipes on the all-recipes tab.</summary>
        public IMvxCommand ShowNutritionAllRecipesCommand =>
            showNutritionAllRecipesCommand ??= new MvxCommand(() => NavigationService.Navigate<NutritionRecipesViewModel, object>(new { allRecipes = true }));

        /// <summary>Loads the meal types into SessionContext.MealTypes; a failed call keeps the old ones and sets HasException. Blocks.</summary>
        public void GetNutritionMealTypes()
        {
            var mealTypes = NutritionRequest<List<MealTypeModel>>(HttpMethod.Get, "api/EatingPlan/GetMealTypes").Result;
            if (!HasException)
                SessionContext.MealTypes = mealTypes;
        }

        /// <summary>
        /// Loads the user's eating plan into SessionContext.UserCurrentNutritionPlan and returns it:
        /// null when the user has none, or when the call failed (HasException). Blocks.
        /// </summary>
        public UserNutritionPlanModel GetUserCurrentNutritionPlan()
        {
            var plan = NutritionRequest<UserNutritionPlanModel>(HttpMethod.Get, "api/UserEatingPlan/GetCurrent").Result;
            if (!HasException)
                SessionContext.UserCurrentNutritionPlan = plan;
            return plan;
        }

        /// <summary>
        /// Sends a request of the nutrition area with the body as JSON and reads the answer as T
        /// (byte[] gives the bytes; an empty answer gives default). Any failure gives default and
        /// sets HasException; SessionContext.StatusCode keeps the status (-1 without an answer).
        /// </summary>
        protected async Task<T> NutritionRequest<T>(HttpMethod method, string url, object body = null)
        {
            var (status, answer, _) = await ServiceCalls.SendAsync(method, url, body, async message =>
            {
                var bytes = message.IsSuccessStatusCode ? await message.Content.ReadAsByteArrayAsync().ConfigureAwait(false) : null;
                if (bytes == null || bytes.Length == 0)
                    return default;
                return typeof(T) == typeof(byte[]) ? (T)(object)bytes : JsonBaseConverter.DeserializeObject<T>(Encoding.UTF8.GetString(bytes));
            }).ConfigureAwait(false);
            HasException = status < 200 || status > 299;
            return answer;
        }

        #endregion

        #region TV, guide, messages, settings and background jobs

        private IMvxCommand showPriverenCommand;
        private IMvxCommand showGuideCommand;
        private IMvxCommand showMessagesCommand;
        private IMvxCommand showSettingsCommand;
        private IMvxCommand showSupportCommand;

        /// <summary>Opens the TV shows and weekly guides.</summary>
        public IMvxCommand ShowPriverenCommand => showPriverenCommand ??= new MvxCommand(() => NavigationService?.Navigate<PriverenViewModel>());

        /// <summary>Opens the user guide.</summary>
        public IMvxCommand ShowGuideCommand => showGuideCommand ??= new MvxCommand(() => NavigationService?.Navigate<GuideViewModel>());

        /// <summary>Opens the inbox.</summary>
        public IMvxCommand ShowMessagesCommand => showMessagesCommand ??= new MvxCommand(() => NavigationService?.Navigate<MessagesViewModel>());

        /// <summary>Opens the settings on the downloads page.</summary>
        public IMvxCommand ShowSettingsCommand => showSettingsCommand ??= new MvxCommand(() => NavigationService?.Navigate<SettingsViewModel>());

        /// <summary>Opens the support page.</summary>
        public IMvxCommand ShowSupportCommand => showSupportCommand ??= new MvxCommand(() => NavigationService?.Navigate<SupportViewModel>());

        #endregion
    }
}
