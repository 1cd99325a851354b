/*
 * Shows the user's score card: reward points against a reward goal, a consistency percentage,
 * calories burned and a group rank, each as a number and a crescent progress bar that count up
 * over two seconds. OnCreate binds views, fonts, colors and a downsampled background, hides the
 * root layout and shows a loading dialog. OnResume loads points off the UI thread, runs version
 * and session checks, reveals and animates the values through DisplayUI, acts on any pending deep
 * link and wires the buttons. OnPause unwires them and bumps resumeGeneration so a resume still
 * waiting on its load does not wire them a second time.
 */
using System.Globalization;

using Android.Animation;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content.Resources;

using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views;

/// <summary>
/// A landscape-only activity that follows the sensor between the two landscape orientations;
/// navigation away from it always runs a view-model command and then finishes it.
/// </summary>
[Activity(Label = "Tracker", ScreenOrientation = ScreenOrientation.SensorLandscape)]
public class ScoreCardView : BaseOActivity
{
    /// <summary>
    /// Navigation buttons; each click handler executes one view-model command and finishes this
    /// activity, so the next screen replaces it on the back stack.
    /// </summary>
    Button btnStats;
    Button btnMsr;
    Button btnAchi;
    Button btnProgPic;
    Button btnLeaderboard;
    /// <summary>
    /// Cast from the base ViewModel in OnCreate; GetPoints fills its Scores, which DisplayUI and
    /// every animator handler read.
    /// </summary>
    ScoreCardViewModel vm;
    RelativeLayout rootLayout;
    /// <summary>
    /// Shares btnMsr_Click, so both buttons open the same measurement command.
    /// </summary>
    Button btnViewMeasurements;
    ImageView imgRecord;
    ImageView imgDallas;
    ImageView? imgProfPicInside;
    ImageButton btnInfo;
    TextView txtUsername;
    /// <summary>
    /// txtIntime and txtGroupName are rewritten with the rank only when UserRank is positive;
    /// otherwise they keep their layout text.
    /// </summary>
    TextView txtIntime, txtCalories, txtPercent, txtRewardNum, txtScoreCard, txtGroupName, txtGroupRankOrdinal;
    TextView txtRewardLimit;
    /// <summary>
    /// All four gauges have touch turned off and a transparent, zero-alpha pointer, so they only
    /// display values.
    /// </summary>
    CrescentProgressBar intimeProgress;
    CrescentProgressBar caloriesProgress;
    CrescentProgressBar consistencyProgress;
    CrescentProgressBar progress;

    /// <summary>
    /// One animator per gauge. Each Animate* call replaces its field with a new animator, and
    /// OnDestroy detaches and disposes only the instance held here at that time.
    /// </summary>
    ValueAnimator valueAnimator;
    ValueAnimator valueAnimatorRankProgress;
    ValueAnimator valueAnimatorRankTxt;
    ValueAnimator valueForCon;
    ValueAnimator valueForCal;
    /// <summary>
    /// Counts pause and resume events; OnResume compares its own snapshot against it after awaiting
    /// the load.
    /// </summary>
    int resumeGeneration;

