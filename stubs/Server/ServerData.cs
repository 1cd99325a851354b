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
    }
}
