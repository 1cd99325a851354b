// Stand-in for the app's back end: the tracker area (scorecard, stats and logs, measurements, progress pictures, leaderboard, prizes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static StubServer.ServerData;

namespace StubServer.Endpoints
{
    /// <summary>
    /// Everything is computed from the user's stored data: the stats from the workout logs, the
    /// scorecard and leaderboard from the points earned (ranked by this month's), the redeemable
    /// points from those left to spend; logs and points are the workouts area's (data.Workouts).
    /// </summary>
    public static class Tracker
    {
        public sealed record RenameRequest(int WorkoutId, string Name);
        public sealed record WeightTargetsRequest(double? StartingWeight, double? GoalWeight);
        public sealed record MeasurementRequest(string Kind, int MeasurementTypeId, double Value);
        public sealed record NoteRequest(string Kind, int MeasurementTypeId, string Note);
        public sealed record DiabetesTypeRequest(int DiabetesType);
        public sealed record PictureRequest(int PositionId, byte[] Content, byte[] ThumbnailContent);
        public sealed record IdRequest(int Id);
        public sealed record PrizeRequest(int PrizeId, string PrizeSize, ShippingAddress ShippingInfo);

        private sealed record MeasurementJson(object Measurement, List<object> ChartValues, List<object> NoteList);

        private const int WeightType = 31;
        private static readonly string[] Kinds = { "weight", "body", "pain", "bloodpressure", "bloodsugar", "a1c" };

