using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross;
using MvvmCross.Base;

namespace FenveTro.MVVM.Helpers
{
    public static class DownloadHelper
    {
        private static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Turns an image path the service returns into a full URL under VideoImagesBaseUrl;
        /// absolute URLs and empty values come back unchanged.
        /// </summary>
        public static string GetImageUrl(string imageUrl)
        {
            if (string.IsNullOrEmpty(imageUrl) || Uri.IsWellFormedUriString(imageUrl, UriKind.Absolute))
                return imageUrl;
            return ServicesConfiguration.VideoImagesBaseUrl.TrimEnd('/') + "/" + imageUrl.TrimStart('/');
        }

        /// <summary>
        /// Bytes taken by the downloads the database lists (workout, TV and nutrition files, each
        /// file once), as they lie under SessionContext.DownloadedContentBasePath.
        /// </summary>
        public static long GetCurrentStorageUsage(IDatabaseService db)
        {
            var paths = db.GetItems<DownloadedContent>()
                .SelectMany(d => new[] { d.ImageUrl, d.VideoUrl, d.MobileVideoUrl, d.VideoPreviewUrl, d.MobileVideoPreviewUrl })
                .Concat(db.GetItems<NutritionDownloadedContent>().SelectMany(n => new[] { n.ImageUrl, n.VideoUrl, n.InstructionsUrl, n.NutritionUrl }))
                .Where(p => !string.IsNullOrEmpty(p))
                .Select(p => Path.Combine(SessionContext.DownloadedContentBasePath ?? string.Empty, p))
                .Distinct();
            return paths.Where(File.Exists).Sum(p => new FileInfo(p).Length);
        }

        /// <summary>A byte count in the largest unit that keeps it at 1 or more, with one decimal (e.g. "1.5 GB").</summary>
        public static string SizeSuffix(long value)
        {
            if (value < 0)
                return "-" + SizeSuffix(-value);
            var magnitude = value == 0 ? 0 : Math.Min((int)Math.Log(value, 1024), SizeSuffixes.Length - 1);
            var adjusted = (decimal)value / (1L << (magnitude * 10));
            return string.Format(CultureInfo.InvariantCulture, "{0:n1} {1}", adjusted, SizeSuffixes[magnitude]);
        }

        /// <summary>The signed-in user's profile picture from the service; null when there is none or the call failed.</summary>
        public static async Task<byte[]> GetProfileImage()
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = await client.Client.GetAsync("api/usermanagement/profilepicture").ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        return null;
                    var json = Mvx.IoCProvider.Resolve<IMvxJsonConverter>();
                    return json.DeserializeObject<ProfilePictureResult>(await response.Content.ReadAsStringAsync().ConfigureAwait(false))?.ProfilePic;
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return null;
            }
        }

        /// <summary>Reads the stream to its end.</summary>
        public static byte[] ReadFully(Stream input)
        {
            using (var memory = new MemoryStream())
            {
                input.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
