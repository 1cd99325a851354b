// Stand-in for the app's back end: starts and stops it in-process on 127.0.0.1.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using StubServer.Endpoints;

namespace StubServer
{
    /// <summary>A running back end with fresh data from the seed; Dispose stops it.</summary>
    public sealed class BackEnd : IDisposable
    {
        private readonly WebApplication app;

        private BackEnd(WebApplication app, ServerData data)
        {
            this.app = app;
            Data = data;
            Url = app.Urls.First() + "/";
        }

        /// <summary>Root URL with a trailing slash; the app's services are under Url + "svc/".</summary>
        public string Url { get; }

        /// <summary>The live data, for tests that must arrange the server's state.</summary>
        public ServerData Data { get; }

        /// <summary>Starts on http://127.0.0.1:port (0 = a free port).</summary>
        public static BackEnd Start(int port = 0)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.Services.Configure<JsonOptions>(o => o.SerializerOptions.PropertyNamingPolicy = null);

            var data = ServerData.Load();
            var app = builder.Build();
            app.UseSession(data);
            app.MapAccount(data);
            app.MapPrograms(data);
            app.MapSignUp(data);
            app.MapNutrition(data);
            app.MapWorkouts(data);
            app.MapTracker(data);
            app.MapDashboard(data);
            app.MapTv(data);
            app.MapPointsHub(data);
            app.StartAsync().GetAwaiter().GetResult();
            return new BackEnd(app, data);
        }

        /// <summary>Blocks until the process is asked to stop (Ctrl+C or SIGTERM).</summary>
        internal void WaitForShutdown()
        {
            app.WaitForShutdown();
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }
    }
}
