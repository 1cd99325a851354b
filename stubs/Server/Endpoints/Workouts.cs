// Stand-in for the app's back end: the workouts area (videos by tag with ETag, video detail,
// favourites, category order, logging and rating workouts with their points, custom workout types,
// heart-rate monitor pairing, live classes).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer.Endpoints
{
    /// <summary>
    /// Media URLs point at this back end: /media/videos/{File}.m3u8 (play), {File}.mp4 (download),
    /// {File}-preview.mp4, /media/images/{File}.jpg, and /media/live/{File} for a live class. The other
    /// areas' videos are seed paths under /media/ too (MediaUrl), each .m3u8 with its playlist (Playlist).
    /// </summary>
    public static class Workouts
    {
        public static void MapWorkouts(this WebApplication app, ServerData data)
        {
            var workouts = data.Workouts;
            var videos = app.MapGroup("/svc/api/videos").RequireUser();

            // The app reads any answer but 200 as an error, and a 200 without an ETag header as
            // "unchanged" (it keeps its cached rows), so that is the answer to a matching If-None-Match.
            videos.MapGet("/gettaggedvideos", (HttpContext context) =>
            {
                var user = context.AppUser();
                return context.JsonWithETag(TaggedVideos(workouts, user, context.Request, workouts.TagsFor(user.Id), true));
            });

            videos.MapGet("/getavailabletaggedvideos", (HttpContext context) =>
                Results.Json(TaggedVideos(workouts, context.AppUser(), context.Request, workouts.Tags.Where(t => t.IsActive).OrderBy(t => t.Ordinal), false)));

            videos.MapGet("/getvideodetail", (int videoId, HttpContext context) =>
            {
                var user = context.AppUser();
                var video = workouts.FindVideo(videoId);
                if (video == null || !video.CanSee(user))
                    return Results.NotFound();
                var media = Media(context.Request);
                var watch = video.CanWatch(user);
                var fields = VideoFields(video, 0, media, watch);
                fields["IsFavorite"] = workouts.IsFavorite(user.Id, video.Id);
                AddDownloads(fields, media, video.File, watch);
                return Results.Json(fields);
            });

            videos.MapPost("/togglefavorite", (int videoId, HttpContext context) =>
                workouts.FindVideo(videoId) != null
                    ? Results.Json(new { IsFavorite = workouts.ToggleFavorite(context.AppUser().Id, videoId) })
                    : Results.NotFound());

            videos.MapPost("/savetagorder", (int userTagOrderFor, List<ServerData.Tag> tags, HttpContext context) =>
            {
                workouts.SaveTagOrder(context.AppUser().Id, userTagOrderFor, tags);
                return Results.Ok();
            });

            videos.MapPost("/resettagorder", (int userTagOrderFor, HttpContext context) =>
            {
                workouts.ResetTagOrder(context.AppUser().Id, userTagOrderFor);
                return Results.Ok();
            });

            var logged = app.MapGroup("/svc/api/workouts").RequireUser();

            logged.MapPost("/calculatepoints", (ServerData.WorkoutLog log, HttpContext context) =>
                Refusal(workouts, context.AppUser(), log) ?? Results.Json(workouts.PointsFor(log)));

            // Logs the workout with its rating and points, and marks the program's workout it was
            // (userProgramVideoId) finished; the answer carries the prize wheel's offer: the bonus
            // to claim, the angle the wheel stops at, the points before the bonus.
            logged.MapPost("/completeworkout", (ServerData.WorkoutLog log, HttpContext context) =>
            {
                var user = context.AppUser();
                var refusal = Refusal(workouts, user, log);
                if (refusal != null)
                    return refusal;
                var (stored, segment) = workouts.AddLog(user, log);
                if (stored.UserProgramVideoId > 0)
                    data.Programs.CompleteWorkout(user, stored.UserProgramVideoId.Value);
                return Results.Json(new
                {
                    WorkoutLogId = stored.Id,
                    PointsEarned = stored.Points,
                    CanShowPrizeWheel = segment != null,
                    BonusPoints = segment == null ? 0 : workouts.PrizeWheel[segment.Value],
                    PointAngle = segment == null ? (double?)null : (segment.Value + 0.5) * 360.0 / workouts.PrizeWheel.Count,
                    RedeemablePoints = workouts.TotalPoints(user.Id)
                });
            });

            logged.MapPost("/claimprizewheel", (HttpContext context) =>
            {
                var user = context.AppUser();
                return workouts.ClaimBonus(user.Id) is int bonus
                    ? Results.Json(new { BonusPoints = bonus, RedeemablePoints = workouts.TotalPoints(user.Id) })
                    : Results.NotFound();
            });

            logged.MapGet("/getworkouttypes", (HttpContext context) => Results.Json(workouts.TypesOf(context.AppUser().Id)));

            logged.MapPost("/deleteworkouttype", (int typeId, HttpContext context) =>
                workouts.DeleteType(context.AppUser().Id, typeId) ? Results.Ok() : Results.NotFound());

            // The first pairing of a monitor earns points once; the userdata header then says PairedHRM.
            logged.MapPost("/earnpointsforhrmpairing", (HttpContext context) =>
            {
                var user = context.AppUser();
                var earned = 0;
                if (!user.PairedHRM)
                {
                    user.PairedHRM = true;
                    earned = workouts.Points.HrmPairing;
                    workouts.AddPoints(user.Id, earned, "Heart-rate monitor paired");
                }
                return Results.Json(new { PointsEarned = earned });
            });

            app.MapGet("/svc/api/live/getliveworkout", (int id, HttpContext context) =>
            {
                var live = workouts.LiveWorkouts.FirstOrDefault(l => l.Id == id && l.CanSee(context.AppUser()));
                return live == null ? Results.NotFound() : Results.Json(new
                {
                    live.Id,
                    live.Title,
                    live.Description,
                    live.ImageUrl,
                    EventStartTime = DateTime.UtcNow.AddMinutes(live.StartsInMinutes).ToString("o"),
                    live.Duration,
                    MobileCDNObjectName = Media(context.Request) + "live/" + live.File,
                    live.SubsCanSee, live.SubsCanWatch, live.TrialCanSee, live.TrialCanWatch,
                    live.ExpCanSee, live.ExpCanWatch, live.MilitaryCanSee, live.MilitaryCanWatch
                });
            }).RequireUser();
        }

        /// <summary>404 for an unknown video or live class, 403 when the user's role may not watch it; null when the log may be taken.</summary>
        private static IResult Refusal(ServerData.WorkoutsArea workouts, ServerData.User user, ServerData.WorkoutLog log)
        {
            if (log.VideoId == null)
                return null;
            ServerData.Viewable item = log.IsLiveWorkout
                ? workouts.LiveWorkouts.FirstOrDefault(l => l.Id == log.VideoId)
                : workouts.FindVideo(log.VideoId.Value);
            return item == null ? Results.NotFound() : item.CanWatch(user) ? null : Results.StatusCode(StatusCodes.Status403Forbidden);
        }

        /// <summary>The app's AllWorkoutsResult: the given tags with the videos the user may see, and the favourites.</summary>
        private static object TaggedVideos(ServerData.WorkoutsArea workouts, ServerData.User user, HttpRequest request, IEnumerable<ServerData.Tag> tags, bool withFavorites)
        {
            var media = Media(request);
            var visible = workouts.Videos.Where(v => v.CanSee(user)).ToList();
            return new
            {
                CategorizedVideos = tags.Select(t => new
                {
                    Tag = new { t.Id, t.Name, t.Ordinal, t.IsActive },
                    Videos = visible.Where(v => v.TagIds.Contains(t.Id)).Select((v, i) => VideoFields(v, i, media, v.CanWatch(user)))
                }),
                Favorites = visible.Where(v => withFavorites && workouts.IsFavorite(user.Id, v.Id)).Select((v, i) => VideoFields(v, i, media, v.CanWatch(user)))
            };
        }

        /// <summary>A video in the app's VideoResult shape; without watch the video URLs are empty.</summary>
        private static Dictionary<string, object> VideoFields(ServerData.Video video, int ordinal, string media, bool watch)
        {
            var fields = ItemFields(video, video.Id, video.Title, video.Description, video.File, video.Duration, video.AddedDaysAgo, video.IsWeeklyGuide, ordinal, media, watch);
            fields["PreviewDuration"] = PreviewDuration;
            fields["Difficulty"] = video.Difficulty;
            fields["PgRating"] = video.PgRating;
            return fields;
        }

        /// <summary>The VideoResult fields a workout video and a TV show share; without watch the video URLs are empty.</summary>
        internal static Dictionary<string, object> ItemFields(ServerData.Viewable flags, int id, string title, string description, string file, string duration, int addedDaysAgo, bool isWeeklyGuide, int ordinal, string media, bool watch)
        {
            var play = watch ? media + "videos/" + file + ".m3u8" : string.Empty;
            var preview = media + "videos/" + file + "-preview.mp4";
            return new Dictionary<string, object>
            {
                ["Id"] = id,
                ["Title"] = title,
                ["Description"] = description,
                ["ImageUrl"] = media + "images/" + file + ".jpg",
                ["CreatedOn"] = DateTime.UtcNow.Date.AddDays(-addedDaysAgo).ToString("o"),
                ["Duration"] = duration,
                ["Ordinal"] = ordinal,
                ["IsActive"] = true,
                ["IsWeeklyGuide"] = isWeeklyGuide,
                ["VideoUrl"] = play,
                ["MobileVideoUrl"] = play,
                ["LowVideoUrl"] = play,
                ["VideoPreviewUrl"] = preview,
                ["MobileVideoPreviewUrl"] = preview,
                ["LowVideoPreviewUrl"] = preview,
                ["SubsCanSee"] = flags.SubsCanSee,
                ["SubsCanWatch"] = flags.SubsCanWatch,
                ["TrialCanSee"] = flags.TrialCanSee,
                ["TrialCanWatch"] = flags.TrialCanWatch,
                ["ExpCanSee"] = flags.ExpCanSee,
                ["ExpCanWatch"] = flags.ExpCanWatch,
                ["MilitaryCanSee"] = flags.MilitaryCanSee,
                ["MilitaryCanWatch"] = flags.MilitaryCanWatch
            };
        }

        /// <summary>Adds a detail answer's download URLs; without watch the video's is empty.</summary>
        internal static void AddDownloads(Dictionary<string, object> fields, string media, string file, bool watch)
        {
            fields["DownloadUrl"] = watch ? media + "videos/" + file + ".mp4" : string.Empty;
            fields["DownloadPreviewUrl"] = media + "videos/" + file + "-preview.mp4";
        }

        /// <summary>The video's picture under the media root (see Media).</summary>
        internal static string ImageUrl(string media, ServerData.Video video) => media + "images/" + video.File + ".jpg";

        /// <summary>A preview's length: a workout video's (its PreviewDuration), a program's and the content rating's.</summary>
        private const string PreviewDuration = "00:30";

        internal static string Media(HttpRequest request) => request.Scheme + "://" + request.Host + "/media/";

        /// <summary>A seed path of a medium (e.g. videos/dashboard/x.m3u8) as its URL under the media root; null stays null.</summary>
        internal static string MediaUrl(string media, string path) => path == null ? null : media + path;

        /// <summary>
        /// The HLS playlist of a video under the media root: videos/{File}.m3u8 of a workout video or TV show, or the
        /// .m3u8 seed path of a dashboard tile's or nutrition video (their duration) or of a program's or the content
        /// rating's preview (PreviewDuration); ten-second segments adding up to the duration ("mm:ss" or "hh:mm:ss").
        /// Null for any other path.
        /// </summary>
        internal static string Playlist(ServerData data, string path)
        {
            if (Seconds(data, path, ".m3u8") is not int seconds)
                return null;
            var file = path[7..^5];
            var playlist = new StringBuilder("#EXTM3U\n#EXT-X-TARGETDURATION:10\n");
            for (int start = 0; start < seconds; start += 10)
                playlist.Append($"#EXTINF:{Math.Min(10, seconds - start)}.0,\n{System.IO.Path.GetFileName(file)}-{start / 10}.ts\n");
            return playlist.Append("#EXT-X-ENDLIST\n").ToString();
        }

        /// <summary>
        /// The download videos/{File}.mp4 of a workout video or TV show: the placeholder opening with an MP4 movie
        /// header (moov with an mvhd of version 0, time scale 1) of its duration, which a player reads; null for any other path.
        /// </summary>
        internal static byte[] Movie(ServerData data, string path, byte[] placeholder)
        {
            if (Seconds(data, path, ".mp4") is not int seconds)
                return null;
            var movie = (byte[])placeholder.Clone();
            Array.Clear(movie, 0, 36);
            BinaryPrimitives.WriteInt32BigEndian(movie, 116);
            "moov"u8.CopyTo(movie.AsSpan(4));
            BinaryPrimitives.WriteInt32BigEndian(movie.AsSpan(8), 108);
            "mvhd"u8.CopyTo(movie.AsSpan(12));
            BinaryPrimitives.WriteInt32BigEndian(movie.AsSpan(28), 1);
            BinaryPrimitives.WriteInt32BigEndian(movie.AsSpan(32), seconds);
            return movie;
        }

        /// <summary>
        /// The seconds of the medium whose path is videos/{File}{extension}: a workout video or TV show, or (a playlist) a
        /// dashboard tile's, nutrition video's or preview's seed path; null for any other path.
        /// </summary>
        private static int? Seconds(ServerData data, string path, string extension)
        {
            var file = path.StartsWith("videos/") && path.EndsWith(extension) ? path[7..^extension.Length] : null;
            if (file == null)
                return null;
            var tiles = data.Dashboard.Prerequisites.Concat(data.Dashboard.CustomTiles)
                .Concat(new[] { data.Dashboard.GetStarted, data.Dashboard.Tv, data.Dashboard.News, data.Dashboard.Nutrition });
            var previews = data.Programs.Catalog.SelectMany(p => new[] { p.VideoUrl, p.MobileVideoUrl })
                .Concat(new[] { data.Programs.PgRatedVideo, data.Programs.NonPgRatedVideo }.SelectMany(v => new[] { v?.VideoUrl, v?.MobileVideoUrl }));
            var duration = data.Workouts.Videos.FirstOrDefault(v => v.File == file)?.Duration ?? data.Tv.Shows.FirstOrDefault(s => s.File == file)?.Duration
                ?? tiles.FirstOrDefault(t => t?.MobileVideoUrl == path)?.Duration
                ?? data.Nutrition.Library.FirstOrDefault(i => i.Video == path)?.Duration
                ?? (previews.Contains(path) ? PreviewDuration : null);
            return duration?.Split(':').Aggregate(0, (total, part) => total * 60 + int.Parse(part));
        }
    }
}
