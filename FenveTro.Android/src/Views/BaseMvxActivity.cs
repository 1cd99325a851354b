/*
 * MvvmCross base activity whose only extra behavior is to return to immersive full-screen mode
 * each time its window regains focus. The other lifecycle overrides just call the base class.
 */
using System;
using Android.OS;
using Android.Views;
using FenveTro.MVVM.Helpers;
using MvvmCross.Platforms.Android.Views;

namespace FenveTro.Android.Views
{
    public class BaseMvxActivity : MvxActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override async void OnResume()
        {
            base.OnResume();
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            try
            {
                if (hasFocus)
                {
                    // Sticky immersive mode hides the status and navigation bars. A swipe shows
                    // them for a short time, and they hide again on their own.
                    this.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.ImmersiveSticky | SystemUiFlags.Fullscreen | SystemUiFlags.HideNavigation);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported, not rethrown, so a failure here does not crash the
                // activity.
                Logger.Report(ex);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
