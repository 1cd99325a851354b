using System;
using FenveTro.MVVM.Services;

namespace FenveTro.MVVM.Helpers
{
    public static class DownloadHelper
    {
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
    }
}
