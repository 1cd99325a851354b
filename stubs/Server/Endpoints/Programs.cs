// Stand-in for the app's back end: the programs area (the user's program and its weeks, week edits,
// program change, calendar reminder data, the program categories and the user's preferences).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer.Endpoints
{
    public static class Programs
    {
        /// <summary>The app's WorkoutCompletionStatusEnum values the answers use.</summary>
        private enum Status
        {
            Completed = 3,
            NotStarted = 5,
            MissedDay = 7,
            Pending = 9
        }

        public sealed class WeekSaveRequest
        {
            public int WeekId { get; set; }
            public List<ServerData.WeekEntry> ProgramVideos { get; set; } = new List<ServerData.WeekEntry>();
        }

        public sealed class ChangeProgramRequest
        {
            public int ProgramId { get; set; }
            public bool Restart { get; set; }
        }

        public sealed class PreferencesRequest
        {
            public bool LowBandwithWeb { get; set; }
            public bool LowBandwithMobile { get; set; }
            public bool IsMetric { get; set; }
            public bool HasMarketingMailRestriction { get; set; }
            public bool HasSystemMailRestriction { get; set; }
            public int TargetHrZoneLB { get; set; }
            public int TargetHrZoneUB { get; set; }
            public bool PgRating { get; set; }
            public bool IsWatchAudioAllowed { get; set; }
            public bool IsReminderOniOS { get; set; }
            public bool IsReminderOnAndroid { get; set; }
            public bool IsReminderOnAmazon { get; set; }
        }

        /// <summary>A row of a week as the screens list it (UserProgramVideos); Id 0 and no VideoId for "DAY OFF".</summary>
        private sealed record VideoRow(int Id, int? VideoId, int? WorkoutId, int UserProgramWeekId, int DayNumber, int Ordinal,
            string VideoName, int? VideoDifficulty, bool IsWeeklyGuide, DateTime CreatedOn, Status CompletionStatus, object UserProgramDays);

        public static void MapPrograms(this WebApplication app, ServerData data)
        {
            var programs = data.Programs;
            var videos = data.Workouts;
            var user = app.MapGroup("/svc/api/userprograms").RequireUser();

            user.MapGet("/getuserprogram", (HttpContext context) =>
            {
                var program = programs.ProgramOf(context.AppUser());
                context.AppUser().IsProgramFinished = program.IsCompleted;
                return Results.Json(UserProgramModel(programs, videos, context.AppUser(), program, program.Weeks, Workouts.Media(context.Request)));
            });

            // The older week editor reads UserProgramWeeks (ProgramListModel); the screens read ProgramDetails.
            user.MapGet("/getuserprogramweek", (int weekId, HttpContext context) =>
            {
                var program = programs.ProgramOf(context.AppUser());
                var week = program.Weeks.FirstOrDefault(w => w.Id == weekId);
                if (week == null)
                    return Results.NotFound();
                return Results.Json(new
                {
                    program.Id,
                    UserId = context.AppUser().Id,
                    program.Program.Name,
                    ProgramId = program.Program.Id,
                    CreatedOn = program.StartedOn,
                    IsProgramCompleted = program.IsCompleted,
                    program.Program.FitnessLevelDifficulty,
                    UserProgramWeeks = new[]
                    {
                        new
                        {
                            week.Id,
                            ProgramId = program.Program.Id,
                            week.Number,
                            Name = "WEEK " + week.Number,
                            CreatedOn = program.StartedOn,
                            ProgramVideos = week.Workouts.OrderBy(x => x.Day).ThenBy(x => x.Ordinal).Select(x =>
                            {
                                var video = videos.FindVideo(x.VideoId);
                                return new
                                {
                                    x.Id,
                                    VideoId = (int?)x.VideoId,
                                    WeekId = week.Id,
                                    x.Day,
                                    x.Ordinal,
                                    VideoName = video?.Title,
                                    VideoDifficulty = video?.Difficulty,
                                    IsWeeklyGuide = video?.IsWeeklyGuide ?? false,
                                    IsCompleted = x.Completed ? 1 : 0
                                };
                            })
                        }
                    },
                    UpdatablePrograms = UpdatablePrograms(programs, Workouts.Media(context.Request)),
                    UserFitnessLevelName = program.Program.FitnessLevelName,
                    UserFitnessLevelDifficulty = program.Program.FitnessLevelDifficulty,
                    ProgramDetails = ProgramDetails(videos, context.AppUser(), program, new[] { week })
                });
            });

            user.MapPost("/alterprogramweeklatest", (WeekSaveRequest request, HttpContext context) =>
            {
                var entries = request.ProgramVideos ?? new List<ServerData.WeekEntry>();
                if (entries.Any(e => e.Day < 0 || e.Day > 6 || (e.Id == 0 && e.VideoId > 0 && videos.FindVideo(e.VideoId.Value) == null)))
                    return Results.BadRequest("A workout is on no day of the week or names no known video.");
                var edit = programs.AlterWeek(context.AppUser(), request.WeekId, entries);
                if (edit == null)
                    return Results.NotFound();
                Func<ServerData.UserWorkout, object> row = x => EditRow(videos, edit.Program, edit.Week, x);
                return Results.Json(new
                {
                    edit.Week.Id,
                    VideoList = edit.Week.Workouts.OrderBy(x => x.Day).ThenBy(x => x.Ordinal).Select(row),
                    AddedVideoList = edit.Added.Select(row),
                    DeletedVideoList = edit.Deleted.Select(row)
                });
            });

            user.MapPost("/changeprogram", (ChangeProgramRequest request, HttpContext context) =>
                programs.Change(context.AppUser(), request.ProgramId, request.Restart) == null ? Results.NotFound() : Results.Json(true));

            // Sent unchanged (200, no body, no ETag) when If-None-Match names the current data.
            user.MapGet("/getuserprogramforcalendarreminder", (HttpContext context) =>
            {
                var program = programs.ProgramOf(context.AppUser());
                var weeks = program.Weeks.Select(w => new
                {
                    w.Id,
                    WeekNumber = w.Number,
                    ProgramVideos = w.Workouts.Where(x => program.DayDate(w.Number, x.Day) >= DateTime.Today)
                        .OrderBy(x => x.Day).ThenBy(x => x.Ordinal).Select(x => EditRow(videos, program, w, x)).ToList()
                }).Where(w => w.ProgramVideos.Count > 0);
                return context.JsonWithETag(new { UserProgramWeeks = weeks });
            });

            user.MapGet("/GetUserPreferencesForMyProgramSection", (HttpContext context) =>
                Results.Json(programs.PreferencesOf(context.AppUser()).MyProgramPopupSeen ? "true" : "false"));

            user.MapGet("/AddEditUserPreferencesForMyProgramSection", (HttpContext context) =>
            {
                programs.PreferencesOf(context.AppUser()).MyProgramPopupSeen = true;
                return Results.Json("true");
            });

            app.MapGet("/svc/api/programs/getprogramcategories", () => Results.Json(programs.Categories)).RequireUser();

            var preferences = app.MapGroup("/svc/api/preferences").RequireUser();

            preferences.MapGet("/getpreferences", (HttpContext context) => Results.Json(Preferences(programs, context.AppUser(), Workouts.Media(context.Request))));

            preferences.MapPost("/savepreferences", (PreferencesRequest request, HttpContext context) =>
            {
                if (request.TargetHrZoneLB <= 0 || request.TargetHrZoneLB >= request.TargetHrZoneUB || request.TargetHrZoneUB > 250)
                    return Results.BadRequest("The target heart-rate zone must go from a lower to a higher rate.");
                var current = context.AppUser();
                var prefs = programs.PreferencesOf(current);
                current.IsMeasurementMetric = request.IsMetric;
                current.LowBandwidthMobile = request.LowBandwithMobile;
                current.TargetHRZoneLB = request.TargetHrZoneLB;
                current.TargetHRZoneUB = request.TargetHrZoneUB;
                prefs.LowBandwithWeb = request.LowBandwithWeb;
                prefs.HasMarketingMailRestriction = request.HasMarketingMailRestriction;
                prefs.HasSystemMailRestriction = request.HasSystemMailRestriction;
                prefs.PgRating = request.PgRating;
                prefs.IsWatchAudioAllowed = request.IsWatchAudioAllowed;
                prefs.IsReminderOniOS = request.IsReminderOniOS;
                prefs.IsReminderOnAndroid = request.IsReminderOnAndroid;
                prefs.IsReminderOnAmazon = request.IsReminderOnAmazon;
                return Results.Json(Preferences(programs, current, Workouts.Media(context.Request)));
            });
        }

        /// <summary>The user's program as UserProgramModel (its ProgramDetails with the given weeks).</summary>
        private static object UserProgramModel(ServerData.ProgramsArea programs, ServerData.WorkoutsArea videos, ServerData.User user, ServerData.UserProgram program, IEnumerable<ServerData.UserWeek> weeks, string media)
        {
            return new
            {
                IsProgramCompleted = program.IsCompleted,
                UpdatablePrograms = UpdatablePrograms(programs, media),
                UserWarningMessage = (string)null,
                UserFitnessLevelName = program.Program.FitnessLevelName,
                UserFitnessLevelDifficulty = program.Program.FitnessLevelDifficulty,
                ProgramDetails = ProgramDetails(videos, user, program, weeks)
            };
        }

        /// <summary>The programs the user can change to, as DefaultWorkoutProgramModel (their previews under the media root).</summary>
        private static object UpdatablePrograms(ServerData.ProgramsArea programs, string media)
        {
            return programs.Catalog.Select(p => new
            {
                p.Id, p.Name, p.Description, p.ImageUrl, VideoUrl = Workouts.MediaUrl(media, p.VideoUrl), MobileVideoUrl = Workouts.MediaUrl(media, p.MobileVideoUrl),
                FitnessLevelId = p.FitnessLevelDifficulty, p.FitnessLevelDifficulty, p.CategoryIds
            }).ToList();
        }

        private static object ProgramDetails(ServerData.WorkoutsArea videos, ServerData.User user, ServerData.UserProgram program, IEnumerable<ServerData.UserWeek> weeks)
        {
            var template = program.Program;
            return new
            {
                program.Id,
                UserId = user.Id,
                ProgramId = template.Id,
                ProgramName = template.Name,
                FitnessLevelId = template.FitnessLevelDifficulty,
                template.FitnessLevelDifficulty,
                IsActive = true,
                UserRoleId = user.RoleTypeId,
                ProgramLength = program.Weeks.Count,
                IsCompleted = program.IsCompleted,
                ProgramButtonThumbnailUrl = template.ImageUrl,
                UserProgramWeeks = weeks.OrderBy(w => w.Number).Select(w => Week(videos, program, w)).ToList()
            };
        }

        /// <summary>A week as UserProgramWeeks: its days with their workouts (a "DAY OFF" row for an empty day), and their rows in one list; every row carries its day.</summary>
        private static object Week(ServerData.WorkoutsArea videos, ServerData.UserProgram program, ServerData.UserWeek week)
        {
            var today = DateTime.Today;
            var days = Enumerable.Range(0, 7).Select(d =>
            {
                var date = program.DayDate(week.Number, d);
                return new
                {
                    DayNumber = d,
                    DayAsDate = date,
                    DayAsString = date.ToString("dddd, MMMM d", CultureInfo.InvariantCulture),
                    DayAbbreviation = "SMTWTFS"[d].ToString(),
                    IsPassed = date < today,
                    IsCurrent = date == today
                };
            }).ToList();
            List<VideoRow> Rows(int day, object dayInfo) => week.Workouts.Where(x => x.Day == day).OrderBy(x => x.Ordinal).Select(x =>
            {
                var video = videos.FindVideo(x.VideoId);
                return new VideoRow(x.Id, x.VideoId, null, week.Id, day, x.Ordinal, video?.Title, video?.Difficulty, video?.IsWeeklyGuide ?? false,
                    program.StartedOn, x.Completed ? Status.Completed : days[day].IsPassed ? Status.MissedDay : Status.Pending, dayInfo);
            }).ToList();
            var rows = days.Select(d => Rows(d.DayNumber, d) is { Count: > 0 } workouts ? workouts
                : new List<VideoRow> { new VideoRow(0, null, null, week.Id, d.DayNumber, 0, "DAY OFF", null, false, program.StartedOn, Status.NotStarted, d) }).ToList();
            return new
            {
                week.Id,
                WeekNumber = week.Number,
                WeekAsString = "WEEK " + week.Number,
                IsPassed = days[6].IsPassed,
                IsCurrent = days[0].DayAsDate <= today && today <= days[6].DayAsDate,
                UserProgramDays = days.Select(d => new { d.DayNumber, d.DayAsDate, d.DayAsString, d.DayAbbreviation, d.IsPassed, d.IsCurrent, UserProgramVideos = rows[d.DayNumber] }),
                UserProgramVideosList = rows.SelectMany(r => r)
            };
        }

        /// <summary>A workout as ProgramAlterWeekVideoModel, with the date of its day.</summary>
        private static object EditRow(ServerData.WorkoutsArea videos, ServerData.UserProgram program, ServerData.UserWeek week, ServerData.UserWorkout workout)
        {
            return new
            {
                workout.Id,
                VideoId = (int?)workout.VideoId,
                WeekId = week.Id,
                workout.Day,
                workout.Ordinal,
                VideoName = videos.FindVideo(workout.VideoId)?.Title,
                StartedOn = program.DayDate(week.Number, workout.Day)
            };
        }

        private static object Preferences(ServerData.ProgramsArea programs, ServerData.User user, string media)
        {
            var prefs = programs.PreferencesOf(user);
            return new
            {
                prefs.LowBandwithWeb,
                LowBandwithMobile = user.LowBandwidthMobile,
                IsMetric = user.IsMeasurementMetric,
                prefs.HasMarketingMailRestriction,
                prefs.HasSystemMailRestriction,
                TargetHrZoneLB = user.ZoneLower,
                TargetHrZoneUB = user.ZoneUpper,
                prefs.PgRating,
                prefs.IsWatchAudioAllowed,
                PgRatedVideo = Preview(programs.PgRatedVideo, media),
                NonPgRatedVideo = Preview(programs.NonPgRatedVideo, media),
                prefs.IsReminderOniOS,
                prefs.IsReminderOnAndroid,
                prefs.IsReminderOnAmazon
            };
        }

        /// <summary>A content rating's preview clip, its videos under the media root.</summary>
        private static object Preview(ServerData.PreviewVideo video, string media) => video == null ? null : new
        {
            video.Id,
            video.Title,
            video.ImageUrl,
            VideoUrl = Workouts.MediaUrl(media, video.VideoUrl),
            MobileVideoUrl = Workouts.MediaUrl(media, video.MobileVideoUrl)
        };
    }
}
