/*
 * Drives an Android screen where the user records pain on a 0–10 scale for body regions, picked on
 * a front or back body diagram, and sees that region's history as a chart. Each region button
 * carries its MeasurementType id in Tag and a pain number in its text. Tapping a region makes it
 * the view model's CurrentMeasurement, moves a vertical slider thumb to its value and reloads
 * chart data. Dragging the thumb (small or big variant, whichever the inflated layout has) or
 * pressing D-pad keys on the big one sets a value, which is saved through the view model when
 * released or confirmed. After the save the region buttons are recolored, the thumb is snapped
 * into place, chart data is fetched again and an analytics click is logged. Event handlers are
 * attached in OnResume and detached in OnPause, so they depend on the views OnCreateView found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using AndroidX.Fragment.App;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// MvvmCross presents this fragment for MeasurementsViewModel; OnCreateView casts ViewModel to
    /// that type and keeps it in viewModel.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(MeasurementsViewModel))]
    public class InjuryView : BaseOFragment
    {
        /// <summary>
        /// Region buttons drawn only on the front diagram. Neck, upper back and lower back are left
        /// out because BtnRotate_Click shows exactly those three on the back side.
        /// </summary>
        private readonly List<Button> frontButtons = new List<Button>();
        /// <summary>
        /// Typed copy of the bound view model, set once in OnCreateView and used by every handler.
        /// </summary>
        private MeasurementsViewModel viewModel;
        private TextView tvFrontBack;
        private TextView tvUserNotes;
        private Button btnToDate;
        private Button btnMonth;
        private Button btnThreeMonths;
        private Button btnYear;
        private Button btnAddNote;
        private Button btnHead;
        private Button btnNeck;
        private Button btnChest;
        private Button btnStomach;
        private Button btnLeftHip;
        private Button btnRightHip;
        /// <summary>
        /// Thumb of the large slider inside flBigSlide; null when the layout has no large slider,
        /// which every use checks except the no-measurement path in BtnChest_Click.
        /// </summary>
        private Button btnSliderBig;
        private Button btnRightElbow;
        private Button btnLeftElbow;
        private Button btnRightWrist;
        private Button btnLeftWrist;
        private Button btnRightKnee;
        private Button btnLeftKnee;
        private Button btnLeftAnkle;
        private Button btnRightAnkle;
        private Button btnRightShoulder;
        private Button btnLeftShoulder;
        /// <summary>
        /// Thumb of the small slider inside flSlide; null when the layout has no small slider.
        /// </summary>
        private Button btnSlider;
        private Button btnLowerBack;
        private Button btnUpperBack;
        /// <summary>
        /// Declared as a plain View, so any view type in the layout can serve as the rotate
        /// control.
        /// </summary>
        private View btnRotate;
        /// <summary>
        /// Chart view; null in layouts without a chart, in which case region taps skip the
        /// isLoading guard and chart loading.
        /// </summary>
        private PlotView plotView;
        private EditText etCurrent;
        /// <summary>
        /// Frame whose background holds the body diagram image.
        /// </summary>
        private FrameLayout flRelLayout3;
        /// <summary>
        /// The LayoutParameters.Height of flSlide and flBigSlide defines the pixel range mapped
        /// onto pain values 0–10.
        /// </summary>
        private FrameLayout flSlide;
        private FrameLayout flBigSlide;

        /// <summary>
        /// Starts true because OnCreateView sets the male2/female2 images, which BtnRotate_Click
        /// also uses for the front side.
        /// </summary>
        private bool isFront = true;
        /// <summary>
        /// Finger Y inside the thumb at touch-down; subtracting it on each move keeps the thumb
        /// from jumping so its top sits under the finger.
        /// </summary>
        private float viewY;
        /// <summary>
        /// Thumb text captured at touch-down. It is restored if the save fails, and its value picks
        /// the "Add" or "Update" analytics name.
        /// </summary>
        private string oldPain = "0";
        /// <summary>
        /// Set while a region's chart data loads (only when plotView exists). Further region taps
        /// are ignored until the UI-thread continuation clears it.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Keeps the slider hint toast to one showing per D-pad adjustment; reset after a
        /// DpadCenter save.
        /// </summary>
        private bool isSliderInfoToastShown;

        /// <summary>
        /// Inflates the bound layout, finds and styles all views, tags region buttons with their
        /// measurement type, sets the front diagram and positions the thumbs from the current
        /// measurement. It also starts the first chart load and handles a failed view model state.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_injury, null);

            analyticsService.LogScreen("InjPainMeasurement");
            viewModel = (MeasurementsViewModel)ViewModel;

            // Writes the shared static selection index of the measurements menu and refreshes that
            // menu's adapter, if it exists, so the menu highlights this screen.
            MeasurementsMenuAdapter.SelectedItem = 2;
            MeasurementsView.MeasurementsMenuAdapter?.NotifyDataSetChanged();

            var titleTV = view.FindViewById<TextView>(Resource.Id.tvTitle);
            tvUserNotes = view.FindViewById<TextView>(Resource.Id.tvUserNotes);
            var infoTV = view.FindViewById<TextView>(Resource.Id.tvInformation);
            var valueTV = view.FindViewById<TextView>(Resource.Id.tvValue);
            var sliderTV = view.FindViewById<TextView>(Resource.Id.tvSlider);
            tvFrontBack = view.FindViewById<TextView>(Resource.Id.tvFront);
            plotView = view.FindViewById<PlotView>(Resource.Id.plotView1);

            // This info label exists only in some layouts, hence the null check.
            var firstScreenInfo = view.FindViewById<TextView>(Resource.Id.tvNoBodyImageInfo);
            if (firstScreenInfo != null)
            {
                firstScreenInfo.Text = "USE THE DIAGRAM PROVIDED\nTO UPDATE YOUR PAIN AND\nINJURIES AT ANY TIME.\n\n(0 = NO PAIN 10 = SEVERE PAIN)";
            }

            titleTV.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // def is used only for the title on non-normal screen layouts; red is the same color
            // as the chart line in SetPlotModel (241, 81, 26).
            var def = Color.ParseColor("#2ba9e0");
            var red = Color.ParseColor("#f1511a");

            var tvRotate = view.FindViewById<TextView>(Resource.Id.tvRotate);
            flRelLayout3 = view.FindViewById<FrameLayout>(Resource.Id.flRelLayout3);
            flSlide = view.FindViewById<FrameLayout>(Resource.Id.flSlide);
            flBigSlide = view.FindViewById<FrameLayout>(Resource.Id.flBigSlide);
            btnToDate = view.FindViewById<Button>(Resource.Id.btnToDate);
            btnYear = view.FindViewById<Button>(Resource.Id.btnYear);
            btnThreeMonths = view.FindViewById<Button>(Resource.Id.btnThreeMonths);
            btnMonth = view.FindViewById<Button>(Resource.Id.btnMonth);
            btnAddNote = view.FindViewById<Button>(Resource.Id.btnAddNote);
            btnSlider = view.FindViewById<Button>(Resource.Id.btnSlider);
            btnRotate = view.FindViewById<View>(Resource.Id.btnRotate);
            btnChest = view.FindViewById<Button>(Resource.Id.btnChest);
            btnHead = view.FindViewById<Button>(Resource.Id.btnHead);
            btnNeck = view.FindViewById<Button>(Resource.Id.btnNeck);
            btnLeftAnkle = view.FindViewById<Button>(Resource.Id.btnLeftAnkle);
            btnRightAnkle = view.FindViewById<Button>(Resource.Id.btnRightAnkle);
            btnLeftElbow = view.FindViewById<Button>(Resource.Id.btnLeftElbow);
            btnRightElbow = view.FindViewById<Button>(Resource.Id.btnRightElbow);
            btnLeftHip = view.FindViewById<Button>(Resource.Id.btnLeftHip);
            btnRightHip = view.FindViewById<Button>(Resource.Id.btnRightHip);
            btnLeftKnee = view.FindViewById<Button>(Resource.Id.btnLeftKnee);
            btnRightKnee = view.FindViewById<Button>(Resource.Id.btnRightKnee);
            btnLeftShoulder = view.FindViewById<Button>(Resource.Id.btnLeftShoulder);
            btnRightShoulder = view.FindViewById<Button>(Resource.Id.btnRightShoulder);
            btnRightWrist = view.FindViewById<Button>(Resource.Id.btnRightWrist);
            btnLeftWrist = view.FindViewById<Button>(Resource.Id.btnLeftWrist);
            btnStomach = view.FindViewById<Button>(Resource.Id.btnStomach);
            btnSliderBig = view.FindViewById<Button>(Resource.Id.btnSliderBig);
            btnUpperBack = view.FindViewById<Button>(Resource.Id.btnUpperBack);
            btnLowerBack = view.FindViewById<Button>(Resource.Id.btnLowerBack);

            // First coloring pass. Any region button whose text is blank gets "0"; the others get
            // a background based on whether their number is above zero.
            PainDegree(new List<Button>
            {
                btnChest,
                btnHead,
                btnNeck,
                btnLeftAnkle,
                btnRightAnkle,
                btnLeftElbow,
                btnRightElbow,
                btnLeftHip,
                btnRightHip,
                btnLeftKnee,
                btnRightKnee,
                btnLeftShoulder,
                btnRightShoulder,
                btnRightWrist,
                btnLeftWrist,
                btnStomach,
                btnUpperBack,
                btnLowerBack
            });

            // Front-only subset used by BtnRotate_Click to hide or show the front regions as a
            // group.
            frontButtons.AddRange(new List<Button>
            {
                btnChest,
                btnHead,
                btnLeftAnkle,
                btnRightAnkle,
                btnLeftElbow,
                btnRightElbow,
                btnLeftHip,
                btnRightHip,
                btnLeftKnee,
                btnRightKnee,
                btnLeftShoulder,
                btnRightShoulder,
                btnRightWrist,
                btnLeftWrist,
                btnStomach
            });

            // Each Tag is a boxed int. BtnChest_Click unboxes it with (int) to look up the
            // matching measurement, so the tag must stay an int, not the enum.
            btnChest.Tag = (int)MeasurementType.Chest;
            btnHead.Tag = (int)MeasurementType.Head;
            btnNeck.Tag = (int)MeasurementType.Neck;
            btnLeftAnkle.Tag = (int)MeasurementType.AnkleLeft;
            btnRightAnkle.Tag = (int)MeasurementType.AnkleRight;
            btnLeftElbow.Tag = (int)MeasurementType.ElbowLeft;
            btnRightElbow.Tag = (int)MeasurementType.ElbowRight;
            btnLeftHip.Tag = (int)MeasurementType.HipLeft;
            btnRightHip.Tag = (int)MeasurementType.HipRight;
            btnLeftKnee.Tag = (int)MeasurementType.KneeLeft;
            btnRightKnee.Tag = (int)MeasurementType.KneeRight;
            btnLeftShoulder.Tag = (int)MeasurementType.ShoulderLeft;
            btnRightShoulder.Tag = (int)MeasurementType.ShoulderRight;
            btnRightWrist.Tag = (int)MeasurementType.WristRight;
            btnLeftWrist.Tag = (int)MeasurementType.WristLeft;
            btnStomach.Tag = (int)MeasurementType.Stomach;
            btnUpperBack.Tag = (int)MeasurementType.UpperBack;
            btnLowerBack.Tag = (int)MeasurementType.LowerBack;

            etCurrent = view.FindViewById<EditText>(Resource.Id.etCurrent);

            // Set only for creation; OnResume replaces it with AdjustPan.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustNothing | SoftInput.StateVisible);

            // InSampleSize 1 and InScaled false decode the diagram at full resolution without
            // density scaling.
            var option = new BitmapFactory.Options { InSampleSize = 1, InScaled = false };

            if (flRelLayout3 != null)
            {
                // Gender 1 selects the male images and any other value the female ones. The "2"
                // images are the front view.
                if (SecurityContext.Gender == 1)
                {
                    using var male = BitmapFactory.DecodeResource(Resources, Resource.Drawable.male2, option);
                    using var bitmap = new BitmapDrawable(Resources, male);
                    flRelLayout3.Background = bitmap;
                }
                else
                {
                    using var female = BitmapFactory.DecodeResource(Resources, Resource.Drawable.female2, option);
                    using var bitmap2 = new BitmapDrawable(Resources, female);
                    flRelLayout3.Background = bitmap2;
                }
            }

            // Only non-normal screen sizes recolor the title.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                titleTV.SetTextColor(def);
            }

            tvUserNotes.SetTextColor(red);

            if (tvFrontBack != null)
            {
                tvFrontBack.SetTextColor(red);
                tvFrontBack.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }

            tvRotate.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvUserNotes.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            infoTV?.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            valueTV?.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            sliderTV?.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // With a current measurement, both thumbs take its CurrentValue, and the monthly chart
            // is drawn once its data has loaded.
            if (viewModel.CurrentMeasurement != null)
            {
                if (btnSlider != null)
                {
                    btnSlider.Text = viewModel.CurrentMeasurement.Measurement.CurrentValue.ToString();

                    // The value is read back from the text so the thumb position matches the
                    // number shown.
                    var rate = int.Parse(btnSlider.Text);

                    PositionSmallSliderFromRate(rate);
                }

                if (btnSliderBig != null)
                {
                    btnSliderBig.Text = viewModel.CurrentMeasurement.Measurement.CurrentValue.ToString();

                    var rate = int.Parse(btnSliderBig.Text);

                    PositionSliderFromRate(rate);
                }

                // GetChartData runs on the thread pool. ContinueWith fires whether or not it
                // faulted, and RunOnUiThread moves the chart drawing back to the UI thread, where
                // view access is required.
                Task.Run(() => viewModel.GetChartData((MeasurementType)viewModel.CurrentMeasurement.Measurement.MeasurementTypeId))
                    .ContinueWith(task => Activity.RunOnUiThread(() => BtnMonth_Click(this, EventArgs.Empty)));
            }
            else
            {
                // Without a current measurement both thumbs read "0" but are left where the layout
                // put them.
                if (btnSlider != null)
                {
                    btnSlider.Text = "0";
                }

                if (btnSliderBig != null)
                {
                    btnSliderBig.Text = "0";
                }
            }

            // A failed view model state always shows the error message. When the session context
            // reports an expectation failure, the user is logged out, security state is cleared
            // and the activity is finished first.
            if (viewModel.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    viewModel.Logout();
                    SecurityContext.Clear();
                    Activity.Finish();
                }

                ErrorHandling.ShowErrorMessage("Injury", Activity, true);
            }

            return view;
        }

        /// <summary>
        /// Subscribes all handlers; OnPause removes the same set, so each resume adds exactly one
        /// subscription per event.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // Replaces the soft input mode set in OnCreateView so the window pans to keep the note
            // field visible.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);

            btnToDate.Click += BtnToDate_Click;

            btnThreeMonths.Click += BtnThreeMonths_Click;
            btnThreeMonths.FocusChange += btnThreeMonths_FocusChange;

            btnMonth.Click += BtnMonth_Click;
            btnMonth.FocusChange += btnMonth_FocusChange;

            btnYear.Click += BtnYear_Click;
            btnYear.FocusChange += btnYear_FocusChange;

            // All eighteen region buttons share one handler, which tells them apart by Tag.
            btnChest.Click += BtnChest_Click;
            btnHead.Click += BtnChest_Click;
            btnNeck.Click += BtnChest_Click;
            btnLeftAnkle.Click += BtnChest_Click;
            btnRightAnkle.Click += BtnChest_Click;
            btnLeftElbow.Click += BtnChest_Click;
            btnRightElbow.Click += BtnChest_Click;
            btnLeftHip.Click += BtnChest_Click;
            btnRightHip.Click += BtnChest_Click;
            btnLeftKnee.Click += BtnChest_Click;
            btnRightKnee.Click += BtnChest_Click;
            btnLeftShoulder.Click += BtnChest_Click;
            btnRightShoulder.Click += BtnChest_Click;
            btnRightWrist.Click += BtnChest_Click;
            btnLeftWrist.Click += BtnChest_Click;
            btnStomach.Click += BtnChest_Click;
            btnUpperBack.Click += BtnChest_Click;
            btnLowerBack.Click += BtnChest_Click;

            // Static error-handling event; it is subscribed only while this fragment is resumed.
            ErrorHandling.Refresh += ErrorHandling_Refresh;

            if (btnSlider != null)
            {
                btnSlider.Touch += BtnSlider_Touch;
            }

            if (btnSliderBig != null)
            {
                btnSliderBig.Touch += BtnSliderBig_Touch;
            }

            btnAddNote.Click += BtnAddNote_Click;
            btnRotate.Click += BtnRotate_Click;
            etCurrent.EditorAction += EtCurrent_EditorAction;

            if (flBigSlide != null)
            {
                // D-pad support for the large slider is wired on its frame, not on the thumb.
                flBigSlide.KeyPress += FlBigSlide_KeyPress;
            }
        }

        /// <summary>
        /// Moves the large thumb one pain unit per DpadUp or DpadDown press and saves on
        /// DpadCenter. step is the thumb's travel per unit: frame 500 px and thumb 100 px give (500
        /// − 100) / 10 = 40 px.
        /// </summary>
        private async void FlBigSlide_KeyPress(object sender, View.KeyEventArgs e)
        {
            int currentValue = -1;

            int step = (flBigSlide.LayoutParameters.Height - btnSliderBig.LayoutParameters.Height) / 10;

            // TryParse writes 0 when the text is not a number, so the guard below returns only for
            // a parsed negative value.
            int.TryParse(btnSliderBig.Text, out currentValue);

            if (currentValue < 0)
                return;

            if (e.Event.Action == KeyEventActions.Down)
            {
                switch (e.KeyCode)
                {
                    case Keycode.DpadDown:
                        // Down lowers the value but never below 0.
                        if (currentValue > 0)
                        {
                            btnSliderBig.Text = (--currentValue).ToString();

                            // Positions the thumb directly with Layout rather than through layout
                            // params, so the next layout pass or PositionSliderFromRate can
                            // replace this position.
                            btnSliderBig.Layout(btnSliderBig.Left, btnSliderBig.Bottom - step, btnSliderBig.Right, btnSliderBig.Bottom + step);

                            ShowSliderInfoToast();

                            // Marked handled only when the value changed; at 0 or 10 the key falls
                            // through to default handling.
                            e.Handled = true;
                        }

                        break;
                    case Keycode.DpadUp:

                        // Up raises the value but never above 10.
                        if (currentValue < 10)
                        {
                            btnSliderBig.Text = (++currentValue).ToString();

                            btnSliderBig.Layout(btnSliderBig.Left, btnSliderBig.Top - step, btnSliderBig.Right, btnSliderBig.Top + step);

                            ShowSliderInfoToast();

                            e.Handled = true;
                        }

                        break;
                    case Keycode.DpadCenter:
                        // Re-reads the value from the thumb text, which the earlier presses have
                        // already updated.
                        if (!int.TryParse(btnSliderBig.Text, out currentValue))
                            return;

                        await SaveRate(currentValue);

                        // Clearing the flag lets the hint toast show again on the next adjustment.
                        isSliderInfoToastShown = false;

                        e.Handled = true;
                        break;
                    // Other keys, and key-up events below, are left for default handling.
                    default:
                        e.Handled = false;
                        break;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Detaches every handler OnResume attached, with the same null checks for optional views.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            btnToDate.Click -= BtnToDate_Click;

            btnThreeMonths.Click -= BtnThreeMonths_Click;
            btnThreeMonths.FocusChange -= btnThreeMonths_FocusChange;

            btnMonth.Click -= BtnMonth_Click;
            btnMonth.FocusChange -= btnMonth_FocusChange;

            btnYear.Click -= BtnYear_Click;
            btnYear.FocusChange -= btnYear_FocusChange;

            btnChest.Click -= BtnChest_Click;
            btnHead.Click -= BtnChest_Click;
            btnNeck.Click -= BtnChest_Click;
            btnLeftAnkle.Click -= BtnChest_Click;
            btnRightAnkle.Click -= BtnChest_Click;
            btnLeftElbow.Click -= BtnChest_Click;
            btnRightElbow.Click -= BtnChest_Click;
            btnLeftHip.Click -= BtnChest_Click;
            btnRightHip.Click -= BtnChest_Click;
            btnLeftKnee.Click -= BtnChest_Click;
            btnRightKnee.Click -= BtnChest_Click;
            btnLeftShoulder.Click -= BtnChest_Click;
            btnRightShoulder.Click -= BtnChest_Click;
            btnRightWrist.Click -= BtnChest_Click;
            btnLeftWrist.Click -= BtnChest_Click;
            btnStomach.Click -= BtnChest_Click;
            btnUpperBack.Click -= BtnChest_Click;
            btnLowerBack.Click -= BtnChest_Click;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;

            if (btnSlider != null)
            {
                btnSlider.Touch -= BtnSlider_Touch;
            }

            if (btnSliderBig != null)
            {
                btnSliderBig.Touch -= BtnSliderBig_Touch;
            }

            btnAddNote.Click -= BtnAddNote_Click;
            btnRotate.Click -= BtnRotate_Click;
            etCurrent.EditorAction -= EtCurrent_EditorAction;

            if (flBigSlide != null)
            {
                flBigSlide.KeyPress -= FlBigSlide_KeyPress;
            }
        }

        /// <summary>
        /// Detaching and re-attaching the fragment rebuilds its view, so OnCreateView runs again.
        /// ExecutePendingTransactions applies that at once instead of on a later loop pass.
        /// </summary>
        private void ErrorHandling_Refresh(object sender, bool e)
        {
            Activity.SupportFragmentManager.BeginTransaction().Detach(this).Attach(this).Commit();
            Activity.SupportFragmentManager.ExecutePendingTransactions();
        }

        /// <summary>
        /// Handles dragging the small thumb. On Down it records the old value, on Move it clamps
        /// and relabels the thumb, and on Up it saves the value and refreshes regions, thumb, chart
        /// and analytics.
        /// </summary>
        private async void BtnSlider_Touch(object sender, View.TouchEventArgs e)
        {
            var metrics = Resources.DisplayMetrics;
            // 65 dp converted to pixels (130 px at density 2) is subtracted from the raw screen Y
            // as the frame's assumed offset from the top of the screen.
            var diffTop = 65 * metrics.Density;
            var height = flSlide.LayoutParameters.Height;

            var rate = 0;

            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    oldPain = btnSlider.Text;
                    viewY = e.Event.GetY();
                    break;
                case MotionEventActions.Move:
                    {
                        // Screen Y of the finger, minus the finger's offset inside the thumb,
                        // minus the frame offset, gives the thumb's top in frame coordinates.
                        var top = (int)(e.Event.RawY - viewY - diffTop);

                        var bottom = top + btnSlider.LayoutParameters.Height;

                        // Dragging above the frame pins the thumb to the top, which means 10.
                        if (top < 0)
                        {
                            btnSlider.Layout(btnSlider.Left, 0, btnSlider.Right, btnSlider.Bottom);

                            btnSlider.Text = "10";
                        }
                        else if (bottom > flSlide.LayoutParameters.Height)
                        {
                            // Dragging below the frame pins the thumb to the bottom, which means
                            // 0.
                            btnSlider.Layout(btnSlider.Left, flSlide.LayoutParameters.Height - btnSlider.LayoutParameters.Height, btnSlider.Right, flSlide.LayoutParameters.Height);

                            btnSlider.Text = "0";
                        }
                        else
                        {
                            btnSlider.Layout(btnSlider.Left, top, btnSlider.Right, bottom);

                            // spectrum is pixels per pain unit. In the top band the thumb reads 10
                            // within the first quarter band and 9 otherwise. Example: height 500
                            // gives spectrum 50, so top 12 reads "10" and top 30 reads "9".
                            var spectrum = height / 10;

                            if (top < spectrum)
                            {
                                btnSlider.Text = top <= spectrum / 4 ? "10" : "9";
                            }
                            else
                            {
                                // Within 10 px of the bottom the value is 0. Otherwise integer
                                // division maps the thumb's bottom edge to a value. Example:
                                // height 500, thumb 100 and top 200 give bottom 300, so 10 −
                                // 300/50 = 4.
                                if (bottom > height - 10)
                                {
                                    rate = 0;
                                }
                                else
                                {
                                    rate = 10 - (bottom / (height / 10));
                                }

                                btnSlider.Text = rate.ToString();
                            }
                        }

                        break;
                    }

                case MotionEventActions.Up:
                    {
                        // The value saved is whatever the last Move wrote into the thumb text.
                        rate = int.Parse(btnSlider.Text);

                        PopupHelper.ShowLoadingDialog(Activity, GetString(Resource.String.loading));

                        // The update runs off the UI thread while a loading dialog blocks the
                        // screen; await resumes on the UI thread.
                        await Task.Run(() => viewModel.MeasurementsUpdatePainMeasurement(rate));

                        PopupHelper.DismissLoadingDialog(Activity);

                        if (viewModel.HasException)
                        {
                            if (SessionContext.HasExpectationFailed)
                            {
                                await viewModel.Logout();

                                SecurityContext.Clear();

                                Activity.Finish();
                            }

                            // On failure the thumb text and rate go back to the value from
                            // touch-down, so the snapped position below matches what is stored.
                            btnSlider.Text = oldPain;

                            rate = int.Parse(oldPain);

                            var errorDialog = new AlertDialog.Builder(Activity);
                            errorDialog.SetMessage(GetString(Resource.String.err_connecting));
                            errorDialog.SetPositiveButton("Ok", (se, de) => { });
                            errorDialog.Show();
                        }

                        // Recolors every region from the number in its text after the save.
                        PainDegree(new List<Button>
                        {
                            btnChest,
                            btnHead,
                            btnNeck,
                            btnLeftAnkle,
                            btnRightAnkle,
                            btnLeftElbow,
                            btnRightElbow,
                            btnLeftHip,
                            btnRightHip,
                            btnLeftKnee,
                            btnRightKnee,
                            btnLeftShoulder,
                            btnRightShoulder,
                            btnRightWrist,
                            btnLeftWrist,
                            btnStomach,
                            btnLowerBack,
                            btnUpperBack
                        });

                        // Snaps the thumb to the exact position for rate through its margins,
                        // replacing the free position set during the drag.
                        PositionSmallSliderFromRate(rate);

                        // Chart data is fetched again only with a network connection and a chart
                        // view, then shown in the monthly range.
                        if (DownloadSupport.IsNetworkAvailable(Activity) && plotView != null)
                        {
                            plotView.Model?.Series?.Clear();

                            await Task.Run(() => viewModel.GetChartData(viewModel.CurrentMeasurement.Measurement.MeasurementType));

                            BtnMonth_Click(this, EventArgs.Empty);
                        }

                        // Logs only when the current measurement has chart values. The name starts
                        // with "Add" when the previous value was 0 and "Update" otherwise; the
                        // value reads like "HeadPain (7)".
                        if (viewModel.CurrentMeasurement is { ChartValues: not null })
                        {
                            var oldValue = int.Parse(oldPain) == 0 ? "Add" : "Update";
                            var itemName = $"{oldValue}InjuriesAndPainButton";
                            var itemValue = SetFirebasePainContentName(
                                (int)viewModel.CurrentMeasurement.Measurement.CurrentValue,
                                viewModel.CurrentMeasurement.Measurement.MeasurementTypeId);
                            analyticsService.LogClick(itemName, itemValue);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Toggles note entry. A disabled field is enabled, cleared and given the keyboard. An
        /// enabled field with text is saved, and an enabled blank field is simply disabled again.
        /// </summary>
        private void BtnAddNote_Click(object sender, EventArgs e)
        {
            if (etCurrent.Enabled)
            {
                if (!string.IsNullOrWhiteSpace(etCurrent.Text))
                {
                    PopupHelper.ShowLoadingDialog(Activity, "Loading");

                    // The note is sent off the UI thread. The dialog is dismissed back on the UI
                    // thread once it finishes; the field is closed only when the save succeeded.
                    Task.Run(() => viewModel.MeasurementsAddUserNote(etCurrent.Text))
                        .ContinueWith(task => Activity.RunOnUiThread(() =>
                        {
                            // IsFaulted catches an exception from the save, and HasException a
                            // failure the view model recorded. Either way the field stays enabled
                            // so the note can be sent again.
                            if (task.IsFaulted || viewModel.HasException)
                            {
                                PopupHelper.DismissLoadingDialog(Activity);
                                PopupHelper.ShowAlertDialog(Activity, "", GetString(Resource.String.err_connecting), "OK", null);
                                return;
                            }

                            // Hide the keyboard and clear focus.
                            LayoutMethods.HideSoftInput(Activity, null);
                            etCurrent.Enabled = false;
                            etCurrent.ClearFocus();

                            PopupHelper.DismissLoadingDialog(Activity);
                        }));
                }
                else
                {
                    etCurrent.Enabled = false;
                }
            }
            else
            {
                // Clearing the hint as well leaves the field empty for new text.
                etCurrent.Enabled = true;
                etCurrent.Text = "";
                etCurrent.Hint = "";
                LayoutMethods.ShowSoftInput(Activity, etCurrent);
            }
        }

        /// <summary>
        /// Saves the note when the keyboard's Done action fires, like BtnAddNote_Click. The
        /// keyboard is hidden right away whatever the outcome, and focus is not cleared on this
        /// path.
        /// </summary>
        private void EtCurrent_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == ImeAction.Done)
            {
                if (!string.IsNullOrWhiteSpace(etCurrent.Text))
                {
                    PopupHelper.ShowLoadingDialog(Activity, "Loading");

                    Task.Run(() => viewModel.MeasurementsAddUserNote(etCurrent.Text))
                        .ContinueWith(task => Activity.RunOnUiThread(() =>
                        {
                            if (task.IsFaulted || viewModel.HasException)
                            {
                                PopupHelper.DismissLoadingDialog(Activity);
                                PopupHelper.ShowAlertDialog(Activity, "", GetString(Resource.String.err_connecting), "OK", null);
                                return;
                            }

                            etCurrent.Enabled = false;
                            PopupHelper.DismissLoadingDialog(Activity);
                        }));
                }
                else
                {
                    etCurrent.Enabled = false;
                }

                // Hide the keyboard.
                LayoutMethods.HideSoftInput(Activity, null);
            }
            else
            {
                // Actions other than Done go to default handling.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Large-slider counterpart of BtnSlider_Touch. It uses a larger frame offset (275 dp, or
        /// 230 dp on large screens; 825 or 690 px at density 3) and a half-band threshold for 10.
        /// The save on Up goes through SaveRate.
        /// </summary>
        private async void BtnSliderBig_Touch(object sender, View.TouchEventArgs e)
        {
            var metrics = Resources.DisplayMetrics;
            var height = flBigSlide.LayoutParameters.Height;
            var diffTop = (int)(275 * metrics.Density);
            var rate = 0;

            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeLarge)
            {
                diffTop = (int)(230 * metrics.Density);
            }

            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    // Records the pre-drag value for failure rollback and analytics, and the
                    // finger's offset within the thumb.
                    oldPain = btnSliderBig.Text;
                    viewY = e.Event.GetY();
                    break;
                case MotionEventActions.Move:
                    {
                        // Converts the raw screen Y into a top position within flBigSlide, as in
                        // the small slider.
                        var top = (int)(e.Event.RawY - viewY - diffTop);

                        var bottom = top + btnSliderBig.LayoutParameters.Width;

                        if (top < 0)
                        {
                            btnSliderBig.Layout(btnSliderBig.Left, 0, btnSliderBig.LayoutParameters.Width, btnSliderBig.Bottom);

                            btnSliderBig.Text = "10";
                        }
                        else if (bottom > height)
                        {
                            btnSliderBig.Layout(btnSliderBig.Left, flBigSlide.LayoutParameters.Height - btnSliderBig.LayoutParameters.Height, btnSliderBig.Right, flBigSlide.LayoutParameters.Height);

                            btnSliderBig.Text = "0";
                        }
                        else
                        {
                            btnSliderBig.Layout(btnSliderBig.Left, top, btnSliderBig.Right, bottom);

                            var spectrum = height / 10;

                            if (top < spectrum)
                            {
                                // In the top band the value is 10 within half a band of the top
                                // and 9 beyond it. Example: height 600 gives spectrum 60, so top
                                // 30 reads "10" and top 45 reads "9".
                                btnSliderBig.Text = top <= spectrum / 2 ? "10" : "9";
                            }
                            else
                            {
                                if (bottom > height - 10)
                                {
                                    rate = 0;
                                }
                                else
                                {
                                    // Same mapping as the small slider. Example: height 600 and
                                    // bottom 360 give 10 − 360/60 = 4.
                                    rate = 10 - (bottom / (height / 10));
                                }

                                btnSliderBig.Text = rate.ToString();
                            }
                        }
                        break;
                    }

                case MotionEventActions.Up:
                    {
                        rate = int.Parse(btnSliderBig.Text);

                        // SaveRate also restores oldPain if the update fails.
                        await SaveRate(rate);

                        break;
                    }
            }
        }

        /// <summary>
        /// Switches the diagram between front and back. It swaps the background image (the "1"
        /// images for the back, "2" for the front), hides and disables the front regions or the
        /// three back-side regions, and updates the side label.
        /// </summary>
        private void BtnRotate_Click(object sender, EventArgs e)
        {
            BitmapFactory.Options option = new BitmapFactory.Options { InSampleSize = 1, InScaled = false };

            if (isFront)
            {
                if (flRelLayout3 != null)
                {
                    if (SecurityContext.Gender == 1)
                    {
                        using var male = BitmapFactory.DecodeResource(Resources, Resource.Drawable.male1, option);
                        using var bitmap = new BitmapDrawable(Resources, male);
                        flRelLayout3.Background = bitmap;
                    }
                    else
                    {
                        using var female = BitmapFactory.DecodeResource(Resources, Resource.Drawable.female1, option);
                        using var bitmap2 = new BitmapDrawable(Resources, female);
                        flRelLayout3.Background = bitmap2;
                    }
                }

                // Invisible rather than Gone keeps each button's space in the layout, so the
                // remaining regions stay aligned with the image.
                foreach (var b in frontButtons)
                {
                    b.Visibility = ViewStates.Invisible;
                    b.Enabled = false;
                }

                btnNeck.Visibility = ViewStates.Visible;
                btnNeck.Enabled = true;
                btnUpperBack.Visibility = ViewStates.Visible;
                btnUpperBack.Enabled = true;
                btnLowerBack.Visibility = ViewStates.Visible;
                btnLowerBack.Enabled = true;

                if (tvFrontBack != null)
                {
                    tvFrontBack.Text = "BACK";
                }

                isFront = false;
            }
            else
            {
                if (flRelLayout3 != null)
                {
                    if (SecurityContext.Gender == 1)
                    {
                        using var male = BitmapFactory.DecodeResource(Resources, Resource.Drawable.male2, option);
                        using var bitmap = new BitmapDrawable(Resources, male);
                        flRelLayout3.Background = bitmap;
                    }
                    else
                    {
                        using var female = BitmapFactory.DecodeResource(Resources, Resource.Drawable.female2, option);
                        using var bitmap2 = new BitmapDrawable(Resources, female);
                        flRelLayout3.Background = bitmap2;
                    }
                }

                foreach (var b in frontButtons)
                {
                    b.Visibility = ViewStates.Visible;
                    b.Enabled = true;
                }

                btnNeck.Visibility = ViewStates.Invisible;
                btnNeck.Enabled = false;
                btnUpperBack.Visibility = ViewStates.Invisible;
                btnUpperBack.Enabled = false;
                btnLowerBack.Visibility = ViewStates.Invisible;
                btnLowerBack.Enabled = false;

                if (tvFrontBack != null)
                {
                    tvFrontBack.Text = "FRONT";
                }

                isFront = true;
            }
        }

        /// <summary>
        /// Shared click handler for every region. It needs a network connection, clears and
        /// disables the note field, then makes the tapped region's measurement current. If the
        /// model has no measurement of that type, it builds a zero-valued placeholder.
        /// </summary>
        private void BtnChest_Click(object sender, EventArgs e)
        {
            if (DownloadSupport.IsNetworkAvailable(Activity))
            {
                if (plotView != null)
                {
                    // The guard applies only when a chart exists, since only then does an
                    // asynchronous load run to clear the flag.
                    if (isLoading)
                        return;

                    isLoading = true;
                }

                etCurrent.Enabled = false;
                etCurrent.Text = "";

                var btn = (Button)sender;
                var typeId = (int)btn.Tag;

                // Takes the first measurement whose type id matches the button's Tag.
                var nextMeasurement = viewModel.PainModel.Measurements.FirstOrDefault(x => x.Measurement.MeasurementTypeId == typeId);

                if (nextMeasurement != null)
                {
                    viewModel.CurrentMeasurement = nextMeasurement;

                    if (btnSlider != null)
                    {
                        btnSlider.Text = nextMeasurement.Measurement.CurrentValue.ToString();

                        var rate = int.Parse(btnSlider.Text);

                        PositionSmallSliderFromRate(rate);
                    }

                    if (btnSliderBig != null)
                    {
                        btnSliderBig.Text = nextMeasurement.Measurement.CurrentValue.ToString();

                        var rate = int.Parse(btnSliderBig.Text);

                        PositionSliderFromRate(rate);
                    }

                    PainDegree(new List<Button>
                    {
                        btnChest,
                        btnHead,
                        btnNeck,
                        btnLeftAnkle,
                        btnRightAnkle,
                        btnLeftElbow,
                        btnRightElbow,
                        btnLeftHip,
                        btnRightHip,
                        btnLeftKnee,
                        btnRightKnee,
                        btnLeftShoulder,
                        btnRightShoulder,
                        btnRightWrist,
                        btnLeftWrist,
                        btnStomach,
                        btnUpperBack,
                        btnLowerBack
                    });

                    // On normal-size screens the notes header becomes the region's display name in
                    // upper case followed by " USER NOTES".
                    if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeNormal)
                    {
                        tvUserNotes.Text = $"{nextMeasurement.Measurement.MeasurementType.GetDisplayNameOfMeasurementType().ToUpperInvariant()} USER NOTES";
                    }

                    if (plotView != null)
                    {
                        plotView.Model?.Series.Clear();

                        PopupHelper.ShowLoadingDialog(Activity, "Loading");

                        // Loads the region's chart data off the UI thread. Back on the UI thread,
                        // the continuation clears isLoading, draws the monthly chart and closes
                        // the dialog, even if the load faulted.
                        Task.Run(() => viewModel.GetChartData((MeasurementType)nextMeasurement.Measurement.MeasurementTypeId))
                            .ContinueWith(task =>
                                Activity.RunOnUiThread(() =>
                                {
                                    isLoading = false;

                                    BtnMonth_Click(this, EventArgs.Empty);

                                    PopupHelper.DismissLoadingDialog(Activity);
                                }));
                    }
                }
                else
                {
                    // Nothing asynchronous starts on this path, so the guard is released at once.
                    isLoading = false;

                    // Notes for this region are gathered from every measurement's note list by
                    // type id, so they still show when no measurement of that type exists.
                    var notesList =
                        viewModel.PainModel.Measurements.SelectMany(x => x.NoteList)
                            .Where(y => y.MeasurementTypeId == typeId)
                            .ToList();

                    plotView?.Model?.Series.Clear();

                    if (notesList.Any())
                    {
                        // Placeholder with value 0, id 0 and no chart values. With ChartValues
                        // null, the analytics block after a later save is skipped.
                        var measurementBaseModel = new MVVM.Models.MeasurementBaseModel
                        {
                            ChartValues = null,
                            Measurement = new MVVM.Models.MeasurementModel
                            {
                                MeasurementTypeId = (int)btn.Tag,
                                CurrentValue = 0,
                                Id = 0
                            },
                            NoteList = notesList
                        };

                        viewModel.CurrentMeasurement = measurementBaseModel;
                    }
                    else
                    {
                        var measurementBaseModel = new MVVM.Models.MeasurementBaseModel
                        {
                            ChartValues = null,
                            Measurement = new MVVM.Models.MeasurementModel
                            {
                                MeasurementTypeId = (int)btn.Tag,
                                CurrentValue = 0,
                                Id = 0
                            },
                            NoteList = new List<MVVM.Models.MeasurementUserNoteModel>()
                        };

                        viewModel.CurrentMeasurement = measurementBaseModel;
                    }

                    // Only one thumb is reset: the small one when present, otherwise the large
                    // one.
                    if (btnSlider != null)
                    {
                        PositionSmallSliderFromRate(0);
                        btnSlider.Text = "0";
                    }
                    else
                    {
                        PositionSliderFromRate(0);
                        btnSliderBig.Text = "0";
                    }
                }
            }
            else
            {
                var errorDialog = new AlertDialog.Builder(Activity);
                errorDialog.SetMessage(GetString(Resource.String.network_unavailable));
                errorDialog.SetPositiveButton("Ok", (se, de) => { });
                errorDialog.Show();
            }
        }

        /// <summary>
        /// Draws the yearly series from the view model's yearly data. The axis has month intervals
        /// and a window of 335 days before to 10 days after the latest point; it underlines the
        /// Year button.
        /// </summary>
        private void BtnYear_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();

            var chartValues = viewModel.GetYearlyChartData();

            var normalPointsSeries = new LineSeries();

            foreach (var f in chartValues)
            {
                var dataPoint = new DataPoint(DateTimeAxis.ToDouble(f.CreatedOn), f.Value);
                normalPointsSeries.Points.Add(dataPoint);
            }

            plotView.Model = SetPlotModel(normalPointsSeries, true);

            SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Months, 31, 2, GraphType.Yearly);

            UnderlineButton(1);
        }

        /// <summary>
        /// Draws the monthly series, covering the last 30 days up to tomorrow, with 3-day
        /// intervals. The null check lets other handlers call it after a data load in layouts
        /// without a chart.
        /// </summary>
        private void BtnMonth_Click(object sender, EventArgs e)
        {
            if (plotView != null)
            {
                plotView.Model?.Series.Clear();

                var chartValues = viewModel.GetMonthlyChartData();

                var normalPointsSeries = new LineSeries();

                foreach (var f in chartValues)
                {
                    var dataPoint = new DataPoint(DateTimeAxis.ToDouble(f.CreatedOn), f.Value);
                    normalPointsSeries.Points.Add(dataPoint);
                }

                plotView.Model = SetPlotModel(normalPointsSeries, true);

                SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Days, 3, 2, GraphType.Monthly);

                UnderlineButton(2);
            }
        }

        /// <summary>
        /// Plots the view model's ChartValues unfiltered and limits the axis to the last 90 days,
        /// using 14-unit week intervals.
        /// </summary>
        private void BtnThreeMonths_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();

            var chartValues = viewModel.ChartValues;

            var normalPointsSeries = new LineSeries();

            foreach (var f in chartValues)
            {
                var dataPoint = new DataPoint(DateTimeAxis.ToDouble(f.CreatedOn), f.Value);
                normalPointsSeries.Points.Add(dataPoint);
            }

            plotView.Model = SetPlotModel(normalPointsSeries, true);

            SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 14, 2, GraphType.Quarterly);

            UnderlineButton(3);
        }

        /// <summary>
        /// Keyboard or D-pad focus only moves the underline; it does not redraw the chart.
        /// </summary>
        private void btnYear_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (btnYear.IsFocused)
            {
                UnderlineButton(1);
            }
        }

        private void btnMonth_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (btnMonth.IsFocused)
            {
                UnderlineButton(2);
            }
        }

        private void btnThreeMonths_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (btnThreeMonths.IsFocused)
            {
                UnderlineButton(3);
            }
        }

        /// <summary>
        /// Plots the same ChartValues as the three-month view, but the axis runs from 10 days
        /// before the earliest point to tomorrow.
        /// </summary>
        private void BtnToDate_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();

            var chartValues = viewModel.ChartValues;

            var normalPointsSeries = new LineSeries();

            foreach (var f in chartValues)
            {
                var dataPoint = new DataPoint(DateTimeAxis.ToDouble(f.CreatedOn), f.Value);
                normalPointsSeries.Points.Add(dataPoint);
            }

            plotView.Model = SetPlotModel(normalPointsSeries, true);

            SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 28, 2, GraphType.ToDate);

            UnderlineButton(4);
        }

        /// <summary>
        /// Saves rate for the large slider from touch release or DpadCenter. On failure it reverts
        /// the thumb to oldPain and shows an error. It then recolors the regions, snaps the thumb,
        /// refreshes the chart when possible and logs analytics.
        /// </summary>
        private async Task SaveRate(int rate)
        {
            PopupHelper.ShowLoadingDialog(Activity, GetString(Resource.String.loading));

            await Task.Run(() => viewModel.MeasurementsUpdatePainMeasurement(rate));

            PopupHelper.DismissLoadingDialog(Activity);

            // Unlike the small slider's Up path, this path shows only the error and does not log
            // out on an expectation failure.
            if (viewModel.HasException)
            {
                btnSliderBig.Text = oldPain;

                rate = int.Parse(oldPain);

                PopupHelper.ShowAlertDialog(Activity, "", GetString(Resource.String.err_connecting), "OK", null);
            }

            PainDegree(new List<Button>
            {
                btnChest,
                btnHead,
                btnNeck,
                btnLeftAnkle,
                btnRightAnkle,
                btnLeftElbow,
                btnRightElbow,
                btnLeftHip,
                btnRightHip,
                btnLeftKnee,
                btnRightKnee,
                btnLeftShoulder,
                btnRightShoulder,
                btnRightWrist,
                btnLeftWrist,
                btnStomach,
                btnLowerBack,
                btnUpperBack
            });

            // Uses rate after any rollback, so the thumb lands on the value actually shown.
            PositionSliderFromRate(rate);

            if (DownloadSupport.IsNetworkAvailable(Activity) && plotView != null)
            {
                plotView?.Model?.Series?.Clear();

                // The chart is reloaded for the current measurement's type, then the monthly range
                // is shown.
                await Task.Run(() => viewModel.GetChartData(viewModel.CurrentMeasurement.Measurement.MeasurementType));

                BtnMonth_Click(this, EventArgs.Empty);
            }

            if (viewModel.CurrentMeasurement is { ChartValues: not null })
            {
                // The choice between "Add" and "Update" depends on the value before the drag, not
                // on the saved one.
                var oldValue = int.Parse(oldPain) == 0 ? "Add" : "Update";
                var itemName = $"{oldValue}InjuriesAndPainButton";
                var itemValue = SetFirebasePainContentName(
                    (int)viewModel.CurrentMeasurement.Measurement.CurrentValue,
                    viewModel.CurrentMeasurement.Measurement.MeasurementTypeId);
                analyticsService.LogClick(itemName, itemValue);
            }
        }

        /// <summary>
        /// Places the large thumb through its top margin so the value stays put across layout
        /// passes. The centered position is (10 − rate) × H / 10 − thumb/2; with H 500 and thumb
        /// 100, rate 4 gives 300 − 50 = 250.
        /// </summary>
        private void PositionSliderFromRate(int rate)
        {
            var measure = flBigSlide.LayoutParameters.Height;

            // Multiplying before dividing keeps integer precision; (10 − rate) / 10 alone would be
            // 0 for every rate above 0.
            var topMargin = (10 - rate) * measure / 10 - (btnSliderBig.LayoutParameters.Height / 2);

            // The ends are clamped so the thumb stays inside the frame. Rate 10 gives 0 instead of
            // −50, and rate 0 gives H − thumb (400) instead of 450.
            if (rate == 10)
            {
                topMargin = 0;
            }
            else if (rate == 0)
            {
                topMargin = measure - btnSliderBig.LayoutParameters.Height;
            }

            var layoutParams = (FrameLayout.LayoutParams)btnSliderBig.LayoutParameters;

            layoutParams.SetMargins(0, topMargin, 0, 0);

            // Assigning the params back makes the view lay itself out again with the new margin.
            btnSliderBig.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Same margin formula as PositionSliderFromRate, applied to the small thumb inside
        /// flSlide.
        /// </summary>
        private void PositionSmallSliderFromRate(int rate)
        {
            var measure = flSlide.LayoutParameters.Height;

            var topMargin = (10 - rate) * measure / 10 - btnSlider.LayoutParameters.Height / 2;

            if (rate == 10)
            {
                topMargin = 0;
            }

            // A separate if rather than else-if; since rate cannot be both 0 and 10, the result is
            // the same.
            if (rate == 0)
            {
                topMargin = measure - btnSlider.LayoutParameters.Height;
            }

            var layoutParams = (FrameLayout.LayoutParams)btnSlider.LayoutParameters;

            layoutParams.SetMargins(0, topMargin, 0, 0);

            btnSlider.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Underlines one range button and clears the rest: 1 for Year, 2 for Month, 3 for Three
        /// Months, 4 for To Date. Any other value changes nothing.
        /// </summary>
        private void UnderlineButton(int which)
        {
            switch (which)
            {
                case 1:

                    // The underline is a bit in PaintFlags; |= sets it and &= ~ clears it without
                    // touching the other flags.
                    btnYear.PaintFlags |= PaintFlags.UnderlineText;
                    btnMonth.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnToDate.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnThreeMonths.PaintFlags &= ~PaintFlags.UnderlineText;

                    break;
                case 2:

                    btnMonth.PaintFlags |= PaintFlags.UnderlineText;
                    btnYear.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnToDate.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnThreeMonths.PaintFlags &= ~PaintFlags.UnderlineText;

                    break;
                case 3:

                    btnThreeMonths.PaintFlags |= PaintFlags.UnderlineText;
                    btnMonth.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnToDate.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnYear.PaintFlags &= ~PaintFlags.UnderlineText;

                    break;
                case 4:

                    btnToDate.PaintFlags |= PaintFlags.UnderlineText;
                    btnYear.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnMonth.PaintFlags &= ~PaintFlags.UnderlineText;
                    btnThreeMonths.PaintFlags &= ~PaintFlags.UnderlineText;

                    break;
            }
        }

        /// <summary>
        /// Recolors region buttons from their text. A value above 0 gets the level-1 background and
        /// 0 or less gets level-0, with white text in both cases. Text must be blank or an integer,
        /// or int.Parse throws.
        /// </summary>
        private void PainDegree(List<Button> btnList)
        {
            foreach (var btn in btnList)
            {
                if (!string.IsNullOrWhiteSpace(btn.Text))
                {
                    btn.SetTextColor(Color.White);

                    var rate = int.Parse(btn.Text);

                    btn.SetBackgroundResource(rate > 0 ? Resource.Drawable.back_pain_level_1 : Resource.Drawable.back_pain_level_0);
                }
                else
                {
                    // A blank button gets "0" but keeps its current background until the next
                    // call.
                    btn.Text = "0";
                }
            }
        }

        /// <summary>
        /// Builds the analytics value as the region name followed by the value in parentheses, e.g.
        /// "LeftKneePain (6)". A type id with no case returns null.
        /// </summary>
        private string SetFirebasePainContentName(int painValue, int type)
        {
            string returnValue = null;

            switch (type)
            {
                case (int)MeasurementType.Head:
                    returnValue = "HeadPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.ShoulderLeft:
                    returnValue = "LeftShoulderPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.ShoulderRight:
                    returnValue = "RightShoulderPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.ElbowLeft:
                    returnValue = "LeftElbowPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.ElbowRight:
                    returnValue = "RightElbowPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.WristLeft:
                    returnValue = "LeftWristPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.WristRight:
                    returnValue = "RightWristPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.Chest:
                    returnValue = "ChestPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.Stomach:
                    returnValue = "StomachPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.HipLeft:
                    returnValue = "LeftHipPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.HipRight:
                    returnValue = "RightHipPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.KneeLeft:
                    returnValue = "LeftKneePain (" + painValue + ")";
                    break;
                case (int)MeasurementType.KneeRight:
                    returnValue = "RightKneePain (" + painValue + ")";
                    break;
                case (int)MeasurementType.AnkleLeft:
                    returnValue = "LeftAnklePain (" + painValue + ")";
                    break;
                case (int)MeasurementType.AnkleRight:
                    returnValue = "RightAnklePain (" + painValue + ")";
                    break;
                case (int)MeasurementType.Neck:
                    returnValue = "NeckPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.UpperBack:
                    returnValue = "UpperBackPain (" + painValue + ")";
                    break;
                case (int)MeasurementType.LowerBack:
                    returnValue = "LowerBackPain (" + painValue + ")";
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Shows the pain-meter hint once; later calls do nothing until isSliderInfoToastShown is
        /// cleared after a D-pad save.
        /// </summary>
        private void ShowSliderInfoToast()
        {
            if (isSliderInfoToastShown)
                return;

            isSliderInfoToastShown = true;

            PopupHelper.ShowToast(Activity, GetString(Resource.String.lbl_settings_pain_meter), ToastLength.Long);
        }

        /// <summary>
        /// Builds a plot with a dashed, diamond-marked line and a vertical axis fixed to 0–10. When
        /// isDateTime is true, a date axis covering the last 30 days is added. The vertical axis is
        /// added first so it is Axes[0] and the date axis Axes[1], the order SetSeriesAxis depends
        /// on.
        /// </summary>
        private PlotModel SetPlotModel(LineSeries normalPointsSeries, bool isDateTime)
        {
            var plotModel = new PlotModel
            {
                Background = OxyColors.Transparent,
                LegendTextColor = OxyColors.DimGray
            };

            // The line and marker use the same red as the notes and side labels (#f1511a).
            normalPointsSeries.LineStyle = LineStyle.Dash;
            normalPointsSeries.MarkerType = MarkerType.Diamond;
            normalPointsSeries.MarkerFill = OxyColor.FromRgb(241, 81, 26);
            normalPointsSeries.Color = OxyColor.FromRgb(241, 81, 26);

            var linearAxisVertical = new LinearAxis
            {
                MajorStep = 1,
                Title = "(pain level)",
                MaximumPadding = 0,
                Maximum = 10,
                Minimum = 0,
                MinimumPadding = 0,
                MinorStep = 1
            };

            plotModel.Axes.Add(linearAxisVertical);

            // SetSeriesAxis reads Axes[1] as a DateTimeAxis, so callers that use it must pass
            // true.
            if (isDateTime)
            {
                plotModel.Axes.Add(new DateTimeAxis
                {
                    StringFormat = "MMMdd",
                    Maximum = DateTimeAxis.ToDouble(DateTime.Now.Date),
                    Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30).Date)
                });
            }

            plotModel.PlotAreaBorderColor = OxyColors.DimGray;
            plotModel.TextColor = OxyColors.DimGray;
            plotModel.Series.Add(normalPointsSeries);

            return plotModel;
        }

        /// <summary>
        /// Adjusts the axes of the model SetPlotModel built. It sets x intervals and label format
        /// from intervalType, picks the x window from graphType, turns off zoom and pan, and
        /// redraws. yInterval replaces the vertical step of 1 from SetPlotModel; every caller
        /// passes 2.
        /// </summary>
        private void SetSeriesAxis(
            PlotView plotView,
            LineSeries normalPointsSeries,
            DateTimeIntervalType intervalType,
            double xInterval,
            double yInterval,
            GraphType graphType)
        {
            if (plotView == null)
                return;

            // Reaches the axes by index, relying on the order SetPlotModel adds them.
            var xAxis = (DateTimeAxis)plotView.Model.Axes[1];
            var yAxis = (LinearAxis)plotView.Model.Axes[0];

            if (xAxis != null)
            {
                xAxis.Position = AxisPosition.Bottom;
                // One number drives IntervalLength and both steps; for example, the monthly view
                // passes 3 with Days intervals.
                xAxis.IntervalLength = xInterval;
                xAxis.MajorStep = xInterval;
                xAxis.MinorStep = xInterval;
                xAxis.MinorIntervalType = intervalType;
                xAxis.IntervalType = intervalType;
                xAxis.MajorGridlineStyle = LineStyle.Solid;
                xAxis.MajorGridlineColor = OxyColors.DimGray;
                xAxis.MinorGridlineStyle = LineStyle.Solid;
                xAxis.MinorGridlineColor = OxyColors.DimGray;

                // Days and Weeks show month and day, Months shows only the month name, and any
                // other interval type uses a full numeric date.
                switch (intervalType)
                {
                    case DateTimeIntervalType.Days:
                        xAxis.StringFormat = "MMMdd";
                        break;
                    case DateTimeIntervalType.Weeks:
                        xAxis.StringFormat = "MMMdd";
                        break;
                    case DateTimeIntervalType.Months:
                        xAxis.StringFormat = "MMM";
                        break;
                    default:
                        xAxis.StringFormat = "MM/dd/yy";
                        break;
                }

                // With no points, the x window stays at the 30-day range from SetPlotModel.
                if (normalPointsSeries.Points.Count > 0)
                {
                    switch (graphType)
                    {
                        case GraphType.Monthly:
                            xAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            xAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30));
                            break;
                        case GraphType.Quarterly:
                            xAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            xAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-90));
                            break;
                        case GraphType.Yearly:
                            // Yearly example: a latest point on day D gives a window from D − 335
                            // to D + 10.
                            xAxis.Maximum = normalPointsSeries.Points.Max(x => x.X) + 10;
                            xAxis.Minimum = normalPointsSeries.Points.Max(x => x.X) - 335;
                            break;
                        case GraphType.ToDate:
                            xAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            // To-date starts 10 days before the earliest point so the first marker
                            // is not on the edge.
                            xAxis.Minimum = normalPointsSeries.Points.Min(x => x.X) - 10;
                            break;
                    }
                }

                xAxis.IsZoomEnabled = false;
                xAxis.IsPanEnabled = false;
            }

            if (yAxis != null)
            {
                yAxis.Position = AxisPosition.Left;
                yAxis.MinorStep = yInterval;
                yAxis.MajorStep = yInterval;
                yAxis.IntervalLength = yInterval;
                yAxis.MajorGridlineStyle = LineStyle.Solid;
                yAxis.MajorGridlineColor = OxyColors.DimGray;
                yAxis.MinorGridlineStyle = LineStyle.Solid;
                yAxis.MinorGridlineColor = OxyColors.DimGray;
                yAxis.Minimum = 0;
                yAxis.Maximum = 10;
                yAxis.IsZoomEnabled = false;
                yAxis.IsPanEnabled = false;
            }

            // InvalidatePlot(true) redraws with the changed data; ResetAllAxes then returns the
            // axes to the configured ranges.
            plotView.InvalidatePlot(true);

            plotView.Model.ResetAllAxes();
        }
    }
}
