/*
 * Shows a guide page in a landscape WebView, loading its URL from the view model while a loading
 * dialog stays up until the page finishes. Back and forward buttons step through the WebView's
 * history, and a chrome client swaps any fullscreen view the page requests in place of the normal
 * layout. If the application is not initialized, the app is restarted and setup is skipped. Each
 * resume first checks the app version, logging out and finishing when it is unsupported; otherwise
 * the button handlers are attached, and they are detached again on pause.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Devices;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using static Android.Widget.TabHost;

namespace FenveTro.Android.Views
{
    [Activity(Label = "Guide", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class GuideView : BaseOActivity
    {
        private GuideViewModel viewModel;
        private WebView wvGuide;

        private View btnGuideBack;
        private View btnGuideForward;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Returning here leaves viewModel and the views unassigned, which is why OnDestroy
            // checks viewModel for null.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.guide_view);
            viewModel = (GuideViewModel)ViewModel;
            analyticsService.LogScreen("UserGuide");
            CustomAdapter.SelectedMenu = 4;
            
            PopupHelper.ShowLoadingDialog(this, "Loading");

            TextView tvHeader = FindViewById<TextView>(Resource.Id.header_sub_right_text);
            btnGuideBack = FindViewById(Resource.Id.BackBtn);
            btnGuideForward = FindViewById(Resource.Id.ForwardBtn);
            wvGuide = FindViewById<WebView>(Resource.Id.wvGuide);
            FrameLayout rootLayout = FindViewById<FrameLayout>(Resource.Id.ParentLayout);
            RelativeLayout botLayout = FindViewById<RelativeLayout>(Resource.Id.rl_bot);

            /** Set TEXTVIEWS **/
            tvHeader.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvHeader.SetTextColor(Color.Black);


            // DOM storage and JavaScript are enabled so the guide page's scripts can run.
            wvGuide.Settings.DomStorageEnabled = true;
            
            // Set before loading so the dialog is dismissed when the first page finishes; the
            // callback fires on every later page finish as well.
            wvGuide.SetWebViewClient(new CustomWebviewClient(() => PopupHelper.DismissLoadingDialog(this)));
            wvGuide.Settings.JavaScriptEnabled = true;

            // OnCreate is async void, so the activity can resume before the guide arrives. On an
            // exception the dialog is dismissed here because no page will load to trigger the
            // client callback.
            var guide = await viewModel.GetGuide();
            if (viewModel.HasException)
            {
                PopupHelper.DismissLoadingDialog(this);
                ErrorHandling.ShowErrorMessage("Guide", this);
                return;
            }
            // Lets an HTTPS guide page load HTTP subresources.
            wvGuide.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
            wvGuide.LoadUrl(guide.GuideUrl);

           
            // Issues regarding WebKit's Fullscreen containers is intentionally resolve by using the RelativeLayout (doesn't work with LinearLayout and FrameLayout)
            wvGuide.SetWebChromeClient(new FullScreenClient(rootLayout, botLayout));


        }

        //Set click events
        protected override void OnResume()
        {
            base.OnResume();
            // An unsupported version logs out and closes the screen without attaching button
            // handlers.
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                Finish();
            }
            else
            {
                if (!SessionContext.IsVersionAlreadyChecked)
                    PopupHelper.ShowRecommendVersionDialog(this);

                btnGuideBack.Click += BtnGuideBack_Click;
                btnGuideForward.Click += BtnGuideForward_Click;
            }
        }

    

        protected override void OnPause()
        {
            base.OnPause();
            btnGuideBack.Click -= BtnGuideBack_Click;
            btnGuideForward.Click -= BtnGuideForward_Click;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (viewModel != null)
            {
                // Resets the view model's byte counter when the activity is destroyed; the null
                // check covers the restart path.
                viewModel.ReceivedBytes = 0;
            }
            
        }

        private void BtnGuideForward_Click(object sender, EventArgs e)
        {
            // At either end of the history the buttons do nothing.
            if (wvGuide.CanGoForward())
            {
                wvGuide.GoForward();
            }
        }

        private void BtnGuideBack_Click(object sender, EventArgs e)
        {
            if (wvGuide.CanGoBack())
            {
                wvGuide.GoBack();
            }
        }

        /// <summary>
        /// When the page enters fullscreen, for example for video, the supplied view is added to
        /// parent at match-parent size and content is hidden; leaving fullscreen reverses this.
        /// customView keeps the reference needed for removal.
        /// </summary>
        private class FullScreenClient : WebChromeClient
        {

            private readonly ViewGroup parent;
            private readonly ViewGroup content;
            /// <summary>
            /// A single LayoutParams instance is reused for every custom view that is shown.
            /// </summary>
            private readonly global::Android.Widget.FrameLayout.LayoutParams matchParentLayout = new global::Android.Widget.FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                                                                                                                                                    ViewGroup.LayoutParams.MatchParent);

            private View customView;


            public FullScreenClient(ViewGroup parent, ViewGroup content)
            {
                this.parent = parent;
                this.content = content;
            }

            public override void OnShowCustomView(View view, ICustomViewCallback callback)
            {
                customView = view;
                view.LayoutParameters = matchParentLayout;
                parent.AddView(view);
                content.Visibility = ViewStates.Gone;
            }

            public override void OnHideCustomView()
            {
                content.Visibility = ViewStates.Visible;
                parent.RemoveView(customView);
                customView = null;
            }

        }

        //Embedding callback method to web-client
        private class CustomWebviewClient : WebViewClient
        {

            private readonly Action callbackMethod;

            public CustomWebviewClient(Action callbackMethod) : base()
            {
                this.callbackMethod = callbackMethod;

            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Runs after base handling; this is the only place the loading dialog is dismissed
                // on a successful load.
                callbackMethod.Invoke();

            }

        }
    }
}
