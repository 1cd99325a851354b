using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models.ProgramWorkoutModels;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Maui.Networking;
using MvvmCross.Base;
using MvvmCross;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Logger = FenveTro.MVVM.Helpers.Logger;
using System.IO;
using System.Net;
using MemoryStream = System.IO.MemoryStream;


namespace FenveTro.MVVM.Services
{
    /// <summary>
    /// Wraps the SignalR hub that pushes earned-points notifications to the app.
    /// </summary>
    public class SignalRClient
    {
        private readonly HubConnection connection;
        private readonly IHubProxy proxy;
        private IDisposable messageSubscription;
        private string connectedCookie;

        public event EventHandler<PointsEarnedMessage> OnMessageReceived;

        public SignalRClient()
        {
            connection = new HubConnection(ServicesConfiguration.ServiceUrlBase);
            proxy = connection.CreateHubProxy("EarnPointsHub");
        }

        public async Task<bool> Connect()
        {
            try
            {
                // The hub knows the user by the auth cookie, so a connection made before the login
                // (or for another user) is made again with the current one.
                var cookie = SecurityContext.AuthCookie;
                if (connection.State == ConnectionState.Connected && cookie?.Value == connectedCookie) return true;

                // A connection that is connecting or reconnecting is stopped first, since Start is
                // only valid from Disconnected.
                if (connection.State != ConnectionState.Disconnected) connection.Stop();

                connection.CookieContainer = new CookieContainer();
                if (cookie != null) connection.CookieContainer.Add(new Uri(ServicesConfiguration.ServiceUrlBase), cookie);
                await connection.Start();
                if (connection.State == ConnectionState.Connected)
                {
                    connectedCookie = cookie?.Value;
                    // Registered for points only once a user is signed in, so that the next
                    // screen after the login connects again.
                    SessionContext.IsRegisteredSignalRService = cookie != null;
                    SessionContext.SignalRConnectionId = connection.ConnectionId;

                    SubscribeMessages();

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }

            return false;
        }

        private void SubscribeMessages()
        {
            // The first argument is the points value and the second is the popup text; both arrive
            // as strings. The handler is registered once: the proxy keeps it across reconnects.
            messageSubscription ??= proxy.On<string, string>("messageReceived", (messagePart1, messagePart2) => {
                if (OnMessageReceived != null) 
                {
                    PointsEarnedMessage messageModel = new()
                    {
                        PointsValue = messagePart1,
                        PopupMessage = messagePart2
                    };
                    OnMessageReceived(this, messageModel);
                }
            });
        }

        /// <summary>
        /// Messages sent while not connected are dropped silently and nothing is queued.
        /// </summary>
        public async Task Send(string message)
        {
            try
            {
                if (connection.State == ConnectionState.Connected)
                {
                    await proxy.Invoke("Send", message);
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }
    }
}
