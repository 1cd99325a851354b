/*
 * Drives the login, logout, forgotten-password, version-check and maintenance view models against
 * the stub back end that TestApp starts. Each test arranges the server first, by signing a user up
 * or setting its maintenance flag, and then calls a view model. Results are read from the static
 * SecurityContext and SessionContext, from the app's Login row in app.Db, and from the server's
 * own answers.
 */
using System.Net;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>Log in, forgotten password, version check, maintenance and logout against the stand-in back end.</summary>
    public sealed class LoginTests : System.IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own TestApp, and Dispose
        /// releases it.
        /// </summary>
        private readonly TestApp app = new TestApp();

        public void Dispose() => app.Dispose();

        [Fact]
        public async Task DoLogin_keeps_the_user_in_SecurityContext_and_the_Login_row()
        {
            var user = await app.SignUpAsync("ann@example.com", "secret-1");

            // The email has a leading space and different case from the sign-up, and the
            // assertions still expect the login to succeed.
            var vm = await TestApp.LogInAsync(" Ann@Example.com", "secret-1");

            Assert.True(vm.IsAuthorized);
            Assert.Equal(".MOBILEAUTH", SecurityContext.AuthCookie.Name);
            Assert.Equal(user.Id, SecurityContext.UserId);
            // A freshly signed-up user is a Trial, and so is told to buy a subscription.
            Assert.Equal("Trial", SecurityContext.UserRoleType);
            Assert.True(SecurityContext.ShouldPurchaseSubscription);
            var login = app.Db.GetItem<Login>();
            Assert.Equal(user.Id, login.UserId);
            Assert.Contains(".MOBILEAUTH", login.AuthCookie);
        }

        [Fact]
        public async Task DoLogin_with_a_wrong_password_is_refused_with_the_reason()
        {
            await app.SignUpAsync("ann@example.com", "secret-1");

            var vm = await TestApp.LogInAsync("ann@example.com", "wrong");

            Assert.False(vm.IsAuthorized);
            Assert.False(vm.HasException);
            Assert.Equal("The password is incorrect.", vm.LoginResult.Reason);
            Assert.Equal(vm.LoginResult.Reason, vm.ErrorText);
            // A refused login leaves no Login row behind.
            Assert.Null(app.Db.GetItem<Login>());
        }

        [Fact]
        public async Task Every_OK_answer_to_a_logged_in_request_refreshes_SecurityContext()
        {
            var user = await app.SignUpAsync("ann@example.com", "secret-1");
            await TestApp.LogInAsync("ann@example.com", "secret-1");
            user.Name = "Ann Renamed";

            // Any call answered OK would do here. After this version check, both SecurityContext
            // and the stored Login row carry the name changed on the server.
            new BaseViewModel().GetVersionCheckParams(null, "1.0.0", null);

            Assert.Equal("Ann Renamed", SecurityContext.Name);
            Assert.Equal("Ann Renamed", app.Db.GetItem<Login>().Name);
        }

        [Fact]
        public async Task Logout_ends_the_server_session_and_deletes_the_Login_row()
        {
            await app.SignUpAsync("ann@example.com", "secret-1");
            await TestApp.LogInAsync("ann@example.com", "secret-1");
            // The cookie is kept so that, after logout, a separate client can replay it.
            var cookie = SecurityContext.AuthCookie;
            Assert.NotNull(cookie);

            await new BaseViewModel().Logout();

            Assert.Null(SecurityContext.AuthCookie);
            Assert.Null(app.Db.GetItem<Login>());
            // The server refuses the replayed cookie with 401, which shows the session ended on
            // the server and not only in the app.
            using (var client = new ServicesClient(cookie))
                Assert.Equal(HttpStatusCode.Unauthorized, (await client.Client.PostAsync("api/account/logout", null)).StatusCode);
        }

        [Fact]
        public async Task ForgotPassword_sends_the_mail_only_for_a_known_email()
        {
            await app.SignUpAsync("ann@example.com", "secret-1");
            var vm = new LoginViewModel { ForgotEmail = "ann@example.com" };

            vm.ForgotPassword.Execute();
            Assert.True(vm.IsSuccess);

            vm.ForgotEmail = "bob@example.com";
            // The same view model is reused, and the unknown address turns IsSuccess back to false
            // with the server's reason.
            vm.ForgotPassword.Execute();
            Assert.False(vm.IsSuccess);
            Assert.Equal("There is no account with this e-mail address.", vm.ErrorText);
        }

        [Fact]
        public void ForgotPassword_with_an_empty_email_is_refused_without_a_call()
        {
            // A whitespace-only address counts as empty, and the test expects it to be refused
            // without any request.
            var vm = new LoginViewModel { ForgotEmail = " " };

            vm.ForgotPassword.Execute();

            Assert.False(vm.IsSuccess);
            Assert.Equal("Please enter your e-mail address.", vm.ErrorText);
        }

        [Fact]
        public void GetVersionCheckParams_refuses_a_version_below_the_minimum()
        {
            var vm = new BaseViewModel();

            // "0.9" is below the server's minimum, while "1.0.0" passes in other tests. The check
            // returns false and marks the version as unsupported.
            Assert.False(vm.GetVersionCheckParams(null, "0.9", null));
            Assert.False(SessionContext.IsAppVersionSupported);
            Assert.Contains("no longer supported", vm.ErrorBaseMessage);
        }

        [Fact]
        public void Maintenance_answers_503_and_turns_on_maintenance_mode()
        {
            // With this flag set the stub answers 503, and the next call turns on
            // SessionContext.IsMaintenanceMode.
            app.Server.Data.Server.Maintenance = true;

            Assert.False(new BaseViewModel().GetVersionCheckParams(null, "1.0.0", null));
            Assert.True(SessionContext.IsMaintenanceMode);
        }

        [Fact]
        public async Task TryAgain_on_the_maintenance_screen_ends_maintenance_once_the_server_is_back()
        {
            app.Server.Data.Server.Maintenance = true;
            var vm = new MaintenanceViewModel();

            // The first retry still meets maintenance, so the mode stays on. The second retry,
            // after the flag is cleared, turns it off.
            await vm.TryAgain();
            Assert.True(SessionContext.IsMaintenanceMode);

            app.Server.Data.Server.Maintenance = false;
            await vm.TryAgain();
            Assert.False(SessionContext.IsMaintenanceMode);
        }
    }
}
