using System;

namespace FenveTro.MVVM.Services
{
    /// <summary>Points the server pushed over SignalR, with the text to show for them.</summary>
    public class PointsEarnedMessage : EventArgs
    {
        public string PointsValue { get; set; }
        public string PopupMessage { get; set; }
    }
}
