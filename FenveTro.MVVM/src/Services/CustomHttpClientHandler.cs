/*
 * Message handler that sits under the app's HttpClient and turns connectivity and status codes
 * into shared session state. When the device is offline, SendAsync answers with a 503 of its own;
 * otherwise it sends the request and inspects the response. A 200 with a userdata header first
 * refreshes the auth cookie through UpdateAuthCookie, then UpdateUserInformationCore deserializes
 * the header into the static SecurityContext and the stored Login row. The 417, 401 and 503 codes
 * set SessionContext flags, and an exception inside the send is returned as a 500 response instead
 * of being thrown.
 */
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using ModernHttpClient;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Networking;
using Logger = FenveTro.MVVM.Helpers.Logger;
using DeviceInfo = Microsoft.Maui.Devices.DeviceInfo;

namespace FenveTro.MVVM.Services
{
    public class CustomHttpClientHandler : NativeMessageHandler
    {
        /// <summary>
        /// Both services are resolved from the MvvmCross container in field initializers, so they
        /// must be registered before any handler is constructed.
        /// </summary>
        readonly IMvxJsonConverter jsonConverter = Mvx.IoCProvider.Resolve<IMvxJsonConverter>();
        readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        /// <summary>
        /// Re-entry guard for UpdateUserInformationCore: while it is set, further calls return at
        /// once, and every exit path of that method clears it again.
        /// </summary>
        private bool updateInProgress;
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                // This check runs before sending: with no internet access, no request goes out.
                // The synthetic 503 returns before the maintenance branch below, so it never sets
                // IsMaintenanceMode.
                if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
                    return new HttpResponseMessage()
                    {
                        StatusCode = HttpStatusCode.ServiceUnavailable,
                        Content = new StringContent("Error: The Internet connection appears to be offline."),
                    };

