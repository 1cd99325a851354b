// Stand-in for the app's back end: the TV area (TV shows and the workouts area's weekly guides, the user guide page,
// the inbox), the profile picture, and the media files that all areas' answers point at.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer.Endpoints
{
    /// <summary>
    /// Media URLs point at this back end as a workout video's do: /media/videos/{File}.m3u8 (play),
    /// {File}.mp4 (download), {File}-preview.mp4 and /media/images/{File}.jpg. A video's or show's
    /// .m3u8 answers an HLS playlist of its duration (Workouts.Playlist), its .mp4 the placeholder bytes
    /// with a movie header of that duration (Workouts.Movie); any other /media/ path answers the same
    /// small placeholder bytes, with their Content-Length.
    /// </summary>
    public static class Tv
    {
        private static readonly byte[] Placeholder = Enumerable.Range(0, 16 * 1024).Select(i => (byte)(i % 251)).ToArray();

        public static void MapTv(this WebApplication app, ServerData data)
        {
            var tv = data.Tv;
            data.Account.UserAdded += user => tv.AddWelcome(user.Id);

            var shows = app.MapGroup("/svc/api/tv").RequireUser();
            shows.MapGet("/gettvshows", (HttpContext context) =>
            {
                var user = context.AppUser();
                var media = Workouts.Media(context.Request);
                var visible = Items(data).Where(s => s.Flags.CanSee(user)).ToList();
                return Results.Json(new
                {
                    CategorizedVideos = tv.Tags.OrderBy(t => t.Ordinal)
                        .Select(t => new
                        {
                            Tag = new { t.Id, t.Name, t.Ordinal, IsActive = true },
                            Videos = visible.Where(s => t.WeeklyGuides ? s.IsWeeklyGuide : s.TagIds.Contains(t.Id)).Select((s, i) => ShowFields(s, i, media, s.Flags.CanWatch(user))).ToList()
                        })
                        .Where(g => g.Videos.Count > 0)
                });
            });
            shows.MapGet("/gettvdetail", (int videoId, HttpContext context) =>
            {
                var user = context.AppUser();
                var show = Items(data).FirstOrDefault(s => s.Id == videoId && s.Flags.CanSee(user));
                if (show == null)
                    return Results.NotFound();
                var media = Workouts.Media(context.Request);
                var watch = show.Flags.CanWatch(user);
                var fields = ShowFields(show, 0, media, watch);
                Workouts.AddDownloads(fields, media, show.File, watch);
                return Results.Json(fields);
            });

            app.MapGet("/svc/api/guide/getguide", (HttpContext context) =>
                Results.Json(new { GuideUrl = context.Request.Scheme + "://" + context.Request.Host + "/guide" })).RequireUser();
            app.MapGet("/guide", () => Results.Content(tv.GuidePage, "text/html"));

            var messages = app.MapGroup("/svc/api/messages").RequireUser();
            messages.MapGet("/getmessages", (HttpContext context) =>
            {
                var media = Workouts.Media(context.Request);
                return Results.Json(new
                {
                    AllMessages = tv.MessagesOf(context.AppUser().Id).Select(m => new
                    {
                        m.Id,
                        m.Subject,
                        m.Body,
                        m.Sender,
                        m.CreatedOn,
                        m.IsRead,
                        VideoUrl = m.File == null ? null : media + "videos/" + m.File + ".m3u8",
                        MobileVideoUrl = m.File == null ? null : media + "videos/" + m.File + ".m3u8",
                        ThumbnailUrl = m.File == null ? null : media + "images/" + m.File + ".jpg"
                    })
                });
            });
            messages.MapPost("/read", (int messageId, HttpContext context) =>
                tv.MarkRead(context.AppUser().Id, messageId) ? Results.Ok() : Results.NotFound());
            messages.MapPost("/delete", (int messageId, HttpContext context) =>
                tv.Delete(context.AppUser().Id, messageId) ? Results.Ok() : Results.NotFound());

            // No screen of this version uploads a profile picture, so every user has none.
            app.MapGet("/svc/api/usermanagement/profilepicture", () => Results.Json(new { ProfilePic = (byte[])null })).RequireUser();

            app.MapMethods("/media/{**path}", new[] { HttpMethods.Get, HttpMethods.Head }, (string path) =>
                Workouts.Playlist(data, path) is string playlist ? Results.Text(playlist, "application/vnd.apple.mpegurl") : Results.Bytes(Workouts.Movie(data, path, Placeholder) ?? Placeholder, Path.GetExtension(path) switch
                {
                    ".jpg" => "image/jpeg",
                    ".mp4" => "video/mp4",
                    ".m3u8" => "application/vnd.apple.mpegurl",
                    ".pdf" => "application/pdf",
                    _ => "application/octet-stream"
                }));
        }

        /// <summary>A TV show or a weekly guide (a workout video), with who may see and watch it.</summary>
        private sealed record Item(int Id, string Title, string Description, string File, string Duration, int AddedDaysAgo, bool IsWeeklyGuide, List<int> TagIds, ServerData.Viewable Flags);

        private static IEnumerable<Item> Items(ServerData data)
        {
            return data.Tv.Shows.Select(s => new Item(s.Id, s.Title, s.Description, s.File, s.Duration, s.AddedDaysAgo, false, s.TagIds, s))
                .Concat(data.Workouts.Videos.Where(v => v.IsWeeklyGuide).Select(v => new Item(v.Id, v.Title, v.Description, v.File, v.Duration, v.AddedDaysAgo, true, v.TagIds, v)));
        }

        /// <summary>An item in the app's VideoResult shape; without watch the video URLs are empty.</summary>
        private static Dictionary<string, object> ShowFields(Item show, int ordinal, string media, bool watch) =>
            Workouts.ItemFields(show.Flags, show.Id, show.Title, show.Description, show.File, show.Duration, show.AddedDaysAgo, show.IsWeeklyGuide, ordinal, media, watch);
    }
}
