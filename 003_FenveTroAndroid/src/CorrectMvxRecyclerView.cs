using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using MvvmCross.DroidX.RecyclerView;

namespace FenveTro.Android
{
    /// <summary>The app's bound recycler view (the layouts name it): an MvxRecyclerView.</summary>
    public class CorrectMvxRecyclerView : MvxRecyclerView
    {
        public CorrectMvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CorrectMvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected CorrectMvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
