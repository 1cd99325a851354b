/*
 * Image loading contract: draw an image from a URL, or from a stream named by a hash, into an
 * ImageView at a given size, with placeholder and error images.
 */
using Android.Widget;

namespace FenveTro.Android.Support
{
    public interface IImageLoadingService
    {
        void LoadImage(int width, int height, string url,
            string placeholder, string error, ImageView imageView);
        
        void LoadStream(int width, int height, string placeholder, string error,
            ImageView imageView, string hash);
    }
}
