using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models
{
    /// <summary>Base of list items the user can reorder; Ordinal is the item's position.</summary>
    public class ViewModelWithOrdinal : MvxViewModel
    {
        public int Ordinal { get; set; }
    }
}