    protected override void OnCreate(Bundle bundle)
    {
        base.OnCreate(bundle);

        // When the application was not initialized, the app is restarted and this method returns
        // before the layout is inflated, leaving every view field null; the null checks in OnPause
        // allow for that.
        if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
        {
            AppRestartHelper.RestartApp(this);
            return;
        }

        SetContentView(Resource.Layout.scorecard_layout);
        global::Xamarin.Insights.LogScreen("Scorecard");

        txtScoreCard = FindViewById<TextView>(Resource.Id.txt_scorecard);

        imgProfPicInside = FindViewById<ImageView>(Resource.Id.profile_content_img);
        SetProfileBitmap(imgProfPicInside);

        // Marks index 3 as the selected entry in the shared menu adapter while this screen is
        // showing.
        CustomAdapter.SelectedMenu = 3;

        txtRewardNum = FindViewById<TextView>(Resource.Id.txt_reward_num);
        txtRewardLimit = FindViewById<TextView>(Resource.Id.txt_reward_limit);
        TextView RequiredLogging = FindViewById<TextView>(Resource.Id.txt_reward);
        txtPercent = FindViewById<TextView>(Resource.Id.txt_percentage_num);
        TextView TitleConsistency = FindViewById<TextView>(Resource.Id.txt_percentage);
        TextView txtCaloriesLabel = FindViewById<TextView>(Resource.Id.txt_calories);
        txtCalories = FindViewById<TextView>(Resource.Id.txt_calories_num);
        TextView TextBurn = FindViewById<TextView>(Resource.Id.txt_remaining);
        txtIntime = FindViewById<TextView>(Resource.Id.txt_intime_num);
        txtGroupName = FindViewById<TextView>(Resource.Id.txt_intime);
        txtGroupRankOrdinal = FindViewById<TextView>(Resource.Id.txt_intime_ordinal);
        TextView txt_remaining = FindViewById<TextView>(Resource.Id.txt_remaining_label);
        TextView txtUpdate = FindViewById<TextView>(Resource.Id.txt_update);
        TextView TextViewThisWeekCaloriesLabel = FindViewById<TextView>(Resource.Id.txt_this_week_calories_label);
        txtUsername = FindViewById<TextView>(Resource.Id.txt_username);

        progress = FindViewById<CrescentProgressBar>(Resource.Id.progress);
        consistencyProgress = FindViewById<CrescentProgressBar>(Resource.Id.progress_percentage);
        caloriesProgress = FindViewById<CrescentProgressBar>(Resource.Id.progress_calories);
        intimeProgress = FindViewById<CrescentProgressBar>(Resource.Id.progress_intime);
        imgDallas = FindViewById<ImageView>(Resource.Id.img_dallas);
        imgRecord = FindViewById<ImageView>(Resource.Id.img_record);

        // The main reward gauge is made display-only; the same three settings repeat for the other
        // three gauges.
        progress.SetIsTouchEnabled(false);
        progress.SetPointerAlpha(0);
        progress.SetPointerColor(Color.Transparent);

        consistencyProgress.SetIsTouchEnabled(false);
        consistencyProgress.SetPointerAlpha(0);
        consistencyProgress.SetPointerColor(Color.Transparent);

        caloriesProgress.SetIsTouchEnabled(false);
        caloriesProgress.SetPointerAlpha(0);
        caloriesProgress.SetPointerColor(Color.Transparent);

        intimeProgress.SetIsTouchEnabled(false);
        intimeProgress.SetPointerAlpha(0);
        intimeProgress.SetPointerColor(Color.Transparent);

        // Accent color used for the active scorecard button and for the consistency, calories and
        // rank gauges.
        Color orange = Color.ParseColor("#f1511a");

        btnStats = FindViewById<Button>(Resource.Id.btnStats);
        btnMsr = FindViewById<Button>(Resource.Id.btnMeasurement);
        btnAchi = FindViewById<Button>(Resource.Id.btnAchievement);
        btnProgPic = FindViewById<Button>(Resource.Id.btnProgpic);
        btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);
        btnViewMeasurements = FindViewById<Button>(Resource.Id.btnViewMsr);
        btnInfo = FindViewById<ImageButton>(Resource.Id.btnInfo);

