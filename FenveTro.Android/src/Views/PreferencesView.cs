/*
 * Edits a user's preferences: parental rating with a matching preview video, target heart-rate
 * bounds, units, low-bandwidth, mail and calendar reminder settings. OnCreate binds the views and
 * loads data through GetPreferencesData, which fills the controls in DisplayUI and builds the
 * ExoPlayer in PreparePlayer. OnResume attaches the click and check handlers and OnPause detaches
 * them and releases the player, so handlers are live only between resume and pause and the player
 * is rebuilt after each pause. The handlers write straight into viewModel.PrefResult and enable
 * Save. BtnSave_Click then persists on a background thread and adds or removes calendar events
 * when the reminder setting changed.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Hls;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Util;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using MediaContentType = FenveTro.Android.Views.VideoPlayer.MediaContentType;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Java.Util;
using Microsoft.Maui.ApplicationModel;
using MvvmCross;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    [Activity(Label = "Preferences", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class PreferencesView : BaseOActivity
    {
        PreferencesViewModel viewModel;
        Color blue = Color.ParseColor("#2ba9e0");
        Button btnSubs, btnDownload, btnPref, btnProfile, btnSave, btnSupport;
        TextView tvHrMinValue, tvHrMaxValue;
        CheckBox cbPg, cbR, cbImperial, cbMetric, cbForceMobileBandwidth, cbForceWebBandwidth, cbEmailAccount, cbEmailPromotions, cbReminder;
        LinearLayout llSwitch;
        PlayerView playerView;
        SimpleExoPlayer simpleExoPlayer;
        DefaultTrackSelector trackSelector;
        /// <summary>
        /// Snapshots of the loaded check box states, set in DisplayUI; the units, bandwidth and
        /// mail handlers enable Save only when a box differs from its snapshot.
        /// isImperialCheckedChange is read by BtnSave_Click to choose which units analytics event
        /// is logged.
        /// </summary>
        bool isImp, isMetric, isForceMob, isForceWeb, isAcc, isProm, isImperialCheckedChange;
        global::Android.Net.Uri contentUri;
        /// <summary>
        /// Playback position carried across ReleasePlayer and PreparePlayer, so the preview resumes
        /// where it stopped after a pause.
        /// </summary>
        long playerPosition;
        FrameLayout frRoot;
        ExoMediaController prefencesMediaController;
        public bool a;
        /// <summary>
        /// Reminder value last loaded or acted on; BtnSave_Click compares PrefResult against it so
        /// calendar events are touched only when the reminder setting actually flipped.
        /// </summary>
        bool calendarPreferencesValue;
        public const int REQUESTCODE_PERMISSION_CALENDAR = 176;

        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The init check must stay before SetContentView and the view lookups, because the
            // method returns early and none of the fields below are assigned in that case.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                // If the user cancels installation or opens the app while an install is still running, the SDK is not initialized, so the app is restarted.
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.preferences);
            playerPosition = 0;
            analyticsService.LogScreen("Preferences");
            Mvx.IoCProvider.Resolve<IDatabaseService>();
            CustomAdapter.SelectedMenu = 9;
            viewModel = (PreferencesViewModel)ViewModel;

            IvProfilePicture = FindViewById<ImageView>(Resource.Id.ivProfilePicture);
            SetProfileBitmap(IvProfilePicture);
            btnDownload = FindViewById<Button>(Resource.Id.btnDownload);
            btnSubs = FindViewById<Button>(Resource.Id.btnSubs);
            btnPref = FindViewById<Button>(Resource.Id.btnPref);
            btnSave = FindViewById<Button>(Resource.Id.btnSettingSave);
            btnProfile = FindViewById<Button>(Resource.Id.btnProfile);
            btnSupport = FindViewById<Button>(Resource.Id.btnSupport);
            frRoot = FindViewById<FrameLayout>(Resource.Id.frameRootSettings);

            // Layouts other than the normal size get the selected-menu icon and colour on the
            // preferences button plus the shared font on the menu buttons; the normal layout only
            // swaps the button background.
            if (Session.ScreenLayout != ScreenLayout.SizeNormal)
            {
                if (btnSubs != null && btnPref != null)
                {
                    btnPref.SetCompoundDrawablesWithIntrinsicBounds(null, ContextCompat.GetDrawable(this, Resource.Drawable.om_menu_preferences_green), null, null);
                    btnPref.SetTextColor(Color.ParseColor("#f1511a"));
                    btnDownload.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnSubs.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnPref.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnProfile.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnSupport.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnSave.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                }
            }
            else
            {
                btnPref.SetBackgroundResource(Resource.Drawable.om_menu_preferences_green);
            }
            playerView = FindViewById<PlayerView>(Resource.Id.player_view);
            llSwitch = FindViewById<LinearLayout>(Resource.Id.llSettingSwitch);
            // Kept hidden until DisplayUI has valid data, so the controls are never shown with
            // default values after a failed load.
            llSwitch.Visibility = ViewStates.Invisible;

            var tvPrefs = FindViewById<TextView>(Resource.Id.tvPrefs);
            var tvParentalrating = FindViewById<TextView>(Resource.Id.tvParentalrating);
            var tvPg = FindViewById<TextView>(Resource.Id.tvPg);
            var tvR = FindViewById<TextView>(Resource.Id.tvR);
            var tvTargethr = FindViewById<TextView>(Resource.Id.tvTargethr);
            var tvHrmin = FindViewById<TextView>(Resource.Id.tvHrmin);
            var tvHrmax = FindViewById<TextView>(Resource.Id.tvHrmax);
            var tvMsrType = FindViewById<TextView>(Resource.Id.tvMsrType);
            var tvBandSettings = FindViewById<TextView>(Resource.Id.tvBandSettings);
            var tvEmailSettings = FindViewById<TextView>(Resource.Id.tvEmailSettings);
            var tvReminderSettings = FindViewById<TextView>(Resource.Id.tvReminderSettings);
            tvHrMinValue = FindViewById<TextView>(Resource.Id.tvHrMinValue);
            tvHrMaxValue = FindViewById<TextView>(Resource.Id.tvHrMaxValue);

            tvPrefs.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvParentalrating.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvPg.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvR.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvTargethr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvHrmin.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvHrmax.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvHrMinValue.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvHrMaxValue.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvMsrType.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvBandSettings.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvEmailSettings.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvReminderSettings.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            tvPrefs.SetTextColor(blue);
            tvParentalrating.SetTextColor(blue);
            tvPg.SetTextColor(blue);
            tvR.SetTextColor(blue);
            tvTargethr.SetTextColor(blue);
            tvMsrType.SetTextColor(blue);
            tvBandSettings.SetTextColor(blue);
            tvEmailSettings.SetTextColor(blue);
            tvReminderSettings.SetTextColor(blue);


            cbPg = FindViewById<CheckBox>(Resource.Id.cbPg);
            cbR = FindViewById<CheckBox>(Resource.Id.cbR);
            cbImperial = FindViewById<CheckBox>(Resource.Id.cbImperial);
            cbMetric = FindViewById<CheckBox>(Resource.Id.cbMetric);
            cbForceMobileBandwidth = FindViewById<CheckBox>(Resource.Id.cbForceMobileBandwidth);
            cbForceWebBandwidth = FindViewById<CheckBox>(Resource.Id.cbForceWebBandwidth);
            cbEmailAccount = FindViewById<CheckBox>(Resource.Id.cbEmailAccount);
            cbEmailPromotions = FindViewById<CheckBox>(Resource.Id.cbEmailPromotions);
            cbReminder = FindViewById<CheckBox>(Resource.Id.cbReminder);

            cbPg.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbR.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbImperial.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbMetric.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbForceMobileBandwidth.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbForceWebBandwidth.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbEmailAccount.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbEmailPromotions.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbReminder.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            btnSubs.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnDownload.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnPref.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            // This await returns control to the platform, so OnResume and its handler attachment
            // can run before the data arrives.
            await GetPreferencesData();
            // Records the loaded reminder value as the baseline for the calendar comparison in
            // BtnSave_Click.
            if (viewModel.PrefResult != null)
                calendarPreferencesValue = viewModel.PrefResult.IsReminderOnAndroid;
            // DisplayUI sets the check boxes programmatically, which can raise handlers already
            // attached in OnResume and enable Save; this resets Save so it starts disabled after
            // loading.
            btnSave.Enabled = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Mirrors the attachments in OnResume one for one, so resuming never adds a handler
            // twice.
            btnDownload.Click -= BtnDownload_Click;
            btnSubs.Click -= BtnSubscription_Click;
            btnPref.Click -= BtnPreferences_Click;
            btnProfile.Click -= BtnProfile_Click;
            btnSupport.Click -= btnSupport_Click;
            btnSave.Click -= BtnSave_Click;

            cbImperial.CheckedChange -= CbMeasurement_CheckedChange;
            cbMetric.CheckedChange -= CbMeasurement_CheckedChange;
            cbForceMobileBandwidth.CheckedChange -= CbForceMobileBandwidth_CheckedChange;
            cbForceWebBandwidth.CheckedChange -= CbForceWebBandwidth_CheckedChange;
            cbEmailAccount.CheckedChange -= CbEmailAccount_CheckedChange;
            cbEmailPromotions.CheckedChange -= CbEmailPromotions_CheckedChange;
            cbPg.CheckedChange -= CbParentalRating_CheckedChange;
            cbR.CheckedChange -= CbParentalRating_CheckedChange;
            cbReminder.CheckedChange -= CbReminder_CheckedChange;

            tvHrMinValue.Click -= TvHrminMaxValue_Click;
            tvHrMaxValue.Click -= TvHrminMaxValue_Click;

            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;

            // Saves the position and frees the player; OnResume builds a new one because
            // simpleExoPlayer is then null.
            ReleasePlayer();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Forwards the result to the MAUI platform helper first so its own permission requests
            // complete as well.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Only a result with exactly two entries, both granted, counts, and only while the
            // reminder is still on. This continues the path BtnSave_Click starts through
            // checkPermission when calendar access is missing.
            if (grantResults.Length == 2)
            {
                if (grantResults[0] == Permission.Granted && grantResults[1] == Permission.Granted
                    && SessionContext.IsCalendarReminderOn)
                {
                    SessionContext.CalendarPermissionGranted = true;
                    AddWholeProgramToCalendar();
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // An unsupported version ends the session here, and none of the handlers below are
            // attached.
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                Finish();
            }
            else
            {
                if (!SessionContext.IsVersionAlreadyChecked)
                {
                    PopupHelper.ShowRecommendVersionDialog(this, null);
                }
                // The player is rebuilt only after ReleasePlayer cleared it; an exception from
                // PreparePlayer is caught so the handlers below are still attached.
                if (simpleExoPlayer == null)
                {
                    try
                    {
                        PreparePlayer();
                    }
                    catch (Exception) { }
                }

                btnDownload.Click += BtnDownload_Click;
                btnSubs.Click += BtnSubscription_Click;
                btnPref.Click += BtnPreferences_Click;
                btnProfile.Click += BtnProfile_Click;
                btnSupport.Click += btnSupport_Click;

                cbImperial.CheckedChange += CbMeasurement_CheckedChange;
                cbMetric.CheckedChange += CbMeasurement_CheckedChange;
                cbForceMobileBandwidth.CheckedChange += CbForceMobileBandwidth_CheckedChange;
                cbForceWebBandwidth.CheckedChange += CbForceWebBandwidth_CheckedChange;
                cbEmailAccount.CheckedChange += CbEmailAccount_CheckedChange;
                cbEmailPromotions.CheckedChange += CbEmailPromotions_CheckedChange;
                cbPg.CheckedChange += CbParentalRating_CheckedChange;
                cbR.CheckedChange += CbParentalRating_CheckedChange;
                cbReminder.CheckedChange += CbReminder_CheckedChange;

                tvHrMinValue.Click += TvHrminMaxValue_Click;
                tvHrMaxValue.Click += TvHrminMaxValue_Click;
                btnSave.Click += BtnSave_Click;

                ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
            }
        }

        void CbEmailPromotions_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The view model keeps a restriction flag, so a checked box is stored inverted:
            // checked means no marketing restriction.
            if (viewModel.PrefResult != null)
                viewModel.PrefResult.HasMarketingMailRestriction = !e.IsChecked;
            if (cbEmailPromotions.Checked != isProm)
            {
                btnSave.Enabled = true;
            }
        }

        void CbEmailAccount_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Same inversion as the promotions box: checked stores HasSystemMailRestriction as
            // false.
            if (viewModel.PrefResult != null)
                viewModel.PrefResult.HasSystemMailRestriction = !e.IsChecked;
            if (cbEmailAccount.Checked != isAcc)
            {
                btnSave.Enabled = true;
            }
        }

        void CbForceWebBandwidth_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (viewModel.PrefResult != null)
            {
                viewModel.PrefResult.LowBandwithWeb = e.IsChecked;
            }
            if (cbForceWebBandwidth.Checked != isForceWeb)
            {
                btnSave.Enabled = true;
            }
        }

        void CbForceMobileBandwidth_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (viewModel.PrefResult != null)
                viewModel.PrefResult.LowBandwithMobile = e.IsChecked;
            if (cbForceMobileBandwidth.Checked != isForceMob)
            {
                btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Imperial and metric act as a pair: changing one sets the other to its opposite. That set
        /// raises this handler again for the other box, whose own set does not change the first
        /// box's state, so Android fires no further event and the chain stops after one nested
        /// call.
        /// </summary>
        void CbMeasurement_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var c = (CheckBox)sender;
            // Without loaded preferences, a change updates neither the model nor its pair box.
            if (viewModel.PrefResult == null) return;

            if (c == cbImperial)
            {
                isImperialCheckedChange = true;
                viewModel.PrefResult.IsMetric = !cbImperial.Checked;
                cbMetric.Checked = !cbImperial.Checked;
            }
            else if (c == cbMetric)
            {
                isImperialCheckedChange = false;
                viewModel.PrefResult.IsMetric = cbMetric.Checked;
                cbImperial.Checked = !cbMetric.Checked;
            }
            // Save turns on when either box now differs from its loaded snapshot. Undoing a change
            // does not turn it back off.
            if (cbImperial.Checked != isImp || cbMetric.Checked != isMetric)
            {
                btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// PG and R work as a pair like the units boxes, and the chosen rating also picks the
        /// preview video. For example, checking R stores PgRating as false, unchecks PG and selects
        /// NonPgRatedVideo's mobile URL.
        /// </summary>
        void CbParentalRating_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var c = (CheckBox)sender;

            global::Android.Net.Uri cUri = null;
            if (viewModel.PrefResult == null) return;

            if (c == cbPg)
            {
                viewModel.PrefResult.PgRating = cbPg.Checked;
                cbR.Checked = !cbPg.Checked;
                cUri = Session.ParseUri(cbPg.Checked ? viewModel.PrefResult.PgRatedVideo.MobileVideoUrl : viewModel.PrefResult.NonPgRatedVideo.MobileVideoUrl);
            }
            else if (c == cbR)
            {
                viewModel.PrefResult.PgRating = !cbR.Checked;
                cbPg.Checked = !cbR.Checked;
                cUri = Session.ParseUri(cbR.Checked ? viewModel.PrefResult.NonPgRatedVideo.MobileVideoUrl : viewModel.PrefResult.PgRatedVideo.MobileVideoUrl);
            }
            // The player is prepared again only when the chosen URL differs from the current one,
            // and it seeks to the saved playerPosition.
            if (contentUri != cUri)
            {
                contentUri = cUri;
                PreparePlayer();
            }
            // Unlike the units, bandwidth and mail boxes, a rating change has no snapshot and
            // always enables Save.
            btnSave.Enabled = true;
        }

        private void CbReminder_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var c = (CheckBox)sender;
            // Stores the reminder choice only; calendar events change later in BtnSave_Click,
            // after the save.
            viewModel.PrefResult.IsReminderOnAndroid = c.Checked;
            c.Checked = viewModel.PrefResult.IsReminderOnAndroid;
            btnSave.Enabled = true;
        }

        async void BtnSave_Click(object sender, EventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, "Saving");
            // The save command runs off the UI thread; the loading dialog stays up until it
            // returns, and HasException reports how it went.
            await Task.Run(() => viewModel.SavePreferencesCommand.Execute());
            PopupHelper.DismissLoadingDialog(this);

            if (viewModel.HasException)
            {
                Toast.MakeText(this, GetString(Resource.String.unexpectederror), ToastLength.Long).Show();
            }
            else
            {
                analyticsService.LogClick($"PreferencesMarketingMailButton({(cbEmailPromotions.Checked ? "Selected" : "Not Selected")})");
                analyticsService.LogClick($"PreferencesSystemMailButton({(cbEmailAccount.Checked ? "Selected" : "Not Selected")})");
                // The bandwidth event reports Web when the web flag is set and Mobile otherwise,
                // so the mobile flag itself is not read here.
                analyticsService.LogClick($"PreferencesLowBandwidthButton({(viewModel.PrefResult.LowBandwithWeb ? "Web" : "Mobile")})");
                analyticsService.LogClick($"{(isImperialCheckedChange ? "PreferencesImperialButton" : "PreferencesMetricButton")}(selected)");
                analyticsService.LogClick("PreferencesReminderButton(selected)");
                btnSave.Enabled = false;
                Toast.MakeText(this, GetString(Resource.String.settingsaved), ToastLength.Long).Show();
            }
            // For example, loaded true then unchecked and saved: false differs from true, so
            // events are removed and the baseline becomes false; a second save with no change does
            // nothing.
            var enableCalendar = calendarPreferencesValue != viewModel.PrefResult.IsReminderOnAndroid;
            if (enableCalendar)
            {
                calendarPreferencesValue = viewModel.PrefResult.IsReminderOnAndroid;
                if (viewModel.PrefResult.IsReminderOnAndroid)
                {
                    // With access, the program is added now. Without it, checkPermission asks for
                    // it, and OnRequestPermissionsResult adds the program once both permissions
                    // are granted.
                    if (SessionContext.CanAccessCalendar)
                    {
                        AddWholeProgramToCalendar();
                    }
                    else
                    {
                        checkPermission();
                    }
                }
                else
                {
                    // Turning the reminder off runs both removal helpers in this order.
                    RemoveAllCalendarEventsFromStartingToday();
                    RemoveCalendarEventsFromCurrentDate();
                }
            }
        }

        /// <summary>
        /// Each menu button runs its view-model navigation command and then finishes this activity,
        /// so the screens do not pile up on the back stack.
        /// </summary>
        void BtnPreferences_Click(object sender, EventArgs e)
        {
            viewModel.ShowPreferencesCommand.Execute();
            Finish();
        }

        void BtnSubscription_Click(object sender, EventArgs e)
        {
            viewModel.ShowSubscriptionCommand.Execute();
            Finish();
        }

        void BtnDownload_Click(object sender, EventArgs e)
        {
            viewModel.ShowSettingsCommand.Execute();
            Finish();
        }

        void BtnProfile_Click(object sender, EventArgs e)
        {
            viewModel.ShowProfileCommand.Execute();
            Finish();
        }

        void btnSupport_Click(object sender, EventArgs e)
        {
            viewModel.ShowSupportCommand.Execute();
            Finish();
        }

        void TvHrminMaxValue_Click(object sender, EventArgs e)
        {
            // Captured by the OK callback below but assigned only after the dialog is built; the
            // callback runs on a later tap, when the picker is already set.
            NumberPicker numberPicker = null;
            bool isTvMinClicked = (TextView)sender == tvHrMinValue;
            var hrZoneLst = isTvMinClicked ? viewModel.MinTargetHRZones : viewModel.MaxTargetHRZones;
            var Dialouge = PopupHelper.ShowAlertDialog(this,
                GetString(Resource.String.selecttragerhr),
                "",
                "OK",
                (sender1, de) =>
                {
                    {
                        int selectedHr = numberPicker.Value;
                        // Picking the value already stored leaves everything as is, so Save is not
                        // enabled for a no-op.
                        if (isTvMinClicked && selectedHr == viewModel.UserMinHR || (!isTvMinClicked && selectedHr == viewModel.UserMaxHR))
                        { }
                        else
                        {
                            // The view model applies the new bound and formats both labels, so
                            // both texts are refreshed from it.
                            viewModel.UpdateMinMaxValue(isTvMinClicked, selectedHr);
                            tvHrMinValue.Text = viewModel.UserMinHRTxt;
                            tvHrMaxValue.Text = viewModel.UserMaxHRTxt;
                            btnSave.Enabled = true;
                        }
                    }
                },
                "", null, "", null, Resource.Layout.dialog_numberpicker);

            Window window = Dialouge.Window;
            var wlp = window.Attributes;
            // Anchors the dialog to the top of the window.
            wlp.Gravity = GravityFlags.Top;
            window.Attributes = wlp;

            List<string> dataArray = new List<string>();
            // Zones are sorted by value so the first and last entries give the wheel bounds, and
            // names line up with values. For example, zones valued 120, 121 and 122 give a wheel
            // from 120 to 122 showing their three names in that order. The list must hold at least
            // one zone.
            hrZoneLst = hrZoneLst.OrderBy(x => x.Value).ToList();
            for (int i = 0; i < hrZoneLst.Count; i++)
            {
                dataArray.Add(hrZoneLst[i].Name);
            }
            numberPicker = Dialouge.FindViewById<NumberPicker>(Resource.Id.np);
            numberPicker.WrapSelectorWheel = false;
            numberPicker.MinValue = hrZoneLst[0].Value;
            numberPicker.MaxValue = hrZoneLst[hrZoneLst.Count - 1].Value;
            numberPicker.SetDisplayedValues(dataArray.ToArray());
            // Starts the wheel on the stored lower or upper bound, depending on which label was
            // tapped.
            numberPicker.Value = isTvMinClicked ? viewModel.PrefResult.TargetHrZoneLB : viewModel.PrefResult.TargetHrZoneUB;
            // Blocking descendant focus keeps the wheel's text field from taking focus and opening
            // the keyboard.
            numberPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
        }

        /// <summary>
        /// Runs when the error screen asks for a refresh: reloads, redraws, resets the calendar
        /// baseline and disables Save, as OnCreate does after its first load.
        /// </summary>
        async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            await Task.Run(() => viewModel.GetPreferences());
            DisplayUI();
            if (viewModel.PrefResult != null)
                calendarPreferencesValue = viewModel.PrefResult.IsReminderOnAndroid;
            btnSave.Enabled = false;
        }

        IMediaSource GetMediaSource()
        {
            // Any URL containing m3u8 is treated as an HLS stream; every other URL is a
            // progressive file.
            MediaContentType type = contentUri.ToString().Contains("m3u8") ? MediaContentType.Hls : MediaContentType.Other;

            var mediaItem = new MediaItem.Builder()
                    .SetUri(contentUri)
                    .Build();

            // A timeout of zero is passed through to the HTTP connection, where zero means no time
            // limit.
            var httpDataSource = new DefaultHttpDataSource.Factory().SetUserAgent(Util.GetUserAgent(this, "Workout"))
                    .SetConnectTimeoutMs(0)
                    .SetReadTimeoutMs(0)
                    .SetAllowCrossProtocolRedirects(true);

            var defaultDataSource = new DefaultDataSourceFactory(this, Util.GetUserAgent(this, "Workout"));

            switch (type)
            {
                case MediaContentType.Hls:
                    return new HlsMediaSource.Factory(httpDataSource).CreateMediaSource(mediaItem);
                case MediaContentType.Other:
                    // Paths under the app's files directory are read with the default data source,
                    // which handles local files; other progressive URLs go over HTTP.
                    if (contentUri.ToString().Contains(FilesDir.AbsolutePath))
                        return new Com.Google.Android.Exoplayer2.Source.ProgressiveMediaSource.Factory(defaultDataSource).CreateMediaSource(mediaItem);
                    else
                        return new Com.Google.Android.Exoplayer2.Source.ProgressiveMediaSource.Factory(httpDataSource).CreateMediaSource(mediaItem);
                default:
                    return new HlsMediaSource.Factory(httpDataSource).CreateMediaSource(mediaItem);
            }
        }

        void PreparePlayer()
        {
            // Player, track selector and controller are created together and only when the
            // controller is null, so after the first call a URL change only prepares the new
            // source on the existing player.
            if (prefencesMediaController == null)
            {
                var videoTrackSelectionFactory = new AdaptiveTrackSelection.Factory();
                trackSelector = new DefaultTrackSelector(this, videoTrackSelectionFactory);
                trackSelector.SetParameters(new DefaultTrackSelector.ParametersBuilder(this));
                simpleExoPlayer = new SimpleExoPlayer.Builder(this).SetTrackSelector(trackSelector).Build();
                prefencesMediaController = new ExoMediaController(this, frRoot, simpleExoPlayer, playerView);
            }
            simpleExoPlayer?.Prepare(GetMediaSource());

            if (simpleExoPlayer != null)
            {
                playerView.Player = simpleExoPlayer;
                simpleExoPlayer.SeekTo(playerPosition);
                playerView.UseController = true;
                // The preview is loaded and seeked but stays paused until the user presses play.
                simpleExoPlayer.PlayWhenReady = false;

                // Reassigned on each call so the controller uses the same selector the player was
                // built with.
                prefencesMediaController.TrackSelector = trackSelector;
            }
        }

        void ReleasePlayer()
        {
            // The position is read before Release so that PreparePlayer can seek back to it. The
            // last saved position is kept when no player exists.
            playerPosition = simpleExoPlayer?.CurrentPosition ?? playerPosition;
            simpleExoPlayer?.Release();
            simpleExoPlayer = null;

            // The controller is dropped together with the player, because PreparePlayer rebuilds
            // both only when the controller is null.
            prefencesMediaController?.AbandonAudio();
            prefencesMediaController?.RemoveListeners();
            prefencesMediaController?.CloseFullScreenPreferencesDialogView();
            prefencesMediaController = null;
        }

        void DisplayUI()
        {
            var prefResult = viewModel.PrefResult;
            // A missing result or a failed load shows the error screen, whose refresh leads back
            // here through ErrorHandling_RefreshAsync.
            if (prefResult == null || viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("Preferences", this, true);
            }
            else
            {
                // The URL is set before the rating boxes, so the rating handler finds this URL
                // already in place.
                contentUri = prefResult.PgRating ? Session.ParseUri(prefResult.PgRatedVideo.MobileVideoUrl) : Session.ParseUri(prefResult.NonPgRatedVideo.MobileVideoUrl);
                llSwitch.Visibility = ViewStates.Visible;
                cbPg.Checked = prefResult.PgRating;
                cbR.Checked = !prefResult.PgRating;
                tvHrMinValue.Text = prefResult.TargetHrZoneLB.ToString() + " bpm";
                tvHrMaxValue.Text = prefResult.TargetHrZoneUB.ToString() + " bpm";
                // Each chained assignment sets a box and its snapshot field together, so later
                // handlers compare against exactly what was loaded.
                cbImperial.Checked = isImp = !prefResult.IsMetric;
                cbMetric.Checked = isMetric = prefResult.IsMetric;
                cbForceMobileBandwidth.Checked = isForceMob = prefResult.LowBandwithMobile;
                cbForceWebBandwidth.Checked = isForceWeb = prefResult.LowBandwithWeb;
                cbEmailPromotions.Checked = isProm = !prefResult.HasMarketingMailRestriction;
                cbEmailAccount.Checked = isAcc = !prefResult.HasSystemMailRestriction;
                // The rating and reminder boxes have no snapshot; their handlers enable Save on
                // any change.
                cbReminder.Checked = prefResult.IsReminderOnAndroid;

                // Builds or re-prepares the player with the URL chosen above.
                PreparePlayer();
            }
        }

        async Task GetPreferencesData()
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // The load runs off the UI thread; the version flags read next are checked after it
            // returns.
            await Task.Run(() => viewModel.GetPreferences());
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                Finish();
                return;
            }
            // The loading dialog is closed before the recommend-version dialog so both are not
            // shown at once.
            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.DismissLoadingDialog(this);
                PopupHelper.ShowRecommendVersionDialog(this, null);
            }
            // A failed load together with the expectation-failed flag signs the user out and
            // clears the security context before the activity finishes.
            if (viewModel.HasException && SessionContext.HasExpectationFailed)
            {
                await viewModel.Logout();
                SecurityContext.Clear();
                Finish();
            }
            DisplayUI();
            PopupHelper.DismissLoadingDialog(this);
        }
    }
}
