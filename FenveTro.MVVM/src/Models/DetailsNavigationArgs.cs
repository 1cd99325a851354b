namespace FenveTro.MVVM.Models
{
    /// <summary>Parameter of a TV video detail screen: the video and whether it is a weekly guide.</summary>
    public class DetailsNavigationArgs<T1, T2>
    {
        public DetailsNavigationArgs(T1 videoId, T2 isWeeklyGuide)
        {
            VideoId = videoId;
            IsWeeklyGuide = isWeeklyGuide;
        }

        public T1 VideoId { get; set; }
        public T2 IsWeeklyGuide { get; set; }
    }
}
