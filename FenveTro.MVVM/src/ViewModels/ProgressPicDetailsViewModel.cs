using FenveTro.MVVM.Services;
using MvvmCross;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The progress picture shown in full size (SessionContext.SelectedProgressPic).</summary>
    public class ProgressPicDetailsViewModel : BaseViewModel
    {
        /// <summary>Saves the picture to the device's gallery through the IPictureService.</summary>
        public void DoSavePicCommand()
        {
            var content = SessionContext.SelectedProgressPic?.Content;
            if (content != null && Mvx.IoCProvider.TryResolve(out IPictureService pictures))
                pictures.SaveImageToGallery(content);
        }
    }
}
