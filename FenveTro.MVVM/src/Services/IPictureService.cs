namespace FenveTro.MVVM.Services
{
    /// <summary>The device's picture handling (the Android app registers PictureService).</summary>
    public interface IPictureService
    {
        /// <summary>The picture as JPEG of the given quality, its longer side near maxPixelDimension.</summary>
        byte[] ReduceProgressImageSize(byte[] orgImg, int maxPixelDimension, int jpegQuality);

        void SaveImageToGallery(byte[] img);
    }
}
