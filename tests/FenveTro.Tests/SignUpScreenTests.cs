using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using FenveTro.MVVM;
using FenveTro.MVVM.ViewModels;
using Plugin.InAppBilling;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// Sign-up, log-in, subscriptions, the password change, log-out and the version, maintenance and session gates,
    /// through the host as a user does them.
    /// </summary>
    [Collection("Host")]
    public sealed class SignUpScreenTests
    {
        /// <summary>
        /// Meets the sign-up form's rules and is the password that both the UI helpers and
        /// app.SignUpAsync use, so users made either way can log in with it.
        /// </summary>
        private const string Password = "Secret-123";
        private readonly HostApp app;

        /// <summary>
        /// xUnit passes in the single HostApp of the "Host" collection, so all these tests share
        /// one device, one app setup and one back end.
        /// </summary>
        public SignUpScreenTests(HostApp app)
        {
            this.app = app;
        }

        /// <summary>From the intro through sign-up's first step to the subscription step (its answers come from Task.Run).</summary>
        private Device SignUp(string email)
        {
            // A new install, so the intro screen with the free-trial button shows first.
            var device = app.Start();
            device.Tap("buttonStartFreeTrial");
            device.Type("etFirstName", "Ann");
            device.Type("etLastName", "Example");
            device.Type("etEmail", email);
            device.Type("etPassword", Password);
            device.Type("etConfirmPassword", Password);
            // The account is created on the back end by this tap; Settle waits for the Task.Run
            // answer before the caller reads the screen.
            device.Tap("btnCreateAccount");
            app.Settle();
            return device;
        }

        /// <summary>A user signed up earlier logs in from the intro.</summary>
        private async Task<Device> LogIn(string email)
        {
            var device = app.Start();
            // The account is made through the view model rather than the UI, so the test covers
            // only the log-in screens.
            await app.SignUpAsync(email, Password);
            app.LogIn(email, Password);
            return device;
        }

        /// <summary>
        /// Opens the subscription screen as the settings' subscription tab and the expired banner do
        /// (ShowSubscriptionCommand).
        /// </summary>
        private string OpenSubscription(Device device)
        {
            // The command navigates, so it runs on the main looper; the 0 is only the lambda's
            // result and is not used.
            global::Android.OS.Looper.MainLooper.Invoke(() =>
            {
                new BaseViewModel().ShowSubscriptionCommand.Execute();
                return 0;
            });
            device.WaitIdle();
            // Returns the screen once its loading dialog is gone, so callers can assert on the
            // loaded subscription data.
            return app.Wait("tv_loading", false);
        }

        [Fact]
        public void Sign_up_creates_the_account_and_shows_the_subscription_step()
        {
            // The screen text starts with the top activity ("== Name") and then its fragments, so
            // StartsWith checks both the view and the step shown.
            var screen = SignUp("new@example.com").Screen();

            Assert.StartsWith("== RegisterView\nfragments: SignUpSubscriptionView", screen);
            Assert.Contains("tv_mail TextView \"new@example.com\"", screen);
            Assert.Contains("rl_bestvalue TextView \"Best value\"", screen);
            var user = app.Server.Data.Account.FindUser("new@example.com");
            // One tuple check covers the server's name, role and purchase flag: a new sign-up is a
            // Trial who still has to buy a subscription.
            Assert.Equal(("Ann Example", "Trial", true), (user.Name, user.RoleType, user.ShouldPurchaseSubscription));
        }

        [Fact]
        public void An_unpaid_purchase_is_refused_and_the_user_stays_on_the_subscription_step()
        {
            var device = SignUp("unpaid@example.com");

            device.Tap("btn_startfreetrial");

            var screen = device.Screen();
            Assert.StartsWith("== RegisterView\nfragments: SignUpSubscriptionView", screen);
            Assert.Contains("toast: Your purchase could not be completed. Please try again.", screen);
            Assert.Equal("Trial", app.Server.Data.Account.FindUser("unpaid@example.com").RoleType);
        }

        [Fact]
        public void A_paid_purchase_goes_on_through_the_profile_steps_in_metric_units_to_the_dashboard_and_tracker()
        {
            var device = SignUp("paid@example.com");
            // Paid is set only around this tap, so later purchases in the run are refused again.
            CrossInAppBilling.SetPaidForTests(true);
            device.Tap("btn_startfreetrial");
            CrossInAppBilling.SetPaidForTests(false);
            app.Wait("fragments: SignUpBirthDayView");

            device.Tap("img_calendar");
            device.Type("date", "1990-05-17");
            device.Tap("OK");
            device.Tap("btn_next");
            device.Tap("tv_metric");
            // With metric chosen, the two height fields are metres and centimetres: 1 and 68 are
            // stored as a height of 168.
            device.Type("et_heightfirst", "1");
            device.Type("et_heightsecond", "68");
            device.Type("et_weight", "62.5");
            // Checks that this profile step keeps the activity in portrait.
            Assert.Equal(global::Android.Content.PM.ScreenOrientation.Portrait, device.TopActivity.RequestedOrientation);
            device.Tap("btn_next");
            device.Tap("Male");
            device.Tap("btn_next");
            // Going back one step and forward again must keep the values already entered, since
            // the saved profile is checked below.
            device.Tap("btn_previous");
            device.Tap("btn_next");
            device.Tap("tvReferralSources");
            device.Type("numberPicker", "2");
            device.Tap("OK");
            device.Tap("btn_save");

            // The dashboard sends the new user, on the default program, on to the program selection.
            Assert.StartsWith("== ProgramSelectionView", app.Wait("btnSelectProgram"));
            var user = app.Server.Data.Account.FindUser("paid@example.com");
            Assert.Equal(("Subscriber", false, false), (user.RoleType, user.ShouldPurchaseSubscription, user.ShouldCompleteProfile));
            var profile = app.Server.Data.SignUp.ProfileOf(user.Id);
            // Checks the profile the server stored from the steps above, including the weight of
            // 62.5 and the height of 168 worked out from the two height fields.
            Assert.Equal((new DateTime(1990, 5, 17), 62.5, 168, 0), (profile.BirthDate, profile.Weight, profile.Height, profile.Gender));
            // Back to the dashboard, then the tracker's weight in the units entered.
            device.Back();
            // The side menu entries are tapped by index; this one leads to the screen that has the
            // btnViewMsr button.
            device.Tap("llSideMenu 3");
            app.Wait("tv_loading", false);
            device.Tap("btnViewMsr");
            var weight = app.Wait("StartWeight TextView \"62.5\"");
            // The BMI follows from the profile: 62.5 / (1.68 × 1.68) ≈ 22.14, shown as 22.1.
            Assert.Contains("StartWeightBmi TextView \"22.1\"", weight);
            Assert.Contains("WeightLeft TextView \"62kg left\"", weight);
        }

        [Fact]
        public void Back_asks_before_logging_out_then_shows_the_login_screen()
        {
            var device = SignUp("leave@example.com");
            // Read before the log-out so the server-side session can still be looked up once the
            // app has cleared its own copy.
            var session = SecurityContext.AuthCookie.Value;

            device.Back();
            Assert.Contains("Are you sure you want to log out, Ann?", device.Screen());
            device.Tap("Yes");

            Assert.StartsWith("== LoginView", device.Screen());
            // A null SessionUser means the back end ended the session, not just the app.
            Assert.Null(app.Server.Data.Account.SessionUser(session));
        }

        [Fact]
        public void The_side_menu_logs_out_after_the_confirmation_and_sign_up_then_starts_empty()
        {
            var device = SignUp("menu@example.com");
            // Opening the subscription screen is how this test gets to the side menu.
            OpenSubscription(device);

            device.Tap("llSideMenu 10");
            device.Tap("Yes");
            // Captured before the sign-up tap so the log-out landing screen and the new empty
            // sign-up form can each be checked.
            var login = device.Screen();
            device.Tap("tvSignUp");

            Assert.StartsWith("== LoginView", login);
            Assert.StartsWith("== RegisterView\nfragments: SignUpStep1View", device.Screen());
            // The e-mail field must be empty, so nothing from the signed-out user is carried over
            // into the new sign-up.
            Assert.Contains("etEmail EditText \"\"", device.Screen());
        }

        [Fact]
        public void The_subscription_steps_logout_ends_the_session_as_the_side_menu_does()
        {
            var device = SignUp("step-logout@example.com");
            var session = SecurityContext.AuthCookie.Value;

            device.Tap("tv_logout");
            // Taken before tvSignUp starts another activity; the check below then proves that
            // LoginView was the only activity left after the log-out.
            var screens = global::Android.Runtime.AndroidDevice.Activities.Select(a => a.GetType().Name).ToList();
            device.Tap("tvSignUp");

            Assert.Equal(new[] { "LoginView" }, screens);
            Assert.Null(SecurityContext.Email);
            Assert.Null(app.Server.Data.Account.SessionUser(session));
            Assert.StartsWith("== RegisterView\nfragments: SignUpStep1View", device.Screen());
        }

        [Fact]
        public async Task Logging_in_again_lands_on_the_subscription_step_greeting_the_user()
        {
            var screen = (await LogIn("again@example.com")).Screen();

            Assert.StartsWith("== RegisterView\nfragments: SignUpSubscriptionView", screen);
            Assert.Contains("tv_lets_do_this TextView \"Let's do this,Ann\"", screen);
            Assert.Contains("tv_mail TextView \"again@example.com\"", screen);
        }

        [Fact]
        public async Task The_subscription_screen_buys_a_tier_only_when_the_purchase_is_paid()
        {
            var device = await LogIn("upgrade@example.com");
            // A logged-in Trial who has not bought shows the "In trial" status.
            Assert.Contains("txtStatus TextView \"In trial\"", OpenSubscription(device));
            device.Tap("btnBuy");
            Assert.StartsWith("== SettingsSubscriptionView", app.Wait("rl_bestvalue TextView \"Best value\""));

            device.Tap("btn_startfreetrial");
            // The first tap is still unpaid and gives the refusal toast; the second, with paid
            // set, completes and leads on to SubscriptionView.
            var refused = device.Screen();
            CrossInAppBilling.SetPaidForTests(true);
            device.Tap("btn_startfreetrial");
            CrossInAppBilling.SetPaidForTests(false);

            Assert.Contains("toast: Your purchase could not be completed. Please try again.", refused);
            Assert.StartsWith("== SubscriptionView", app.Wait("== SubscriptionView"));
            Assert.Equal("Subscriber", app.Server.Data.Account.FindUser("upgrade@example.com").RoleType);
        }

        [Fact]
        public async Task Logging_in_after_another_users_sign_up_starts_at_this_users_step()
        {
            var device = SignUp("first@example.com");
            CrossInAppBilling.SetPaidForTests(true);
            device.Tap("btn_startfreetrial");
            CrossInAppBilling.SetPaidForTests(false);
            // The first user has paid and reached the profile steps before Back and Yes log them
            // out halfway through sign-up.
            app.Wait("fragments: SignUpBirthDayView");
            device.Back();
            device.Tap("Yes");
            await app.SignUpAsync("second@example.com", Password);

            app.LogIn("second@example.com", Password);

            var screen = device.Screen();
            Assert.StartsWith("== RegisterView\nfragments: SignUpSubscriptionView", screen);
            // The second user must start at their own step, with none of the first user's sign-up
            // state left on the screen.
            Assert.DoesNotContain("first@example.com", screen);
        }

        [Fact]
        public async Task Change_password_refuses_a_wrong_current_password_and_takes_the_right_one()
        {
            var device = await LogIn("password@example.com");
            OpenSubscription(device);
            device.Tap("btnProfile");
            device.Tap("btnChangePassword");
            // Only the old password is wrong; after the refusal only that field is typed again, so
            // the new and confirm values are kept.
            device.Type("tvOldPasswordValue", "Wrong-123");
            device.Type("tvNewPasswordValue", "Newer-456");
            device.Type("tvConfPasswordValue", "Newer-456");

            device.Tap("btnChange");
            var refused = app.Wait("toast: Your old password is not correct.");
            device.Type("tvOldPasswordValue", Password);
            device.Tap("btnChange");

            Assert.StartsWith("== ChangePasswordView", refused);
            Assert.StartsWith("== ProfileView", app.Wait("== ProfileView"));
            // The server, not just the screen, must now accept the new password.
            Assert.True(app.Server.Data.Account.FindUser("password@example.com").HasPassword("Newer-456"));
        }

        [Fact]
        public async Task An_unsupported_version_logs_out_to_the_login_screen()
        {
            var device = await LogIn("old-version@example.com");
            var account = app.Server.Data.Account;
            // The shared back end's versions are saved here and put back in finally, since later
            // tests need the real ones.
            var (minimum, latest) = (account.MinimumVersion, account.LatestVersion);
            (account.MinimumVersion, account.LatestVersion) = ("9.0.0", "9.0.0");
            try
            {
                // Half an hour later, the next screen checks the version again.
                SessionContext.LastVersionCheck = DateTime.UtcNow.AddMinutes(-31);
                // The next screen's check finds the minimum version above the app's and logs the
                // user out.
                OpenSubscription(device);
                var screen = app.Wait("== LoginView");

                // The screen logs out twice, and the update dialog stays on the login screen whose check answers last
                // (a finished one's is gone), which is timing: the dialog itself is the next test's, on a screen that
                // checks alone.
                Assert.StartsWith("== LoginView", screen);
                // The log-out cleared the cookie and the check left the version marked
                // unsupported; Start resets this flag for the next test.
                Assert.Null(SecurityContext.AuthCookie);
                Assert.False(SessionContext.IsAppVersionSupported);
            }
            finally
            {
                (account.MinimumVersion, account.LatestVersion) = (minimum, latest);
            }
        }

        [Fact]
        public void A_version_no_longer_supported_offers_the_update_and_the_support_page()
        {
            var device = app.Start();
            device.Tap("buttonLogin");
            app.Settle();
            // The start's checks have answered (one passed, so the login screen made none of its own).
            Assert.True(SpinWait.SpinUntil(() => SessionContext.LastVersionCheck != null, 10000));
            device.WaitIdle();
            var account = app.Server.Data.Account;
            var minimum = account.MinimumVersion;
            account.MinimumVersion = "9.0.0";
            try
            {
                // Half an hour later, the screen opened from the login screen checks the version on its own.
                SessionContext.LastVersionCheck = DateTime.UtcNow.AddMinutes(-31);
                device.Tap("tvForgotPassword");
                // The update dialog is what ForgotPasswordView's own check shows; tapping "Go to
                // support" then opens the support page.
                var screen = app.Wait("-- dialog \"Update the app\"");
                device.Tap("Go to support");

                Assert.StartsWith("== ForgotPasswordView", screen);
                Assert.Contains("This version of the app is no longer supported.", screen);
                Assert.Contains("opened: https://help.flexstudio.example/hc/en-us/requests/new", device.Screen());
            }
            finally
            {
                account.MinimumVersion = minimum;
                // Puts back the statics that the check changed, as well as the server's minimum
                // version.
                SessionContext.IsAppVersionSupported = true;
                SessionContext.LastVersionCheck = null;
            }
        }

        [Fact]
        public async Task Maintenance_shows_the_maintenance_screen_until_the_server_is_back()
        {
            var device = app.Start();
            await app.SignUpAsync("maintenance@example.com", Password);
            device.Tap("buttonLogin");
            device.Type("etEmail", "maintenance@example.com");
            device.Type("etPassword", Password);
            // Maintenance is switched on after the fields are filled, so the log-in request itself
            // is the one that gets the maintenance answer.
            app.Server.Data.Server.Maintenance = true;
            try
            {
                device.Tap("btnLogin");
                app.Wait("btnTryAgain");
                // While maintenance is still on, Try again keeps the maintenance screen and its
                // message.
                device.Tap("btnTryAgain");
                app.Wait("tvMaintenanceMessage TextView \"We are performing maintenance. Please try again later.\"");
            }
            finally
            {
                app.Server.Data.Server.Maintenance = false;
            }

            // With the server back, the same button leads to the login screen.
            device.Tap("btnTryAgain");

            Assert.StartsWith("== LoginView", app.Wait("== LoginView"));
        }

        [Fact]
        public async Task A_session_the_server_ended_logs_the_user_out()
        {
            var device = await LogIn("expiry@example.com");
            // Ends the session only on the server; the app still holds its cookie until the next
            // request is refused.
            app.Server.Data.Account.EndSession(SecurityContext.AuthCookie.Value);

            OpenSubscription(device);

            Assert.StartsWith("== LoginView", app.Wait("== LoginView"));
        }

        [Fact]
        public async Task An_expired_user_sees_the_expired_banner()
        {
            var device = app.Start();
            await app.SignUpAsync("expired@example.com", Password);
            // The role is changed on the server before the log-in, so the app receives the expired
            // role from its log-in answer.
            app.Server.Data.Account.FindUser("expired@example.com").RoleType = "Expired";
            app.LogIn("expired@example.com", Password);

            var screen = OpenSubscription(device);

            Assert.Contains("txtStatus TextView \"Expired\"", screen);
            Assert.Contains("tvExpired TextView \"Your account has expired. Please update your subscription level.\"", screen);
        }

        [Fact]
        public void The_privacy_policy_link_shows_the_policy_and_Done_goes_back()
        {
            var device = app.Start();
            device.Tap("buttonStartFreeTrial");

            device.Tap("PRIVACY POLICY");
            var policy = device.Screen();
            device.Tap("btn_done");

            // The policy text is checked before Done is tapped, and the sign-up step is checked
            // after it.
            Assert.Contains("tv_privacy_policy TextView \"Privacy policy placeholder", policy);
            Assert.Contains("fragments: SignUpStep1View", device.Screen());
        }

        [Fact]
        public void Create_account_does_nothing_while_the_confirmation_differs()
        {
            var device = app.Start();
            device.Tap("buttonStartFreeTrial");
            device.Type("etFirstName", "Ann");
            device.Type("etLastName", "Example");
            device.Type("etEmail", "typo@example.com");
            device.Type("etPassword", Password);
            // The confirmation differs by one character from the password, so Create account must
            // send nothing and no server user may exist.
            device.Type("etConfirmPassword", "Secret-124");

            device.Tap("btnCreateAccount");

            Assert.Contains("fragments: SignUpStep1View", device.Screen());
            Assert.Null(app.Server.Data.Account.FindUser("typo@example.com"));
        }

        [Fact]
        public void Sign_up_with_a_taken_email_shows_the_reason()
        {
            // This first sign-up leaves the account on the shared back end, so the second one, on
            // a new install, is refused as taken.
            SignUp("taken@example.com");

            var screen = SignUp("taken@example.com").Screen();

            Assert.Contains("fragments: SignUpStep1View", screen);
            Assert.Contains("tv_signup_error TextView \"An account with this e-mail address already exists.\"", screen);
        }
    }
}
