using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>Asks for a camera picture for a position of the progress pictures.</summary>
    public class TakePhoto : MvxMessage
    {
        public TakePhoto(object sender, PositionPictureModel positionPictureModel)
            : base(sender)
        {
            PositionPictureModel = positionPictureModel;
        }

        public PositionPictureModel PositionPictureModel { get; set; }
    }
}