        public static void MapTracker(this WebApplication app, ServerData data)
        {
            var tracker = app.MapGroup("/svc/api/tracker").RequireUser();
            var area = data.Tracker;
            var workouts = data.Workouts;

            tracker.MapGet("/scorecard", (HttpContext context) =>
            {
                var user = context.AppUser();
                var ranking = Ranking(data, null);
                var place = ranking.FindIndex(e => e.User.Id == user.Id) + 1;
                var weekAgo = DateTime.UtcNow.AddDays(-7);
                var totalPoints = workouts.EarnedPoints(user.Id);
                var week = workouts.LogsOf(user.Id).Where(l => l.CompletedOn >= weekAgo).ToList();
                return Results.Json(area.Use(user.Id, t =>
                {
                    var level = area.RewardStep * (totalPoints / area.RewardStep);
                    var newLevel = level > t.RewardSeen ? level : 0;
                    t.RewardSeen = Math.Max(t.RewardSeen, level);
                    return new
                    {
                        TotalPoints = totalPoints,
                        NextRewardPoint = level + area.RewardStep,
                        NewEarnedRewardPoint = newLevel,
                        CaloriesBurned = (int)Math.Round(week.Sum(l => l.CaloriesBurned)),
                        Consistency = week.Select(l => l.CompletedOn.Date).Distinct().Count() * 100 / area.ConsistencyDaysPerWeek,
                        UserRank = place,
                        RankPercentage = (ranking.Count - place + 1) * 100 / ranking.Count,
                        RankListCount = ranking.Count
                    };
                }));
            });

            tracker.MapGet("/overallstats", (HttpContext context, int? filter, string timezoneoffset) =>
            {
                var user = context.AppUser();
                double.TryParse(timezoneoffset, NumberStyles.Float, CultureInfo.InvariantCulture, out var hours);
                // The tab's logs: 2 the app's workouts, 3 custom ones, any other filter all.
                var logs = workouts.LogsOf(user.Id).Where(l => filter switch { 2 => !l.IsCustomWorkout, 3 => l.IsCustomWorkout, _ => true })
                    .OrderByDescending(l => l.CompletedOn).ToList();
                return Results.Json(new
                {
                    WorkoutAllStats = new
                    {
                        MemberSince = user.CreatedOn,
                        TotalWorkouts = logs.Count,
                        TotalHours = Math.Round(logs.Sum(l => l.Duration) / 3600.0, 1),
                        WeeklyCaloriesBurned = Weekly(user, logs, l => l.CaloriesBurned, true),
                        WeeklyAvgHeartRate = Weekly(user, logs, l => l.AvgHeartRate, false),
                        WeeklyRatings = Weekly(user, logs, l => l.Rating > 0 ? l.Rating : null, false)
                    },
                    WorkoutEntries = logs.Count == 0 ? null
                        : logs.Select(l => new { l.Id, l.Name, l.IsCustomWorkout, FormattedCompletedOn = Format(l.CompletedOn, TimeSpan.FromHours(hours)) }).ToList()
                });
            });

            tracker.MapGet("/workoutstats", (HttpContext context, int id, string offset) =>
            {
                var log = workouts.LogsOf(context.AppUser().Id).FirstOrDefault(l => l.Id == id);
                if (log == null)
                    return NotFound("The workout log");
                TimeSpan.TryParse(offset, CultureInfo.InvariantCulture, out var span);
                return Results.Json(new
                {
                    log.Id, log.Name, log.IsCustomWorkout, FormattedCompletedOn = Format(log.CompletedOn, span), log.Duration,
                    CaloriesBurned = (int)Math.Round(log.CaloriesBurned), log.AvgHeartRate, log.PercentInZone, log.AboveZone, log.BelowZone,
                    log.PercentCompleted, log.Points, log.BonusPoints, WorkoutDetails = log.HeartRateSamples
                });
            });

            tracker.MapGet("/DeleteWorkoutLog", (HttpContext context, int workoutId) =>
                workouts.DeleteLog(context.AppUser().Id, workoutId) ? Results.Ok() : NotFound("The workout log"));

            tracker.MapPost("/UpdateCustomWorkoutName", (HttpContext context, RenameRequest request) =>
            {
                var log = workouts.LogsOf(context.AppUser().Id).FirstOrDefault(l => l.Id == request.WorkoutId);
                if (log == null)
                    return NotFound("The workout log");
                if (!log.IsCustomWorkout || string.IsNullOrWhiteSpace(request.Name))
                    return Results.Text("Only a custom workout can be renamed, and only to a name that is not empty.", statusCode: StatusCodes.Status400BadRequest);
                log.Name = request.Name.Trim();
                return Results.Ok();
            });

            tracker.MapGet("/weight", (HttpContext context) =>
            {
                var user = context.AppUser();
                var profile = data.SignUp.ProfileOf(user.Id);
                return Results.Json(area.Use(user.Id, t =>
                {
                    var weights = t.Measurements.Where(m => m.Kind == "weight").OrderBy(m => m.CreatedOn).ToList();
                    var last = weights.LastOrDefault();
                    var starting = t.StartingWeight ?? weights.FirstOrDefault()?.Value ?? profile.Weight;
                    return new
                    {
                        StartingWeight = starting,
                        GoalWeight = t.GoalWeight ?? 0,
                        Height = profile.Height > 0 ? profile.Height : (int?)null,
                        IsMetric = user.IsMeasurementMetric,
                        CreatedOn = weights.FirstOrDefault()?.CreatedOn ?? user.CreatedOn,
                        Measurement = new { Id = last?.Id ?? 0, MeasurementTypeId = WeightType, CurrentValue = last?.Value ?? starting }
                    };
                }));
            });

            tracker.MapPost("/weighttargets", (HttpContext context, WeightTargetsRequest request) =>
            {
                if (request.StartingWeight < 0 || request.GoalWeight < 0)
                    return BadRequest("A weight cannot be negative.");
                area.Use(context.AppUser().Id, t =>
                {
                    t.StartingWeight = request.StartingWeight ?? t.StartingWeight;
                    t.GoalWeight = request.GoalWeight ?? t.GoalWeight;
                });
                return Results.Ok();
            });

            tracker.MapGet("/measurements", (HttpContext context, string kind) =>
            {
                if (!Kinds.Contains(kind))
                    return BadRequest("Unknown kind of measurement.");
                var user = context.AppUser();
                return Results.Json(area.Use(user.Id, t =>
                {
                    var list = t.Measurements.Where(m => m.Kind == kind).Select(m => m.MeasurementTypeId)
                        .Concat(t.Notes.Where(n => n.Kind == kind).Select(n => n.MeasurementTypeId))
                        .Concat(FixedTypes(kind)).Distinct().OrderBy(type => type)
                        .Select(type => MeasurementOf(t, kind, type)).ToList();
                    return new { IsMetric = user.IsMeasurementMetric, t.DiabetesType, Measurements = list, list.FirstOrDefault()?.Measurement };
                }));
            });

            tracker.MapPost("/measurement", (HttpContext context, MeasurementRequest request) =>
            {
                if (!Kinds.Contains(request.Kind) || FixedTypes(request.Kind).Length > 0 && !FixedTypes(request.Kind).Contains(request.MeasurementTypeId))
                    return BadRequest("Unknown kind or type of measurement.");
                if (request.Value < 0)
                    return BadRequest("A measurement cannot be negative.");
                var measurement = new Measurement
                {
                    Id = area.NextId(), Kind = request.Kind, MeasurementTypeId = request.MeasurementTypeId, Value = request.Value, CreatedOn = DateTime.UtcNow
                };
                area.Use(context.AppUser().Id, t => t.Measurements.Add(measurement));
                return Results.Json(new { measurement.Id, measurement.MeasurementTypeId, CurrentValue = measurement.Value });
            });

            tracker.MapPost("/measurementnote", (HttpContext context, NoteRequest request) =>
            {
                if (!Kinds.Contains(request.Kind) || string.IsNullOrWhiteSpace(request.Note))
                    return BadRequest("A note needs a kind of measurement and a text.");
                var note = new MeasurementNote { Kind = request.Kind, MeasurementTypeId = request.MeasurementTypeId, Note = request.Note.Trim(), CreatedOn = DateTime.UtcNow };
                area.Use(context.AppUser().Id, t => t.Notes.Add(note));
                return Results.Json(note);
            });

            tracker.MapGet("/chartdata", (HttpContext context, string kind, int type) => !Kinds.Contains(kind)
                ? BadRequest("Unknown kind of measurement.")
                : Results.Json(area.Use(context.AppUser().Id, t => t.Measurements
                    .Where(m => m.Kind == kind && (m.MeasurementTypeId == type || kind == "bloodpressure")) // charted as one pair
                    .OrderBy(m => m.CreatedOn).Select(Chart).ToList())));

            tracker.MapPost("/diabetestype", (HttpContext context, DiabetesTypeRequest request) =>
            {
                if (request.DiabetesType < -1 || request.DiabetesType > 2)
                    return BadRequest("Unknown diabetes type.");
                area.Use(context.AppUser().Id, t => t.DiabetesType = request.DiabetesType);
                return Results.Ok();
            });

            tracker.MapGet("/progresspictures", (HttpContext context) =>
            {
                var user = context.AppUser();
                return Results.Json(new
                {
                    AllPositionPictures = area.Use(user.Id, t => area.PicturePositions.Select(p => new
                    {
                        Position = p,
                        Pictures = t.Pictures.Where(x => x.PositionId == p.Id).OrderByDescending(x => x.CreatedOn)
                            .Select(x => new { x.Id, x.PositionId, UserId = user.Id, x.CreatedOn }).ToList()
                    }).ToList())
                });
            });

            tracker.MapGet("/progresspicture", (HttpContext context, int id, bool? thumbnail) =>
            {
                var picture = area.Use(context.AppUser().Id, t => t.Pictures.FirstOrDefault(x => x.Id == id));
                return picture == null ? NotFound("The picture") : Results.Json(new { Content = thumbnail == true ? picture.ThumbnailContent : picture.Content });
            });

            tracker.MapPost("/uploadprogresspicture", (HttpContext context, PictureRequest request) =>
            {
                var user = context.AppUser();
                if (request.Content == null || request.Content.Length == 0 || area.PicturePositions.All(p => p.Id != request.PositionId))
                    return BadRequest("A picture and a known position are needed.");
                var picture = new ProgressPicture
                {
                    Id = area.NextId(), PositionId = request.PositionId, CreatedOn = DateTime.UtcNow,
                    Content = request.Content, ThumbnailContent = request.ThumbnailContent ?? request.Content
                };
                area.Use(user.Id, t => t.Pictures.Add(picture));
                return Results.Json(new { picture.Id, picture.PositionId, UserId = user.Id, picture.CreatedOn });
            });

            tracker.MapPost("/deleteprogresspicture", (HttpContext context, IdRequest request) =>
                area.Use(context.AppUser().Id, t => t.Pictures.RemoveAll(x => x.Id == request.Id)) == 0 ? NotFound("The picture") : Results.Ok());

            tracker.MapGet("/leaderboard", (HttpContext context, bool organization, bool organizationType) =>
            {
                var user = context.AppUser();
                var type = OrganizationType(area, user.OrganizationName);
                Func<User, bool> filter = organizationType ? u => type != null && OrganizationType(area, u.OrganizationName) == type
                    : organization ? u => !string.IsNullOrEmpty(user.OrganizationName) && u.OrganizationName == user.OrganizationName
                    : null;
                var ranking = Ranking(data, filter);
                return Results.Json(new
                {
                    UserRank = ranking.FindIndex(e => e.User.Id == user.Id) + 1,
                    UserMonthlyPoints = Ranking(data, u => u.Id == user.Id)[0].Points,
                    UserRedeemablePoints = workouts.TotalPoints(user.Id),
                    user.OrganizationName,
                    OrganizationTypeName = type,
                    Leaderboard = ranking.Select((e, i) => new
                    {
                        Rank = i + 1, Name = e.User.Nickname ?? e.User.Name, MonthlyPoints = e.Points, IsCurrentUser = e.User.Id == user.Id
                    }).ToList()
                });
            });

            tracker.MapGet("/prizes", (HttpContext context) =>
            {
                var user = context.AppUser();
                return Results.Json(area.Use(user.Id, t => new { RedeemablePts = workouts.TotalPoints(user.Id), Prizes = area.Prizes.Select(p => PrizeJson(p, user, t)).ToList() }));
            });

            tracker.MapGet("/prizedetails", (HttpContext context, int id) =>
            {
                var user = context.AppUser();
                var prize = area.Prizes.FirstOrDefault(p => p.Id == id);
                return prize == null ? NotFound("The prize")
                    : Results.Json(area.Use(user.Id, t => new { Prize = PrizeJson(prize, user, t), AvailablePoints = workouts.TotalPoints(user.Id) }));
            });

            tracker.MapPost("/prizestocknotification", (HttpContext context, PrizeRequest request) =>
            {
                var prize = area.Prizes.FirstOrDefault(p => p.Id == request.PrizeId);
                if (prize == null || request.PrizeSize == null || !prize.Stock.ContainsKey(request.PrizeSize))
                    return NotFound("The prize size");
                area.Use(context.AppUser().Id, t => t.StockNotifications.Add(prize.Id + "/" + request.PrizeSize));
                return Results.Ok();
            });

            tracker.MapGet("/countries", () => Results.Json(area.Countries));

            tracker.MapGet("/states", () => Results.Json(area.States));

            tracker.MapPost("/redeemprize", (HttpContext context, PrizeRequest request) =>
            {
                var user = context.AppUser();
                var prize = area.Prizes.FirstOrDefault(p => p.Id == request.PrizeId);
                if (!MayRedeem(user))
                    return Results.Text("Prizes can be redeemed by subscribers only.", statusCode: StatusCodes.Status403Forbidden);
                if (prize == null || !prize.IsAvailable)
                    return NotFound("The prize");
                var size = request.PrizeSize ?? prize.Stock.Keys.FirstOrDefault();
                if (size == null || !prize.Stock.ContainsKey(size))
                    return BadRequest("Please choose a size.");
                var address = request.ShippingInfo;
                var country = area.Countries.FirstOrDefault(c => c.Key == address?.CountryId);
                if (!prize.IsCustom && (country == null || new[] { address.Fullname, address.Address1, address.City }.Any(string.IsNullOrWhiteSpace)
                    || country.RequireZip && string.IsNullOrWhiteSpace(address.Zip)))
                    return BadRequest("Please fill in the shipping address.");
                return area.Use(user.Id, t =>
                {
                    if (workouts.TotalPoints(user.Id) < prize.Cost)
                        return BadRequest("You do not have enough points for this prize.");
                    var inStock = prize.Stock[size] > 0;
                    if (inStock)
                    {
                        prize.Stock[size]--;
                        t.Redemptions.Add(new Redemption { PrizeId = prize.Id, PrizeSize = size, Cost = prize.Cost, ShippingInfo = address, CreatedOn = DateTime.UtcNow });
                        workouts.AddPoints(user.Id, -prize.Cost, "Prize " + prize.ProductName);
                    }
                    return Results.Json(new { IsOutOfStock = !inStock, RedeemablePoints = workouts.TotalPoints(user.Id) });
                });
            });
        }

