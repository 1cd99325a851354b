using System;
using System.IO;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Services;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using StubServer;

namespace FenveTro.Tests
{
    /// <summary>
    /// The services the view models resolve, registered as the app's setup does (a database in a
    /// temp folder; a Newtonsoft JSON converter until 003's is in the build), and a fresh back end
    /// that ServicesConfiguration points at.
    /// </summary>
    public sealed class TestApp : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fenvetro-app-" + Guid.NewGuid().ToString("N"));

        public TestApp()
        {
            Mvx.IoCProvider = new MvxIoCProvider();
            Mvx.IoCProvider.RegisterSingleton<IMvxJsonConverter>(new JsonConverter());
            new MvvmCross.Plugin.Messenger.Plugin().Load();
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            DatabaseService.DatabaseFolder = folder;
            Mvx.IoCProvider.RegisterSingleton<IDatabaseService>(new DatabaseService());

            Server = BackEnd.Start();
            ServicesConfiguration.RootUrl = Server.Url;
            ServicesConfiguration.ServiceUrlBase = Server.Url + "svc/";
            SecurityContext.Clear();
            SessionContext.IsMaintenanceMode = false;
            SessionContext.IsAppVersionSupported = true;
        }

        public BackEnd Server { get; }

        public IDatabaseService Db => Mvx.IoCProvider.Resolve<IDatabaseService>();

        /// <summary>Puts a user into the server's store directly; stands in for sign-up until it exists.</summary>
        public ServerData.User AddUser(string email, string password)
        {
            var user = new ServerData.User { Email = email, Name = "Ann Example", Nickname = "Ann" };
            user.SetPassword(password);
            return Server.Data.Account.AddUser(user);
        }

        public void Dispose()
        {
            Server.Dispose();
            DatabaseService.DatabaseFolder = null;
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private sealed class JsonConverter : IMvxJsonConverter
        {
            public string SerializeObject(object toSerialise) => JsonConvert.SerializeObject(toSerialise);
            public T DeserializeObject<T>(string inputText) => JsonConvert.DeserializeObject<T>(inputText);
            public object DeserializeObject(Type type, string inputText) => JsonConvert.DeserializeObject(inputText, type);
        }
    }
}
