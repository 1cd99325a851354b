using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>Asks the progress pictures screen to show one picture in full size.</summary>
    public class ShowImageInFullSizeMessage : MvxMessage
    {
        public ShowImageInFullSizeMessage(object sender, int id, int positionId)
            : base(sender)
        {
            Id = id;
            PositionId = positionId;
        }

        public int Id { get; set; }

        /// <summary>Tells the app's sample pictures apart, which all have Id 1.</summary>
        public int PositionId { get; set; }
    }
}