        /// <summary>The users (those the filter keeps) by this month's points, most first.</summary>
        private static List<(User User, int Points)> Ranking(ServerData data, Func<User, bool> filter)
        {
            var now = DateTime.UtcNow;
            var month = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            return data.Account.Users.ToList().Where(filter ?? (u => true))
                .Select(u => (User: u, Points: data.Workouts.EarnedPoints(u.Id, month)))
                .OrderByDescending(e => e.Points).ThenBy(e => e.User.Id).ToList();
        }

        private static string OrganizationType(TrackerArea area, string organization)
        {
            return organization != null && area.OrganizationTypes.TryGetValue(organization, out var type) ? type : null;
        }

        /// <summary>Trial and expired users may look at prizes but not redeem them.</summary>
        private static bool MayRedeem(User user)
        {
            return user.RoleType != "Trial" && user.RoleType != "Expired";
        }

        private static object PrizeJson(Prize prize, User user, UserTracker tracker)
        {
            return new
            {
                prize.Id, prize.ProductName, prize.Description, prize.Cost, isCustom = prize.IsCustom,
                CanRedeem = prize.IsAvailable && MayRedeem(user),
                PrizeStockList = prize.Stock.Select(s => new { PrizeSize = s.Key, StockQuantity = s.Value > 0 }).ToList(),
                NotifyList = prize.Stock.Keys.Select(size => new { PrizeSize = size, IsNotify = tracker.StockNotifications.Contains(prize.Id + "/" + size) }).ToList()
            };
        }

