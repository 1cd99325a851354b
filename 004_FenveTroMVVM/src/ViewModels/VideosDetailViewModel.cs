namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one workout video, opened with videoId and userProgramVideoId (and videoType).</summary>
    public class VideosDetailViewModel : BaseViewModel
    {
    }
}
