/*
 * Runs the app through the shared HostApp and reads each screen as text: which view a start shows,
 * logging in with a wrong password, and the forgotten-password form. Start() without arguments
 * acts as a new install and Start(install: false) as a later run. Screen() returns a dump that
 * begins with the shown view's name.
 */
using System.Threading.Tasks;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>The start through the host: intro on a first run, the login screen, its refusals and forgotten password.</summary>
    [Collection("Host")]
    public sealed class StartTests
    {
        private readonly HostApp app;

        /// <summary>
        /// HostApp comes from the Host collection, so one instance is shared by these tests, and
        /// xUnit does not run tests of one collection in parallel.
        /// </summary>
        public StartTests(HostApp app)
        {
            this.app = app;
        }

        [Fact]
        public void A_first_run_shows_the_intro_and_a_later_run_the_login_screen()
        {
            var first = app.Start().Screen();
            var later = app.Start(install: false).Screen();

            Assert.StartsWith("== IntroCarouselView", first);
            Assert.Contains("buttonLogin Button \"Log in\"", first);
            Assert.StartsWith("== LoginView", later);
        }

        [Fact]
        public async Task A_later_run_stays_logged_in_until_the_server_ends_the_session()
        {
            app.Start();
            await app.SignUpAsync("stay@example.com", "secret-1");
            app.LogIn("stay@example.com", "secret-1");
            // Keeps the session cookie so the server can end that exact session later.
            var session = FenveTro.MVVM.SecurityContext.AuthCookie.Value;

            // Still logged in and still a Trial, the later run opens sign-up at its subscription
            // step.
            var later = app.Start(install: false).Screen();
            app.Server.Data.Account.EndSession(session);
            var ended = app.Start(install: false).Screen();

            Assert.StartsWith("== RegisterView\nfragments: SignUpSubscriptionView", later);
            Assert.StartsWith("== LoginView", ended);
            // A further start also lands on login, so the ended session is not used again.
            Assert.StartsWith("== LoginView", app.Start(install: false).Screen());
        }

        [Fact]
        public async Task Log_in_from_the_intro_with_a_wrong_password_shows_the_reason()
        {
            var device = app.Start();
            await app.SignUpAsync("wrong-password@example.com", "secret-1");

            app.LogIn("wrong-password@example.com", "wrong");

            var screen = device.Screen();
            Assert.StartsWith("== LoginView", screen);
            Assert.Contains("tv_login_error TextView \"The password is incorrect.\"", screen);
        }

        [Fact]
        public async Task Forgot_password_for_a_known_email_says_the_mail_was_sent()
        {
            var device = app.Start();
            await app.SignUpAsync("forgot@example.com", "secret-1");
            device.Tap("buttonLogin");
            device.Tap("tvForgotPassword");
            var form = device.Screen();
            device.Type("etfmail", "forgot@example.com");

            device.Tap("send_btn");

            // The confirmation must be absent from the form before sending and present after it.
            const string sent = "- TextView \"We have sent you an e-mail with a link to reset your password.\"";
            Assert.DoesNotContain(sent, form);
            Assert.Contains(sent, device.Screen());
        }

        [Fact]
        public void Forgot_password_is_refused_while_the_email_is_empty()
        {
            var device = app.Start();
            device.Tap("buttonLogin");
            device.Tap("tvForgotPassword");
            Assert.Contains("send_btn Button \"Send\" (disabled)", device.Screen());

            device.Type("etfmail", "ann@example.com");
            Assert.DoesNotContain("(disabled)", device.Screen());
            // Clearing the field must disable Send again, not only the form's starting empty
            // state.
            device.Type("etfmail", "");

            Assert.Contains("send_btn Button \"Send\" (disabled)", device.Screen());
        }
    }
}
