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

            /// <summary>The target heart-rate zone in bpm (110 to 150 until the user sets one).</summary>
            public int ZoneLower => TargetHRZoneLB ?? 110;
            public int ZoneUpper => TargetHRZoneUB ?? 150;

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

        #region Programs

        public ProgramsArea Programs { get; set; } = new ProgramsArea();

        /// <summary>
        /// The programs users can follow (Catalog: weeks of workouts on days 0-6, Sunday first, each
        /// a video of the workouts area by id), each user's own copy of one with the day it started
        /// and the workouts finished, and each user's preferences. Week 1 of a user's program is the
        /// calendar week (Sunday to Saturday) it started in.
        /// </summary>
        public sealed class ProgramsArea
        {
            private readonly object gate = new object();
            private readonly Dictionary<int, UserProgram> userPrograms = new Dictionary<int, UserProgram>();
            private readonly Dictionary<int, UserPreferences> preferences = new Dictionary<int, UserPreferences>();
            private int lastId;

            /// <summary>The program of a user whose ProgramId names none.</summary>
            public int DefaultProgramId { get; set; } = 1;
            public List<ProgramCategory> Categories { get; set; } = new List<ProgramCategory>();
            public List<WorkoutProgram> Catalog { get; set; } = new List<WorkoutProgram>();
            /// <summary>The preview clips of the content rating preference.</summary>
            public PreviewVideo PgRatedVideo { get; set; }
            public PreviewVideo NonPgRatedVideo { get; set; }

            public WorkoutProgram Find(int id) => Catalog.FirstOrDefault(p => p.Id == id);

            /// <summary>The user's program; on first use, a copy of the user's ProgramId (else the default) starting now.</summary>
            public UserProgram ProgramOf(User user)
            {
                lock (gate)
                    return userPrograms.TryGetValue(user.Id, out var program) ? program : Start(user, Find(user.ProgramId) ?? Find(DefaultProgramId), DateTime.Now);
            }

            /// <summary>Puts the user on a fresh copy of the program, from this week (restart) or from the current program's start; null for an unknown program.</summary>
            public UserProgram Change(User user, int programId, bool restart)
            {
                lock (gate)
                {
                    var template = Find(programId);
                    return template == null ? null : Start(user, template, restart ? DateTime.Now : ProgramOf(user).StartedOn);
                }
            }

            /// <summary>Marks the workout of the user's program finished (the userProgramVideoId the app logs); false when the program has none of that id.</summary>
            public bool CompleteWorkout(User user, int workoutId)
            {
                lock (gate)
                {
                    var workout = ProgramOf(user).Weeks.SelectMany(w => w.Workouts).FirstOrDefault(w => w.Id == workoutId);
                    if (workout != null)
                        workout.Completed = true;
                    return workout != null;
                }
            }

            /// <summary>
            /// Saves a week as the list gives it: listed workouts (by Id) take their day and ordinal,
            /// rows with Id 0 and a VideoId are added, the rest (Id 0 without a video: "DAY OFF")
            /// are skipped, and unlisted workouts are deleted. A workout moved to another day is
            /// both deleted (on its old day) and added. Null when the week is not the user's.
            /// </summary>
            public WeekEdit AlterWeek(User user, int weekId, IEnumerable<WeekEntry> entries)
            {
                lock (gate)
                {
                    var program = ProgramOf(user);
                    var week = program.Weeks.FirstOrDefault(w => w.Id == weekId);
                    if (week == null)
                        return null;
                    var edit = new WeekEdit { Program = program, Week = week };
                    var kept = new List<UserWorkout>();
                    foreach (var entry in entries)
                    {
                        var workout = entry.Id > 0 ? week.Workouts.FirstOrDefault(w => w.Id == entry.Id) : null;
                        if (workout != null && !kept.Contains(workout))
                        {
                            if (workout.Day != entry.Day)
                            {
                                edit.Deleted.Add(new UserWorkout { Id = workout.Id, VideoId = workout.VideoId, Day = workout.Day, Ordinal = workout.Ordinal });
                                workout.Day = entry.Day;
                                edit.Added.Add(workout);
                            }
                            workout.Ordinal = entry.Ordinal;
                            kept.Add(workout);
                        }
                        else if (entry.Id == 0 && entry.VideoId > 0)
                        {
                            workout = new UserWorkout { Id = ++lastId, VideoId = entry.VideoId.Value, Day = entry.Day, Ordinal = entry.Ordinal };
                            kept.Add(workout);
                            edit.Added.Add(workout);
                        }
                    }
                    edit.Deleted.AddRange(week.Workouts.Where(w => !kept.Contains(w)));
                    week.Workouts = kept;
                    return edit;
                }
            }

            public UserPreferences PreferencesOf(User user)
            {
                lock (gate)
                {
                    if (!preferences.TryGetValue(user.Id, out var prefs))
                        preferences[user.Id] = prefs = new UserPreferences();
                    return prefs;
                }
            }

            private UserProgram Start(User user, WorkoutProgram template, DateTime start)
            {
                var program = new UserProgram { Id = ++lastId, Program = template, StartedOn = start };
                foreach (var week in template.Weeks)
                    program.Weeks.Add(new UserWeek
                    {
                        Id = ++lastId,
                        Number = week.Number,
                        Workouts = week.Workouts.Select(w => new UserWorkout { Id = ++lastId, VideoId = w.VideoId, Day = w.Day, Ordinal = week.Workouts.Where(o => o.Day == w.Day).ToList().IndexOf(w) }).ToList()
                    });
                userPrograms[user.Id] = program;
                user.ProgramId = template.Id;
                user.IsProgramFinished = false;
                return program;
            }
        }

        public sealed class ProgramCategory
        {
            public long Id { get; set; }
            public string Name { get; set; }
        }

        public sealed class PreviewVideo
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public string ImageUrl { get; set; }
            public string VideoUrl { get; set; }
            public string MobileVideoUrl { get; set; }
        }

        public sealed class WorkoutProgram
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string ImageUrl { get; set; }
            public string VideoUrl { get; set; }
            public string MobileVideoUrl { get; set; }
            public int FitnessLevelDifficulty { get; set; }
            public string FitnessLevelName { get; set; }
            public List<long> CategoryIds { get; set; } = new List<long>();
            public List<TemplateWeek> Weeks { get; set; } = new List<TemplateWeek>();
        }

        public sealed class TemplateWeek
        {
            public int Number { get; set; }
            public List<TemplateWorkout> Workouts { get; set; } = new List<TemplateWorkout>();
        }

        public sealed class TemplateWorkout
        {
            public int Day { get; set; }
            public int VideoId { get; set; }
        }

        /// <summary>A user's copy of a program; its weeks count from the Sunday on or before StartedOn.</summary>
        public sealed class UserProgram
        {
            public int Id { get; set; }
            public WorkoutProgram Program { get; set; }
            public DateTime StartedOn { get; set; }
            public List<UserWeek> Weeks { get; } = new List<UserWeek>();

            /// <summary>The date of a day (0 = Sunday) of a week (from 1).</summary>
            public DateTime DayDate(int week, int day) => StartedOn.Date.AddDays(-(int)StartedOn.DayOfWeek + 7 * (week - 1) + day);

            public bool IsCompleted => DateTime.Today > DayDate(Weeks.Count == 0 ? 1 : Weeks.Max(w => w.Number), 6);
        }

        public sealed class UserWeek
        {
            public int Id { get; set; }
            public int Number { get; set; }
            public List<UserWorkout> Workouts { get; set; } = new List<UserWorkout>();
        }

        public sealed class UserWorkout
        {
            public int Id { get; set; }
            public int VideoId { get; set; }
            public int Day { get; set; }
            public int Ordinal { get; set; }
            /// <summary>Set when the user finished the workout.</summary>
            public bool Completed { get; set; }
        }

        /// <summary>A row of a saved week: Id 0 for a new workout (VideoId) or a "DAY OFF" row.</summary>
        public sealed class WeekEntry
        {
            public int Id { get; set; }
            public int Day { get; set; }
            public int Ordinal { get; set; }
            public int? VideoId { get; set; }
        }

        public sealed class WeekEdit
        {
            public UserProgram Program { get; set; }
            public UserWeek Week { get; set; }
            public List<UserWorkout> Added { get; } = new List<UserWorkout>();
            public List<UserWorkout> Deleted { get; } = new List<UserWorkout>();
        }

        /// <summary>The preferences kept beside the user's own fields (units, bandwidth on mobile, heart-rate zone).</summary>
        public sealed class UserPreferences
        {
            public bool LowBandwithWeb { get; set; }
            public bool HasMarketingMailRestriction { get; set; }
            public bool HasSystemMailRestriction { get; set; }
            public bool PgRating { get; set; } = true;
            public bool IsWatchAudioAllowed { get; set; } = true;
            public bool IsReminderOniOS { get; set; }
            public bool IsReminderOnAndroid { get; set; }
            public bool IsReminderOnAmazon { get; set; }
            /// <summary>Set once the user saw the my-program introduction.</summary>
            public bool MyProgramPopupSeen { get; set; }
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

        /// <summary>
        /// The properties sign-up asks for after the account exists (Gender -1 and ReferralId 0 mean not given), and the
        /// ones only the profile screen edits (fitness level, picture).
        /// </summary>
        public sealed class Profile
        {
            public DateTime BirthDate { get; set; }
            public double Weight { get; set; }
            public int Height { get; set; }
            public int Gender { get; set; } = -1;
            public int ReferralId { get; set; }
            public string Phone { get; set; }
            /// <summary>Whether Weight and Height are metric; saving the properties sets the user's IsMeasurementMetric to it.</summary>
            public bool IsMeasurementMetric { get; set; }
            public int FitnessLevelId { get; set; }
            public byte[] Picture { get; set; }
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
            public sealed class LibraryItem : Viewable
            {
                public int Id { get; set; }
                public int Type { get; set; }
                public int TagId { get; set; }
                public string Title { get; set; }
                public string Description { get; set; }
                public string Image { get; set; }
                /// <summary>The video's seed path under the media root (an .m3u8) and its length.</summary>
                public string Video { get; set; }
                public string Duration { get; set; }
                public string Instructions { get; set; }
                public string Facts { get; set; }
            }
        }

        #endregion

        #region Workouts

        public WorkoutsArea Workouts { get; set; } = new WorkoutsArea();

        /// <summary>
        /// Workout videos and their tags, live classes, the point rules and the prize wheel (seeded);
        /// per user: favourites, category orders, custom workout types, and the one store of workout
        /// logs and points. Other areas find videos with FindVideo, read a user's logs through LogsOf
        /// (DeleteLog), points through EarnedPoints and TotalPoints (what is left to spend), and
        /// record points (negative to spend them) through AddPoints.
        /// </summary>
        public sealed class WorkoutsArea
        {
            /// <summary>The UserTagOrderFor value (WorkoutProgram) the workouts list's category order is kept under.</summary>
            public const int WorkoutCategoriesOrder = 8;

            private readonly object gate = new object();
            private readonly Dictionary<int, HashSet<int>> favorites = new Dictionary<int, HashSet<int>>();
            private readonly Dictionary<(int, int), List<Tag>> tagOrders = new Dictionary<(int, int), List<Tag>>();
            private readonly Dictionary<int, List<WorkoutType>> types = new Dictionary<int, List<WorkoutType>>();
            private readonly Dictionary<int, int> pendingBonus = new Dictionary<int, int>();
            private readonly List<WorkoutLog> logs = new List<WorkoutLog>();
            private readonly List<PointsEntry> points = new List<PointsEntry>();

            public List<Tag> Tags { get; set; } = new List<Tag>();
            public List<Video> Videos { get; set; } = new List<Video>();
            public List<LiveWorkout> LiveWorkouts { get; set; } = new List<LiveWorkout>();
            /// <summary>The custom workout types every user starts with.</summary>
            public List<string> WorkoutTypes { get; set; } = new List<string>();
            public PointRules Points { get; set; } = new PointRules();
            /// <summary>The bonus points on the prize wheel's segments, clockwise from 0 degrees.</summary>
            public List<int> PrizeWheel { get; set; } = new List<int>();

            public Video FindVideo(int id) => Videos.FirstOrDefault(v => v.Id == id);

            public bool IsFavorite(int userId, int videoId)
            {
                lock (gate)
                    return favorites.TryGetValue(userId, out var set) && set.Contains(videoId);
            }

            /// <summary>Adds the video to the user's favourites or removes it; returns whether it is one now.</summary>
            public bool ToggleFavorite(int userId, int videoId)
            {
                lock (gate)
                {
                    if (!favorites.TryGetValue(userId, out var set))
                        favorites[userId] = set = new HashSet<int>();
                    return set.Add(videoId) || !set.Remove(videoId);
                }
            }

            /// <summary>All tags with the user's order and switches of the workouts list applied, in that order.</summary>
            public List<Tag> TagsFor(int userId)
            {
                lock (gate)
                {
                    tagOrders.TryGetValue((userId, WorkoutCategoriesOrder), out var own);
                    return Tags.Select(t => own?.FirstOrDefault(o => o.Id == t.Id) is Tag o
                            ? new Tag { Id = t.Id, Name = t.Name, Ordinal = o.Ordinal, IsActive = o.IsActive }
                            : t)
                        .OrderBy(t => t.Ordinal).ToList();
                }
            }

            public void SaveTagOrder(int userId, int orderFor, IEnumerable<Tag> order)
            {
                lock (gate)
                    tagOrders[(userId, orderFor)] = order.Where(o => Tags.Any(t => t.Id == o.Id)).ToList();
            }

            public void ResetTagOrder(int userId, int orderFor)
            {
                lock (gate)
                    tagOrders.Remove((userId, orderFor));
            }

            public List<WorkoutType> TypesOf(int userId)
            {
                lock (gate)
                    return UserTypes(userId).ToList();
            }

            public bool DeleteType(int userId, int typeId)
            {
                lock (gate)
                    return UserTypes(userId).RemoveAll(t => t.TypeId == typeId) > 0;
            }

            /// <summary>
            /// Points a workout earns: the rule of its kind (live, custom without a video, else
            /// video), doubled when heart rates were read.
            /// </summary>
            public int PointsFor(WorkoutLog log)
            {
                var earned = log.IsLiveWorkout ? Points.Live : log.VideoId == null ? Points.Custom : Points.Video;
                return log.HeartRateValues().Count > 0 ? earned * 2 : earned;
            }

            /// <summary>
            /// Stores the user's log with its points and heart-rate figures (see WorkoutLog.Measure),
            /// a new custom workout type for a typed name, and, once a day, a prize wheel bonus to
            /// claim (the segment picked by the number of the user's logs). Returns the stored log
            /// and the bonus segment (null when none).
            /// </summary>
            public (WorkoutLog Log, int? Segment) AddLog(User user, WorkoutLog log)
            {
                var userId = user.Id;
                lock (gate)
                {
                    log.Id = logs.Count == 0 ? 1 : logs.Max(l => l.Id) + 1;
                    log.UserId = userId;
                    log.CompletedOn = DateTime.UtcNow;
                    log.Points = PointsFor(log);
                    log.Measure(user.ZoneLower, user.ZoneUpper);
                    if (log.VideoId == null && !log.IsLiveWorkout && log.WorkoutTypeId == null && !string.IsNullOrWhiteSpace(log.Name)
                        && !log.Name.Equals("CUSTOM WORKOUT", StringComparison.OrdinalIgnoreCase))
                    {
                        var own = UserTypes(userId);
                        var type = own.FirstOrDefault(t => t.Name.Equals(log.Name, StringComparison.OrdinalIgnoreCase));
                        if (type == null)
                            own.Add(type = new WorkoutType { TypeId = own.Select(t => t.TypeId).DefaultIfEmpty().Max() + 1, Name = log.Name.Trim().ToUpperInvariant() });
                        log.WorkoutTypeId = type.TypeId;
                    }
                    logs.Add(log);
                    AddPoints(userId, log.Points, "Workout " + log.Id);

                    int? segment = null;
                    if (PrizeWheel.Count > 0 && !points.Any(p => p.UserId == userId && p.Reason == PrizeWheelReason && p.On.Date == DateTime.UtcNow.Date))
                    {
                        segment = logs.Count(l => l.UserId == userId) % PrizeWheel.Count;
                        pendingBonus[userId] = PrizeWheel[segment.Value];
                    }
                    else
                        pendingBonus.Remove(userId);
                    return (log, segment);
                }
            }

            /// <summary>Adds the pending prize wheel bonus to the user's points and last log; null when none is pending.</summary>
            public int? ClaimBonus(int userId)
            {
                lock (gate)
                {
                    if (!pendingBonus.Remove(userId, out var bonus))
                        return null;
                    AddPoints(userId, bonus, PrizeWheelReason);
                    if (logs.LastOrDefault(l => l.UserId == userId) is { } log)
                        log.BonusPoints += bonus;
                    return bonus;
                }
            }

            public List<WorkoutLog> LogsOf(int userId)
            {
                lock (gate)
                    return logs.Where(l => l.UserId == userId).ToList();
            }

            public bool DeleteLog(int userId, int logId)
            {
                lock (gate)
                    return logs.RemoveAll(l => l.UserId == userId && l.Id == logId) > 0;
            }

            /// <summary>The points the user can spend: those earned less those spent.</summary>
            public int TotalPoints(int userId)
            {
                lock (gate)
                    return points.Where(p => p.UserId == userId).Sum(p => p.Points);
            }

            /// <summary>The points the user earned since the given time (spent points left out).</summary>
            public int EarnedPoints(int userId, DateTime since = default)
            {
                lock (gate)
                    return points.Where(p => p.UserId == userId && p.Points > 0 && p.On >= since).Sum(p => p.Points);
            }

            /// <summary>Records points earned, or spent when negative.</summary>
            public void AddPoints(int userId, int earned, string reason)
            {
                lock (gate)
                    points.Add(new PointsEntry { UserId = userId, Points = earned, Reason = reason, On = DateTime.UtcNow });
                if (earned > 0)
                    PointsEarned?.Invoke(userId, earned, reason);
            }

            /// <summary>Raised with the user, the points and the reason each time points are earned (the points hub pushes it).</summary>
            public event Action<int, int, string> PointsEarned;

            private const string PrizeWheelReason = "Prize wheel";

            private List<WorkoutType> UserTypes(int userId)
            {
                if (!types.TryGetValue(userId, out var own))
                    types[userId] = own = WorkoutTypes.Select((name, i) => new WorkoutType { TypeId = i + 1, Name = name }).ToList();
                return own;
            }
        }

        /// <summary>Who may see (listed) and watch (played) an item, by role.</summary>
        public abstract class Viewable
        {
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

            private static bool Flag(User user, bool subscriber, bool trial, bool expired, bool military)
            {
                switch (user.RoleType)
                {
                    case "Subscriber": return subscriber;
                    case "Trial": return trial;
                    case "Expired": return expired;
                    case "Military": return military;
                    default: return false;
                }
            }
        }

        public sealed class Tag
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public int Ordinal { get; set; }
            public bool IsActive { get; set; }
        }

        /// <summary>A workout video; File names its media under /media/ (see Endpoints.Workouts).</summary>
        public sealed class Video : Viewable
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public string File { get; set; }
            public string Duration { get; set; }
            public int Difficulty { get; set; }
            public bool PgRating { get; set; }
            public bool IsWeeklyGuide { get; set; }
            /// <summary>Age of the video; CreatedOn is now minus this.</summary>
            public int AddedDaysAgo { get; set; }
            public List<int> TagIds { get; set; } = new List<int>();
        }

        /// <summary>
        /// A live class; it is shown as starting StartsInMinutes after the request and lasts Duration
        /// minutes. File names its stream under /media/live/.
        /// </summary>
        public sealed class LiveWorkout : Viewable
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public string ImageUrl { get; set; }
            public int Duration { get; set; }
            public int StartsInMinutes { get; set; }
            public string File { get; set; }
        }

        public sealed class PointRules
        {
            public int Video { get; set; }
            public int Custom { get; set; }
            public int Live { get; set; }
            public int HrmPairing { get; set; }
        }

        public sealed class WorkoutType
        {
            public int TypeId { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// A finished workout as the app logs it (its WorkoutsCache) and the tracker's stats show it;
        /// HeartRates are comma-separated bpm values, Duration seconds. Id, UserId, CompletedOn,
        /// Points, BonusPoints and the figures Measure fills are the back end's; PercentCompleted
        /// stays null (the app sends no share of the video watched).
        /// </summary>
        public sealed class WorkoutLog
        {
            public int Id { get; set; }
            public int UserId { get; set; }
            public int? VideoId { get; set; }
            public int? UserProgramVideoId { get; set; }
            public string Name { get; set; }
            public int? WorkoutTypeId { get; set; }
            public bool IsLiveWorkout { get; set; }
            public bool IsCustomWorkout { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime CompletedOn { get; set; }
            public int Duration { get; set; }
            public double CaloriesBurned { get; set; }
            public string HeartRates { get; set; }
            /// <summary>1 to 5; 0 when not rated.</summary>
            public int Rating { get; set; }
            public int Points { get; set; }
            /// <summary>The prize wheel bonus claimed after the workout.</summary>
            public int BonusPoints { get; set; }
            public int? AvgHeartRate { get; set; }
            public int? PercentInZone { get; set; }
            public int? AboveZone { get; set; }
            public int? BelowZone { get; set; }
            public int? PercentCompleted { get; set; }
            public List<HeartRateSample> HeartRateSamples { get; set; } = new List<HeartRateSample>();

            public List<int> HeartRateValues()
            {
                return (HeartRates ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            }

            /// <summary>
            /// Fills the kind (custom: neither a video nor a live class) and, from the heart rates,
            /// their average, the whole percentages below, in and above the zone [lower, upper), and
            /// the samples spread evenly over the workout, which ends at CompletedOn.
            /// </summary>
            public void Measure(int lower, int upper)
            {
                IsCustomWorkout = VideoId == null && !IsLiveWorkout;
                var rates = HeartRateValues();
                if (rates.Count == 0)
                    return;
                int Percent(Func<int, bool> inRange) => (int)Math.Round(100.0 * rates.Count(inRange) / rates.Count);
                AvgHeartRate = (int)Math.Round(rates.Average());
                BelowZone = Percent(r => r < lower);
                PercentInZone = Percent(r => r >= lower && r < upper);
                AboveZone = Percent(r => r >= upper);
                HeartRateSamples = rates.Select((r, i) => new HeartRateSample
                {
                    Time = CompletedOn.AddSeconds(-Duration + (double)Duration * i / rates.Count),
                    HeartRate = r
                }).ToList();
            }
        }

        public sealed class HeartRateSample
        {
            public DateTime Time { get; set; }
            public int HeartRate { get; set; }
        }

        public sealed class PointsEntry
        {
            public int UserId { get; set; }
            public int Points { get; set; }
            public string Reason { get; set; }
            public DateTime On { get; set; }
        }

        #endregion

        #region Tracker

        public TrackerArea Tracker { get; set; } = new TrackerArea();

        /// <summary>
        /// Per user: measurements, progress pictures and prize redemptions; shared: the prizes with
        /// their stock and the lists the tracker offers. The workout logs and points the stats,
        /// scorecard, leaderboard and prizes read are the workouts area's.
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

            public int NextId()
            {
                lock (users)
                    return ++lastId;
            }
        }

        /// <summary>The tracker data of one user.</summary>
        public sealed class UserTracker
        {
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

        /// <summary>A prize redeemed; its cost is spent from the user's points (Workouts.AddPoints).</summary>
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

            /// <summary>Records the bonus for a completed program week (its points go to Workouts.AddPoints); false when the user already had it.</summary>
            public bool GiveWeekBonus(int userId, int programId, int week)
            {
                lock (gate)
                    return weekBonuses.Add((userId, programId, week));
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

        #region TV, guide, messages, settings and background jobs

        public TvArea Tv { get; set; } = new TvArea();

        /// <summary>
        /// TV shows by tag (the weekly guides are workout videos: WorkoutsArea), the guide page, the inbox of each user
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

            /// <summary>A TV category; the weekly guides' one lists the workout videos that are weekly guides.</summary>
            public sealed class TvTag
            {
                public int Id { get; set; }
                public string Name { get; set; }
                public int Ordinal { get; set; }
                public bool WeeklyGuides { get; set; }
            }

            /// <summary>A TV show; File names its media under /media/ (as a workout video's does).</summary>
            public sealed class Show : Viewable
            {
                public int Id { get; set; }
                public string Title { get; set; }
                public string Description { get; set; }
                public string File { get; set; }
                public string Duration { get; set; }
                public int AddedDaysAgo { get; set; }
                public List<int> TagIds { get; set; } = new List<int>();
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

            /// <summary>Forgets the connection and ends its stream.</summary>
            public void Close(string token)
            {
                lock (gate)
                    if (connections.Remove(token ?? string.Empty, out var connection))
                        connection.Calls.Writer.TryComplete();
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
