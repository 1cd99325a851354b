using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>A message in the user's inbox; Body is HTML, and a video message has its video URLs.</summary>
    public class MessageModel
    {
        public int Id { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Sender { get; set; }
        public DateTime CreatedOn { get; set; }
        public bool IsRead { get; set; }
        public string VideoUrl { get; set; }
        public string MobileVideoUrl { get; set; }
        public string ThumbnailUrl { get; set; }

        /// <summary>The date as the message header shows it.</summary>
        public string FormattedDate => CreatedOn.ToString("MMMM d, yyyy", SessionContext.engCulture);
    }
}