        /// <summary>The types a kind always lists (and only accepts), none for body and pain.</summary>
        private static int[] FixedTypes(string kind)
        {
            switch (kind)
            {
                case "weight": return new[] { WeightType };
                case "bloodpressure": return new[] { 2, 3 };
                case "bloodsugar": return new[] { 4, 5 };
                case "a1c": return new[] { 1 };
                default: return Array.Empty<int>();
            }
        }

        /// <summary>The type's latest value (Id 0 and 0 when none), its history (null when none) and notes.</summary>
        private static MeasurementJson MeasurementOf(UserTracker tracker, string kind, int type)
        {
            var values = tracker.Measurements.Where(m => m.Kind == kind && m.MeasurementTypeId == type).OrderBy(m => m.CreatedOn).ToList();
            var last = values.LastOrDefault();
            return new MeasurementJson(
                new { Id = last?.Id ?? 0, MeasurementTypeId = type, CurrentValue = last?.Value ?? 0 },
                values.Count == 0 ? null : values.Select(Chart).ToList(),
                tracker.Notes.Where(n => n.Kind == kind && n.MeasurementTypeId == type).Select(n => (object)new { n.MeasurementTypeId, n.Note, n.CreatedOn }).ToList());
        }

        private static object Chart(Measurement measurement)
        {
            return new { measurement.CreatedOn, measurement.Value, Type = measurement.MeasurementTypeId };
        }

        /// <summary>Per week since the user joined ("0" is the first), the sum or the average of the logs' values.</summary>
        private static List<object> Weekly(User user, List<WorkoutLog> logs, Func<WorkoutLog, double?> value, bool sum)
        {
            return logs.Where(l => value(l) != null).GroupBy(l => (int)Math.Floor((l.CompletedOn - user.CreatedOn).TotalDays / 7)).OrderBy(g => g.Key)
                .Select(g => (object)new { Week = g.Key.ToString(CultureInfo.InvariantCulture), Data = sum ? g.Sum(l => (double)value(l)) : g.Average(l => (double)value(l)) })
                .ToList();
        }

        private static string Format(DateTime utc, TimeSpan offset)
        {
            return (utc + offset).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        private static IResult NotFound(string what)
        {
            return Results.Text(what + " was not found.", statusCode: StatusCodes.Status404NotFound);
        }

        private static IResult BadRequest(string reason)
        {
            return Results.Text(reason, statusCode: StatusCodes.Status400BadRequest);
        }
    }
}
