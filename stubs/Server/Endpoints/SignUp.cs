// Stand-in for the app's back end: the sign-up and subscription area (reCAPTCHA settings, basic data, register,
// profile properties, the profile, change password, products, Google Play receipts, subscription info, gift check).
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer.Endpoints
{
    public static class SignUp
    {
        public sealed class RegisterRequest
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public string ConfirmPassword { get; set; }
            public string RecaptchaToken { get; set; }
            public string RecaptchaType { get; set; }
        }

        /// <summary>The app's ProfileModel as the profile screen saves it.</summary>
        public sealed class ProfileRequest
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Email { get; set; }
            public string PhoneNumber { get; set; }
            public string Nickname { get; set; }
            public DateTime Birthdate { get; set; }
            public int Gender { get; set; }
            public int Height { get; set; }
            public double Weight { get; set; }
            public int FitnessLevelId { get; set; }
            public byte[] ProfilePic { get; set; }
            public bool IsMeasurementMetric { get; set; }
        }

        public sealed class ChangePasswordRequest
        {
            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
            public string ConfirmPassword { get; set; }
        }

        public static void MapSignUp(this WebApplication app, ServerData data)
        {
            var area = data.SignUp;

            var signup = app.MapGroup("/svc/api/signup");
            signup.MapGet("/recaptchasettings", () => Results.Json(new { IsEnabled = area.RecaptchaEnabled, SiteKey = area.RecaptchaSiteKey }));
            signup.MapGet("/basicdata", () => Results.Json(new { ReferralList = area.ReferralSources, area.PrivacyPolicy, area.TermsConditions }));
            signup.MapPost("/register", (RegisterRequest request) =>
            {
                // The token is only compared with one fixed value in this stub, unlike reCAPTCHA,
                // where each token is checked with Google's verification service.
                if (area.RecaptchaEnabled && request.RecaptchaToken != area.RecaptchaToken)
                    return Results.Text("The reCAPTCHA check failed. Please try again.", statusCode: StatusCodes.Status400BadRequest);
                var reason = NameOrEmailProblem(request.FirstName, request.LastName, request.Email) ?? NewPasswordProblem(request.Password, request.ConfirmPassword);
                if (reason != null)
                    return Results.Text(reason, statusCode: StatusCodes.Status400BadRequest);

                var user = new ServerData.User
                {
                    Name = request.FirstName.Trim() + " " + request.LastName.Trim(),
                    Nickname = request.FirstName.Trim(),
                    Email = request.Email,
                    RoleType = "Trial",
                    ShouldPurchaseSubscription = true,
                    ShouldCompleteProfile = true
                };
                user.SetPassword(request.Password);
                return data.Account.AddUser(user) == null
                    ? Results.Text("An account with this e-mail address already exists.", statusCode: StatusCodes.Status409Conflict)
                    : Results.Json(new { UserId = user.Id });
            });

            var users = app.MapGroup("/svc/api/usermanagement").RequireUser();
            users.MapGet("/profilemissingproperties", (HttpContext context) => Results.Json(area.ProfileOf(context.AppUser().Id)));
            users.MapPost("/profilemissingproperties", (ServerData.Profile profile, HttpContext context) =>
            {
                var reason = profile.BirthDate == default || profile.BirthDate > DateTime.Today ? "Please enter your birth date."
                    : profile.Weight <= 0 || profile.Height <= 0 ? "Please enter your weight and height."
                    : profile.Gender != 0 && profile.Gender != 1 ? "Please choose a gender."
                    : area.ReferralSources.All(r => r.Id != profile.ReferralId) ? "Please tell us how you heard about us." : null;
                if (reason != null)
                    return Results.Text(reason, statusCode: StatusCodes.Status400BadRequest);
                var user = context.AppUser();
                area.SaveProfile(user.Id, profile);
                user.IsMeasurementMetric = profile.IsMeasurementMetric;
                user.ShouldCompleteProfile = false;
                return Results.Ok();
            });
            users.MapGet("/profile", (HttpContext context) =>
            {
                var user = context.AppUser();
                var profile = area.ProfileOf(user.Id);
                var names = (user.Name ?? string.Empty).Split(' ', 2);
                return Results.Json(new
                {
                    FirstName = names[0],
                    LastName = names.Length > 1 ? names[1] : string.Empty,
                    user.Email,
                    PhoneNumber = profile.Phone,
                    user.Nickname,
                    Birthdate = profile.BirthDate,
                    profile.Gender,
                    profile.Height,
                    profile.Weight,
                    profile.FitnessLevelId,
                    ProfilePic = profile.Picture,
                    user.IsMeasurementMetric,
                    FitnessLevels = data.Programs.Catalog.Select(p => new { Id = p.FitnessLevelDifficulty, Name = p.FitnessLevelName }).Distinct().OrderBy(l => l.Id)
                });
            });
            users.MapPost("/profile", (ProfileRequest request, HttpContext context) =>
            {
                var reason = NameOrEmailProblem(request.FirstName, request.LastName, request.Email);
                if (reason != null)
                    return Results.Text(reason, statusCode: StatusCodes.Status400BadRequest);
                var user = context.AppUser();
                if (data.Account.FindUser(request.Email) is { } other && other != user)
                    return Results.Text("An account with this e-mail address already exists.", statusCode: StatusCodes.Status409Conflict);
                user.Name = request.FirstName?.Trim() + " " + request.LastName?.Trim();
                user.Nickname = request.Nickname;
                user.Email = request.Email?.Trim().ToLowerInvariant();
                user.IsMeasurementMetric = request.IsMeasurementMetric;
                var profile = area.ProfileOf(user.Id);
                profile.Phone = request.PhoneNumber;
                profile.BirthDate = request.Birthdate;
                profile.Gender = request.Gender;
                profile.Height = request.Height;
                profile.Weight = request.Weight;
                profile.FitnessLevelId = request.FitnessLevelId;
                profile.Picture = request.ProfilePic;
                return Results.Ok();
            });
            users.MapPost("/changepassword", (ChangePasswordRequest request, HttpContext context) =>
            {
                var user = context.AppUser();
                if (!user.HasPassword(request.OldPassword))
                    return Results.Text("The current password is incorrect.", statusCode: StatusCodes.Status403Forbidden);
                var reason = NewPasswordProblem(request.NewPassword, request.ConfirmPassword);
                if (reason != null)
                    return Results.Text(reason, statusCode: StatusCodes.Status400BadRequest);
                user.SetPassword(request.NewPassword);
                user.LastPasswordChanged = DateTime.UtcNow;
                return Results.Ok();
            });
            users.MapGet("/GetUserSubscriptionInfo", (HttpContext context) => Results.Json(SubscriptionInfo(area, context.AppUser())));

            var subscription = app.MapGroup("/svc/api/subscription");
            subscription.MapGet("/products", (int platform) => Results.Json(area.Tiers.Where(t => t.Platform == platform).Select(t => new
            {
                t.ProductId,
                t.IsBestValue,
                t.MonthlyPriceDisplayString,
                t.RecurrentPeriodDisplayString,
                t.RecurrentPriceDisplayString,
                t.EstimatedTotalDisplayString,
                t.ProfitPercentageDisplayString,
                t.CampaignInfo,
                FreePeriodDisplayString = t.FreeDays > 0 ? t.FreeDays + " days" : null,
                FirstChargeDateDisplayString = DateTime.Today.AddDays(t.FreeDays).ToString("MMMM d, yyyy", CultureInfo.InvariantCulture)
            })));
            subscription.MapPost("/googleplayreceipt", (ServerData.Receipt receipt, HttpContext context) =>
            {
                var reason = area.AcceptReceipt(context.AppUser(), receipt);
                return reason == null ? Results.Ok() : Results.Text(reason, statusCode: StatusCodes.Status400BadRequest);
            }).RequireUser();
            subscription.MapGet("/isprocessed", (string purchaseToken) => Results.Json(area.IsProcessed(purchaseToken))).RequireUser();
            subscription.MapGet("/hasgiftsubscription", (string email) =>
                Results.Json(area.GiftEmails.Contains(email?.Trim(), StringComparer.OrdinalIgnoreCase))).RequireUser();
        }

        /// <summary>Null when the first and last name are given and the e-mail address is valid, else the reason (register and profile).</summary>
        private static string NameOrEmailProblem(string firstName, string lastName, string email)
        {
            return string.IsNullOrWhiteSpace(firstName) || string.IsNullOrWhiteSpace(lastName) ? "Please enter your first and last name."
                : !Regex.IsMatch(email?.Trim() ?? string.Empty, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? "Please enter a valid e-mail address." : null;
        }

        /// <summary>Null when the new password is strong enough and confirmed, else the reason (the app's ValidationHelper rule).</summary>
        private static string NewPasswordProblem(string password, string confirmation)
        {
            return password == null || password.Length < 8 ? "The password must have at least 8 characters."
                : !password.Any(char.IsLetter) || !password.Any(char.IsDigit) ? "The password must contain a letter and a digit."
                : password != confirmation ? "The passwords do not match." : null;
        }

        /// <summary>The user's subscription as the app's SubscriptionResult: a trial, or the Google Play subscription of the latest receipt.</summary>
        private static object SubscriptionInfo(ServerData.SignUpArea area, ServerData.User user)
        {
            var receipt = area.LatestReceipt(user.Id);
            var tier = receipt == null ? null : area.TierOf(receipt.ProductId);
            var subscriptionEnds = tier == null ? (DateTime?)null : receipt.PurchaseTime.AddMonths(tier.Months);
            var active = user.RoleType == "Subscriber" && tier != null;
            return new
            {
                MemberSince = user.CreatedOn,
                IsMobSubActive = active,
                MobileType = active ? 1 : 0,
                MobTerm = tier?.Term,
                MobOrderSource = active ? "Google Play" : null,
                MobRenewalText = active ? "Renews automatically" : null,
                SubscriptionExpiresDate = subscriptionEnds,
                TrialExpiresOn = user.RoleType == "Trial" ? user.CreatedOn.AddDays(area.TrialDays) : (DateTime?)null,
                MembershipExpiredOn = user.RoleType == "Expired" ? subscriptionEnds ?? user.CreatedOn.AddDays(area.TrialDays) : (DateTime?)null
            };
        }
    }
}
