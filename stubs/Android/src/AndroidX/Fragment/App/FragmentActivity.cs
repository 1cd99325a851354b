// Stand-in for AndroidX.Fragment.App.FragmentActivity and FragmentPagerAdapter: an activity that hosts fragments
// (its SupportFragmentManager follows its lifecycle; Back pops the fragment back stack first), and the pager adapter
// that gives a ViewPager one fragment per page.
using System;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/FragmentActivity", DoNotGenerateAcw = true)]
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragmentManager;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => fragmentManager ??= new FragmentManager(() => this, null);

        /// <summary>Pops the fragment back stack; finishes when it is empty.</summary>
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
                base.OnBackPressed();
        }

        internal override void PerformStart()
        {
            base.PerformStart();
            fragmentManager?.DispatchLevel();
        }

        internal override void PerformResume()
        {
            base.PerformResume();
            fragmentManager?.DispatchLevel();
        }

        internal override void PerformPause()
        {
            fragmentManager?.DispatchLevel();
            base.PerformPause();
        }

        internal override void PerformStop()
        {
            fragmentManager?.DispatchLevel();
            base.PerformStop();
        }

        internal override void PerformDestroy()
        {
            fragmentManager?.DispatchLevel();
            base.PerformDestroy();
        }
    }

    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        protected FragmentPagerAdapter(FragmentManager fm)
        {
            Manager = fm;
        }

        protected FragmentPagerAdapter(FragmentManager fm, int behavior) : this(fm)
        {
        }

        internal FragmentManager Manager { get; }

        public abstract Fragment GetItem(int position);
    }
}
