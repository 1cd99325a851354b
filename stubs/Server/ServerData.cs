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
                    return user;
                }
            }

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

        #region Tracker

        public TrackerArea Tracker { get; set; } = new TrackerArea();

        /// <summary>
        /// Per user: points, workout logs, measurements, progress pictures and prize redemptions;
        /// shared: the prizes with their stock and the lists the tracker offers. Other areas record
        /// points with AddPoints and completed workouts with AddWorkoutLog.
        /// </summary>
        public sealed class TrackerArea
        {
            private readonly Dictionary<int, UserTracker> users = new Dictionary<int, UserTracker>();
            // Ids start at 1000: the app gives its sample progress pictures the id 1.
            private int lastId = 999;

            /// <summary>A reward level is reached at every multiple of this many points.</summary>
            public int RewardStep { get; set; }
            /// <summary>Days with a workout per week that make 100% consistency.</summary>
            public int ConsistencyDaysPerWeek { get; set; }
            public List<PicturePosition> PicturePositions { get; set; } = new List<PicturePosition>();
            public List<Prize> Prizes { get; set; } = new List<Prize>();
            /// <summary>The kind of each organization, by organization name.</summary>
            public Dictionary<string, string> OrganizationTypes { get; set; } = new Dictionary<string, string>();
            public List<Country> Countries { get; set; } = new List<Country>();
            public List<State> States { get; set; } = new List<State>();

            /// <summary>Awards points to the user (e.g. for a completed workout); reason says what for.</summary>
            public void AddPoints(int userId, int points, string reason)
            {
                Use(userId, t => t.Points.Add(new PointsEntry { Points = points, Reason = reason, CreatedOn = DateTime.UtcNow }));
            }

            /// <summary>Keeps a completed workout in the user's logs, which the stats and scorecard read; returns it with its new Id.</summary>
            public WorkoutLog AddWorkoutLog(int userId, WorkoutLog log)
            {
                return Use(userId, t =>
                {
                    log.Id = NextId();
                    t.Logs.Add(log);
                    return log;
                });
            }

            /// <summary>Runs the function on the user's tracker data under the area's lock.</summary>
            public T Use<T>(int userId, Func<UserTracker, T> function)
            {
                lock (users)
                {
                    if (!users.TryGetValue(userId, out var tracker))
                        users[userId] = tracker = new UserTracker();
                    return function(tracker);
                }
            }

            public void Use(int userId, Action<UserTracker> action)
            {
                Use(userId, t =>
                {
                    action(t);
                    return 0;
                });
            }

            /// <summary>The points earned since the given time, by user (for the users the tracker has seen).</summary>
            public Dictionary<int, int> PointsSince(DateTime since)
            {
                lock (users)
                    return users.ToDictionary(u => u.Key, u => u.Value.Points.Where(p => p.CreatedOn >= since).Sum(p => p.Points));
            }

            public int NextId()
            {
                lock (users)
                    return ++lastId;
            }
        }

        /// <summary>The tracker data of one user.</summary>
        public sealed class UserTracker
        {
            public List<PointsEntry> Points { get; } = new List<PointsEntry>();
            public List<WorkoutLog> Logs { get; } = new List<WorkoutLog>();
            public List<Measurement> Measurements { get; } = new List<Measurement>();
            public List<MeasurementNote> Notes { get; } = new List<MeasurementNote>();
            public double? StartingWeight { get; set; }
            public double? GoalWeight { get; set; }
            public int? DiabetesType { get; set; }
            public List<ProgressPicture> Pictures { get; } = new List<ProgressPicture>();
            public List<Redemption> Redemptions { get; } = new List<Redemption>();
            /// <summary>"prizeId/size" of each size the user wants to hear about when it is back in stock.</summary>
            public HashSet<string> StockNotifications { get; } = new HashSet<string>();
            /// <summary>The highest reward level the scorecard has announced.</summary>
            public int RewardSeen { get; set; }

            public int TotalPoints => Points.Sum(p => p.Points);

            /// <summary>Points earned and not spent on prizes.</summary>
            public int RedeemablePoints => TotalPoints - Redemptions.Sum(r => r.Cost);
        }

        public sealed class PointsEntry
        {
            public int Points { get; set; }
            public string Reason { get; set; }
            public DateTime CreatedOn { get; set; }
        }

        /// <summary>A completed workout as the stats show it; Duration is in seconds, Rating 1 to 5.</summary>
        public sealed class WorkoutLog
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool IsCustomWorkout { get; set; }
            public DateTime CompletedOn { get; set; } = DateTime.UtcNow;
            public int Duration { get; set; }
            public int CaloriesBurned { get; set; }
            public int? AvgHeartRate { get; set; }
            public int? PercentInZone { get; set; }
            public int? AboveZone { get; set; }
            public int? BelowZone { get; set; }
            public int? PercentCompleted { get; set; }
            public int Points { get; set; }
            public int BonusPoints { get; set; }
            public int? Rating { get; set; }
            public List<HeartRateSample> HeartRates { get; set; } = new List<HeartRateSample>();
        }

        public sealed class HeartRateSample
        {
            public DateTime Time { get; set; }
            public int HeartRate { get; set; }
        }

        /// <summary>One value of a kind (weight, body, pain, bloodpressure, bloodsugar, a1c) and type (the app's MeasurementType).</summary>
        public sealed class Measurement
        {
            public int Id { get; set; }
            public string Kind { get; set; }
            public int MeasurementTypeId { get; set; }
            public double Value { get; set; }
            public DateTime CreatedOn { get; set; }
        }

        public sealed class MeasurementNote
        {
            public string Kind { get; set; }
            public int MeasurementTypeId { get; set; }
            public string Note { get; set; }
            public DateTime CreatedOn { get; set; }
        }

        public sealed class ProgressPicture
        {
            public int Id { get; set; }
            public int PositionId { get; set; }
            public DateTime CreatedOn { get; set; }
            public byte[] Content { get; set; }
            public byte[] ThumbnailContent { get; set; }
        }

        public sealed class PicturePosition
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        /// <summary>A prize; Stock holds the quantity left per size.</summary>
        public sealed class Prize
        {
            public int Id { get; set; }
            public string ProductName { get; set; }
            public string Description { get; set; }
            public int Cost { get; set; }
            /// <summary>Needs no shipping address.</summary>
            public bool IsCustom { get; set; }
            public bool IsAvailable { get; set; }
            public Dictionary<string, int> Stock { get; set; } = new Dictionary<string, int>();
        }

        public sealed class Redemption
        {
            public int PrizeId { get; set; }
            public string PrizeSize { get; set; }
            public int Cost { get; set; }
            public ShippingAddress ShippingInfo { get; set; }
            public DateTime CreatedOn { get; set; }
        }

        public sealed class ShippingAddress
        {
            public string Fullname { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string StateName { get; set; }
            public string Zip { get; set; }
            public int CountryId { get; set; }
        }

        public sealed class Country
        {
            public int Key { get; set; }
            public string Name { get; set; }
            public bool RequireZip { get; set; }
        }

        public sealed class State
        {
            public int Key { get; set; }
            public StateValue Value { get; set; }
        }

        public sealed class StateValue
        {
            public string Name { get; set; }
            public int CountryId { get; set; }
        }

        #endregion
    }
}
