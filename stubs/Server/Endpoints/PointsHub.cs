// Stand-in for the app's back end: the points hub (EarnPointsHub), in the part of the ASP.NET SignalR 2 protocol
// that the app's client (Microsoft.AspNet.SignalR.Client 2.4.2, HubConnection at svc/) uses: negotiate, connect and
// reconnect over server-sent events (the negotiate answer says not to try WebSockets), start, send, abort, ping.
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer.Endpoints
{
    /// <summary>
    /// A connection belongs to the user its negotiate request was signed in as (the auth cookie);
    /// points earned (Workouts.AddPoints) are sent to that user's connections as messageReceived(points, reason).
    /// The hub's one server method, Send, is answered and does nothing else.
    /// </summary>
    public static class PointsHub
    {
        public static void MapPointsHub(this WebApplication app, ServerData data)
        {
            var hub = data.Tv.Hub;
            data.Workouts.PointsEarned += hub.PointsEarned;
            var signalr = app.MapGroup("/svc/signalr");

            // The client accepts only its own protocol version back; without a keep-alive timeout it
            // does not expect keep-alive messages.
            signalr.MapGet("/negotiate", (string clientProtocol, HttpContext context) =>
            {
                var connection = hub.Open(context.AppUser());
                return Results.Json(new
                {
                    Url = "/svc/signalr",
                    ConnectionToken = connection.Token,
                    ConnectionId = connection.Id,
                    KeepAliveTimeout = (double?)null,
                    DisconnectTimeout = 30.0,
                    ConnectionTimeout = 110.0,
                    TryWebSockets = false,
                    ProtocolVersion = clientProtocol,
                    TransportConnectTimeout = 5.0,
                    LongPollDelay = 0.0
                });
            });
            signalr.MapGet("/connect", (HttpContext context) => Stream(context, hub, true, app.Lifetime.ApplicationStopping));
            signalr.MapGet("/reconnect", (HttpContext context) => Stream(context, hub, false, app.Lifetime.ApplicationStopping));
            signalr.MapGet("/start", (HttpContext context) =>
                Find(context, hub) == null ? Results.NotFound() : Results.Json(new { Response = "started" }));
            signalr.MapGet("/ping", () => Results.Json(new { Response = "pong" }));
            signalr.MapPost("/send", async (HttpContext context) =>
            {
                if (Find(context, hub) == null)
                    return Results.NotFound();
                var call = JsonDocument.Parse((await context.Request.ReadFormAsync())["data"].ToString()).RootElement;
                var id = call.GetProperty("I").ToString();
                var method = call.GetProperty("M").GetString();
                return string.Equals(method, "Send", StringComparison.OrdinalIgnoreCase)
                    ? Results.Json(new { I = id })
                    : Results.Json(new { I = id, E = "'" + method + "' method could not be resolved." });
            });
            signalr.MapPost("/abort", (HttpContext context) =>
            {
                hub.Close(context.Request.Query["connectionToken"]);
                return Results.Ok();
            });
        }

        private static ServerData.PointsHub.HubConnection Find(HttpContext context, ServerData.PointsHub hub)
        {
            return hub.Find(context.Request.Query["connectionToken"]);
        }

        /// <summary>
        /// The server-sent events stream of a connection: "initialized", on connect the init message
        /// (S = 1), then each hub call as it comes, until the client or the server goes away.
        /// </summary>
        private static async Task Stream(HttpContext context, ServerData.PointsHub hub, bool connect, CancellationToken stopping)
        {
            var connection = Find(context, hub);
            if (connection == null || context.Request.Query["transport"] != "serverSentEvents")
            {
                context.Response.StatusCode = connection == null ? StatusCodes.Status404NotFound : StatusCodes.Status400BadRequest;
                return;
            }
            context.Response.ContentType = "text/event-stream";
            context.Response.Headers.CacheControl = "no-cache";
            var messageId = 0;
            await Write(context, "initialized");
            if (connect)
                await Write(context, "{\"C\":\"0\",\"S\":1,\"M\":[]}");
            using var end = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted, stopping);
            try
            {
                await foreach (var call in connection.Calls.Reader.ReadAllAsync(end.Token))
                    await Write(context, "{\"C\":\"" + ++messageId + "\",\"M\":[" + call + "]}");
            }
            catch (OperationCanceledException)
            {
            }
        }

        private static async Task Write(HttpContext context, string data)
        {
            await context.Response.WriteAsync("data: " + data + "\n\n");
            await context.Response.Body.FlushAsync();
        }
    }
}
