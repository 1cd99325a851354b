using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.IoC;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// The app on the host's device for screen tests: a back end stand-in that ServicesConfiguration points at, and the
    /// app started by AndroidHost.Device in a temp device folder. The device, the Application and the app's Setup are one
    /// per process, so every screen test class joins the "Host" collection and shares this fixture.
    /// </summary>
    public sealed class HostApp : IDisposable
    {
        private readonly List<string> folders = new List<string>();
        private IMvxIoCProvider appIoC;
        private string folder;

        public HostApp()
        {
            Server = BackEnd.Start();
        }

        public BackEnd Server { get; }

        /// <summary>The running app (null before the first Start).</summary>
        public Device Device { get; private set; }

        /// <summary>
        /// Ends the app's current run and starts it again from its launcher (with the link as a deep link): on a new
        /// install (new device folder and database, logged out) or, with install false, on the same one.
        /// </summary>
        public Device Start(bool install = true, string link = null)
        {
            Device?.Stop();
            AndroidHost.Program.UseServer(Server.Url);
            SecurityContext.Clear();
            SessionContext.IsMaintenanceMode = false;
            SessionContext.RegisterModel = null;
            // Statics of the app's process: a new run starts without them, as a new process would.
            FenveTro.Android.Views.RegisterView.currentFragment = null;
            SessionContext.LastVersionCheck = null;
            SessionContext.IsAppVersionSupported = true;
            SessionContext.AvailablePoints = 0;
            Plugin.InAppBilling.CrossInAppBilling.SetPaidForTests(false);
            SessionContext.IsRegisteredSignalRService = false;
            SessionContext.DeepLinkingMessageContent = null;
            SessionContext.HasUserGiftSubscription = false;
            SessionContext.CachedWorkout = null;
            FenveTro.Android.Session.AreImagesCreated = false;
            Mvx.IoCProvider = appIoC ??= new MvxIoCProvider();
            if (install || folder == null)
            {
                folder = Path.Combine(Path.GetTempPath(), "fenvetro-device-" + Guid.NewGuid().ToString("N"));
                folders.Add(folder);
                // The app's Setup ran on the first install only; a later install gets its own database.
                if (appIoC.CanResolve<IDatabaseService>())
                    appIoC.RegisterSingleton<IDatabaseService>(new DatabaseService());
            }
            Device = Device.Start(folder, link);
            return Device;
        }

        /// <summary>Signs a user up through the app's sign-up view model (a Trial, not logged in); needs a started app.</summary>
        public async Task SignUpAsync(string email, string password)
        {
            var register = new RegisterViewModel();
            await register.SendRegistrationInfo(Server.Data.SignUp.RecaptchaToken, "android", new RegisterModel
            {
                FirstName = "Ann", LastName = "Example", Email = email, Password = password, ConfirmPassword = password,
                Birthdate = DateTime.MinValue, Gender = -1, HeightMeterFeetPart = "0", HeightCmInchPart = "0"
            });
            Assert.False(register.HasRegisterException, register.ErrorBaseMessage);
        }

        /// <summary>Signs a user up and makes them a Subscriber by the test's own paid purchase, then logs out (the app shows no session): the server's user.</summary>
        public async Task<ServerData.User> SignUpSubscriberAsync(string email, string password = "secret-1")
        {
            await SignUpAsync(email, password);
            var login = await TestApp.LogInAsync(email, password);
            Assert.True(login.IsAuthorized, login.ErrorText);
            await TestApp.SubscribeAsync();
            SecurityContext.Clear();
            Mvx.IoCProvider.Resolve<IDatabaseService>().DeleteItems<Login>();
            return Server.Data.Account.FindUser(email);
        }

        /// <summary>
        /// A new install (started from the link, if any; started runs next) where a Subscriber signed up by the test logs
        /// in on the login screen: the server's user, put on the program (null: left on the default one), then arranged.
        /// </summary>
        public async Task<ServerData.User> LogInSubscriberAsync(string email, string password = "secret-1", Action<ServerData.User> arrange = null,
            string link = null, int? programId = 2, Func<Task> started = null)
        {
            Start(link: link);
            if (started != null)
                await started();
            var user = await SignUpSubscriberAsync(email, password);
            // On a program of their own, so the dashboard (the screen after the login, with the menu) shows its tiles.
            if (programId != null)
                Server.Data.Programs.Change(user, programId.Value, true);
            arrange?.Invoke(user);
            LogIn(email, password);
            return user;
        }

        /// <summary>
        /// Logs the user in on the login screen the app shows after its start (from the intro on a first run) and waits
        /// for the answer (it comes from Task.Run, which the host's idle check does not see until its request starts).
        /// </summary>
        public void LogIn(string email, string password = "secret-1")
        {
            if (Device.TopActivity?.GetType().Name == "IntroCarouselView")
                Device.Tap("buttonLogin");
            Device.Type("etEmail", email);
            Device.Type("etPassword", password);
            Device.Tap("btnLogin");
            Settle();
        }

        /// <summary>Waits until no loading dialog shows and the host is idle: the answer of the last action has come.</summary>
        public void Settle()
        {
            Wait("tv_loading", false);
            Device.WaitIdle();
        }

        /// <summary>The screen once it shows the text, or no longer shows it (the screens load and animate after the host is idle).</summary>
        public string Wait(string text, bool shown = true)
        {
            var screen = Device.Screen();
            for (int i = 0; i < 100 && screen.Contains(text) != shown; i++)
            {
                Thread.Sleep(150);
                Device.WaitIdle();
                screen = Device.Screen();
            }
            Assert.True(screen.Contains(text) == shown, $"{(shown ? "Not" : "Still")} on the screen: {text}\n{screen}");
            return screen;
        }

        /// <summary>The screen once it shows the text and no loading dialog (a screen's loads answer from Task.Run).</summary>
        public string Loaded(string text)
        {
            Wait(text);
            return Wait("tv_loading", false);
        }

        public void Dispose()
        {
            Device?.Stop();
            Server.Dispose();
            foreach (var path in folders)
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
        }
    }

    [CollectionDefinition("Host")]
    public sealed class HostCollection : ICollectionFixture<HostApp>
    {
    }
}