                var response = await base.SendAsync(request, cancellationToken);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Header names are matched without regard to case by lower-casing them; only
                    // the first value of the first matching header is used.
                    if (response.Headers.Any(h => h.Key.ToLower() == "userdata"))
                    {
                        var userDataHeader = response.Headers.First(h => h.Key.ToLower() == "userdata").Value.FirstOrDefault();
                        // A missing or empty value leaves cookie and user state as they were,
                        // though IsMaintenanceMode is still cleared below.
                        if (!string.IsNullOrEmpty(userDataHeader))
                        {
                            // userdata might be a request with redirection so the request authcookie might not match the userdata
                            // therefore we should work with the last request uri and the origin server to get the appropriate cookie.
                            UpdateAuthCookie(request.RequestUri);

                            // This must run after UpdateAuthCookie, because the Login record
                            // written inside serializes SecurityContext.AuthCookie; in the reverse
                            // order, the stored row would hold the previous cookie.
                            UpdateUserInformationCore(userDataHeader);
                        }
                    }
                    //It is important that the maintenance mode is not set true at the very beginning due to opening the splash screen
                    //after the maintenance mode, there might be a kind of server fallback in the Android application,
                    //and since it is still under maintenance, the page might even load - although it should only load the maintenance page
                    SessionContext.IsMaintenanceMode = false;
                }
                else if (response.StatusCode == HttpStatusCode.ExpectationFailed)
                {
                    // A 417 sets HasExpectationFailed but clears HasCookieException, while the 401
                    // branch below sets both; this is how SessionContext tells the two codes
                    // apart.
                    SessionContext.HasExpectationFailed = true;
                    SessionContext.HasCookieException = false;
                    SessionContext.IsMaintenanceMode = false;
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    SessionContext.HasExpectationFailed = true;
                    SessionContext.HasCookieException = true;
                    SessionContext.IsMaintenanceMode = false;

                    // Failed calls to the mobile login endpoint are not logged. For other paths,
                    // the log records only whether an AuthCookie is held, never its value.
                    if (!request.RequestUri.AbsolutePath.Contains("/svc/api/account/mobilelogin"))
                    {
                        // log on cookie exceptions
                        if (SecurityContext.AuthCookie != null)
                            Logger.Track("Cookie Exception: AuthCookie: [set] Request Url: " + request.RequestUri.AbsolutePath);
                        else
                            Logger.Track("Cookie Exception: AuthCookie: NULL Request Url: " + request.RequestUri.AbsolutePath);
                    }
                }
                else if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    // ReasonPhrase may be null, so it is lower-cased with null checks, which makes
                    // the match on "under maintenance" case-insensitive.
                    string responseMsg = response?.ReasonPhrase?.ToLower();
                    // The IsMaintenanceMode guard makes the switch, and the Android navigation,
                    // happen once; a later 200, 417 or 401 clears the flag and arms it again.
                    // Example: two 503 replies in a row whose reason is "Under Maintenance"
                    // navigate only on the first.
                    if (!SessionContext.IsMaintenanceMode &&
                        responseMsg != null &&
                        responseMsg.Contains("under maintenance"))
                    {
                        SessionContext.IsMaintenanceMode = true;
                        if (DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
                        {
                            // in android client app, a server fallback might have happened
                            // since the network is operating instead of offline, it is considered as a success
                            // therefore the maintenance page is opened explicitly
                            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
                            await navigationService.Navigate<MaintenanceViewModel>();
                        }
                    }
                }
                // Other status codes, such as 404 or 500, pass through without touching any
                // session flag.
                return response;
            }
            catch (Exception ex)
            {
                // Any exception from the try, including cancellation through cancellationToken, is
                // logged as a warning and turned into a 500 whose content holds the exception
                // message.
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return new HttpResponseMessage()
                {
                    StatusCode = HttpStatusCode.InternalServerError,
                    Content = new StringContent("Error: " + ex.Message),
                };
            }
        }

        /// <summary>
        /// Takes the named auth cookie stored for uri, widens it into a cookie for the whole
        /// service base address and records it in SecurityContext.AuthCookie; exceptions are logged
        /// and swallowed.
        /// </summary>
        public void UpdateAuthCookie(Uri uri)
        {
            try
            {

                // CookieContainer returns only the cookies whose domain and path match uri.
                var cookies = CookieContainer.GetCookies(uri).Cast<Cookie>();

                var cookie = cookies.FirstOrDefault(c => c.Name == ServicesConfiguration.CookieName);
                if (cookie != null)
                {
                    // Widening the path to "/" lets the cookie go out with every request under the
                    // base address, not only below the path it was issued for. Example: a cookie
                    // issued for /svc/api/account would otherwise miss /svc/api/program.
                    cookie.Path = "/";
                    var baseAddress = new Uri(ServicesConfiguration.ServiceUrlBase);

                    // add a new up-to-date cookie, if it is already contained in the cookie container, it will be updated.
                    CookieContainer.Add(baseAddress, cookie);
                    SecurityContext.AuthCookie = cookie;
                }
                else
                {
                    // The log records only whether a cookie is set, never its value.
                    var currentAuthCookie = SecurityContext.AuthCookie != null ? "[set]" : "NULL";
                    var updatedAuthCookie = cookie != null ? "[set]" : "NULL";
                    Logger.Track("Couldn't update cookie value. Current AuthCookie: " + currentAuthCookie + " Updated AuthCookie: " + updatedAuthCookie + " Request Url: " + uri.AbsolutePath);
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        /// <summary>
        /// Applies the JSON user data from the response header to SecurityContext and, when a
        /// matching local Login row exists, to the database. A call made while another is running
        /// returns without effect.
        /// </summary>
        public void UpdateUserInformationCore(string result)
        {
            try
            {
                if (updateInProgress) return;
                updateInProgress = true;
                var userInformation = jsonConverter.DeserializeObject<LoginResult>(result);

                // A result that is null or not logged in leaves SecurityContext as it was, so such
                // a header does not overwrite the current user's data.
                if (userInformation == null || !userInformation.IsLoggedIn)
                {
                    updateInProgress = false;
                    return;
                }

                SecurityContext.AuthenticationType = userInformation.AuthenticationType;
                SecurityContext.CreatedOn = userInformation.CreatedOn;
                SecurityContext.IsAuhenticated = userInformation.IsAuhenticated;
                SecurityContext.IsLockedOut = userInformation.IsLockedOut;
                SecurityContext.LastPasswordChanged = userInformation.LastPasswordChanged;
                SecurityContext.UserName = userInformation.UserName;
                SecurityContext.UserId = userInformation.UserId;

                // The role and the expired-text message change only when the role differs.
                // Example: a change from "Subscriber" to "Expired" publishes true; from "Expired"
                // to "Subscriber" with IsGracePeriod false it publishes false; an unchanged role
                // publishes nothing.
                if (SecurityContext.UserRoleType != userInformation.UserRoleType)
                {
                    SecurityContext.UserRoleType = userInformation.UserRoleType;
                    // IsGracePeriod is read from SecurityContext as it already stands; this method
                    // never assigns it.
                    if(SecurityContext.UserRoleType == "Expired" || (SecurityContext.UserRoleType == "Subscriber" && SecurityContext.IsGracePeriod))                        
                        messenger.Publish(new ToggleExpiredUserTextMessage(new object(), true));
                    else
                        messenger.Publish(new ToggleExpiredUserTextMessage(new object(), false));
                }
                
                SecurityContext.UserRoleTypeId = userInformation.UserRoleTypeId;
                SecurityContext.IsSignupCompleted = userInformation.IsSignupCompleted;
                SecurityContext.HasHRM = userInformation.PairedHRM;
                SecurityContext.Nickname = userInformation.Nickname;
                SecurityContext.Email = userInformation.Email;
                SecurityContext.Name = userInformation.Name;

                // This records the device's local time of the update, not a value from the server.
                SecurityContext.LastLoggedIn = DateTime.Now;
                SecurityContext.ApiKey = userInformation.ApiKey;
                SecurityContext.LowBandwidthMobile = userInformation.LowBandwithMobile;
                SecurityContext.IsMeasurementMetric = userInformation.IsMeasurementMetric;
                SecurityContext.OrganizationName = userInformation.OrganizationName;

                SecurityContext.ProgramId = userInformation.ProgramId;
                SecurityContext.IsProgramFinished = userInformation.IsProgramFinished;
                SecurityContext.ShouldCompleteProfile = userInformation.ShouldCompleteProfile;
                SecurityContext.ShouldPurchaseSubscription = userInformation.ShouldPurchaseSubscription;
                SecurityContext.TargetHRZoneLB = userInformation.TargetHRZoneLB;
                SecurityContext.TargetHRZoneUB = userInformation.TargetHRZoneUB;

                // The record is built from SecurityContext rather than from userInformation, so
                // fields this method does not assign, such as Gender, Age and ProfilePicture, keep
                // whatever SecurityContext already holds.
                var user = new Login
                {
                    AuthenticationType = SecurityContext.AuthenticationType,
                    AuthCookie = jsonConverter.SerializeObject(SecurityContext.AuthCookie),
                    CreatedOn = SecurityContext.CreatedOn,
                    IsAuhenticated = SecurityContext.IsAuhenticated,
                    IsLockedOut = SecurityContext.IsLockedOut,
                    LastPasswordChanged = SecurityContext.LastPasswordChanged,
                    UserName = SecurityContext.UserName,
                    UserId = SecurityContext.UserId,
                    UserRoleType = SecurityContext.UserRoleType,
                    Gender = SecurityContext.Gender,
                    IsExternal = SecurityContext.IsExternal,
                    IsSignupCompleted = SecurityContext.IsSignupCompleted,
                    PairedHRM = SecurityContext.PairedHRM,
                    HasHRM = SecurityContext.HasHRM,
                    Age = SecurityContext.Age,
                    CurrentWeight = SecurityContext.CurrentWeight,
                    Nickname = SecurityContext.Nickname,
                    Email = SecurityContext.Email,
                    Name = SecurityContext.Name,
                    TargetHRZoneLB = SecurityContext.TargetHRZoneLB,
                    TargetHRZoneUB = SecurityContext.TargetHRZoneUB,
                    HasSystemMailRestriction = SecurityContext.HasSystemMailRestriction,
                    StartingWeight = SecurityContext.StartingWeight,
                    LastLoggedIn = SecurityContext.LastLoggedIn,
                    ApiKey = SecurityContext.ApiKey,
                    LowBandwidthMobile = SecurityContext.LowBandwidthMobile,
                    IsMeasurementMetric = SecurityContext.IsMeasurementMetric,
                    ProfilePicture = SecurityContext.ProfilePicture,
                    OrganizationName = SecurityContext.OrganizationName,
                    ProgramId = SecurityContext.ProgramId,
                    IsProgramFinished = SecurityContext.IsProgramFinished,
                    ShouldCompleteProfile = SecurityContext.ShouldCompleteProfile,
                    ShouldPurchaseSubscription = SecurityContext.ShouldPurchaseSubscription
                };

                var db = Mvx.IoCProvider.Resolve<IDatabaseService>();
                // Rows are matched by UserName. Without a stored row nothing is written, so this
                // path only refreshes an existing login and never creates one.
                var login = db.GetItem<Login>(x => x.UserName == SecurityContext.UserName);
                if (login != null)
                {
                    // Carrying the stored row's Id makes the new record refer to that row.
                    user.Id = login.Id;
                    db.InsertUpdateItem(user);
                }
                updateInProgress = false;
            }
            catch (Exception ex)
            {
                // The flag is cleared here too, so one failed update does not block later ones.
                updateInProgress = false;
                var currentAuthCookie = SecurityContext.AuthCookie != null ? "[set]" : "NULL";
                Logger.Track("Couldn't update the user information from response header. AuthCookie: " + currentAuthCookie + "\n " + ex);
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }
    }
}
