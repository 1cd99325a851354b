using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The user's progress pictures; each position uploads, each picture deletes itself.</summary>
    public class ProgressPicsViewModel : BaseViewModel
    {
        private ProgressPicsResult progressPics;

        /// <summary>Every position with its pictures; null after a failed load.</summary>
        public ProgressPicsResult ProgressPics
        {
            get => progressPics;
            set => SetProperty(ref progressPics, value);
        }

        /// <summary>The position the gallery picture is for, kept while the picker is open.</summary>
        public int positionPictureModelPositionId { get; set; }

        /// <summary>Loads ProgressPics (without the pictures' bytes); blocks until the service answers.</summary>
        public void GetProgressPics()
        {
            HasException = !TrackerCalls.Send("api/tracker/progresspictures", null, out ProgressPicsResult result, out _);
            if (!HasException)
                foreach (var position in result.AllPositionPictures)
                    foreach (var picture in position.Pictures)
                        picture.Parent = position;
            ProgressPics = result;
        }
    }
}
