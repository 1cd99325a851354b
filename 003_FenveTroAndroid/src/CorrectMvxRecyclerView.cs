using Android.Content;
using Android.Util;
using MvvmCross.DroidX.RecyclerView;

namespace FenveTro.Android
{
    /// <summary>The recycler view the layouts use for bound lists (rows from ItemsSource, ItemClick with the row's item).</summary>
    public class CorrectMvxRecyclerView : MvxRecyclerView
    {
        public CorrectMvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
