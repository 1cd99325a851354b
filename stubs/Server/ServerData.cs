// Stand-in for the app's back end: its in-memory data, loaded from seed.json (one top-level key per area).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace StubServer
{
    /// <summary>
    /// The back end's data; each area has one region here, one property read from the seed key of its
    /// name, and its types nested in the region. Area members guard their state with their own lock.
    /// </summary>
    public sealed class ServerData
    {
        /// <summary>Reads a fresh copy of seed.json from beside the assembly.</summary>
        public static ServerData Load()
        {
            var path = Path.Combine(Path.GetDirectoryName(typeof(ServerData).Assembly.Location), "seed.json");
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize<ServerData>(File.ReadAllText(path), options);
        }

        #region Server

        public ServerArea Server { get; set; } = new ServerArea();

        public sealed class ServerArea
        {
            /// <summary>While set, every request gets 503 "under maintenance".</summary>
            public bool Maintenance { get; set; }
        }

        #endregion

        #region Account

        public AccountArea Account { get; set; } = new AccountArea();

        /// <summary>Users, their cookie sessions and the app versions the back end accepts.</summary>
        public sealed class AccountArea
        {
            private readonly object gate = new object();
            private readonly Dictionary<string, int> sessions = new Dictionary<string, int>();

            public string MinimumVersion { get; set; }
            public string LatestVersion { get; set; }
            public List<User> Users { get; set; } = new List<User>();

            /// <summary>Adds the user with the next id and its e-mail in lower case; null when the e-mail is taken.</summary>
            public User AddUser(User user)
            {
                lock (gate)
                {
                    if (FindUser(user.Email) != null)
                        return null;
                    user.Id = Users.Count == 0 ? 1 : Users.Max(u => u.Id) + 1;
                    user.Email = user.Email.Trim().ToLowerInvariant();
                    Users.Add(user);
                }
                UserAdded?.Invoke(user);
                return user;
            }

            /// <summary>Raised for each new user, for the areas that give a new account its first data.</summary>
            public event Action<User> UserAdded;

            public User FindUser(string email)
            {
                lock (gate)
                    return Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>Starts a session for the user and returns its token, the value of the auth cookie.</summary>
            public string StartSession(User user)
            {
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
                lock (gate)
                    sessions[token] = user.Id;
                return token;
            }

            public User SessionUser(string token)
            {
                lock (gate)
                    return token != null && sessions.TryGetValue(token, out var id) ? Users.FirstOrDefault(u => u.Id == id) : null;
            }

            public void EndSession(string token)
            {
                lock (gate)
                    sessions.Remove(token);
            }

            /// <summary>Compares an app version with MinimumVersion and LatestVersion; an unreadable one is refused.</summary>
            public VersionCheck CheckVersion(string version)
            {
                var passed = Version.TryParse(version, out var current) && current >= Version.Parse(MinimumVersion);
                return new VersionCheck
                {
                    PassedVersionControl = passed,
                    IsMostRecentVer = passed && current >= Version.Parse(LatestVersion),
                    Reason = passed ? null : "This version of the app is no longer supported. Please update to version " + LatestVersion + ".",
                    MinimumVersion = MinimumVersion,
                    LatestVersion = LatestVersion
                };
            }
        }

        /// <summary>A user account as sign-up creates it; the flags are sent as they are in the LoginResult.</summary>
        public sealed class User
        {
            /// <summary>The role types by id: Subscriber = 1, Trial = 2, Expired = 3.</summary>
            public static readonly string[] RoleTypes = { "Subscriber", "Trial", "Expired" };

            public int Id { get; set; }
            public string Name { get; set; }
            public string Nickname { get; set; }
            public string Email { get; set; }
            public string PasswordSalt { get; set; }
            public string PasswordHash { get; set; }
            public string RoleType { get; set; } = "Trial";
            public int RoleTypeId => Array.IndexOf(RoleTypes, RoleType) + 1;
            public DateTime CreatedOn { get; set; } = DateTime.UtcNow;
            public DateTime? LastPasswordChanged { get; set; }
            public int ProgramId { get; set; }
            public string OrganizationName { get; set; }
            public bool IsLockedOut { get; set; }
            public bool IsSignupCompleted { get; set; }
            public bool ShouldCompleteProfile { get; set; } = true;
            public bool ShouldPurchaseSubscription { get; set; } = true;
            public bool IsMeasurementMetric { get; set; }
            public bool LowBandwidthMobile { get; set; }
            public bool PairedHRM { get; set; }
            public int? TargetHRZoneLB { get; set; }
            public int? TargetHRZoneUB { get; set; }
            public bool IsProgramFinished { get; set; }

            public void SetPassword(string password)
            {
                PasswordSalt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
                PasswordHash = Hash(password);
            }

            public bool HasPassword(string password)
            {
                return PasswordHash != null && CryptographicOperations.FixedTimeEquals(
                    Convert.FromBase64String(PasswordHash), Convert.FromBase64String(Hash(password ?? string.Empty)));
            }

            private string Hash(string password)
            {
                var hash = Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(PasswordSalt), 10000, HashAlgorithmName.SHA256, 32);
                return Convert.ToBase64String(hash);
            }
        }

        public sealed class VersionCheck
        {
            public bool PassedVersionControl { get; set; }
            public bool IsMostRecentVer { get; set; }
            public string Reason { get; set; }
            public string MinimumVersion { get; set; }
            public string LatestVersion { get; set; }
        }

        #endregion

        #region Sign-up and subscriptions

        public SignUpArea SignUp { get; set; } = new SignUpArea();

        /// <summary>
        /// What sign-up and the subscription screens read (referral sources, texts, reCAPTCHA, tiers),
        /// the users' profile properties and the Google Play receipts the back end accepted.
        /// </summary>
        public sealed class SignUpArea
        {
            private readonly object gate = new object();
            private readonly Dictionary<int, Profile> profiles = new Dictionary<int, Profile>();
            private readonly List<Receipt> receipts = new List<Receipt>();

            public List<Referral> ReferralSources { get; set; } = new List<Referral>();
            public string PrivacyPolicy { get; set; }
            public string TermsConditions { get; set; }
            public bool RecaptchaEnabled { get; set; }
            public string RecaptchaSiteKey { get; set; }
            /// <summary>The token the reCAPTCHA stand-in answers for RecaptchaSiteKey; registration refuses any other.</summary>
            public string RecaptchaToken { get; set; }
            /// <summary>The app's package name, which every receipt must carry.</summary>
            public string PackageName { get; set; }
            public int TrialDays { get; set; }
            public List<Tier> Tiers { get; set; } = new List<Tier>();
            /// <summary>E-mails that hold a gift subscription.</summary>
            public List<string> GiftEmails { get; set; } = new List<string>();

            /// <summary>The user's profile properties (a blank one for a new user).</summary>
            public Profile ProfileOf(int userId)
            {
                lock (gate)
                {
                    if (!profiles.TryGetValue(userId, out var profile))
                        profiles[userId] = profile = new Profile();
                    return profile;
                }
            }

            /// <summary>Replaces the user's profile properties.</summary>
            public void SaveProfile(int userId, Profile profile)
            {
                lock (gate)
                    profiles[userId] = profile;
            }

            /// <summary>
            /// Checks a Google Play receipt for the user and, when it is good, records it and makes the
            /// user a Subscriber who need not purchase; returns null then, else the reason for refusing.
            /// The same receipt sent again by its owner is accepted again.
            /// </summary>
            public string AcceptReceipt(User user, Receipt receipt)
            {
                if (string.IsNullOrWhiteSpace(receipt.OrderId) || string.IsNullOrWhiteSpace(receipt.PurchaseToken) || receipt.PackageName != PackageName)
                    return "The receipt is not valid.";
                if (receipt.DeveloperPayload != user.Id)
                    return "The receipt belongs to another account.";
                if (TierOf(receipt.ProductId) == null)
                    return "The receipt is for an unknown product.";
                lock (gate)
                {
                    var known = receipts.FirstOrDefault(r => r.PurchaseToken == receipt.PurchaseToken);
                    if (known != null && known.DeveloperPayload != user.Id)
                        return "The receipt has already been used.";
                    if (known == null)
                        receipts.Add(receipt);
                    user.RoleType = "Subscriber";
                    user.ShouldPurchaseSubscription = false;
                    return null;
                }
            }

            public bool IsProcessed(string purchaseToken)
            {
                lock (gate)
                    return receipts.Any(r => r.PurchaseToken == purchaseToken);
            }

            public Receipt LatestReceipt(int userId)
            {
                lock (gate)
                    return receipts.Where(r => r.DeveloperPayload == userId).OrderByDescending(r => r.PurchaseTime).FirstOrDefault();
            }

            public Tier TierOf(string productId)
            {
                return Tiers.FirstOrDefault(t => t.ProductId == productId);
            }
        }

        public sealed class Referral
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        /// <summary>The properties sign-up asks for after the account exists; Gender -1 and ReferralId 0 mean not given.</summary>
        public sealed class Profile
        {
            public DateTime BirthDate { get; set; }
            public double Weight { get; set; }
            public int Height { get; set; }
            public int Gender { get; set; } = -1;
            public int ReferralId { get; set; }
            public string Phone { get; set; }
        }

        /// <summary>A subscription tier as the app lists it; FreeDays and Months give its dates.</summary>
        public sealed class Tier
        {
            public string ProductId { get; set; }
            public int Platform { get; set; }
            public string Term { get; set; }
            public int Months { get; set; }
            public int FreeDays { get; set; }
            public bool IsBestValue { get; set; }
            public string MonthlyPriceDisplayString { get; set; }
            public string RecurrentPeriodDisplayString { get; set; }
            public string RecurrentPriceDisplayString { get; set; }
            public string EstimatedTotalDisplayString { get; set; }
            public string ProfitPercentageDisplayString { get; set; }
            public string CampaignInfo { get; set; }
        }

        /// <summary>A Google Play receipt as the app sends it (its GooglePlayRequestModel).</summary>
        public sealed class Receipt
        {
            public int DeveloperPayload { get; set; }
            public bool IsRenewal { get; set; }
            public string OrderId { get; set; }
            public string PackageName { get; set; }
            public string ProductId { get; set; }
            public DateTime PurchaseTime { get; set; }
            public string PurchaseToken { get; set; }
        }

        #endregion

        #region Nutrition

        public NutritionArea Nutrition { get; set; } = new NutritionArea();

        /// <summary>
        /// Meal types, recipes and their tags, eating plans, the older nutrition library, and per user:
        /// the current plan (its meal slots with eaten marks), recipe likes and library favourites.
        /// </summary>
        public sealed class NutritionArea
        {
            private readonly object gate = new object();
            private readonly Dictionary<int, UserPlan> plans = new Dictionary<int, UserPlan>();
            private readonly HashSet<(int User, int Recipe)> likes = new HashSet<(int, int)>();
            private readonly HashSet<(int User, int Item)> favorites = new HashSet<(int, int)>();
            private long lastSlotId;

            public List<NamedItem> MealTypes { get; set; } = new List<NamedItem>();
            public List<NamedItem> RecipeTags { get; set; } = new List<NamedItem>();
            public List<Recipe> Recipes { get; set; } = new List<Recipe>();
            public List<EatingPlan> EatingPlans { get; set; } = new List<EatingPlan>();
            public List<NamedItem> LibraryTags { get; set; } = new List<NamedItem>();
            public List<LibraryItem> Library { get; set; } = new List<LibraryItem>();

            public Recipe FindRecipe(int id) => Recipes.FirstOrDefault(r => r.Id == id);

            /// <summary>The user's plan; null when the user has started none.</summary>
            public UserPlan CurrentPlan(int userId)
            {
                lock (gate)
                    return plans.TryGetValue(userId, out var plan) ? plan : null;
            }

            /// <summary>Starts the plan today for the user, one meal slot per day and meal type; replaces an earlier plan.</summary>
            public UserPlan StartPlan(int userId, EatingPlan plan)
            {
                lock (gate)
                {
                    var userPlan = new UserPlan { Id = userId, EatingPlanId = plan.Id, StartDate = DateTime.Today };
                    for (var day = 0; day < plan.Weeks * 7; day++)
                    {
                        var recipes = plan.Days[day % plan.Days.Count];
                        for (var meal = 0; meal < recipes.Count; meal++)
                            userPlan.Slots.Add(new Slot { Id = ++lastSlotId, Day = day, MealTypeId = MealTypes[meal].Id, RecipeId = recipes[meal] });
                    }
                    plans[userId] = userPlan;
                    return userPlan;
                }
            }

            /// <summary>Marks the user's meal slot eaten or not; false when the user has no such slot.</summary>
            public bool SetEaten(int userId, long slotId, bool hasEaten)
            {
                lock (gate)
                {
                    var slot = CurrentPlan(userId)?.Slots.FirstOrDefault(s => s.Id == slotId);
                    if (slot != null)
                        slot.HasEaten = hasEaten;
                    return slot != null;
                }
            }

            /// <summary>Puts the recipe into the user's meal slot, not eaten; false when the slot is not the user's or the recipe is of another meal type.</summary>
            public bool Swap(int userId, long slotId, int recipeId)
            {
                lock (gate)
                {
                    var slot = CurrentPlan(userId)?.Slots.FirstOrDefault(s => s.Id == slotId);
                    if (slot == null || FindRecipe(recipeId)?.MealTypeId != slot.MealTypeId)
                        return false;
                    slot.RecipeId = recipeId;
                    slot.HasEaten = false;
                    return true;
                }
            }

            public bool Likes(int userId, int recipeId)
            {
                lock (gate)
                    return likes.Contains((userId, recipeId));
            }

            /// <summary>Sets or clears the like and returns the recipe's number of likes.</summary>
            public int SetLike(int userId, int recipeId, bool liked)
            {
                lock (gate)
                {
                    if (liked)
                        likes.Add((userId, recipeId));
                    else
                        likes.Remove((userId, recipeId));
                    return likes.Count(l => l.Recipe == recipeId);
                }
            }

            public bool IsFavorite(int userId, int itemId)
            {
                lock (gate)
                    return favorites.Contains((userId, itemId));
            }

            public void SetFavorite(int userId, int itemId, bool favorite)
            {
                lock (gate)
                {
                    if (favorite)
                        favorites.Add((userId, itemId));
                    else
                        favorites.Remove((userId, itemId));
                }
            }

            public sealed class NamedItem
            {
                public int Id { get; set; }
                public string Name { get; set; }
            }

            /// <summary>A recipe with its macros in grams per serving; Image is a file name under the nutrition files.</summary>
            public sealed class Recipe
            {
                public int Id { get; set; }
                public int MealTypeId { get; set; }
                public string Name { get; set; }
                public string Image { get; set; }
                public decimal Calories { get; set; }
                public decimal Protein { get; set; }
                public decimal Fat { get; set; }
                public decimal Carbohydrates { get; set; }
                public List<int> TagIds { get; set; } = new List<int>();
                public List<string> Ingredients { get; set; } = new List<string>();
                public List<string> Steps { get; set; } = new List<string>();
            }

            /// <summary>An eating plan: Days holds day patterns (recipe ids in meal type order) repeated over the weeks.</summary>
            public sealed class EatingPlan
            {
                public int Id { get; set; }
                public string Name { get; set; }
                public string Description { get; set; }
                public int Weeks { get; set; }
                public List<List<int>> Days { get; set; } = new List<List<int>>();
            }

            /// <summary>A user's plan: Id is the user's id; each slot is one meal of one day (0 = StartDate).</summary>
            public sealed class UserPlan
            {
                public int Id { get; set; }
                public int EatingPlanId { get; set; }
                public DateTime StartDate { get; set; }
                public List<Slot> Slots { get; } = new List<Slot>();
            }

            public sealed class Slot
            {
                public long Id { get; set; }
                public int Day { get; set; }
                public int MealTypeId { get; set; }
                public int RecipeId { get; set; }
                public bool HasEaten { get; set; }
            }

            /// <summary>An item of the older nutrition library (Type: 0 recipe, 1 video, 2 PDF) and who may see and open it.</summary>
            public sealed class LibraryItem
            {
                public int Id { get; set; }
                public int Type { get; set; }
                public int TagId { get; set; }
                public string Title { get; set; }
                public string Description { get; set; }
                public string Image { get; set; }
                public string Video { get; set; }
                public string Instructions { get; set; }
                public string Facts { get; set; }
                public bool SubsCanSee { get; set; }
                public bool SubsCanWatch { get; set; }
                public bool TrialCanSee { get; set; }
                public bool TrialCanWatch { get; set; }
                public bool ExpCanSee { get; set; }
                public bool ExpCanWatch { get; set; }
                public bool MilitaryCanSee { get; set; }
                public bool MilitaryCanWatch { get; set; }

                public bool CanWatch(string roleType) => roleType switch
                {
                    "Subscriber" => SubsCanWatch,
                    "Trial" => TrialCanWatch,
                    "Expired" => ExpCanWatch,
                    "Military" => MilitaryCanWatch,
                    _ => false
                };
            }
        }

        #endregion

        #region TV, guide, messages, settings and background jobs

        public TvArea Tv { get; set; } = new TvArea();

        /// <summary>
        /// TV shows and weekly guides (IsWeeklyGuide) by tag, the guide page, the inbox of each user
        /// (the welcome message is put in at sign-up) and the points hub's connections.
        /// </summary>
        public sealed class TvArea
        {
            private readonly object gate = new object();
            private readonly List<Message> messages = new List<Message>();

            public List<TvTag> Tags { get; set; } = new List<TvTag>();
            public List<Show> Shows { get; set; } = new List<Show>();
            /// <summary>The HTML page the guide URL serves.</summary>
            public string GuidePage { get; set; }
            /// <summary>What each new user finds in the inbox; its File names a video under /media/videos/.</summary>
            public Message Welcome { get; set; }
            public PointsHub Hub { get; } = new PointsHub();

            /// <summary>Puts a copy of the welcome message into the user's inbox.</summary>
            public void AddWelcome(int userId)
            {
                lock (gate)
                    messages.Add(new Message
                    {
                        Id = messages.Count == 0 ? 1 : messages.Max(m => m.Id) + 1, UserId = userId, CreatedOn = DateTime.UtcNow,
                        Subject = Welcome.Subject, Body = Welcome.Body, Sender = Welcome.Sender, File = Welcome.File
                    });
            }

            /// <summary>The user's messages, newest first.</summary>
            public List<Message> MessagesOf(int userId)
            {
                lock (gate)
                    return messages.Where(m => m.UserId == userId).OrderByDescending(m => m.CreatedOn).ThenByDescending(m => m.Id).ToList();
            }

            /// <summary>Marks the user's message read; false when the user has no such message.</summary>
            public bool MarkRead(int userId, int messageId)
            {
                lock (gate)
                {
                    var message = messages.FirstOrDefault(m => m.Id == messageId && m.UserId == userId);
                    if (message != null)
                        message.IsRead = true;
                    return message != null;
                }
            }

            /// <summary>Deletes the user's message; false when the user has no such message.</summary>
            public bool Delete(int userId, int messageId)
            {
                lock (gate)
                    return messages.RemoveAll(m => m.Id == messageId && m.UserId == userId) > 0;
            }

            public sealed class TvTag
            {
                public int Id { get; set; }
                public string Name { get; set; }
                public int Ordinal { get; set; }
            }

            /// <summary>A TV show or weekly guide; File names its media under /media/ (as a workout video's does).</summary>
            public sealed class Show
            {
                public int Id { get; set; }
                public string Title { get; set; }
                public string Description { get; set; }
                public string File { get; set; }
                public string Duration { get; set; }
                public int AddedDaysAgo { get; set; }
                public bool IsWeeklyGuide { get; set; }
                public List<int> TagIds { get; set; } = new List<int>();
                public bool SubsCanSee { get; set; }
                public bool SubsCanWatch { get; set; }
                public bool TrialCanSee { get; set; }
                public bool TrialCanWatch { get; set; }
                public bool ExpCanSee { get; set; }
                public bool ExpCanWatch { get; set; }
                public bool MilitaryCanSee { get; set; }
                public bool MilitaryCanWatch { get; set; }

                public bool CanSee(User user) => Flag(user, SubsCanSee, TrialCanSee, ExpCanSee, MilitaryCanSee);

                public bool CanWatch(User user) => Flag(user, SubsCanWatch, TrialCanWatch, ExpCanWatch, MilitaryCanWatch);

                private static bool Flag(User user, bool subscriber, bool trial, bool expired, bool military) => user.RoleType switch
                {
                    "Subscriber" => subscriber,
                    "Trial" => trial,
                    "Expired" => expired,
                    "Military" => military,
                    _ => false
                };
            }

            public sealed class Message
            {
                public int Id { get; set; }
                public int UserId { get; set; }
                public string Subject { get; set; }
                public string Body { get; set; }
                public string Sender { get; set; }
                public string File { get; set; }
                public DateTime CreatedOn { get; set; }
                public bool IsRead { get; set; }
            }
        }

        /// <summary>
        /// The connections of the points hub (EarnPointsHub): each has the user its negotiate
        /// request was signed in as (none before the login) and the hub calls waiting to be sent.
        /// </summary>
        public sealed class PointsHub
        {
            private readonly object gate = new object();
            private readonly Dictionary<string, HubConnection> connections = new Dictionary<string, HubConnection>();

            public HubConnection Open(User user)
            {
                var connection = new HubConnection { Id = Guid.NewGuid().ToString(), UserId = user?.Id };
                connection.Token = connection.Id + ":" + Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                lock (gate)
                    connections[connection.Token] = connection;
                return connection;
            }

            public HubConnection Find(string token)
            {
                lock (gate)
                    return token != null && connections.TryGetValue(token, out var connection) ? connection : null;
            }

            public void Close(string token)
            {
                lock (gate)
                    connections.Remove(token ?? string.Empty);
            }

            /// <summary>Calls messageReceived(points, popupMessage) on each connection of the user.</summary>
            public void PointsEarned(int userId, int points, string popupMessage)
            {
                var call = JsonSerializer.Serialize(new { H = "EarnPointsHub", M = "messageReceived", A = new[] { points.ToString(), popupMessage } });
                lock (gate)
                    foreach (var connection in connections.Values.Where(c => c.UserId == userId))
                        connection.Calls.Writer.TryWrite(call);
            }

            public sealed class HubConnection
            {
                public string Id { get; set; }
                public string Token { get; set; }
                public int? UserId { get; set; }
                /// <summary>Hub calls (JSON) not yet sent to the client.</summary>
                public System.Threading.Channels.Channel<string> Calls { get; } = System.Threading.Channels.Channel.CreateUnbounded<string>();
            }
        }

        #endregion
    }
}
