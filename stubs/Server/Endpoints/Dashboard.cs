// Stand-in for the app's back end: the dashboard area (tiles, points and prompts; intro videos watched; referral and rate answers).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer.Endpoints
{
    public static class Dashboard
    {
        public sealed class ReferralRequest
        {
            public int ReferralId { get; set; }
        }

        public sealed class RateRequest
        {
            public string RateType { get; set; }
        }

        /// <summary>The rate prompt's answers (AppRateTypes names); the two "not right now" answers postpone the asking, the others end it.</summary>
        private static readonly string[] RateAnswers = { "RATE_BUTTON_PRESSED", "FEEDBACK_BUTTON_PRESSED", "LOW_TIER", "LOW_TIER_NO_INPUT" };

        public static void MapDashboard(this WebApplication app, ServerData data)
        {
            var dashboard = app.MapGroup("/svc/api/dashboard").RequireUser();

            dashboard.MapGet("/getdashboard", (HttpContext context) => Results.Json(Build(data, context.AppUser(), Workouts.Media(context.Request), DateTime.UtcNow)));

            dashboard.MapPost("/videowatched", (int videoId, HttpContext context) =>
            {
                if (!data.Dashboard.IsIntroVideo(videoId))
                    return Results.NotFound();
                data.Dashboard.MarkWatched(context.AppUser().Id, videoId);
                return Results.Ok();
            });

            dashboard.MapGet("/referrals", (HttpContext context) =>
            {
                var referrals = data.SignUp.ReferralSources;
                var answer = data.SignUp.ProfileOf(context.AppUser().Id).ReferralId;
                return Results.Json(referrals.Any(r => r.Id == answer) ? null : referrals);
            });

            dashboard.MapPost("/referral", (ReferralRequest request, HttpContext context) =>
            {
                if (!data.SignUp.ReferralSources.Any(r => r.Id == request.ReferralId))
                    return Results.BadRequest("There is no such referral.");
                var profile = data.SignUp.ProfileOf(context.AppUser().Id);
                profile.ReferralId = request.ReferralId;
                return Results.Ok();
            });

            dashboard.MapPost("/rateselection", (RateRequest request, HttpContext context) =>
            {
                if (!RateAnswers.Contains(request.RateType))
                    return Results.BadRequest("There is no such answer.");
                data.Dashboard.SetRateSelection(context.AppUser().Id, new ServerData.RateSelection { RateType = request.RateType, On = DateTime.UtcNow });
                return Results.Ok();
            });
        }

        /// <summary>
        /// The user's dashboard at the given UTC time, in the shape of the app's DashboardResult,
        /// read from the other areas: the user's program (Programs.ProgramOf: its weeks, start and
        /// finished workouts), the workout logs and points (Workouts), the videos and live classes
        /// (Workouts). The default program stands for none chosen yet (the app sends its users to
        /// program selection) and has no program tiles. The next-up workout is the first workout of
        /// this week or later not finished; the program is completed when all its workouts are
        /// finished or its weeks have passed. A week bonus goes to the points once per week.
        /// </summary>
        private static object Build(ServerData data, ServerData.User user, string media, DateTime now)
        {
            var dashboard = data.Dashboard;
            var logs = data.Workouts.LogsOf(user.Id);
            var program = data.Programs.ProgramOf(user);
            var schedule = program.Program.Id == data.Programs.DefaultProgramId ? new List<(int Week, ServerData.UserWorkout Workout)>()
                : program.Weeks.OrderBy(w => w.Number).SelectMany(w => w.Workouts.OrderBy(x => x.Day).ThenBy(x => x.Ordinal).Select(x => (Week: w.Number, Workout: x))).ToList();
            var week = (int)((DateTime.Today - program.DayDate(1, 0)).TotalDays / 7) + 1;
            var allDone = schedule.Count > 0 && schedule.All(v => v.Workout.Completed);
            var completed = schedule.Count > 0 && (allDone || program.IsCompleted);
            var next = completed ? default : schedule.FirstOrDefault(v => v.Week >= week && !v.Workout.Completed);

            object bonus = null;
            foreach (var programWeek in schedule.GroupBy(v => v.Week))
                if (programWeek.All(v => v.Workout.Completed) && dashboard.GiveWeekBonus(user.Id, program.Program.Id, programWeek.Key))
                {
                    var message = "You completed week " + programWeek.Key + " of " + program.Program.Name + "!";
                    data.Workouts.AddPoints(user.Id, dashboard.WeekBonusPoints, message);
                    bonus = new { Score = dashboard.WeekBonusPoints, Message = message };
                }

            var prerequisite = dashboard.Prerequisites.FirstOrDefault(p => p.ProgramId == user.ProgramId && !dashboard.HasWatched(user.Id, p.Id));
            var live = data.Workouts.LiveWorkouts.Where(l => l.CanSee(user)).Select(l => (Class: l, Start: now.AddMinutes(l.StartsInMinutes))).OrderBy(l => l.Start).FirstOrDefault();
            var tiles = new List<object>();
            if (dashboard.GetStarted != null && !dashboard.HasWatched(user.Id, dashboard.GetStarted.Id))
                tiles.Add(new { Tile = 0, GetStarted = Intro(dashboard.GetStarted, media) });
            if (next.Workout != null)
                tiles.Add(new { Tile = 1, ProgramWeek = new { NextUpWorkout = NextUp(data.Workouts.FindVideo(next.Workout.VideoId), next.Workout, media) } });
            if (live.Class != null)
                tiles.Add(new { Tile = 2, LiveWorkout = new { live.Class.Id, live.Class.Title, ThumbnailUrl = live.Class.ImageUrl, EventStartTime = live.Start, IsStarted = live.Start <= now } });
            if (dashboard.Tv != null)
                tiles.Add(new { Tile = 3, TV = Video(dashboard.Tv, media), PreRequisite = Intro(prerequisite, media) });
            if (dashboard.News is { } news)
                tiles.Add(new { Tile = 4, News = new { news.Title, news.Duration, news.ThumbnailUrl, VideoUrl = Workouts.MediaUrl(media, news.VideoUrl), MobileVideoUrl = Workouts.MediaUrl(media, news.MobileVideoUrl),
                    DashMobileVideoUrl = Workouts.MediaUrl(media, news.DashVideoUrl), news.Hyperlink, news.IsImage, news.IsLinkHidden } });
            if (dashboard.Nutrition is { } nutrition)
                tiles.Add(new { Tile = 5, Nutrition = new { nutrition.Title, nutrition.Duration, ImageUrl = nutrition.ThumbnailUrl, VideoUrl = Workouts.MediaUrl(media, nutrition.VideoUrl),
                    MobileVideoUrl = Workouts.MediaUrl(media, nutrition.MobileVideoUrl), DashMobileVideoUrl = Workouts.MediaUrl(media, nutrition.DashVideoUrl) } });
            if (dashboard.AlarmThumbnailUrl != null)
                tiles.Add(new { Tile = 6, AlarmVideo = new { ThumbnailURL = dashboard.AlarmThumbnailUrl } });
            tiles.AddRange(dashboard.CustomTiles.Select(c => new { Tile = 8, Custom = Video(c, media) }));

            int Points(int userId) => data.Workouts.EarnedPoints(userId);
            var users = data.Account.Users.ToList();
            var points = Points(user.Id);
            var rate = dashboard.RateSelectionOf(user.Id);
            var gift = data.SignUp.GiftEmails.Contains(user.Email, StringComparer.OrdinalIgnoreCase) && dashboard.SendGiftNotice(user.Id);
            var programLogs = logs.Where(l => schedule.Any(v => v.Workout.Id == l.UserProgramVideoId)).ToList();
            var choices = data.Programs.Catalog.Where(p => p.Id != data.Programs.DefaultProgramId).ToList();

            return new
            {
                dashboard.TilesOrdinal,
                Tiles = tiles,
                PreRequisite = Intro(prerequisite, media),
                GiftSubscriptionMessage = gift ? "You have received a gift subscription. Enjoy!" : null,
                ProgramCompletion = new
                {
                    IsProgramCompleted = completed,
                    ShowCongrats = allDone,
                    CurrentProgramId = program.Program.Id,
                    CurrentWeekId = Math.Min(week, program.Weeks.Count),
                    SelectedProgramId = choices.SkipWhile(p => p.Id != program.Program.Id).Skip(1).Concat(choices).FirstOrDefault()?.Id ?? program.Program.Id,
                    ProgramName = program.Program.Name,
                    TotalWorkouts = schedule.Count,
                    CompletedWorkouts = schedule.Count(v => v.Workout.Completed),
                    TotalPoints = programLogs.Sum(l => l.Points),
                    CaloriesBurned = (int)Math.Round(programLogs.Sum(l => l.CaloriesBurned)),
                    ProgramList = choices.Select(p => new { p.Id, p.Name })
                },
                ProgramCompletionBonus = bonus,
                ScorecardInformation = new
                {
                    TotalPoints = points,
                    Rank = 1 + users.Count(u => Points(u.Id) > points),
                    TotalNumberOfSubscribers = users.Count(u => u.RoleType == "Subscriber")
                },
                ShowRatePopup = logs.Count >= dashboard.RateAfterWorkouts
                    && (rate == null || rate.RateType is "LOW_TIER" or "LOW_TIER_NO_INPUT" && rate.On.AddDays(dashboard.RateAskAgainDays) <= now)
            };
        }

        /// <summary>A next-up workout (Id: its userProgramVideoId; Day: its day of week, 0 Sunday) with its video's fields.</summary>
        private static object NextUp(ServerData.Video video, ServerData.UserWorkout entry, string media)
        {
            return new
            {
                entry.Id,
                entry.VideoId,
                entry.Day,
                IsCompleted = 0,
                Name = video?.Title,
                video?.Duration,
                VideoDifficulty = video?.Difficulty,
                ThumbnailImageUrl = video == null ? null : Workouts.ImageUrl(media, video),
                SubsCanWatch = video?.SubsCanWatch ?? false,
                TrialCanWatch = video?.TrialCanWatch ?? false,
                ExpCanWatch = video?.ExpCanWatch ?? false,
                MilitaryCanWatch = video?.MilitaryCanWatch ?? false
            };
        }

        private static object Video(ServerData.TileVideo video, string media)
        {
            return new
            {
                video.Id,
                video.VideoTypeId,
                Name = video.Title,
                video.Duration,
                video.ThumbnailUrl,
                CDNObjectName = Workouts.MediaUrl(media, video.VideoUrl),
                MobileCDNObjectName = Workouts.MediaUrl(media, video.MobileVideoUrl),
                DashMobileCDNObjectName = Workouts.MediaUrl(media, video.DashVideoUrl)
            };
        }

        private static object Intro(ServerData.TileVideo video, string media)
        {
            return video == null ? null : new
            {
                video.Id,
                video.Title,
                video.Duration,
                video.ThumbnailUrl,
                CDNObjectName = Workouts.MediaUrl(media, video.VideoUrl),
                MobileCDNObjectName = Workouts.MediaUrl(media, video.MobileVideoUrl),
                DashMobileCDNObjectName = Workouts.MediaUrl(media, video.DashVideoUrl)
            };
        }
    }
}
