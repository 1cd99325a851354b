using System;
using System.Threading.Tasks;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// One progress picture. The list brings only its data; the thumbnail and the picture are
    /// loaded on demand. The app's sample pictures are IsDefault, have Id 1 and are never sent.
    /// </summary>
    public class ProgressPicModel : MvxNotifyPropertyChanged
    {
        private byte[] thumbnailContent;
        private bool isLoaded;

        public ProgressPicModel()
        {
            DeletePictureCommand = new MvxCommand(DeletePicture);
            OpenDialogCommand = new MvxCommand(() => Publish(new OpenDialogMessage(this, Id)));
            ShowImageCommand = new MvxCommand(() => Publish(new ShowImageInFullSizeMessage(this, Id, PositionId)));
        }

        public int Id { get; set; }
        public int PositionId { get; set; }
        public int UserId { get; set; }
        public DateTime CreatedOn { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>The picture; null until GetContentImage.</summary>
        public byte[] Content { get; set; }

        public byte[] ThumbnailContent
        {
            get => thumbnailContent;
            set => SetProperty(ref thumbnailContent, value);
        }

        /// <summary>Set once ThumbnailContent holds the thumbnail.</summary>
        public bool IsLoaded
        {
            get => isLoaded;
            set => SetProperty(ref isLoaded, value);
        }

        /// <summary>The position whose Pictures hold this picture.</summary>
        public PositionPictureModel Parent { get; set; }

        /// <summary>Deletes the picture on the service and from Parent.Pictures; blocks until the service answers.</summary>
        public IMvxCommand DeletePictureCommand { get; }

        /// <summary>Asks the screen to confirm the delete (OpenDialogMessage with Id).</summary>
        public IMvxCommand OpenDialogCommand { get; }

        /// <summary>Asks the screen to show the picture in full size (ShowImageInFullSizeMessage).</summary>
        public IMvxCommand ShowImageCommand { get; }

        /// <summary>Loads the thumbnail unless it is there; sets IsLoaded.</summary>
        public Task GetThumbnailAsync()
        {
            return Task.Run(() =>
            {
                if (ThumbnailContent == null && !IsDefault && TrackerCalls.Send("api/tracker/progresspicture?thumbnail=true&id=" + Id, null, out PictureContent picture, out _))
                    ThumbnailContent = picture.Content;
                IsLoaded = ThumbnailContent != null;
            });
        }

        /// <summary>Loads the picture into Content unless it is there; Content stays null on failure.</summary>
        public Task GetContentImage()
        {
            return Task.Run(() =>
            {
                if (Content == null && !IsDefault && TrackerCalls.Send("api/tracker/progresspicture?id=" + Id, null, out PictureContent picture, out _))
                    Content = picture.Content;
            });
        }

        private void DeletePicture()
        {
            if (IsDefault)
                return;
            Publish(new DetailOpenedMessage(this, true));
            if (TrackerCalls.Send("api/tracker/deleteprogresspicture", new { Id }, out object _, out _))
                Parent?.Pictures.Remove(this);
            else
                Publish(new ErrorOccuredMessage(this, true));
            Publish(new DetailOpenedMessage(this, false));
        }

        internal static void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (Mvx.IoCProvider.TryResolve(out IMvxMessenger messenger))
                messenger.Publish(message);
        }
    }
}
