using System.Collections.ObjectModel;
using System.Linq;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models
{
    /// <summary>The progress pictures of one body position, newest first.</summary>
    public class PositionPictureModel : MvxNotifyPropertyChanged
    {
        /// <summary>The largest picture the app accepts from the gallery.</summary>
        public const int MaxFileBytes = 20 * 1024 * 1024;
        /// <summary>Uploads are made smaller until they fit.</summary>
        public const int MaxUploadBytes = 1024 * 1024;
        public const int MaxPixels = 1024;
        public const int ThumbnailPixels = 256;

        private bool hasDefaultPicture;

        public PositionPictureModel()
        {
            OpenImagePickerCommand = new MvxCommand(() => ProgressPicModel.Publish(new OpenImagePicker(this)));
        }

        public PositionModel Position { get; set; }

        public ObservableCollection<ProgressPicModel> Pictures { get; set; } = new ObservableCollection<ProgressPicModel>();

        /// <summary>Set while Pictures holds only the app's sample picture.</summary>
        public bool HasDefaultPicture
        {
            get => hasDefaultPicture;
            set => SetProperty(ref hasDefaultPicture, value);
        }

        /// <summary>Asks the screen to pick a picture for this position from the gallery (OpenImagePicker).</summary>
        public IMvxCommand OpenImagePickerCommand { get; }

        /// <summary>False, with a CloseSessionMessage for the screen's "too large" notice, past MaxFileBytes.</summary>
        public bool IsImageFileSizeValid(byte[] image)
        {
            if (image.Length <= MaxFileBytes)
                return true;
            ProgressPicModel.Publish(new CloseSessionMessage(this, 0));
            return false;
        }

        /// <summary>The picture as smaller JPEGs of falling quality until it fits MaxUploadBytes (as it is without an IPictureService).</summary>
        public byte[] ReduceProgressImageSizeIfNecessary(byte[] image)
        {
            var service = PictureService;
            var result = image;
            for (var quality = 90; service != null && result.Length > MaxUploadBytes && quality > 0; quality -= 20)
                result = service.ReduceProgressImageSize(image, MaxPixels, quality);
            return result;
        }

        public byte[] CreateThumbnail(byte[] image)
        {
            return PictureService?.ReduceProgressImageSize(image, ThumbnailPixels, 70) ?? image;
        }

        /// <summary>
        /// Uploads the picture for the position and puts it first in Pictures in place of the
        /// sample; blocks until the service answers. The screen hears DetailOpenedMessage around
        /// the upload and ErrorOccuredMessage when it fails.
        /// </summary>
        public void UploadPicture(byte[] content, byte[] thumbnail, int positionId)
        {
            ProgressPicModel.Publish(new DetailOpenedMessage(this, true));
            if (TrackerCalls.Send("api/tracker/uploadprogresspicture", new { PositionId = positionId, Content = content, ThumbnailContent = thumbnail }, out ProgressPicModel picture, out _))
            {
                picture.Content = content;
                picture.ThumbnailContent = thumbnail;
                picture.IsLoaded = true;
                picture.Parent = this;
                foreach (var sample in Pictures.Where(p => p.IsDefault).ToList())
                    Pictures.Remove(sample);
                Pictures.Insert(0, picture);
                HasDefaultPicture = false;
            }
            else
                ProgressPicModel.Publish(new ErrorOccuredMessage(this, true));
            ProgressPicModel.Publish(new DetailOpenedMessage(this, false));
        }

        private static IPictureService PictureService => Mvx.IoCProvider.TryResolve(out IPictureService service) ? service : null;
    }

    /// <summary>A body position of the progress pictures.</summary>
    public class PositionModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>Response of api/tracker/progresspictures: every position with the user's pictures.</summary>
    public class ProgressPicsResult
    {
        public ObservableCollection<PositionPictureModel> AllPositionPictures { get; set; }
    }

    /// <summary>A progress picture kept on the device (the picture service's cache; none is kept yet).</summary>
    public class ProgressPicture
    {
    }
}
