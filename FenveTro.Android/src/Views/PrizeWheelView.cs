/*
 * Runs a full-screen prize-wheel dialog in which the user drags or flings on the left half of the
 * screen, or presses a spin icon on TV, and the wheel spins to rest at
 * SessionContext.PrwhPointAngle before the points counter climbs by the bonus. Touches feed a
 * GestureDetector: OnScroll turns the wheel in small steps, and OnFling hands off to OnSwipeUp or
 * OnSwipeDown, which build one long RotateAnimation. The spin's start handler picks a sound by
 * duration and updates the heart-rate banner. Its end handler shows the congratulations, drops the
 * detector and after three seconds runs CountCoins. Continue and Skip both leave through
 * NavigateToSection.
 */
using Android.Animation;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using FenveTro.Android.Support;
using FenveTro.MVVM.ViewModels;
using FenveTro.MVVM;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Plugin.Messenger;
using System;
using System.Globalization;
using System.Threading.Tasks;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Messages;
using Microsoft.Maui.Devices;
using FenveTro.Android.Adapters;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// ConfigurationChanges makes the activity handle rotation, screen-size and keyboard changes
    /// itself instead of being recreated, so a spin or count in progress is not restarted by
    /// turning the device.
    /// </summary>
    [Activity(Label = "PrizeWheelView", Theme = "@style/CustomDialogTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class PrizeWheelView : BaseOActivity, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Built directly in OnCreate rather than bound, and used only for its navigation commands
        /// in NavigateToSection.
        /// </summary>
        FenveTro.MVVM.ViewModels.WorkoutSummaryViewModel vm;
        IMvxMessenger _messenger;

        ImageView arrowImg;
        ImageView wheelImg;
        ImageView openingPopupImg;
        ImageView hrLightImg;
        ImageView pwOpeningImg;
        ImageView ivSpinIcon;
        Button continueButton, skipButton, btnPopupCont;
        RotateAnimation rotateAnimator;
        RotateAnimation bigRotateAnimator;
        ValueAnimator valueAnimator;
        MediaPlayer spinningSound;
        MediaPlayer spinningEndSound;
        MediaPlayer incrementSoundCal;
        MediaPlayer hrDetectedSound;
        LinearLayout congratsView;
        FrameLayout openingPopupLayout;
        TextView pointsTitleTxtView, pointsText, hrText1, hrText2, doubleTxt,
            congratsLabel, prizePointLabel, pointsTextLabel;
        /// <summary>
        /// Read from the intent extra "previousPageInt"; 0 (also the default) returns to the
        /// dashboard, 1 to my program, any other value to the workout screen.
        /// </summary>
        int prevSectionInt = 0;
        /// <summary>
        /// Set when the long spin starts; from then on OnTouchEvent and OnScroll stop driving the
        /// wheel, so it spins once.
        /// </summary>
        bool isWheelSpinned = false;

        GestureDetector gestureDetector;
        /// <summary>
        /// Last drag angle from CalcAngle, kept so each OnScroll animates from the previous
        /// position to the new one.
        /// </summary>
        private float startAngle = 0;
        /// <summary>
        /// Wheel rotation left by dragging, in degrees; OnSwipeUp and OnSwipeDown start the long
        /// spin from here so the wheel doesn't jump back to zero.
        /// </summary>
        private float endAngle = 0;
        private PointF startPoint, lastPoint;

        /// <summary>
        /// Sets up the window, binds views and sounds, and fills the points labels; the wheel stays
        /// locked until the opening popup is dismissed.
        /// </summary>
        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            // MvvmCross must be initialized before base.OnCreate and before Mvx.IoCProvider is
            // used below, even when the process was restored straight into this activity.
            var setup = MvxAndroidSetupSingleton
                     .EnsureSingletonAvailable((global::Android.App.Application)ApplicationContext);
            setup.EnsureInitialized();
            base.OnCreate(savedInstanceState);

            // If the app wasn't initialized the activity restarts the app and returns with all
            // views and players still null, which is why OnDestroy null-checks them.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            // Window features must be requested before SetContentView adds content, so this block
            // has to stay above it.
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
            SetFinishOnTouchOutside(false);
            OverridePendingTransition(Resource.Animation.fadein_slideup, Resource.Animation.fadeout_slidedown);

            SetContentView(Resource.Layout.PrizeWheelViewOC);

            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            vm = new WorkoutSummaryViewModel();

            prevSectionInt = Intent.GetIntExtra("previousPageInt", 0);

            wheelImg = FindViewById<ImageView>(Resource.Id.wheelImg);
            arrowImg = FindViewById<ImageView>(Resource.Id.arrowImg);
            continueButton = FindViewById<Button>(Resource.Id.btnContinueWorkout);
            skipButton = FindViewById<Button>(Resource.Id.btnSkipPrizewheel);
            pointsTitleTxtView = FindViewById<TextView>(Resource.Id.pointAwardModalTxt);
            pointsText = FindViewById<TextView>(Resource.Id.pointsTxt);
            hrText1 = FindViewById<TextView>(Resource.Id.hrText1);
            hrText2 = FindViewById<TextView>(Resource.Id.hrText2);
            doubleTxt = FindViewById<TextView>(Resource.Id.doubleTxt);
            btnPopupCont = FindViewById<Button>(Resource.Id.btnPopupCont);
            openingPopupImg = FindViewById<ImageView>(Resource.Id.openingPopupImg);
            openingPopupLayout = FindViewById<FrameLayout>(Resource.Id.openingPopupLayout);
            congratsView = FindViewById<LinearLayout>(Resource.Id.congratulationLayout);
            congratsLabel = FindViewById<TextView>(Resource.Id.congratstxt);
            prizePointLabel = FindViewById<TextView>(Resource.Id.tvPrizePoints);
            pointsTextLabel = FindViewById<TextView>(Resource.Id.pointTVDetail);
            hrLightImg = FindViewById<ImageView>(Resource.Id.hr_light_img);
            ivSpinIcon = FindViewById<ImageView>(Resource.Id.ivSpinIcon);

            // The spin sound is not created here; BigRotateAnimator_AnimationStart creates it once
            // the spin length is known.
            spinningEndSound = MediaPlayer.Create(this, Resource.Raw.prize_wheel_stop);
            incrementSoundCal = MediaPlayer.Create(this, Resource.Raw.star_meter_star_sound_55pct);
            hrDetectedSound = MediaPlayer.Create(this, Resource.Raw.hr_detector_sound);

            gestureDetector = new GestureDetector(ApplicationContext, this);

            continueButton.Click += ContinueButton_Click;
            skipButton.Click += SkipButton_Click;
            btnPopupCont.Click += BtnPopupCont_Click;
            // Only TV devices get a clickable spin icon, standing in for the swipe gesture.
            if (DeviceInfo.Idiom == DeviceIdiom.TV) ivSpinIcon.Click += IvSpinIcon_Click;

            // Focus starts on the popup's continue button so a remote or D-pad can dismiss it
            // first.
            btnPopupCont.RequestFocus();
            skipButton.Visibility = ViewStates.Visible;
            continueButton.Visibility = ViewStates.Gone;
            congratsView.Visibility = ViewStates.Invisible;

            pointsTitleTxtView.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
            pointsText.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
            hrText1.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
            hrText2.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
            doubleTxt.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
            congratsLabel.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Bold);
            prizePointLabel.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
            pointsTextLabel.SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
            // This call comes after the Avenir call above, so the label ends up in the second
            // typeface.
            prizePointLabel.SetTypeface(Session.FontPaintedLady, TypefaceStyle.Normal);

            // Both values use "N0" with the invariant culture, so 1500 shows as "1,500" whatever
            // the device locale.
            prizePointLabel.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", SessionContext.PrwhBonusPts);
            pointsText.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", (int)SessionContext.PrwhRedeemablePts);

            doubleTxt.Visibility = ViewStates.Invisible;
            // Stays disabled until BtnPopupCont_Click, and is disabled again as soon as a spin
            // begins.
            ivSpinIcon.Enabled = false;

            PopupHelper.DismissLoadingDialog(this);
        }

        /// <summary>
        /// Detaches the button handlers and releases the media players and image views; each is
        /// null-checked because OnCreate can return before creating them.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // All three buttons are bound together in OnCreate, so a non-null continueButton is
            // taken to mean all three were bound.
            if (continueButton != null)
            {
                continueButton.Click -= ContinueButton_Click;
                skipButton.Click -= SkipButton_Click;
                btnPopupCont.Click -= BtnPopupCont_Click;
            }

            if (spinningSound != null)
            {
                spinningSound.Stop();
                spinningSound.Release();
                spinningSound = null;
            }

            if (hrDetectedSound != null)
            {
                hrDetectedSound.Stop();
                hrDetectedSound.Release();
                hrDetectedSound = null;
            }
            if (spinningEndSound != null)
            {
                spinningEndSound.Stop();
                spinningEndSound.Release();
                spinningEndSound = null;
            }
            if (incrementSoundCal != null)
            {
                incrementSoundCal.Stop();
                incrementSoundCal.Release();
                incrementSoundCal = null;
            }

            if (wheelImg != null)
            {
                wheelImg.Dispose();
                wheelImg = null;
            }
            if (arrowImg != null)
            {
                arrowImg.Dispose();
                arrowImg = null;
            }
            if (pwOpeningImg != null)
            {
                pwOpeningImg.Dispose();
                pwOpeningImg = null;
            }
        }

        /// <summary>
        /// Only touches on the left half of the screen reach the gesture detector. For example, on
        /// a 1080-pixel-wide screen a touch at x = 600 is dropped because 600 &gt; 540.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            DisplayMetrics displayMetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            int width = displayMetrics.WidthPixels;

            if (e.GetX() > width / 2)
            {
                return false;
            }

            // A null detector means the spin has ended (BigRotateAnimator_AnimationEnd disposes
            // it). isWheelSpinned blocks further input once the long spin has started.
            if (gestureDetector != null && !isWheelSpinned)
                gestureDetector.OnTouchEvent(e);
            // Returns false in every case, whether or not the detector was fed.
            return false;
        }

        /// <summary>
        /// Sends the prize-wheel points on a background task and navigates once that task
        /// completes. Animation handlers are removed first so late animation callbacks don't update
        /// views while the activity is leaving.
        /// </summary>
        void ContinueButton_Click(object sender, EventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");

            if (rotateAnimator != null)
            {
                rotateAnimator.AnimationStart -= RotateAnimator_AnimationStart;
                rotateAnimator.AnimationEnd -= RotateAnimator_AnimationEnd;
            }
            if (bigRotateAnimator != null)
            {
                bigRotateAnimator.AnimationStart -= BigRotateAnimator_AnimationStart;
                bigRotateAnimator.AnimationEnd -= BigRotateAnimator_AnimationEnd;
            }
            if (valueAnimator != null)
            {
                valueAnimator.Update -= ValueAnimator_Update;
                valueAnimator.AnimationEnd -= ValueAnimator_AnimationEnd;
            }
            
            Task.Factory.StartNew(() =>
            {
                MessageHelper.SendPrizeWheelPts();
            }).ContinueWith(task =>
            {
                RunOnUiThread(() =>
                {
                    PopupHelper.DismissLoadingDialog(this);
                    NavigateToSection();
                });
            });
            
        }

        /// <summary>
        /// Leaves without calling MessageHelper.SendPrizeWheelPts. After a spin this button reads
        /// "continue" and still takes this path until the coin count ends and swaps it for
        /// continueButton.
        /// </summary>
        void SkipButton_Click(object sender, EventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            NavigateToSection();
        }

        /// <summary>
        /// Closes the opening popup, disposes its images and unlocks the spin icon. The handler
        /// removes itself, so it runs only once.
        /// </summary>
        void BtnPopupCont_Click(object sender, EventArgs e)
        {
            openingPopupLayout.Visibility = ViewStates.Gone;
            ivSpinIcon.Enabled = true;

            if(openingPopupImg != null)
            {
                openingPopupImg.Dispose();
                openingPopupImg = null;
            }

            if (pwOpeningImg != null)
            {
                pwOpeningImg.Dispose();
                pwOpeningImg = null;
            }

            btnPopupCont.Click -= BtnPopupCont_Click;
        }

        /// <summary>
        /// Random.Next(2000, 10000) returns 2000–9999, which falls into OnSwipeDown's 2000, 4000
        /// and 6000 ms branches, the same as a downward fling.
        /// </summary>
        void IvSpinIcon_Click(object sender, EventArgs e)
        {
            Random rand = new Random();
            OnSwipeDown(rand.Next(2000, 10000));
        }

        /// <summary>
        /// velocityY is negative for an upward fling. The branches set the spin as follows: -1000
        /// gives 360° in 2000 ms, -4000 gives 720° in 2000 ms, and -6000 gives 2880° (720 × 4) in
        /// 6000 ms.
        /// </summary>
        void OnSwipeUp(float velocityY)
        {
            // Without a target angle there is nowhere to stop, so no spin starts.
            if (!SessionContext.PrwhPointAngle.HasValue) return;
            ivSpinIcon.Enabled = false;
            int increment = 360;
            int duration = 4000;
            if (velocityY < -3000)
            {
                increment *= 2;
                duration = 4000;
            }

            if (velocityY < -5000)
            {
                increment *= 4;
                duration = 6000;
            }
            else if (velocityY < -20000)
            {
                increment *= 10;
                duration = 8000;
            }
            else
            {
                duration = 2000;
            }

            // The final angle -(increment + 360 - angle) is congruent to angle modulo 360, so the
            // wheel rests at PrwhPointAngle. For angle 90 and increment 720, toDegree is -990,
            // which is 90 modulo 360.
            float degreeToStop = 360f - (float)(SessionContext.PrwhPointAngle.Value);
            float toDegree = -(increment + degreeToStop);
            // Starts from where dragging left the wheel; with no drag, endAngle is 0 and the spin
            // starts from 360.
            float fromDegree = 360f - endAngle;
            bigRotateAnimator = new RotateAnimation(fromDegree, toDegree, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
            {
                Duration = (long)duration,
                Interpolator = new DecelerateInterpolator(),
                FillBefore = true,
                FillAfter = true,
                FillEnabled = true
            };
            wheelImg.StartAnimation(bigRotateAnimator);

            // Handlers are attached after StartAnimation; the start callback fires on a later
            // frame, so they still receive it.
            bigRotateAnimator.AnimationStart += BigRotateAnimator_AnimationStart;
            bigRotateAnimator.AnimationEnd += BigRotateAnimator_AnimationEnd;
        }

        /// <summary>
        /// velocityY is positive for a downward fling. The checks run in order: 7000 gives 3600 × 4
        /// = 14400° in 6000 ms, 5500 gives 1440° in 6000 ms, 4000 gives 720° in 4000 ms, and 1000
        /// gives 360° in 2000 ms.
        /// </summary>
        void OnSwipeDown(float velocityY)
        {
            if (!SessionContext.PrwhPointAngle.HasValue) return;
            skipButton.Visibility = ViewStates.Invisible;
            ivSpinIcon.Enabled = false;
            int increment = 360;
            int duration = 4000;
            if (velocityY > 6000)
            {
                increment *= 10;
                duration = 8000;
            }

            if (velocityY > 5000)
            {
                increment *= 4;
                duration = 6000;
            } else if (velocityY > 3000)
            {
                increment *= 2;
                duration = 4000;
            } 
            else
            {
                duration = 2000;
            }

            // This mirrors OnSwipeUp in the positive direction. For angle 90 and increment 720,
            // toDegree = 720 - 270 = 450, which is 90 modulo 360.
            float degreeToStop = -(360f - (float)(SessionContext.PrwhPointAngle.Value));
            float toDegree = increment + degreeToStop;
            float fromDegree = -(360f - endAngle);
            bigRotateAnimator = new RotateAnimation(fromDegree, toDegree, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
            {
                Duration = (long)duration,
                Interpolator = new DecelerateInterpolator(),
                FillBefore = true,
                FillAfter = true,
                FillEnabled = true
            };
            wheelImg.StartAnimation(bigRotateAnimator);

            bigRotateAnimator.AnimationStart += BigRotateAnimator_AnimationStart;
            bigRotateAnimator.AnimationEnd += BigRotateAnimator_AnimationEnd;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Returns true so the detector treats the touch as handled from its first down event.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return true;
        }

        /// <summary>
        /// Each scroll step rotates the wheel by twice the change in angle that CalcAngle measures,
        /// in a 100 ms animation. endAngle records the result for a later fling.
        /// </summary>
        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            if (isWheelSpinned || e1 == null || e2 == null) { return false; }

            startPoint = new PointF(e1.GetX(), e1.GetY());
            lastPoint = new PointF(e2.GetX(), e2.GetY());

            float lastAngle = CalcAngle(startPoint, lastPoint);

            // Doubling and negating makes a 15° finger movement turn the wheel 30° the other way,
            // for example from 0 to -30.
            endAngle = lastAngle * -2;
            rotateWheel(startAngle * -2, lastAngle * -2);
            startAngle = lastAngle;

            return false;
        }

        /// <summary>
        /// A fling counts only when it is mostly vertical and moves more than 10 pixels at more
        /// than 10 px/s; its direction picks the spin direction. Horizontal flings return false and
        /// do nothing.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1 == null || e2 == null)
            {
                return false;
            }
            float diffX = e2.GetX() - e1.GetX();
            float diffY = e2.GetY() - e1.GetY();
            if (Math.Abs(diffY) > Math.Abs(diffX) && Math.Abs(diffY) > 10 && Math.Abs(velocityY) > 10)
            {
                if (diffY > 0)
                    OnSwipeDown(velocityY);
                else
                    OnSwipeUp(velocityY);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Each short drag animation disables both buttons while the wheel is moving.
        /// </summary>
        void RotateAnimator_AnimationStart(object sender, Animation.AnimationStartEventArgs e)
        {
            skipButton.Enabled = false;
            continueButton.Enabled = false;
        }

        /// <summary>
        /// Skip is restored only when there is no target angle, because in that case a spin can
        /// never start to bring it back.
        /// </summary>
        void RotateAnimator_AnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            if (!SessionContext.PrwhPointAngle.HasValue) 
            {
                skipButton.Enabled = true;
                skipButton.Visibility = ViewStates.Visible;
                continueButton.Visibility = ViewStates.Gone;
            }
        }

        
        /// <summary>
        /// The spin sound is chosen from the animation's duration, which OnSwipeUp and OnSwipeDown
        /// set to 2000, 4000, 6000 or 8000 ms. About a second in, the heart-rate banner shows the
        /// x2 state with a monitor or a red x1 state without one.
        /// </summary>
        void BigRotateAnimator_AnimationStart(object sender, Animation.AnimationStartEventArgs e)
        {
            RunOnUiThread(async () =>
            {
                // Set here rather than in the swipe methods, so gestures stay live until the spin
                // actually begins.
                isWheelSpinned = true;
                skipButton.Enabled = false;
                continueButton.Enabled = false;

                switch (e.Animation.Duration)
                {
                    case 2000:
                        spinningSound = MediaPlayer.Create(this, Resource.Raw.prize_wheel_spinning_twospin);
                        break;
                    
                    case 4000:
                        spinningSound = MediaPlayer.Create(this, Resource.Raw.prize_wheel_spinning_fourspin);
                        break;
                    
                    case 6000:
                        spinningSound = MediaPlayer.Create(this, Resource.Raw.prize_wheel_spinning_sixspin);
                        break;
                    
                    case 8000:
                        spinningSound = MediaPlayer.Create(this, Resource.Raw.prize_wheel_spinning_eightspin);
                        break;
                }

                int spinningDuration = (int)e.Animation.Duration;
                if (spinningSound != null && (!spinningSound.IsPlaying))
                    spinningSound.Start();

                if (!SessionContext.WithoutHRM)
                {
                    await Task.Delay(1000);
                    hrLightImg.SetImageResource(Resource.Drawable.hr_light);
                    hrText2.Text = GetString(Resource.String.hrplus2);
                    hrText2.SetTextColor(global::Android.Graphics.Color.White);
                    // doubleTxt stays invisible in this branch until the spin ends; in the
                    // no-monitor branch below it is shown at once.
                    doubleTxt.Text = "x2";
                    hrDetectedSound?.Start();
                }
                else
                {
                    await Task.Delay(1000);
                    hrText2.Text = GetString(Resource.String.your_points_are_earned_continue);
                    doubleTxt.Text = "x1";
                    hrText2.SetTextColor(global::Android.Graphics.Color.ParseColor("#ffcc0000"));
                    doubleTxt.SetTextColor(global::Android.Graphics.Color.ParseColor("#ffcc0000"));
                    doubleTxt.Visibility = ViewStates.Visible;
                    hrDetectedSound?.Start();
                }

                await Task.Delay(spinningDuration);
            });
        }

        /// <summary>
        /// Plays the stop sound, reveals the congratulations and the relabelled skip button, and
        /// disposes the gesture detector so the wheel can't be moved again. After 3000 ms
        /// CountCoins starts the points count.
        /// </summary>
        void BigRotateAnimator_AnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            RunOnUiThread(async () =>
            {
                if (!spinningSound.IsPlaying)
                {
                    spinningSound?.Stop();
                    hrDetectedSound?.Stop();
                    spinningEndSound?.Start();
                }
                else
                {
                    hrDetectedSound?.Stop();
                    spinningEndSound?.Start();
                }

                doubleTxt.Visibility = ViewStates.Visible;
                congratsView.Visibility = ViewStates.Visible;
                skipButton.Text = GetString(Resource.String.continue1);
                skipButton.Visibility = ViewStates.Visible;

                if (gestureDetector != null)
                {
                    gestureDetector.Dispose();
                    gestureDetector = null;
                }

                // ContinueWith runs CountCoins off the UI thread, which is why CountCoins wraps
                // its work in RunOnUiThread.
                await Task.Delay(3000).ContinueWith(arg => CountCoins());
            });
        }

        /// <summary>
        /// Runs on each animation frame, showing the current counted integer in the same "N0"
        /// format as OnCreate.
        /// </summary>
        void ValueAnimator_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            pointsText.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", (int)e.Animation.GetAnimatedValue(""));
        }

        /// <summary>
        /// When the count finishes, a toast shows the earned and bonus points and the continue
        /// button replaces skip, so the user can leave only through the path that sends the points.
        /// </summary>
        void ValueAnimator_AnimationEnd(object sender, EventArgs e)
        {
            PopupHelper.ShowPrizeWheelPointsToast(this, SessionContext.CachedWorkout?.PointsEarned.ToString(), SessionContext.PrwhBonusPts.ToString());
            incrementSoundCal?.Stop();
            continueButton.Enabled = true;
            skipButton.Visibility = ViewStates.Gone;
            continueButton.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Builds a 100 ms linear rotation about the wheel's center for one drag step. FillAfter
        /// keeps the wheel at toDegree between steps, so the next step starts where this one
        /// stopped.
        /// </summary>
        private void rotateWheel(float fromDegree, float toDegree)
        {
            rotateAnimator = new RotateAnimation(fromDegree, toDegree, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
            {
                Duration = 100,
                FillBefore = true,
                FillAfter = true,
                FillEnabled = true
            };
            rotateAnimator.SetInterpolator(this, Resource.Animation.linear_interpolator);
            wheelImg.StartAnimation(rotateAnimator);

            // New handlers are attached to each new animation object; ContinueButton_Click
            // detaches them only from the most recent one.
            rotateAnimator.AnimationStart += RotateAnimator_AnimationStart;
            rotateAnimator.AnimationEnd += RotateAnimator_AnimationEnd;
        }

        /// <summary>
        /// Converts each point to its angle from the horizontal, measured from the coordinate
        /// origin: asin(y / distance) in degrees, between -90 and 90. It returns the first angle
        /// minus the second. For example, (100,100) gives 45 and (173.2,100) gives 30, so the
        /// result is 15.
        /// </summary>
        private float CalcAngle(PointF e1, PointF e2)
        {
            try
            {
                double asind = Math.Asin(e1.Y / Math.Sqrt(e1.X * e1.X + e1.Y * e1.Y)) * 180 / Math.PI;
                double asind2 = Math.Asin(e2.Y / Math.Sqrt(e2.X * e2.X + e2.Y * e2.Y)) * 180 / Math.PI;

                double result = asind - asind2;
                return (float)result;
            }
            catch (Exception ex)
            {
                // Any exception is reported and treated as no rotation.
                Logger.Report(ex);
                return 0;
            }
        }

        /// <summary>
        /// Plays the counting sound and animates pointsText over 4000 ms from the redeemable points
        /// to redeemable plus bonus. For example, 1200 and 300 count from 1,200 to 1,500.
        /// </summary>
        private void CountCoins()
        {
            RunOnUiThread(() =>
            {
                spinningEndSound?.Stop();
                incrementSoundCal?.Start();

                int endCount = (int)(SessionContext.PrwhRedeemablePts + SessionContext.PrwhBonusPts);

                valueAnimator = ValueAnimator.OfInt((int)SessionContext.PrwhRedeemablePts, endCount);
                valueAnimator.SetDuration(4000);
                valueAnimator.Update += ValueAnimator_Update;
                valueAnimator.AnimationEnd += ValueAnimator_AnimationEnd;
                valueAnimator.Start();
            });

        }

        /// <summary>
        /// Chooses the menu entry and screen from prevSectionInt, publishes CloseSessionMessage and
        /// then finishes this activity.
        /// </summary>
        private void NavigateToSection()
        {
            if (prevSectionInt == 0)
            {
                // SelectedMenu is set before the command runs so the menu shows the matching
                // entry.
                CustomAdapter.SelectedMenu = 0;
                vm.ShowDashboardCommand.Execute();
            }
            else if (prevSectionInt == 1)
            {
                CustomAdapter.SelectedMenu = 1;
                vm.ShowMyProgramCommand.Execute();
            }
            else
            {
                CustomAdapter.SelectedMenu = 2;
                vm.ShowWorkoutCommand.Execute();
            }

            _messenger.Publish(new CloseSessionMessage(this, 1));
            Finish();
        }
        
    }
}
