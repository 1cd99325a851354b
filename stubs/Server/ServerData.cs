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
            /// <summary>When the user began ProgramId; CreatedOn counts when unset.</summary>
            public DateTime? ProgramStartedOn { get; set; }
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

        #region Dashboard

        public DashboardArea Dashboard { get; set; } = new DashboardArea();

        /// <summary>
        /// The dashboard's own content (the tiles chosen for everyone, the rules of the rate prompt and
        /// of the week bonus) and, per user, the intro videos watched, the week bonuses given, the last
        /// rate answer and whether the gift notice was shown.
        /// </summary>
        public sealed class DashboardArea
        {
            private readonly object gate = new object();
            private readonly HashSet<(int UserId, int VideoId)> watched = new HashSet<(int, int)>();
            private readonly HashSet<(int UserId, int ProgramId, int Week)> weekBonuses = new HashSet<(int, int, int)>();
            private readonly Dictionary<int, RateSelection> rateSelections = new Dictionary<int, RateSelection>();
            private readonly HashSet<int> giftNoticesSent = new HashSet<int>();

            /// <summary>The tile numbers in the order the app places them (the get-started tile comes first).</summary>
            public List<int> TilesOrdinal { get; set; } = new List<int>();
            /// <summary>Workouts a user must have logged before being asked to rate the app.</summary>
            public int RateAfterWorkouts { get; set; }
            /// <summary>Days after a "not right now" answer before the user is asked again.</summary>
            public int RateAskAgainDays { get; set; }
            public int WeekBonusPoints { get; set; }
            public TileVideo GetStarted { get; set; }
            public TileVideo Tv { get; set; }
            /// <summary>Videos to watch before a program (ProgramId); the TV tile plays them first.</summary>
            public List<TileVideo> Prerequisites { get; set; } = new List<TileVideo>();
            public TileVideo News { get; set; }
            public TileVideo Nutrition { get; set; }
            public string AlarmThumbnailUrl { get; set; }
            public List<TileVideo> CustomTiles { get; set; } = new List<TileVideo>();

            public bool IsIntroVideo(int videoId)
            {
                return GetStarted?.Id == videoId || Prerequisites.Any(p => p.Id == videoId);
            }

            public void MarkWatched(int userId, int videoId)
            {
                lock (gate)
                    watched.Add((userId, videoId));
            }

            public bool HasWatched(int userId, int videoId)
            {
                lock (gate)
                    return watched.Contains((userId, videoId));
            }

            /// <summary>Gives the bonus for a completed program week; false when the user already had it.</summary>
            public bool GiveWeekBonus(int userId, int programId, int week)
            {
                lock (gate)
                    return weekBonuses.Add((userId, programId, week));
            }

            public int BonusPoints(int userId)
            {
                lock (gate)
                    return weekBonuses.Count(b => b.UserId == userId) * WeekBonusPoints;
            }

            public RateSelection RateSelectionOf(int userId)
            {
                lock (gate)
                    return rateSelections.TryGetValue(userId, out var selection) ? selection : null;
            }

            public void SetRateSelection(int userId, RateSelection selection)
            {
                lock (gate)
                    rateSelections[userId] = selection;
            }

            /// <summary>Records that the user has been told of their gift subscription; false when they already were.</summary>
            public bool SendGiftNotice(int userId)
            {
                lock (gate)
                    return giftNoticesSent.Add(userId);
            }
        }

        /// <summary>A tile's video (or picture, IsImage); VideoTypeId says what a custom tile opens (2 video, 1 custom workout, 7 recipe).</summary>
        public sealed class TileVideo
        {
            public int Id { get; set; }
            public int ProgramId { get; set; }
            public int VideoTypeId { get; set; }
            public string Title { get; set; }
            public string Duration { get; set; }
            public string ThumbnailUrl { get; set; }
            public string VideoUrl { get; set; }
            public string MobileVideoUrl { get; set; }
            public string DashVideoUrl { get; set; }
            public string Hyperlink { get; set; }
            public bool IsImage { get; set; }
            public bool IsLinkHidden { get; set; }
        }

        /// <summary>The user's last answer to the rate prompt (an AppRateTypes name) and when it was given (UTC).</summary>
        public sealed class RateSelection
        {
            public string RateType { get; set; }
            public DateTime On { get; set; }
        }

        #endregion

        #region Workouts

        public WorkoutsArea Workouts { get; set; } = new WorkoutsArea();

        /// <summary>The video library and the weekly live classes.</summary>
        public sealed class WorkoutsArea
        {
            public List<Video> Videos { get; set; } = new List<Video>();
            public List<LiveWorkout> LiveWorkouts { get; set; } = new List<LiveWorkout>();

            public Video FindVideo(int id)
            {
                return Videos.FirstOrDefault(v => v.Id == id);
            }
        }

        /// <summary>A workout video; Duration is "hh:mm:ss", the flags say which roles may watch it.</summary>
        public sealed class Video
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public string Duration { get; set; }
            public int Difficulty { get; set; }
            public string ImageUrl { get; set; }
            public string VideoUrl { get; set; }
            public string MobileVideoUrl { get; set; }
            public bool SubsCanWatch { get; set; }
            public bool TrialCanWatch { get; set; }
            public bool ExpCanWatch { get; set; }
            public bool MilitaryCanWatch { get; set; }
        }

        /// <summary>A live class held every week on Day at StartTime (UTC).</summary>
        public sealed class LiveWorkout
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public string ImageUrl { get; set; }
            public string Day { get; set; }
            public TimeSpan StartTime { get; set; }
            public int DurationMinutes { get; set; }

            /// <summary>The start (UTC) of the first class that has not ended at the given UTC time.</summary>
            public DateTime NextStart(DateTime now)
            {
                var start = now.Date.AddDays(((int)Enum.Parse<DayOfWeek>(Day) - (int)now.DayOfWeek + 7) % 7) + StartTime;
                return start.AddMinutes(DurationMinutes) <= now ? start.AddDays(7) : start;
            }
        }

        #endregion

        #region Program

        public ProgramArea Program { get; set; } = new ProgramArea();

        /// <summary>The workout programs a user can follow (User.ProgramId, from User.ProgramStartedOn).</summary>
        public sealed class ProgramArea
        {
            public List<WorkoutProgram> Programs { get; set; } = new List<WorkoutProgram>();

            public WorkoutProgram Find(int id)
            {
                return Programs.FirstOrDefault(p => p.Id == id);
            }
        }

        /// <summary>A program; IsDefault marks the one a new user has until choosing.</summary>
        public sealed class WorkoutProgram
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool IsDefault { get; set; }
            /// <summary>Weeks, each a list of days, each the ids of that day's videos (none on a rest day).</summary>
            public List<List<List<int>>> Weeks { get; set; } = new List<List<List<int>>>();

            /// <summary>The program's workouts in order; each entry's id (the app's userProgramVideoId) is made from its place.</summary>
            public List<ProgramVideo> Schedule()
            {
                return Weeks.SelectMany((days, w) => days.SelectMany((videos, d) => videos.Select((videoId, i) => new ProgramVideo
                {
                    Id = Id * 10000 + (w + 1) * 100 + (d + 1) * 10 + i,
                    Week = w + 1,
                    Day = d + 1,
                    VideoId = videoId
                }))).ToList();
            }
        }

        public sealed class ProgramVideo
        {
            public int Id { get; set; }
            public int Week { get; set; }
            public int Day { get; set; }
            public int VideoId { get; set; }
        }

        #endregion

        #region Tracker

        public TrackerArea Tracker { get; set; } = new TrackerArea();

        /// <summary>The workouts users have logged.</summary>
        public sealed class TrackerArea
        {
            private readonly object gate = new object();

            public List<WorkoutLog> Logs { get; set; } = new List<WorkoutLog>();

            public void AddLog(WorkoutLog log)
            {
                lock (gate)
                    Logs.Add(log);
            }

            public List<WorkoutLog> LogsOf(int userId)
            {
                lock (gate)
                    return Logs.Where(l => l.UserId == userId).ToList();
            }
        }

        /// <summary>A finished workout; UserProgramVideoId is set when it was a workout of the user's program.</summary>
        public sealed class WorkoutLog
        {
            public int UserId { get; set; }
            public int VideoId { get; set; }
            public int? UserProgramVideoId { get; set; }
            public int Points { get; set; }
            public int Calories { get; set; }
            public DateTime CompletedOn { get; set; }
        }

        #endregion
    }
}
