/*
 * A category tag with its videos; Videos starts empty, so a new instance needs no null check.
 */
using System.Collections.ObjectModel;

namespace FenveTro.MVVM.Models
{
    /// <summary>The videos of one category.</summary>
    public class CategorizedVideoResult
    {
        public TagResult Tag { get; set; }
        public ObservableCollection<VideoResult> Videos { get; set; } = new ObservableCollection<VideoResult>();
    }
}
