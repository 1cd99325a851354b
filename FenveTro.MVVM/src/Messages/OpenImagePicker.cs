/*
 * Messenger message whose sender must itself be a PositionPictureModel; the constructor casts the
 * sender and throws InvalidCastException for any other non-null type.
 */
using MvvmCross.Plugin.Messenger;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.Messages
{
    public class OpenImagePicker : MvxMessage
    {
        public OpenImagePicker(object sender) : base(sender)
        {
            PositionPictureModel = (PositionPictureModel)sender;
        }

        public PositionPictureModel PositionPictureModel { get; set; }

    }
}
