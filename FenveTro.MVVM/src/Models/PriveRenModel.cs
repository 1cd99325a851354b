using System.Collections.ObjectModel;

namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/tv/gettvshows: the TV shows and weekly guides the user may see, by category.</summary>
    public class PriveRenModel
    {
        public ObservableCollection<CategorizedVideoResult> CategorizedVideos { get; set; } = new ObservableCollection<CategorizedVideoResult>();
    }
}
