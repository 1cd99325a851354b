/*
 * Shows a tracker screen as an MvvmCross fragment with stats, measurements and progress-picture
 * buttons and a menu button. OnCreateView logs the screen to analytics, inflates the bound layout,
 * highlights the stats button in orange, and applies the shared font. Click handlers are attached
 * in OnResume and removed in OnPause, so repeated resume and pause cycles do not stack them. The
 * menu button toggles whether the row of buttons is shown.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using FenveTro.Android.Support;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;

namespace FenveTro.Android.Views
{
    public class TrackerView: MvxFragment
    {
        IAnalyticsService analyticsService;
        private Button btnStats;
        private Button btnMsr;
        private Button btnProgPic;
        private Button spinnerMenu;
        private RelativeLayout buttonsLayout;
        /// <summary>
        /// Parsed once and shared by every instance, used for the highlighted stats button text.
        /// </summary>
        private static readonly Color orange = Color.ParseColor("#f1511a");
        public override  View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            analyticsService.LogScreen("Tracker");
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflated without a parent, so the layout is not attached to the container here and
            // the fragment machinery adds the returned view.
            var view = this.BindingInflate(Resource.Layout.tracker, null);

            btnStats = view.FindViewById<Button>(Resource.Id.btnStats);
            btnMsr = view.FindViewById<Button>(Resource.Id.btnMsr);
            btnProgPic = view.FindViewById<Button>(Resource.Id.btnProgPic);
            spinnerMenu = view.FindViewById<Button>(Resource.Id.spinnerMenu);
            buttonsLayout = view.FindViewById<RelativeLayout>(Resource.Id.buttonsLayout);
            // On any screen size other than normal, the stats button also gets an orange icon
            // drawn above its text; normal screens only get the orange text.
            if (!(Session.ScreenLayout == ScreenLayout.SizeNormal))
            {
                btnStats.SetCompoundDrawablesWithIntrinsicBounds(null, ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_stats_orange), null, null);
                btnStats.SetTextColor(orange);
            }
            else {
                btnStats.SetTextColor(orange);
            }

            btnStats.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            btnMsr.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            btnProgPic.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            return view;
        }
        public override void OnResume()
        {
            base.OnResume();
            try
            {
                // Handlers are attached only for views that were found, and any exception during
                // this step is written to the console and not rethrown.
                if (btnStats != null)
                {
                    btnStats.Click += btnStats_Click;
                    btnMsr.Click += btnMsr_Click;
                    btnProgPic.Click += btnProgPic_Click;
                }
                if (spinnerMenu != null)
                    spinnerMenu.Click += spinnerMenu_Click;
            }
            catch(Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

        }
        public override void OnPause()
        {
            base.OnPause();
            // Mirrors OnResume with the same null checks so each handler is removed once.
            if (btnStats != null)
            {
                btnStats.Click -= btnStats_Click;
                btnMsr.Click -= btnMsr_Click;
                btnProgPic.Click -= btnProgPic_Click;
            }
            if (spinnerMenu != null)
                spinnerMenu.Click -= spinnerMenu_Click;
        }
        void btnMsr_Click(object sender, EventArgs e)
        {
        }
        void btnStats_Click(object sender, EventArgs e)
        {
        }

        void spinnerMenu_Click(object sender, EventArgs e)
        {
       
            // Toggling to Invisible hides the buttons but keeps their space in the layout, unlike
            // Gone.
            buttonsLayout.Visibility = buttonsLayout.Visibility == ViewStates.Visible ? ViewStates.Invisible : ViewStates.Visible;
            
        }
        void btnProgPic_Click(object sender, EventArgs e)
        {
        }
    }
}
