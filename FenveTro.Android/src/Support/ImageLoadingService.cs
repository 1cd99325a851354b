/*
 * Loads images into Android ImageViews through FFImageLoading's ImageService, from a local file, a
 * URL or a stream read from the disk cache. Both load paths apply optional downsampling and use
 * compiled-resource placeholders for loading and error states before binding to the view.
 */
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Work;
using System;
using System.IO;
using System.Threading.Tasks;
using static Android.Widget.ImageView;

namespace FenveTro.Android.Support
{
    public class ImageLoadingService : IImageLoadingService
    {
        #region "Public Methods"

        /// <summary>
        /// url must be non-null. placeholder and error name compiled resources shown while loading
        /// and after a failure.
        /// </summary>
        public void LoadImage(int width, int height, string url, string placeholder, string error, ImageView imageView)
        {
            var imageSource = ImageSource.CompiledResource;
            // Any non-http(s) url containing "files" is loaded as a local file path; all other urls are
            // fetched from the network.
            var useDiskCache = url.Contains("files")
                && !url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            TaskParameter imageLoad;
            if (useDiskCache)
            {
                imageLoad = ImageService.Instance.LoadFile(url);
            }
            else
            {
                imageLoad = ImageService.Instance.LoadUrl(url);
            }

            // Downsampling applies only when both dimensions are positive; 0 by 200, for example,
            // loads at full size.
            if (width > 0 && height > 0)
            {
                imageLoad.DownSample(width, height);
            }

            imageLoad.LoadingPlaceholder(placeholder, imageSource).ErrorPlaceholder(error, imageSource).Into(imageView);
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Images are keyed by a hash in the shared disk cache instead of a path. The stream
        /// factory ignores its cancellation token.
        /// </summary>
        public void LoadStream(int width, int height, string placeholder, string error, ImageView imageView, string hash)
        {
            ImageSource imageSource = ImageSource.CompiledResource;
            TaskParameter imageLoad = ImageService.Instance.LoadStream(ct => GetStreamFromImageByte(hash)).LoadingPlaceholder(placeholder, imageSource).ErrorPlaceholder(error, imageSource);

            if (width > 0 && height > 0)
            {
                imageLoad.DownSample(width, height);
            }

            imageLoad.Into(imageView);
        }

        /// <summary>
        /// The cache result, or whatever it returns on a miss, passes through unchanged; the
        /// TaskCompletionSource only forwards that value.
        /// </summary>
        async Task<Stream> GetStreamFromImageByte(string userIdHash)
        {
            var tcs = new TaskCompletionSource<Stream>();
            Stream imageFile = await ImageService.Instance.Config.DiskCache.TryGetStreamAsync(userIdHash);
            tcs.TrySetResult(imageFile);
            return await tcs.Task;
        }

        #endregion
    }
}
