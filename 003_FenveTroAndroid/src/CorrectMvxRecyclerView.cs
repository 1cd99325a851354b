using Android.Content;
using Android.Util;
using MvvmCross.DroidX.RecyclerView;

namespace FenveTro.Android
{
    /// <summary>The app's recycler view of bound items (an MvxRecyclerView the layouts name).</summary>
    public class CorrectMvxRecyclerView : MvxRecyclerView
    {
        public CorrectMvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