        txtUsername.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
        TextViewThisWeekCaloriesLabel.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        txtRewardNum.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
        txtRewardLimit.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        RequiredLogging.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        txtPercent.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
        TitleConsistency.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        txtCaloriesLabel.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        txtCalories.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
        TextBurn.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        txtIntime.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
        txtGroupName.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        txt_remaining.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        txtUpdate.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);

        // OnCreate already runs on the UI thread, so these labels are filled from string resources
        // right away.
        RunOnUiThread(() =>
        {
            txtCaloriesLabel.Text = GetString(Resource.String.txt_calories);
            TextViewThisWeekCaloriesLabel.Text = GetString(Resource.String.txt_calories_week);
            txtUpdate.Text = GetString(Resource.String.text_finisher_photo);
        });

        // Non-normal screen layouts get the other font on the navigation buttons and show the
        // active scorecard icon as a top compound drawable in the accent color; normal layouts set
        // that drawable as the button background instead.
        if (Session.ScreenLayout != ScreenLayout.SizeNormal)
        {
            //using direct font: previously failed to load font in phone with screenlayout long
            btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            txtScoreCard.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.BoldItalic);
            btnAchi.SetCompoundDrawablesWithIntrinsicBounds(null, ResourcesCompat.GetDrawable(Resources, Resource.Drawable.scorecard_active, null), null, null);
            btnAchi.SetTextColor(orange);
        }
        else
        {
            btnAchi.SetBackgroundResource(Resource.Drawable.scorecard_active);
            txtScoreCard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
        }

        vm = (ScoreCardViewModel)ViewModel;
        rootLayout = FindViewById<RelativeLayout>(Resource.Id.root);

        // Only the reward gauge uses this color; the other three use the accent color.
        Color blue = Color.ParseColor("#2ba9e0");
        progress.SetCircleProgressColor(blue);
        consistencyProgress.SetCircleProgressColor(orange);
        caloriesProgress.SetCircleProgressColor(orange);
        intimeProgress.SetCircleProgressColor(orange);

        BitmapFactory.Options options = new BitmapFactory.Options();
        // A sample size of 4 decodes a quarter of the width and height, a sixteenth of the pixels;
        // for example 2048×1536 decodes as 512×384.
        options.InSampleSize = 4; // downsample by a factor of 4

        // Non-normal layouts take scorecard_bg and normal layouts take scorecard_bg_tab, both
        // decoded with the same downsampling.
        if (Session.ScreenLayout != ScreenLayout.SizeNormal)
        {
            using Bitmap bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.scorecard_bg, options);
            using Drawable drawable = new BitmapDrawable(Resources, bitmap);
            rootLayout.Background = drawable;
        }
        else
        {
            using Bitmap bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.scorecard_bg_tab, options);
            using Drawable drawable = new BitmapDrawable(Resources, bitmap);
            rootLayout.Background = drawable;
        }

        // The content stays hidden and the reward gauge at zero until DisplayUI reveals it after
        // the points load; OnResume dismisses the loading dialog once that load returns.
        rootLayout.Visibility = ViewStates.Invisible;
        progress.SetProgress(0);

        PopupHelper.ShowLoadingDialog(this, "Loading");
    }

    protected override void OnPause()
    {
        base.OnPause();
        // Invalidates any OnResume still awaiting GetPoints, so that resume skips wiring handlers
        // and no button ends up with a handler attached twice.
        resumeGeneration++;

        // Each removal is null-checked because OnCreate may have returned before finding the
        // buttons.
        if (btnStats != null)
            btnStats.Click -= btnStats_Click;
        if (btnMsr != null) btnMsr.Click -= btnMsr_Click;
        if (btnProgPic != null) btnProgPic.Click -= btnProgPic_Click;
        if (btnAchi != null) btnAchi.Click -= btnAchi_Click;
        if (btnLeaderboard != null) btnLeaderboard.Click -= BtnLeaderboard_Click;
        if (btnViewMeasurements != null) btnViewMeasurements.Click -= btnMsr_Click;
        if (btnInfo != null) btnInfo.Click -= btnInfo_Click;
        // Stops the shared refresh event from reloading this screen while paused; OnResume
        // subscribes again at its end.
        ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;

    }

    protected override async void OnResume()
    {
        base.OnResume();
        // Pre-incrementing gives this resume a unique id to compare after the await.
        int resumeId = ++resumeGeneration;

        // GetPoints runs on a thread-pool thread; the await resumes on the UI thread, so the steps
        // below touch views directly.
        await Task.Run(() => vm.GetPoints());

        PopupHelper.DismissLoadingDialog(this);

        // An unsupported app version logs the user out and closes the screen before anything is
        // shown.
        if (!SessionContext.IsAppVersionSupported)
        {
            TriggerLogout();
            Finish();
            return;
        }

        if (!SessionContext.IsVersionAlreadyChecked)
        {
            PopupHelper.ShowRecommendVersionDialog(this);
        }

        // A failed load combined with an expectation failure in the session logs out, clears the
        // security context and finishes this activity.
        if (vm.HasException && SessionContext.HasExpectationFailed)
        {
            await vm.Logout();
            SecurityContext.Clear();
            Finish();
        }

        RunOnUiThread(() =>
        {
            // Prefers the full name and falls back to the nickname when the name is null or empty.
            txtUsername.Text = !string.IsNullOrEmpty(SecurityContext.Name) ? SecurityContext.Name : SecurityContext.Nickname;
            DisplayUI();
        });

        //Deep Linking
        if (SessionContext.DeepLinkingMessageContent != null)
        {
            // A matching deep link navigates to another screen and finishes this one.
            ProcessDeepLinking();
        }
        if (!SessionContext.IsAppVersionSupported)
        {
            TriggerLogout();
            Finish();
            return;
        }

        if (!SessionContext.IsVersionAlreadyChecked)
        {
            PopupHelper.ShowRecommendVersionDialog(this);
        }

        // A pause during the await changed resumeGeneration, so this stale resume stops here. For
        // example, this resume holds 5, a pause makes it 6 and a newer resume takes 7; only the
        // resume holding 7 wires the buttons.
        if (resumeId != resumeGeneration)
            return;

        // The five navigation buttons are wired only when btnStats was found; the measurement and
        // info buttons are wired regardless.
        if (btnStats != null)
        {
            btnStats.Click += btnStats_Click;
            btnMsr.Click += btnMsr_Click;
            btnProgPic.Click += btnProgPic_Click;
            btnAchi.Click += btnAchi_Click;
            btnLeaderboard.Click += BtnLeaderboard_Click;
        }
        btnViewMeasurements.Click += btnMsr_Click;
        btnInfo.Click += btnInfo_Click;

        // Set when the reward animation opened the claim popup. On return the reward count
        // restarts from 0 to the total points with the next reward goal as the gauge maximum, and
        // the flag is cleared so this happens once. N0 groups thousands with no decimals, so 12500
        // reads 12,500 under en-US.
        if (Session.AnimateScorecard)
        {
            if (vm.Scores != null)
                AnimateTextView(0, (int)vm.Scores.TotalPoints);
            if (txtRewardLimit != null && vm.Scores != null)
                txtRewardLimit.Text = "/ " + vm.Scores.NextRewardPoint.ToString("N0") + "\nPOINTS";
            if (progress != null && vm.Scores != null)
                progress.SetMax((int)vm.Scores.NextRewardPoint);
            Session.AnimateScorecard = false;
        }

        // Clearing the flag first makes the redirect to prizes happen once; this activity then
        // finishes.
        if (Session.GoToRedeem)
        {
            Session.GoToRedeem = false;
            vm.ShowPrizesBaseCommand.Execute(null);
            Finish();
        }

        // Subscribed last, after all checks, so a refresh only reaches a resumed screen.
        ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing the drawables drops the image views' references to their bitmaps.
        imgRecord?.SetImageDrawable(null);
        imgDallas?.SetImageDrawable(null);

        // Each animator loses the exact handlers its Animate* method attached before disposal, so
        // it no longer refers to this activity through them.
        if (valueAnimator != null)
        {
            valueAnimator.AnimationEnd -= ValueAnimator_AnimationEnd;
            valueAnimator.Update -= ValueAnimator_Update;
            valueAnimator.Dispose();
        }

        if (valueAnimatorRankProgress != null)
        {
            valueAnimatorRankProgress.AnimationEnd -= ValueAnimatorRankProgress_AnimationEnd;
            valueAnimatorRankProgress.Update -= ValueAnimatorRankProgress_Update;
            valueAnimatorRankProgress.Dispose();
        }

        if (valueAnimatorRankTxt != null)
        {
            valueAnimatorRankTxt.AnimationEnd -= ValueAnimatorRankTxt_AnimationEnd;
            valueAnimatorRankTxt.Update -= ValueAnimatorRankTxt_Update;
            valueAnimatorRankTxt.Dispose();
        }

        // The calories and consistency animators share ValueAnimatorRest_AnimationEnd, so both
        // remove that same handler.
        if (valueForCal != null)
        {
            valueForCal.AnimationEnd -= ValueAnimatorRest_AnimationEnd;
            valueForCal.Update -= ValueAnimatorCal_Update;
            valueForCal.Dispose();
        }

        if (valueForCon != null)
        {
            valueForCon.AnimationEnd -= ValueAnimatorRest_AnimationEnd;
            valueForCon.Update -= ValueAnimatorCon_Update;
            valueForCon.Dispose();
        }
    }

    /// <summary>
    /// Reloads points off the UI thread when the error-handling helper raises a refresh, then
    /// redraws; DisplayUI switches to the UI thread itself.
    /// </summary>
    async void ErrorHandling_RefreshAsync(object? sender, bool e)
    {
        await Task.Run(() => vm.GetPoints());
        DisplayUI();
    }

    /// <summary>
    /// Opens the info popup without finishing, so the scorecard stays underneath it.
    /// </summary>
    void btnInfo_Click(object? sender, EventArgs e)
    {
        Xamarin.Insights.LogClick("ScorecardInfoBtn");
        StartActivity(typeof(InfoPopupView));
    }

    void btnAchi_Click(object? sender, EventArgs e)
    {
        vm.ShowScorecard.Execute(null);
        Finish();
    }

    void btnMsr_Click(object? sender, EventArgs e)
    {
        vm.ShowMeasureCommand.Execute(null);
        Finish();
    }

    void btnStats_Click(object? sender, EventArgs e)
    {
        vm.ShowStatsCommand.Execute(null);
        Finish();
    }

    void btnProgPic_Click(object? sender, EventArgs e)
    {
        vm.ShowProgressPicsCommand.Execute(null);
        Finish();
    }

    void BtnLeaderboard_Click(object? sender, EventArgs e)
    {
        vm.ShowLeaderboardCommand.Execute(null);
        Finish();
    }

    /// <summary>
    /// Wraps its body in RunOnUiThread so it can be called from any thread; it runs at once when
    /// already on the UI thread.
    /// </summary>
    void DisplayUI()
    {
        RunOnUiThread(() =>
        {
            // On a load error only the error message appears; the layout stays invisible if it was
            // never revealed.
            if (vm.HasException)
            {
                ErrorHandling.ShowErrorMessage("ScoreCard", this, true);
                return;
            }

            // The calories gauge's maximum equals the calories burned, so its animation always
            // ends full; for example 850 calories sets a maximum of 850 and finishes at 850 of
            // 850.
            caloriesProgress.SetMax(vm.Scores.CaloriesBurned);
            // Labels reset to zero so that a redraw after a refresh counts up from 0 again.
            txtRewardNum.Text = "0";
            txtPercent.Text = "0%";
            txtCalories.Text = "0";

            rootLayout.Visibility = ViewStates.Visible;

            // With newly earned points, the count runs from 0 to those points against a maximum of
            // the same value, so the gauge fills and ValueAnimator_AnimationEnd then opens the
            // claim popup. Otherwise it counts to the total points against the next reward goal,
            // so 750 of 1000 fills three quarters.
            if (vm.Scores.NewEarnedRewardPoint > 0)
            { //has new rewards

                AnimateTextView(0, (int)vm.Scores.NewEarnedRewardPoint); //animate from 0 to new reward point
                txtRewardLimit.Text = "/" + vm.Scores.NewEarnedRewardPoint.ToString("N0") + "\nPOINTS";
                progress.SetMax((int)vm.Scores.NewEarnedRewardPoint);
            }
            else
            {
                AnimateTextView(0, (int)vm.Scores.TotalPoints);
                txtRewardLimit.Text = "/" + vm.Scores.NextRewardPoint.ToString("N0") + "\nPOINTS";
                progress.SetMax((int)vm.Scores.NextRewardPoint);
            }

            if (vm.Scores.UserRank > 0)
            {
                // The rank gauge fills from 0 to RankPercentage, while the rank number counts from
                // RankListCount down to the user's rank, for example from 40 to 3; the ordinal
                // suffix comes from the view model.
                AnimateTextViewRankProgress(0, vm.Scores.RankPercentage);
                AnimateTextViewRankTxt(vm.Scores.RankListCount, (int)vm.Scores.UserRank);
                txtGroupRankOrdinal.Text = vm.GetRankOrdinal(vm.Scores.UserRank);
                txtGroupName.Text = "YOUR RANK";
                txtIntime.Text = vm.Scores.UserRank.ToString();
            }

            // Both start from 0; consistency may exceed 100, which the update handler caps for the
            // gauge.
            AnimateTextForCal(0, vm.Scores.CaloriesBurned);
            AnimateTextForCon(0, vm.Scores.Consistency);

        });
    }

    /// <summary>
    /// Builds a two-second integer animator from initialValue to finalValue, attaches its update
    /// and end handlers and starts it. The next four methods follow the same pattern for their own
    /// gauges.
    /// </summary>
    void AnimateTextView(int initialValue, int finalValue)
    {
        valueAnimator = ValueAnimator.OfInt(initialValue, finalValue);
        _ = valueAnimator.SetDuration(2000);
        valueAnimator.AnimationEnd += ValueAnimator_AnimationEnd;
        valueAnimator.Update += ValueAnimator_Update;
        valueAnimator.Start();
    }

    void AnimateTextViewRankProgress(int initialValue, int finalValue)
    {
        valueAnimatorRankProgress = ValueAnimator.OfInt(initialValue, finalValue);
        _ = valueAnimatorRankProgress.SetDuration(2000);
        valueAnimatorRankProgress.AnimationEnd += ValueAnimatorRankProgress_AnimationEnd;
        valueAnimatorRankProgress.Update += ValueAnimatorRankProgress_Update;
        valueAnimatorRankProgress.Start();
    }

    /// <summary>
    /// The rank number may count downward, since it starts at the list size and ends at the user's
    /// rank.
    /// </summary>
    void AnimateTextViewRankTxt(int initialValue, int finalValue)
    {
        valueAnimatorRankTxt = ValueAnimator.OfInt(initialValue, finalValue);
        _ = valueAnimatorRankTxt.SetDuration(2000);
        valueAnimatorRankTxt.AnimationEnd += ValueAnimatorRankTxt_AnimationEnd;
        valueAnimatorRankTxt.Update += ValueAnimatorRankTxt_Update;
        valueAnimatorRankTxt.Start();
    }

    void AnimateTextForCon(int initialValue, int finalValue)
    {
        valueForCon = ValueAnimator.OfInt(initialValue, finalValue);
        _ = valueForCon.SetDuration(2000);
        valueForCon.AnimationEnd += ValueAnimatorRest_AnimationEnd;
        valueForCon.Update += ValueAnimatorCon_Update;
        valueForCon.Start();
    }

    void AnimateTextForCal(int initialValue, int finalValue)
    {
        valueForCal = ValueAnimator.OfInt(initialValue, finalValue);
        _ = valueForCal.SetDuration(2000);
        valueForCal.AnimationEnd += ValueAnimatorRest_AnimationEnd;
        valueForCal.Update += ValueAnimatorCal_Update;
        valueForCal.Start();
    }

    void ValueAnimatorCon_Update(object? sender, ValueAnimator.AnimatorUpdateEventArgs e)
    {
        // The label shows the raw animated percentage while the gauge is capped at 100, so a
        // consistency of 130 reads 130% with a full gauge.
        txtPercent.Text = e.Animation.GetAnimatedValue("") + "%";
        var value = (int)e.Animation.GetAnimatedValue("");
        if (value > 100)
        {
            value = 100;
        }
        consistencyProgress.SetProgress(value); //Seekbar
    }

    void ValueAnimatorCal_Update(object? sender, ValueAnimator.AnimatorUpdateEventArgs e)
    {
        // Invariant grouping gives 1234 as 1,234 whatever the device locale; the gauge follows the
        // same animated value.
        txtCalories.Text = string.Format(CultureInfo.InvariantCulture, "{0:n0}", (int)e.Animation.GetAnimatedValue(""));
        caloriesProgress.SetProgress((int)e.Animation.GetAnimatedValue(""));
    }

    /// <summary>
    /// Runs at the end of both the calories and consistency animators and sets both gauges to their
    /// final scores. The second check overrides the first above 100, so 130 ends at 100; zero
    /// scores leave a gauge where the animation left it.
    /// </summary>
    void ValueAnimatorRest_AnimationEnd(object? sender, EventArgs e)
    {
        if (vm.Scores != null && vm.Scores.Consistency > 0)
            consistencyProgress.SetProgress(vm.Scores.Consistency); //Seekbar

        if (vm.Scores != null && vm.Scores.Consistency > 100)
            consistencyProgress.SetProgress(100); //Seekbar

        if (vm.Scores != null && vm.Scores.CaloriesBurned > 0)
            caloriesProgress.SetProgress(vm.Scores.CaloriesBurned);
    }

    void ValueAnimatorRankTxt_Update(object? sender, ValueAnimator.AnimatorUpdateEventArgs e)
    {
        txtIntime.Text = string.Format(CultureInfo.InvariantCulture, "{0:n0}", (int)e.Animation.GetAnimatedValue(""));
    }

    void ValueAnimatorRankTxt_AnimationEnd(object? sender, EventArgs e)
    {
        // Replaces the last animated frame with the final rank, formatted with N0 in the current
        // culture.
        txtIntime.Text = vm.Scores.UserRank.ToString("N0");
    }

    /// <summary>
    /// Pins the rank gauge to the final percentage, or to 0 when there are no scores or the
    /// percentage is not positive.
    /// </summary>
    void ValueAnimatorRankProgress_AnimationEnd(object? sender, EventArgs e)
    {
        if (vm.Scores != null && vm.Scores.RankPercentage > 0)
        {
            intimeProgress.SetProgress(vm.Scores.RankPercentage);
        }
        else
            intimeProgress.SetProgress(0);
    }

    void ValueAnimatorRankProgress_Update(object? sender, ValueAnimator.AnimatorUpdateEventArgs e)
    {
        intimeProgress.SetProgress((int)e.Animation.GetAnimatedValue(""));
    }

    /// <summary>
    /// Fires when the reward count finishes. Zeroing NewEarnedRewardPoint makes the claim popup
    /// open only once for those points, and AnimateScorecard makes the next OnResume restart the
    /// count toward the next reward goal.
    /// </summary>
    void ValueAnimator_AnimationEnd(object? sender, EventArgs e)
    {
        if (vm.Scores != null && vm.Scores.NewEarnedRewardPoint > 0)
        {
            vm.Scores.NewEarnedRewardPoint = 0;
            Session.AnimateScorecard = true;
            StartActivity(typeof(ClaimPrizePopupView));
        }
    }

    void ValueAnimator_Update(object? sender, ValueAnimator.AnimatorUpdateEventArgs e)
    {
        // Invariant grouping for the reward number; the gauge advances with the same animated
        // value.
        txtRewardNum.Text = string.Format(CultureInfo.InvariantCulture, "{0:n0}", (int)e.Animation.GetAnimatedValue(""));

        progress.SetProgress((int)e.Animation.GetAnimatedValue(""));
    }

    /// <summary>
    /// Matches the Subsection case-insensitively. Each branch except leaderboard clears the pending
    /// link so it is handled once; a null or unknown subsection is cleared without navigating.
    /// </summary>
    void ProcessDeepLinking()
    {
        if (SessionContext.DeepLinkingMessageContent.Subsection == null)
        {
            SessionContext.DeepLinkingMessageContent = null;
            return;
        }

        // Measurements, progresspictures and logs each run their view-model command and finish
        // this activity.
        switch (SessionContext.DeepLinkingMessageContent.Subsection.ToLower())
        {
            case "measurements":
                SessionContext.DeepLinkingMessageContent = null;
                vm.ShowMeasureCommand.Execute(null);
                Finish();
                break;
            case "progresspictures":
                SessionContext.DeepLinkingMessageContent = null;
                vm.ShowProgressPicsCommand.Execute(null);
                Finish();
                break;
            case "logs":
                SessionContext.DeepLinkingMessageContent = null;
                vm.ShowStatsCommand.Execute(null);
                Finish();
                break;
            case "leaderboard":
                CheckLeaderboardDeepLink();
                break;
            default:
                SessionContext.DeepLinkingMessageContent = null;
                break;
        }
    }

    /// <summary>
    /// Keeps the pending link set in SessionContext only when ContentDetail equals redeemprize in
    /// any letter case, and clears it otherwise. The leaderboard then opens in every case and this
    /// activity finishes.
    /// </summary>
    void CheckLeaderboardDeepLink()
    {
        if (SessionContext.DeepLinkingMessageContent.ContentDetail == null)
        {
            SessionContext.DeepLinkingMessageContent = null;
        }
        else
        {
            if (!SessionContext.DeepLinkingMessageContent.ContentDetail.ToLower().Equals("redeemprize"))
            {
                SessionContext.DeepLinkingMessageContent = null;
            }
        }

        //show leaderboard screen
        vm.ShowLeaderboardCommand.Execute(null);
        Finish();
    }
}
