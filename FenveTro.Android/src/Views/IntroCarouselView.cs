/*
 * Shows a full-screen, portrait-locked intro carousel: a ViewPager pages through fragments, and a
 * row of dot images tracks the current page. OnCreate builds the page models in order, hands them
 * to a FragmentPagerAdapter, and adds one dot per model. Each page fragment inflates the layout
 * whose resource id its model's enum value holds. If that layout has a player view, the fragment
 * sets up ExoPlayer and lets the page-visibility hint start and stop it. The page's two buttons
 * get their handlers on resume and lose them on pause; either button navigates away and then
 * finishes the activity.
 */
using System;
using AndroidX.Core.Content;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MediaContentType = FenveTro.Android.Views.VideoPlayer.MediaContentType;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Navigation;

namespace FenveTro.Android.Views
{
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/Theme.MyAppTheme.FullScreen", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class IntroCarouselView : BaseMvxActivity, AndroidX.ViewPager.Widget.ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Set in OnCreate to the number of pages, so dot indexes match pager positions.
        /// </summary>
        int countDots;
        ImageView[] dots;

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }

        public void OnPageScrollStateChanged(int state) { }

        /// <summary>
        /// Marks the dot at the new position as selected and every other dot as unselected. For
        /// example, moving to position 2 of 4 resets dots 0, 1 and 3, then selects dot 2. Skipping
        /// the current index in the loop keeps it from being set twice.
        /// </summary>
        public void OnPageSelected(int position)
        {
            for (int i = 0; i < countDots; ++i)
            {
                if (i == position)
                    continue;
                dots[i].SetImageDrawable(ContextCompat.GetDrawable(ApplicationContext, Resource.Mipmap.carousel_unselected));
            }

            dots[position].SetImageDrawable(ContextCompat.GetDrawable(this.ApplicationContext, Resource.Mipmap.carousel_selected));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var application = (FenveTroApplication)Application;
            // If the application-level flag is not set, the restart helper runs and this method
            // returns before any layout, pager or dots are set up. The IsFinishing check keeps an
            // activity that is already finishing from starting a restart.
            if (!application.isAppInitialized && !IsFinishing)
            {
                Support.AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.intro_carousel_view);

            // The array order is the page order, and its length sets how many dots are created.
            IntroCarouselModel[] introCarouselModels = new IntroCarouselModel[]{
                new IntroCarouselModel() { Page = IntroCarouselModel.Pages.ImagePage0 },
                new IntroCarouselModel() { Page = IntroCarouselModel.Pages.ImagePage1 },
                new IntroCarouselModel() { Page = IntroCarouselModel.Pages.ImagePage2 },
                new IntroCarouselModel() { Page = IntroCarouselModel.Pages.ImagePage3 },
            };

            AndroidX.ViewPager.Widget.ViewPager viewPager = (AndroidX.ViewPager.Widget.ViewPager)FindViewById(Resource.Id.viewPager);
            IntroCarouselAdapter introCarouselAdapter = new IntroCarouselAdapter(SupportFragmentManager, introCarouselModels);
            if (viewPager != null)
            {
                viewPager.Adapter = introCarouselAdapter;
            }

            LinearLayout sliderDotspanel = (LinearLayout)FindViewById(Resource.Id.SliderDots);
            // Dots are sized from the same array the adapter uses, so OnPageSelected can index
            // dots with the pager position.
            countDots = introCarouselModels.Length;
            dots = new ImageView[countDots];
            for (int i = 0; i < countDots; i++)
            {
                dots[i] = new ImageView(this);
                dots[i].SetImageDrawable(ContextCompat.GetDrawable(ApplicationContext, Resource.Mipmap.carousel_unselected));
                // -2 is WrapContent for both width and height; SetMargins takes pixels, so each
                // dot gets 16 px on its left and right.
                LinearLayout.LayoutParams params1 = new LinearLayout.LayoutParams(-2, -2);
                params1.SetMargins(16, 0, 16, 0);
                sliderDotspanel.AddView(dots[i], params1);
            }
            // ViewPager does not report the initial page through OnPageSelected, so the first dot
            // is selected here by hand.
            dots[0].SetImageDrawable(ContextCompat.GetDrawable(ApplicationContext, Resource.Mipmap.carousel_selected));
            viewPager.SetOnPageChangeListener(this);
        }

        /// <summary>
        /// Page holds a layout resource id through its enum values, so casting Page to int gives
        /// the layout the fragment inflates.
        /// </summary>
        private class IntroCarouselModel
        {
            public enum Pages
            {
                ImagePage0 = Resource.Layout.intro_carousel_image_page_0,
                ImagePage1 = Resource.Layout.intro_carousel_image_page_1,
                ImagePage2 = Resource.Layout.intro_carousel_image_page_2,
                ImagePage3 = Resource.Layout.intro_carousel_image_page_3,
                VideoPage0 = Resource.Layout.intro_carousel_video_page_0
            }

            public Pages Page { get; set; }
            /// <summary>
            /// Turned into a URI by Session.GetAssetUri only when the inflated layout contains the
            /// player view.
            /// </summary>
            public string VideoFileName { get; set; }
        }

        /// <summary>
        /// Count comes from the model array. GetItem builds a new fragment from the model at the
        /// position the pager asks for.
        /// </summary>
        private class IntroCarouselAdapter : AndroidX.Fragment.App.FragmentPagerAdapter
        {
            private readonly IntroCarouselModel[] introCarouselModels;

            public override int Count => introCarouselModels.Length;

            public IntroCarouselAdapter(AndroidX.Fragment.App.FragmentManager fragmentManager, IntroCarouselModel[] introCarouselModels) 
                : base(fragmentManager)
            {
                this.introCarouselModels = introCarouselModels;
            }

            public override AndroidX.Fragment.App.Fragment GetItem(int position)
            {
                return new IntroCarouselPageFragment(introCarouselModels[position]);
            }
        }

        private class IntroCarouselPageFragment : MvvmCross.Platforms.Android.Views.Fragments.MvxFragment
        {
            private readonly IntroCarouselModel introCarouselModel;

            private Com.Google.Android.Exoplayer2.UI.PlayerView playerView;
            private Com.Google.Android.Exoplayer2.SimpleExoPlayer simpleExoPlayer;
            /// <summary>
            /// Created only in the model constructor, so fragments built by the other constructors
            /// keep this null.
            /// </summary>
            private readonly Com.Google.Android.Exoplayer2.Trackselection.DefaultTrackSelector trackSelector;

            /// <summary>
            /// Cached so a repeated OnCreateView call returns the same inflated view instead of
            /// inflating again.
            /// </summary>
            private ViewGroup vRoot;
            /// <summary>
            /// Layout resource id of this page. It is stored under "currentPage" so a restored
            /// fragment can inflate the same layout without its model.
            /// </summary>
            private int layoutId;

            private Button buttonStartFreeTrial;
            private Button buttonLogin;

            public IntroCarouselPageFragment() { }
            public IntroCarouselPageFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            /// <summary>
            /// The JNI constructors leave the model unset, so such fragments depend on the saved
            /// "currentPage" value.
            /// </summary>
            public IntroCarouselPageFragment(IntPtr jnienv, IntPtr jclass, IntPtr typename_ptr, IntPtr signature_ptr, IntPtr jobject, IntPtr parameters_ptr) { }
            public IntroCarouselPageFragment(IntPtr jnienv, IntPtr jclass, IntPtr typename_ptr, IntPtr signature_ptr, IntPtr jobject, IntPtr parameters_ptr, JniHandleOwnership transfer) : base(jnienv, transfer) { }

            /// <summary>
            /// A fragment has no Context yet while its constructor runs, so the track selector is
            /// built from the current activity, using an adaptive track selection factory.
            /// </summary>
            public IntroCarouselPageFragment(IntroCarouselModel introCarouselModel)
            {
                this.introCarouselModel = introCarouselModel;

                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                var trackSelectionFactory = new Com.Google.Android.Exoplayer2.Trackselection.AdaptiveTrackSelection.Factory();
                trackSelector = new Com.Google.Android.Exoplayer2.Trackselection.DefaultTrackSelector(activity, trackSelectionFactory);
                trackSelector.SetParameters(new Com.Google.Android.Exoplayer2.Trackselection.DefaultTrackSelector.ParametersBuilder(activity));
            }

            public override void OnSaveInstanceState(Bundle outState)
            {
                base.OnSaveInstanceState(outState);
                // If no view was created yet, layoutId is still 0, so the first image page is
                // stored instead to keep the saved value a valid layout.
                if (layoutId == 0)
                    layoutId = (int)IntroCarouselModel.Pages.ImagePage0;
                outState.PutInt("currentPage", layoutId);
            }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                base.OnCreateView(inflater, container, savedInstanceState);

                // A fresh fragment takes its layout from the model; a restored one reads the saved
                // id, defaulting to the first image page.
                if (savedInstanceState == null)
                {
                    layoutId = (int)introCarouselModel?.Page;
                }
                else
                    layoutId = savedInstanceState.GetInt("currentPage", (int)IntroCarouselModel.Pages.ImagePage0);
                if (layoutId == 0)
                    layoutId = (int)IntroCarouselModel.Pages.ImagePage0;

                if (vRoot == null)
                {
                    // If inflation fails, the pager gets no view for this page.
                    try
                    {
                        vRoot = (ViewGroup)inflater.Inflate(layoutId, container, false);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                // Layouts without the player view leave playerView null and skip the player setup.
                // When the view is found, playback starts now only if the page is already marked
                // visible.
                if (playerView == null)
                {
                    playerView = vRoot.FindViewById<Com.Google.Android.Exoplayer2.UI.PlayerView>(Resource.Id.intro_carousel_video_page_player_view);
                    if (playerView != null)
                    {
                        playerView.UseController = false;
                        PreparePlayer(Session.GetAssetUri(this.Context, introCarouselModel.VideoFileName));
                        simpleExoPlayer.PlayWhenReady = UserVisibleHint;
                    }
                }

                // Either button may be absent from a layout; OnResume and OnPause check for null
                // before touching their handlers.
                buttonStartFreeTrial = vRoot.FindViewById<Button>(Resource.Id.buttonStartFreeTrial);
                buttonLogin = vRoot.FindViewById<Button>(Resource.Id.buttonLogin);

                return vRoot;
            }

            /// <summary>
            /// The pager sets this hint when a page becomes or stops being current. A visible video
            /// page restarts from the beginning and plays; any other state pauses the player if one
            /// exists.
            /// </summary>
            public override bool UserVisibleHint
            {
                get => base.UserVisibleHint;
                set
                {
                    base.UserVisibleHint = value;
                    if (UserVisibleHint && playerView != null)
                    {
                        simpleExoPlayer.SeekTo(0);
                        simpleExoPlayer.PlayWhenReady = true;
                    }
                    else if (simpleExoPlayer != null)
                        simpleExoPlayer.PlayWhenReady = false;
                }
            }

            /// <summary>
            /// Navigates to registration through a new BaseViewModel's navigation service, then
            /// finishes the hosting activity so the carousel is no longer on the back stack.
            /// </summary>
            private async void buttonStartFreeTrial_Click(object sender, EventArgs e)
            {
                BaseViewModel baseViewModel = new BaseViewModel();
                await baseViewModel.NavigationService.Navigate<RegisterViewModel>();
                Activity.Finish();
            }

            private async void buttonLogin_Click(object sender, EventArgs e)
            {
                BaseViewModel baseViewModel = new BaseViewModel();
                await baseViewModel.NavigationService.Navigate<LoginViewModel>();
                Activity.Finish();
            }

            /// <summary>
            /// Detaches the click handlers and releases the player when the fragment is destroyed.
            /// </summary>
            public override void OnDestroy()
            {
                base.OnDestroy();

                if (buttonStartFreeTrial != null)
                {
                    buttonStartFreeTrial.Click -= buttonStartFreeTrial_Click;
                }
                if (buttonLogin != null)
                {
                    buttonLogin.Click -= buttonLogin_Click;
                }

                ReleasePlayer();
            }

            /// <summary>
            /// Pairs with OnResume: handlers are added on resume and removed here, so each button
            /// has exactly one subscription while the fragment is resumed.
            /// </summary>
            public override void OnPause()
            {
                base.OnPause();

                if (buttonStartFreeTrial != null)
                {
                    buttonStartFreeTrial.Click -= buttonStartFreeTrial_Click;
                }
                if (buttonLogin != null)
                {
                    buttonLogin.Click -= buttonLogin_Click;
                }
            }

            public override void OnResume()
            {
                base.OnResume();

                if (buttonStartFreeTrial != null)
                {
                    buttonStartFreeTrial.Click += buttonStartFreeTrial_Click;
                }
                if (buttonLogin != null)
                {
                    buttonLogin.Click += buttonLogin_Click;
                }
            }

            /// <summary>
            /// Builds and prepares the player only on the first call; later calls reuse it. Every
            /// successful call attaches the player to the view and seeks to the start.
            /// </summary>
            private void PreparePlayer(global::Android.Net.Uri _contentUri)
            {
                if (simpleExoPlayer == null)
                {
                    simpleExoPlayer = new Com.Google.Android.Exoplayer2.SimpleExoPlayer
                        .Builder(this.Context)
                        .SetTrackSelector(trackSelector)
                        .Build();

                    if (simpleExoPlayer != null)
                        simpleExoPlayer.Prepare(GetMediaSource(_contentUri));
                }

                if (simpleExoPlayer == null)
                    return;

                playerView.Player = simpleExoPlayer;
                simpleExoPlayer.SeekTo(0);
            }

            /// <summary>
            /// Returns a new media source for the given content.
            /// </summary>
            /// <returns>A new media source.</returns>
            private Com.Google.Android.Exoplayer2.Source.IMediaSource GetMediaSource(global::Android.Net.Uri contentUri)
            {
                // The stream type is picked by text match: any URI string containing "m3u8" is
                // treated as HLS.
                var videoContentType = contentUri.ToString().Contains("m3u8") ? MediaContentType.Hls : MediaContentType.Other;
                var mediaItem = new Com.Google.Android.Exoplayer2.MediaItem.Builder()
                    .SetUri(contentUri)
                    .Build();

                // A connect or read timeout of 0 means no timeout. Cross-protocol redirects allow
                // http/https hops.
                var dataSourceFactory = new Com.Google.Android.Exoplayer2.Upstream.DefaultHttpDataSource.Factory()
                    .SetUserAgent(Com.Google.Android.Exoplayer2.Util.Util.GetUserAgent(this.Context, "Workout"))
                    .SetConnectTimeoutMs(0)
                    .SetReadTimeoutMs(0)
                    .SetAllowCrossProtocolRedirects(true);

                // The default data source factory also reads file and asset URIs, which the
                // HTTP-only factory cannot.
                var dataSourceFactory2 = new Com.Google.Android.Exoplayer2.Upstream.DefaultDataSourceFactory(this.Context, Com.Google.Android.Exoplayer2.Util.Util.GetUserAgent(this.Context, "IntroCarousel"));
                switch (videoContentType)
                {
                    case MediaContentType.Hls:
                        return new Com.Google.Android.Exoplayer2.Source.Hls.HlsMediaSource.Factory(dataSourceFactory).CreateMediaSource(mediaItem);
                    case MediaContentType.Other:
                        if (contentUri.ToString().Contains(this.Context.FilesDir.AbsolutePath) || contentUri.ToString().Contains("file://"))
                            return new Com.Google.Android.Exoplayer2.Source.ProgressiveMediaSource.Factory(dataSourceFactory2).CreateMediaSource(mediaItem);
                        else
                            return new Com.Google.Android.Exoplayer2.Source.ProgressiveMediaSource.Factory(dataSourceFactory).CreateMediaSource(mediaItem);
                }
                // Returns an HLS source when the content type matches neither case above.
                return new Com.Google.Android.Exoplayer2.Source.Hls.HlsMediaSource.Factory(dataSourceFactory).CreateMediaSource(mediaItem);
            }

            /// <summary>
            /// Nulling the field after Release lets a later PreparePlayer call build a fresh
            /// player.
            /// </summary>
            private void ReleasePlayer()
            {
                simpleExoPlayer?.Release();
                simpleExoPlayer = null;
            }
        }
    }
}
