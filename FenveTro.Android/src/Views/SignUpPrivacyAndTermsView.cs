/*
 * Shows a title and a privacy or terms text, set through NewInstance, in a scrolling page with two
 * Done buttons that pop the fragment back stack. NewInstance stores both strings in static fields
 * that OnViewCreated reads, so it must be called before the view is created, and the latest call
 * applies to every instance. The host is a SettingsSubscriptionView when that is the current
 * activity, and a RegisterView otherwise. Handlers are attached in OnResume and removed in
 * OnPause, so they act only while the page is in the foreground.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Plugin.CurrentActivity;

namespace FenveTro.Android.Views
{
    [MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentationAttribute(ViewModelType = typeof(MVVM.ViewModels.BaseViewModel))]
    public class SignUpPrivacyAndTermsView : BaseOFragment
    {
        BaseOActivity activity;
        Button btnDone;
        Button btnDoneBig;
        ScrollView svMain;
        View shadowTopBar;
        TextView tvTitle;
        TextView tvPrivacyPolicy;

        static string text;
        static string titleTop;

        public static BaseOFragment NewInstance(string title, string privacyOrTermsText)
        {
            titleTop = title;
            text = privacyOrTermsText;

            var fragment = new SignUpPrivacyAndTermsView();
            return fragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The current activity decides which cast is used; the context must be of the matching
            // type, or the cast throws.
            var fromSettings = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as SettingsSubscriptionView;
            if (fromSettings != null)
            {
                activity = (SettingsSubscriptionView)context;
            }
            else
            {
                activity = (RegisterView)context;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            analyticsService.LogScreen("SignupPrivacy");
            return inflater.Inflate(Resource.Layout.fragment_sign_up_privacy_and_terms, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            tvTitle = (TextView)view.FindViewById(Resource.Id.tv_title);
            shadowTopBar = view.FindViewById(Resource.Id.shadow_top_bar);
            svMain = (ScrollView)view.FindViewById(Resource.Id.sv_main);
            btnDone = (Button)view.FindViewById(Resource.Id.btn_done);
            btnDoneBig = (Button)view.FindViewById(Resource.Id.btn_done_big);
            tvPrivacyPolicy = (TextView)view.FindViewById(Resource.Id.tv_privacy_policy);

            SetTypefaces();

            tvTitle.Text = titleTop;
            tvPrivacyPolicy.Text = text;
        }

        public override void OnDetach()
        {
            base.OnDetach();
            activity = null;
        }

        public override void OnResume()
        {
            base.OnResume();
            SetEventHandlers();
        }

        public override void OnPause()
        {
            base.OnPause();
            RemoveEventHandlers();
        }

        void BtnDone_Click(object sender, EventArgs e)
        {
            // Both buttons do the same thing: they remove this page at once and return to the
            // previous fragment.
            activity.SupportFragmentManager.PopBackStackImmediate();
        }

        void BtnDoneBig_Click(object sender, EventArgs e)
        {
            activity.SupportFragmentManager.PopBackStackImmediate();
        }

        void SvMain_ScrollChanged(object sender, EventArgs e)
        {
            // The top bar shadow appears once the content scrolls away from the top and hides
            // again at position 0.
            shadowTopBar.Visibility = svMain.ScrollY > 0 ? ViewStates.Visible : ViewStates.Invisible;
        }

        void SetTypefaces()
        {
            tvTitle.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.BoldItalic);
            btnDone.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Bold);
            btnDoneBig.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Bold);
            tvPrivacyPolicy.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Normal);
        }

        void SetEventHandlers()
        {
            // The scroll handler sits on the view tree observer, so it fires for scroll changes
            // anywhere in the same view tree, not only in svMain.
            svMain.ViewTreeObserver.ScrollChanged += SvMain_ScrollChanged;
            btnDone.Click += BtnDone_Click;
            btnDoneBig.Click += BtnDoneBig_Click;
        }

        void RemoveEventHandlers()
        {
            svMain.ViewTreeObserver.ScrollChanged -= SvMain_ScrollChanged;
            btnDone.Click -= BtnDone_Click;
            btnDoneBig.Click -= BtnDoneBig_Click;
        }
    }
}
