/*
 * Wraps a list of ProgressPicModel items, created empty in the constructor so bindings get a
 * non-null collection that notifies on adds and removals.
 */
using System.Collections.ObjectModel;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models
{
    public class OnlyPicturesModel : MvxViewModel
    {
        public OnlyPicturesModel()
        {
            this.Pictures = new ObservableCollection<ProgressPicModel>();
        }
        public ObservableCollection<ProgressPicModel> Pictures { get; set; }
    }
}
