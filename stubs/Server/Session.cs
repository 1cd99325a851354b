// Stand-in for the app's back end: the rules every request passes through (maintenance, cookie session, userdata).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using StubServer.Endpoints;

namespace StubServer
{
    /// <summary>
    /// Middleware and helpers shared by all areas: maintenance answers 503; the auth cookie names the
    /// request's user; every 200 answered with a user carries the userdata header.
    /// </summary>
    public static class Session
    {
        public const string CookieName = ".MOBILEAUTH";

        private const string UserKey = "StubServer.User";

        public static void UseSession(this WebApplication app, ServerData data)
        {
            app.Use(async (context, next) =>
            {
                if (data.Server.Maintenance)
                {
                    context.Response.StatusCode = StatusCodes.Status503ServiceUnavailable;
                    context.Features.Get<IHttpResponseFeature>().ReasonPhrase = "under maintenance";
                    return;
                }
                context.Request.Cookies.TryGetValue(CookieName, out var token);
                context.SetAppUser(data.Account.SessionUser(token));
                context.Response.OnStarting(() =>
                {
                    var user = context.AppUser();
                    if (user != null && context.Response.StatusCode == StatusCodes.Status200OK)
                        context.Response.Headers["userdata"] = JsonSerializer.Serialize(Account.LoginResult(user));
                    return Task.CompletedTask;
                });
                await next();
            });
        }

        /// <summary>The user of the request's session (or the one the request just logged in); null when none.</summary>
        public static ServerData.User AppUser(this HttpContext context)
        {
            return context.Items[UserKey] as ServerData.User;
        }

        public static void SetAppUser(this HttpContext context, ServerData.User user)
        {
            context.Items[UserKey] = user;
        }

        /// <summary>
        /// Answers the value as JSON with an ETag of its hash, or a 200 without body or ETag (which the
        /// app reads as "unchanged") when If-None-Match names that tag.
        /// </summary>
        public static IResult JsonWithETag(this HttpContext context, object value)
        {
            var body = JsonSerializer.Serialize(value);
            var tag = "\"" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(body)))[..16] + "\"";
            if (context.Request.Headers.IfNoneMatch.ToString().Contains(tag))
                return Results.Ok();
            context.Response.Headers.ETag = tag;
            return Results.Text(body, "application/json");
        }

        /// <summary>Answers 401 to requests without a valid session cookie.</summary>
        public static TBuilder RequireUser<TBuilder>(this TBuilder builder) where TBuilder : IEndpointConventionBuilder
        {
            return builder.AddEndpointFilter(async (invocation, next) =>
                invocation.HttpContext.AppUser() == null ? Results.Unauthorized() : await next(invocation));
        }
    }
}
