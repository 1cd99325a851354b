// Stand-in for the app's back end: the account area (login, version check, forgot password, logout).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer.Endpoints
{
    public static class Account
    {
        public sealed class LoginRequest
        {
            public string Email { get; set; }
            public string Password { get; set; }
            public string AppVersion { get; set; }
        }

        public sealed class ForgotPasswordRequest
        {
            public string Email { get; set; }
        }

        public static void MapAccount(this WebApplication app, ServerData data)
        {
            var account = app.MapGroup("/svc/api/account");

            account.MapPost("/mobilelogin", (LoginRequest request, HttpContext context) =>
            {
                var check = data.Account.CheckVersion(request.AppVersion);
                if (!check.PassedVersionControl)
                    return Results.Json(check, statusCode: StatusCodes.Status403Forbidden);

                var user = data.Account.FindUser(request.Email);
                var reason = user == null ? "There is no account with this e-mail address."
                    : !user.HasPassword(request.Password) ? "The password is incorrect."
                    : user.IsLockedOut ? "This account is locked." : null;
                if (reason != null)
                    return Results.Json(new { IsLoggedIn = false, check.PassedVersionControl, check.IsMostRecentVer, Reason = reason },
                        statusCode: StatusCodes.Status401Unauthorized);

                context.Response.Cookies.Append(Session.CookieName, data.Account.StartSession(user), new CookieOptions { Path = "/", HttpOnly = true });
                context.SetAppUser(user);
                return Results.Json(LoginResult(user, check));
            });

            account.MapGet("/versioncheck", (string version) => Results.Json(data.Account.CheckVersion(version)));

            account.MapPost("/forgotpassword", (ForgotPasswordRequest request) =>
                data.Account.FindUser(request.Email) == null
                    ? Results.Text("There is no account with this e-mail address.", statusCode: StatusCodes.Status404NotFound)
                    : Results.Text("An e-mail with a link to reset your password has been sent."));

            account.MapPost("/logout", (HttpContext context) =>
            {
                data.Account.EndSession(context.Request.Cookies[Session.CookieName]);
                context.Response.Cookies.Delete(Session.CookieName, new CookieOptions { Path = "/" });
                context.SetAppUser(null);
                return Results.Ok();
            }).RequireUser();
        }

        /// <summary>The user as the app's LoginResult (the login answer and the userdata header); the version fields come from the login.</summary>
        public static object LoginResult(ServerData.User user, ServerData.VersionCheck check = null)
        {
            return new
            {
                IsLoggedIn = true,
                AuthenticationType = "Cookies",
                IsAuhenticated = true,
                user.IsLockedOut,
                UserId = user.Id,
                UserName = user.Email,
                user.Email,
                user.Name,
                user.Nickname,
                user.OrganizationName,
                user.CreatedOn,
                user.LastPasswordChanged,
                UserRoleType = user.RoleType,
                UserRoleTypeId = user.RoleTypeId,
                user.IsSignupCompleted,
                user.ShouldCompleteProfile,
                user.ShouldPurchaseSubscription,
                user.IsMeasurementMetric,
                LowBandwithMobile = user.LowBandwidthMobile,
                user.PairedHRM,
                user.TargetHRZoneLB,
                user.TargetHRZoneUB,
                user.ProgramId,
                user.IsProgramFinished,
                PassedVersionControl = check?.PassedVersionControl ?? true,
                IsMostRecentVer = check?.IsMostRecentVer ?? true
            };
        }
    }
}
