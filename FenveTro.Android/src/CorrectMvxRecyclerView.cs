using Android.Content;
using Android.Util;
using MvvmCross.DroidX.RecyclerView;

namespace FenveTro.Android
{
    /// <summary>The app's MvxRecyclerView, as the layouts name it.</summary>
    public class CorrectMvxRecyclerView : MvxRecyclerView
    {
        public CorrectMvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
