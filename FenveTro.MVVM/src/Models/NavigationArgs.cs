namespace FenveTro.MVVM.Models
{
    /// <summary>Parameter of a video detail screen: the video and the program entry it was opened from.</summary>
    public class NavigationArgs<T1, T2>
    {
        public NavigationArgs(T1 videoId, T2 userProgramVideoId)
        {
            VideoId = videoId;
            UserProgramVideoId = userProgramVideoId;
        }

        public T1 VideoId { get; set; }
        public T2 UserProgramVideoId { get; set; }
    }
}
