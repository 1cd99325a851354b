using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Logs in with Email and Password and sends the forgot-password mail. A successful login
    /// leaves the user in SecurityContext and the Login row, both written by CustomHttpClientHandler
    /// from the answer's userdata header; SecurityContext.ShouldPurchaseSubscription and
    /// ShouldCompleteProfile then tell where the app goes on.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private string email;
        private string password;
        private string errorText;
        private bool isAuthorized;
        private LoginResult loginResult;
        private IMvxCommand showRegisterCommand;

        public LoginViewModel()
        {
            ForgotPassword = new MvxCommand(SendForgotPassword);
        }

        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        /// <summary>What the screen shows after a refused login or forgot-password request.</summary>
        public string ErrorText
        {
            get => errorText;
            set => SetProperty(ref errorText, value);
        }

        public bool IsAuthorized
        {
            get => isAuthorized;
            set => SetProperty(ref isAuthorized, value);
        }

        /// <summary>The last login's answer; never null after DoLogin, with Reason set when refused.</summary>
        public LoginResult LoginResult
        {
            get => loginResult;
            set => SetProperty(ref loginResult, value);
        }

        public string ForgotEmail { get; set; }

        /// <summary>True when the forgot-password mail was sent.</summary>
        public bool IsSuccess { get; set; }

        /// <summary>Sends the mail to ForgotEmail; blocks until the service answers.</summary>
        public IMvxCommand ForgotPassword { get; }

        /// <summary>Opens sign-up (RegisterView) for someone without an account.</summary>
        public IMvxCommand ShowRegisterCommand => showRegisterCommand ??= new MvxCommand(() => NavigationService?.Navigate<RegisterViewModel>());

        /// <summary>Forgets the outcome of an earlier login.</summary>
        public void Init(object parameter)
        {
            HasException = false;
            IsAuthorized = false;
            LoginResult = null;
            ErrorText = string.Empty;
        }

        /// <summary>
        /// Logs in. The stored Login row is replaced by one for this user before the call, because
        /// the handler only updates an existing row; a refused login removes it again. Refusals
        /// (wrong credentials, old version) leave the service's Reason in LoginResult and ErrorText;
        /// a failed call sets HasException.
        /// </summary>
        public async Task DoLogin()
        {
            Init(null);
            SessionContext.StatusCode = 200;
            var userName = Email?.Trim().ToLowerInvariant();
            try
            {
                DBService.DeleteItems<Login>();
                DBService.InsertUpdateItem(new Login { UserName = userName });
                SecurityContext.AuthCookie = null;
                using (var client = new ServicesClient())
                {
                    var json = JsonBaseConverter.SerializeObject(new
                    {
                        Email = userName,
                        Password,
                        SessionContext.DeviceType,
                        AppVersion = AppInfo.VersionString,
                        Platform = DeviceInfo.Platform.ToString()
                    });
                    var message = await client.Client.PostAsync("api/account/mobilelogin", new StringContent(json, Encoding.UTF8, "application/json"));
                    var text = await message.Content.ReadAsStringAsync();
                    SessionContext.StatusCode = (int)message.StatusCode;
                    LoginResult = text.StartsWith('{') ? JsonBaseConverter.DeserializeObject<LoginResult>(text) : new LoginResult();
                    IsAuthorized = message.StatusCode == HttpStatusCode.OK && LoginResult.IsLoggedIn && SecurityContext.AuthCookie != null;
                }
            }
            catch (Exception ex)
            {
                SessionContext.StatusCode = -1;
                LoginResult = new LoginResult();
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }

            if (IsAuthorized)
            {
                SessionContext.HasExpectationFailed = false;
                SessionContext.HasCookieException = false;
                SessionContext.IsAppVersionSupported = LoginResult.PassedVersionControl;
                SessionContext.IsVersionUpdateAvailable = !LoginResult.IsMostRecentVer;
                return;
            }

            DBService?.DeleteItems<Login>();
            HasException = LoginResult.Reason == null;
            LoginResult.Reason ??= ConnectionProblemMessage;
            ErrorText = LoginResult.Reason;
        }

        /// <summary>
        /// Logs the user of the stored Login row in again, as a start after a run that ended without a
        /// logout does: SecurityContext from the row (the cookie from its JSON), then refreshed by the
        /// service's answer. A session the service refuses (401) deletes the row and clears
        /// SecurityContext. IsAuthorized tells whether the user is logged in.
        /// </summary>
        public async Task RestoreLogin()
        {
            Init(null);
            var login = DBService?.GetItem<Login>();
            if (string.IsNullOrEmpty(login?.AuthCookie))
                return;
            foreach (var property in typeof(Login).GetProperties())
                if (typeof(SecurityContext).GetProperty(property.Name) is { } target && target.PropertyType == property.PropertyType)
                    target.SetValue(null, property.GetValue(login));
            SecurityContext.AuthCookie = JsonBaseConverter.DeserializeObject<Cookie>(login.AuthCookie);
            var (status, _) = await CallService(HttpMethod.Get, "api/usermanagement/GetUserSubscriptionInfo");
            IsAuthorized = status != (int)HttpStatusCode.Unauthorized;
            if (IsAuthorized)
                return;
            DBService.DeleteItems<Login>();
            SecurityContext.Clear();
        }

        private void SendForgotPassword()
        {
            IsSuccess = false;
            HasException = false;
            if (string.IsNullOrWhiteSpace(ForgotEmail))
            {
                ErrorText = "Please enter your e-mail address.";
                return;
            }
            try
            {
                using (var client = new ServicesClient())
                {
                    var json = JsonBaseConverter.SerializeObject(new { Email = ForgotEmail.Trim() });
                    var message = client.Client.PostAsync("api/account/forgotpassword", new StringContent(json, Encoding.UTF8, "application/json")).Result;
                    SessionContext.StatusCode = (int)message.StatusCode;
                    IsSuccess = message.StatusCode == HttpStatusCode.OK;
                    var text = message.Content.ReadAsStringAsync().Result;
                    ErrorText = IsSuccess ? string.Empty : string.IsNullOrEmpty(text) ? ConnectionProblemMessage : text;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                ErrorText = ConnectionProblemMessage;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }
    }
}
