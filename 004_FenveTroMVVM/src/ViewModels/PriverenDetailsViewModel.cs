namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one TV or weekly-guide video, opened with videoId, userProgramVideoId and IsWeeklyGuide.</summary>
    public class PriverenDetailsViewModel : BaseViewModel
    {
    }
}
