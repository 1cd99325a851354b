using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/videos/gettaggedvideos: the videos by category and the user's favourites.</summary>
    public class AllWorkoutsResult
    {
        public ObservableCollection<CategorizedVideoResult> CategorizedVideos { get; set; } = new ObservableCollection<CategorizedVideoResult>();
        public ObservableCollection<VideoResult> Favorites { get; set; } = new ObservableCollection<VideoResult>();

        /// <summary>
        /// The service categories (positive tag ids) that list the video, each once, in category
        /// order.
        /// </summary>
        public static List<TagResult> SetupTagsForVideo(int videoId, IEnumerable<CategorizedVideoResult> categorizedVideos)
        {
            return categorizedVideos
                .Where(cv => cv.Tag != null && cv.Tag.Id > 0 && cv.Videos != null && cv.Videos.Any(v => v.Id == videoId))
                .Select(cv => cv.Tag)
                .GroupBy(t => t.Id)
                .Select(g => g.First())
                .ToList();
        }
    }
}
