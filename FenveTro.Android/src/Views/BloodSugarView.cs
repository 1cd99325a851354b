/*
 * Drives the blood sugar measurement screen: it inflates the view, styles its text, and loads
 * before-breakfast and after-dinner chart data on a background thread, then draws the monthly
 * charts on the UI thread. Four range buttons rebuild two OxyPlot charts, one per measurement
 * type, through SetPlotModel, SetYAxisIntervals and SetSeriesAxis, and underline the active range.
 * Each value field works with its update button as a two-step editor: the first click snapshots
 * and clears the field, and Enter or a second click validates and sends the value through the view
 * model. A tap on the root layout cancels editing and restores the snapshots. Four checkboxes act
 * as a single-choice group that saves a diabetes type.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using FFImageLoading;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// MvvmCross presents this fragment for MeasurementsViewModel, which becomes the ViewModel cast
    /// in OnCreateView.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(MeasurementsViewModel))]
    public class BloodSugarView : BaseOFragment
    {
        /// <summary>
        /// Built lazily by ShowSugarLevelInputErrorDialog and reused for later input errors.
        /// </summary>
        AlertDialog.Builder errorDialog;
        MeasurementsViewModel viewModel;
        Button btnToDate, btnMonth, btnThreeMonths, btnYear, btnGraph;
        View btnUpdateBefore, btnUpdateAfter;
        /// <summary>
        /// Value fields stay disabled until Update enables them. Each one's Enter key-down triggers
        /// a save.
        /// </summary>
        EditText etBeforeEdit, etAfterEdit;
        CheckBox cbYes1, cbYes2, cbNo, cbUnsure;
        /// <summary>
        /// The same four checkboxes in one list, so CbAll_CheckedChange can uncheck every box
        /// except the one just checked.
        /// </summary>
        List<CheckBox> listCheckBoxes;
        /// <summary>
        /// True means the next after-dinner update click starts editing; false means it saves the
        /// typed value instead.
        /// </summary>
        bool isAfterOnUpdate = true;
        bool isBeforeOnUpdate = true;
        PlotView plotView;
        PlotView plotView2;
        RelativeLayout relativeLayout3;
        RelativeLayout rlRoot;
        /// <summary>
        /// Text the field held when editing started; RootLayout_Touch restores it, and the save
        /// path sets it to null so nothing is restored over a sent value.
        /// </summary>
        string? oldAfter;
        string? oldBefore;
        /// <summary>
        /// Value written back to a field when a save fails; the after-dinner handler reads it from
        /// the stored measurement before sending.
        /// </summary>
        int oldValue;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflating through MvvmCross binding lets layout bindings attach to the view model.
            var view = this.BindingInflate(Resource.Layout.view_blood_sugar, null);

            analyticsService.LogScreen("BloodSugarMeasurement");
            viewModel = (MeasurementsViewModel)ViewModel;
            // The shared menu adapter's selection is set and the menu is refreshed, so the side
            // menu highlights this screen.
            MeasurementsMenuAdapter.SelectedItem = 4;
            MeasurementsView.MeasurementsMenuAdapter?.NotifyDataSetChanged();
            var tvHeader1Tab = view.FindViewById<TextView>(Resource.Id.tvHeader1Tab);
            var tvInstruction = view.FindViewById<TextView>(Resource.Id.tvInstruction);
            var tvQuestion1 = view.FindViewById<TextView>(Resource.Id.tvQuestion1);
            var tvQuestionTablet = view.FindViewById<TextView>(Resource.Id.tvQuestionTablet);
            var tvBefore = view.FindViewById<TextView>(Resource.Id.tvBefore);
            var tvAfter = view.FindViewById<TextView>(Resource.Id.tvAfter);
            var tvBeforeText = view.FindViewById<TextView>(Resource.Id.tvBeforeText);
            var tvAfterText = view.FindViewById<TextView>(Resource.Id.tvAfterText);
            var tvHeaderBTab = view.FindViewById<TextView>(Resource.Id.tvHeaderBTab);
            btnUpdateAfter = view.FindViewById(Resource.Id.btnUpdateAfter);
            btnUpdateBefore = view.FindViewById(Resource.Id.btnUpdateBefore);
            btnGraph = view.FindViewById<Button>(Resource.Id.btnGraph);
            btnToDate = view.FindViewById<Button>(Resource.Id.btnToDate);
            btnYear = view.FindViewById<Button>(Resource.Id.btnYear);
            btnThreeMonths = view.FindViewById<Button>(Resource.Id.btnThreeMonths);
            btnMonth = view.FindViewById<Button>(Resource.Id.btnMonth);
            etBeforeEdit = view.FindViewById<EditText>(Resource.Id.etBeforeEdit);
            etAfterEdit = view.FindViewById<EditText>(Resource.Id.etAfterEdit);
            cbNo = view.FindViewById<CheckBox>(Resource.Id.cbNo);
            cbUnsure = view.FindViewById<CheckBox>(Resource.Id.cbUnsure);
            cbYes1 = view.FindViewById<CheckBox>(Resource.Id.cbYes1);
            cbYes2 = view.FindViewById<CheckBox>(Resource.Id.cbYes2);
            plotView = view.FindViewById<PlotView>(Resource.Id.plotView);
            plotView2 = view.FindViewById<PlotView>(Resource.Id.plotView2);
            // The list order has no effect on behaviour, because the handler compares checkbox
            // ids.
            listCheckBoxes = new List<CheckBox> {
                cbNo, cbUnsure, cbYes1, cbYes2
            };
            // Each tag is the diabetes type that CbAll_CheckedChange converts and sends: unsure is
            // -1, no is 0, and the two yes boxes are 1 and 2.
            cbNo.Tag = 0;
            cbUnsure.Tag = -1;
            cbYes1.Tag = 1;
            cbYes2.Tag = 2;



            // relativeLayout3 is the panel that BtnGraph_Click shows and hides. It may be absent
            // from the inflated layout, hence the null checks.
            relativeLayout3 = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout3);
            rlRoot = view.FindViewById<RelativeLayout>(Resource.Id.rlRoot);
            if (relativeLayout3 != null)
            {
                var r = this.Resources;

                var resID = Resource.Drawable.bs_dark;

                // InSampleSize 2 halves both bitmap dimensions, which is a quarter of the pixels.
                // InScaled false skips density scaling, so the decoded size follows the resource
                // only.
                var options = new BitmapFactory.Options();
                options.InSampleSize = 2;
                options.InScaled = false;
                using var bitmap = BitmapFactory.DecodeResource(r, resID, options);
                using Drawable d = new BitmapDrawable(this.Resources, bitmap);
                relativeLayout3.Background = d;
            }
            Color darkBlue = Color.ParseColor("#2ba9e0");
            Color orange = Color.ParseColor("#f1511a");

            // Which question view exists depends on the inflated layout. When tvQuestion1 is
            // missing, this branch relies on tvQuestionTablet and tvInstruction being present.
            if (tvQuestion1 != null)
            {
                tvQuestion1.Text = "DO\nYOU\nHAVE\nDIABETES?";
                tvQuestion1.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                tvHeaderBTab.SetTextColor(darkBlue);
                tvHeaderBTab.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }
            else
            {
                tvQuestionTablet.Text = "DO YOU\nHAVE DIABETES?";
                tvQuestionTablet.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                tvInstruction.Text = "USE THE BUTTONS BEOW TO UPDATE YOUR BLOOD SUGAR\nLEVELS BEFORE BREAKFAST AND AFTER DINNER.";
            }
            tvHeader1Tab.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            tvBefore.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvAfter.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            etBeforeEdit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            etAfterEdit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbNo.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbUnsure.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbYes1.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbYes2.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            tvBeforeText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvAfterText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // The header turns blue only for layouts other than normal size.
            if (Session.ScreenLayout != ScreenLayout.SizeNormal)
            {
                tvHeader1Tab.SetTextColor(darkBlue);
            }
            tvBefore.SetTextColor(orange);
            tvAfter.SetTextColor(orange);
            etAfterEdit.SetTextColor(orange);
            etBeforeEdit.SetTextColor(orange);
            etAfterEdit.SetHintTextColor(orange);
            etBeforeEdit.SetHintTextColor(orange);
            tvBeforeText.SetTextColor(orange);
            tvAfterText.SetTextColor(orange);

            // A view model already in error shows the error message. If the session also reports
            // an expectation failure, the user is logged out, credentials are cleared and the
            // activity closes before the message is shown.
            if (viewModel.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    viewModel.Logout();
                    SecurityContext.Clear();
                    Activity.Finish();
                }
                ErrorHandling.ShowErrorMessage("Blood Sugar", Activity, true);
            }
            else
            {
                // Both measurement types are fetched off the UI thread, one after the other, into
                // the single ChartValues list.
                Task.Run(() =>
                {
                    viewModel.GetChartData(MVVM.Enums.MeasurementType.BloodSugarBeforeBreakfast);
                    // The before-breakfast values are copied before the second GetChartData call,
                    // so they survive whatever that call leaves in ChartValues.
                    var before = new List<MeasurementChartValueModel>(viewModel.ChartValues);
                    viewModel.GetChartData(MVVM.Enums.MeasurementType.BloodSugarAfterDinner);
                    // Union merges the two sets and drops entries that compare equal. ToList
                    // materialises the result, so clearing the copy afterwards does not affect
                    // ChartValues.
                    viewModel.ChartValues = viewModel.ChartValues.Union(before).ToList();
                    before.Clear();

                }).ContinueWith(t => { Activity.RunOnUiThread(() => BtnMonth_Click(this, EventArgs.Empty)); });
            }

            return view;
        }

        /// <summary>
        /// Every handler attached here is detached in OnPause, so pausing and resuming does not
        /// subscribe a handler twice.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // when the keyboard shows, the activity layout will be resized 
            // instead of panning
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);

            cbYes2.CheckedChange += CbAll_CheckedChange;
            cbNo.CheckedChange += CbAll_CheckedChange;
            cbYes1.CheckedChange += CbAll_CheckedChange;
            cbUnsure.CheckedChange += CbAll_CheckedChange;

            btnUpdateAfter.Click += BtnUpdateAfter_Click;
            btnUpdateBefore.Click += BtnUpdateBefore_Click;
            btnToDate.Click += BtnToDate_Click;
            btnMonth.Click += BtnMonth_Click;
            btnMonth.FocusChange += btnMonth_FocusChange;
            btnThreeMonths.Click += BtnThreeMonths_Click;
            btnThreeMonths.FocusChange += btnThreeMonths_FocusChange;
            btnYear.Click += BtnYear_Click;
            btnYear.FocusChange += btnYear_FocusChange;
            etAfterEdit.KeyPress += EtAfterEdit_KeyPress;
            etBeforeEdit.KeyPress += EtBeforeEdit_KeyPress;
            // ErrorHandling.Refresh is a static event, so detaching it in OnPause stops a paused
            // fragment from reattaching itself.
            ErrorHandling.Refresh += ErrorHandling_Refresh;
            if (btnGraph != null)
            {
                btnGraph.Click += BtnGraph_Click;
            }
            rlRoot.Touch += RootLayout_Touch;
        }

        public override void OnPause()
        {
            base.OnPause();

            cbYes2.CheckedChange -= CbAll_CheckedChange;
            cbNo.CheckedChange -= CbAll_CheckedChange;
            cbYes1.CheckedChange -= CbAll_CheckedChange;
            cbUnsure.CheckedChange -= CbAll_CheckedChange;

            btnUpdateAfter.Click -= BtnUpdateAfter_Click;
            btnUpdateBefore.Click -= BtnUpdateBefore_Click;
            btnToDate.Click -= BtnToDate_Click;
            btnMonth.Click -= BtnMonth_Click;
            btnMonth.FocusChange -= btnMonth_FocusChange;
            btnThreeMonths.Click -= BtnThreeMonths_Click;
            btnThreeMonths.FocusChange -= btnThreeMonths_FocusChange;
            btnYear.Click -= BtnYear_Click;
            btnYear.FocusChange -= btnYear_FocusChange;
            etAfterEdit.KeyPress -= EtAfterEdit_KeyPress;
            etBeforeEdit.KeyPress -= EtBeforeEdit_KeyPress;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
            if (btnGraph != null)
            {
                btnGraph.Click -= BtnGraph_Click;
            }
            rlRoot.Touch -= RootLayout_Touch;
        }

        /// <summary>
        /// On a finger-down anywhere in the root layout, both editors are cancelled. Fields revert
        /// to their snapshots when one exists, fields are disabled, update buttons return to the
        /// idle drawable, and both flags go back to start-edit mode.
        /// </summary>
        private void RootLayout_Touch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Down)
            {
                if (!string.IsNullOrWhiteSpace(oldAfter)) etAfterEdit.Text = oldAfter;
                etAfterEdit.Enabled = false;
                btnUpdateAfter.SetBackgroundResource(Resource.Drawable.updateDisabled);

                if (!string.IsNullOrWhiteSpace(oldBefore)) etBeforeEdit.Text = oldBefore;
                etBeforeEdit.Enabled = false;
                btnUpdateBefore.SetBackgroundResource(Resource.Drawable.updateDisabled);

                isBeforeOnUpdate = true;
                isAfterOnUpdate = true;
            }
            // The keyboard is hidden on every touch event, not only on finger-down.
            LayoutMethods.HideSoftInput(Activity, null);
        }

        /// <summary>
        /// Detaching and reattaching the same fragment recreates its view, so OnCreateView runs
        /// again and reloads the chart data. ExecutePendingTransactions makes that happen at once
        /// rather than on a later loop pass.
        /// </summary>
        private void ErrorHandling_Refresh(object sender, bool e)
        {
            Activity.SupportFragmentManager
                .BeginTransaction()
                .Detach(this)
                .Attach(this)
                .Commit();
            Activity.SupportFragmentManager.ExecutePendingTransactions();

        }

        private async void EtBeforeEdit_KeyPress(object sender, View.KeyEventArgs e)
        {
            // Validation runs only for an Enter key-down, because of short-circuiting. Ordinary
            // typing never triggers the error dialog, and such keys are left unhandled so the
            // field processes them.
            if ((e.Event.Action != KeyEventActions.Down || e.KeyCode != Keycode.Enter)
                    || !IsBloodSugarLevelValid(sender as EditText))
            {
                e.Handled = false;
            }
            else
            {
                // The button goes back to start-edit mode before the value is parsed, so a blank
                // or unparsable entry still ends the edit.
                isBeforeOnUpdate = true;
                btnUpdateBefore.SetBackgroundResource(Resource.Drawable.updateDisabled);
                LayoutMethods.HideSoftInput(Activity, null);
                {
                    var edit = (TextView)sender;
                    if (string.IsNullOrWhiteSpace(edit?.Text)) return;
                    // Clearing oldBefore means a later root tap keeps whatever is now in the field
                    // instead of restoring the earlier snapshot.
                    oldValue = 0;
                    oldBefore = null;
                    // On a parse failure TryParse leaves value at 0, so the field shows "0" and
                    // nothing is sent. For example, "9x" becomes "0".
                    if (!int.TryParse(edit.Text, out int value))
                    {
                        edit.Text = value.ToString();
                        return;
                    }
                    // Entries above 999 are dropped without a message; "1200" passes the length
                    // check but is never sent.
                    if (value > 999) return;

                    Activity.RunOnUiThread(() =>
                    {
                        PopupHelper.ShowLoadingDialog(Activity, "Loading");
                        btnUpdateBefore.SetBackgroundResource(Resource.Drawable.updateDisabled);
                    });
                    // The update call is blocking, so it runs on the thread pool while the loading
                    // dialog stays visible.
                    await Task.Run(() =>
                    {
                        viewModel.MeasurementsUpdateBeforeMealBS(value);
                    });

                    // The result is handled back on the UI thread. On error the field is rewritten
                    // and the error message is shown. The field is disabled and the loading dialog
                    // dismissed either way.
                    Activity.RunOnUiThread(() =>
                    {
                        if (viewModel.HasException)
                        {
                            if (SessionContext.HasExpectationFailed)
                            {
                                viewModel.Logout();
                                MVVM.SecurityContext.Clear();
                                Activity.Finish();
                            }
                            etBeforeEdit.Text = oldValue.ToString();
                            ErrorHandling.ShowErrorMessage("Blood Sugar", Activity, true);
                        }
                        edit.Enabled = false;
                        PopupHelper.DismissLoadingDialog(Activity);
                    });
                }
            }
        }

        /// <summary>
        /// Mirrors EtBeforeEdit_KeyPress for the after-dinner value. The difference is that the
        /// rollback value comes from the stored after-dinner measurement.
        /// </summary>
        private async void EtAfterEdit_KeyPress(object sender, View.KeyEventArgs e)
        {
            if ((e.Event.Action != KeyEventActions.Down || e.KeyCode != Keycode.Enter)
                    || !IsBloodSugarLevelValid(sender as EditText))
            {
                e.Handled = false;
            }
            else
            {
                isAfterOnUpdate = true;
                btnUpdateAfter.SetBackgroundResource(Resource.Drawable.updateDisabled);
                var edit = (TextView)sender;

                LayoutMethods.HideSoftInput(Activity, null);

                if (string.IsNullOrWhiteSpace(edit.Text)) return;
                oldValue = 0;
                // oldValue is the CurrentValue of the first after-dinner entry in BloodSugarModel,
                // or 0 when there is no model. It becomes the field text if the save fails.
                oldValue = (viewModel.BloodSugarModel == null) ? 0 : (int)viewModel.BloodSugarModel.Measurements
                                                           .FirstOrDefault(x => x.Measurement.MeasurementTypeId == (int)MVVM.Enums.MeasurementType.BloodSugarAfterDinner)
                                                           .Measurement.CurrentValue;
                // The initial value is replaced by TryParse's out argument in every case, so it is
                // 0 when parsing fails.
                var value = oldValue;
                oldAfter = null;
                if (!int.TryParse(edit.Text, out value))
                {
                    edit.Text = value.ToString();
                    return;
                }
                if (value > 999) return;

                Activity.RunOnUiThread(() =>
                {
                    PopupHelper.ShowLoadingDialog(Activity, "Loading");
                    btnUpdateAfter.SetBackgroundResource(Resource.Drawable.updateDisabled);
                });


                await Task.Run(() =>
                {
                    viewModel.MeasurementsUpdateAfterMealBS(value);
                });

                Activity.RunOnUiThread(() =>
                {

                    if (viewModel.HasException)
                    {
                        if (SessionContext.HasExpectationFailed)
                        {
                            viewModel.Logout();
                            MVVM.SecurityContext.Clear();
                            Activity.Finish();
                        }
                        etAfterEdit.Text = oldValue.ToString();
                        ErrorHandling.ShowErrorMessage("Blood Sugar", Activity, true);
                    }
                    edit.Enabled = false;
                    PopupHelper.DismissLoadingDialog(Activity);
                });
            }
        }

        /// <summary>
        /// Toggles the graph panel. While it is visible, btnGraph is pushed left by the panel's
        /// layout width, shows the hide drawable, and both editors and update buttons are disabled.
        /// Hiding reverses all of these.
        /// </summary>
        private void BtnGraph_Click(object sender, EventArgs e)
        {
            var layoutParams = (RelativeLayout.LayoutParams)btnGraph.LayoutParameters;
            if (relativeLayout3.Visibility == ViewStates.Gone || relativeLayout3.Visibility == ViewStates.Invisible)
            {
                analyticsService.LogClick("BloodSugarGraphButton");
                relativeLayout3.Visibility = ViewStates.Visible;
                layoutParams.RightMargin = relativeLayout3.LayoutParameters.Width;
                btnGraph.LayoutParameters = layoutParams;
                btnGraph.SetBackgroundResource(Resource.Drawable.hideGraph);
                btnUpdateAfter.Enabled = btnUpdateBefore.Enabled = etAfterEdit.Enabled = etBeforeEdit.Enabled = false;
            }
            else
            {
                relativeLayout3.Visibility = ViewStates.Invisible;
                layoutParams.RightMargin = 0;
                btnGraph.LayoutParameters = layoutParams;
                btnGraph.SetBackgroundResource(Resource.Drawable.showGraph);
                btnUpdateAfter.Enabled = btnUpdateBefore.Enabled = etAfterEdit.Enabled = etBeforeEdit.Enabled = true;
            }
        }

        /// <summary>
        /// Yearly range: each chart gets its own series from GetYearlyChartData. The top chart is
        /// before breakfast and the bottom after dinner. Both use a 31-step month-based x axis and
        /// a y step sized from their own data.
        /// </summary>
        private void BtnYear_Click(object sender, EventArgs e)
        {
            // The old model's series are cleared before a new model replaces it. This and the next
            // two steps must run in this order, because SetSeriesAxis reads the axes that
            // SetPlotModel created.
            plotView.Model?.Series.Clear();
            var valuesDateTimesWithType = viewModel.GetYearlyChartData().Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarBeforeBreakfast).ToList();
            var normalPointsDateTimeSeries = new LineSeries();

            foreach (var obj in valuesDateTimesWithType)
            {
                normalPointsDateTimeSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
            }

            plotView.Model = SetPlotModel(normalPointsDateTimeSeries, true);
            var yGridLinesInterval = SetYAxisIntervals(normalPointsDateTimeSeries);
            SetSeriesAxis(plotView, normalPointsDateTimeSeries, DateTimeIntervalType.Months, 31, yGridLinesInterval, GraphType.Yearly);

            var valuesDateTimesWithType2 = viewModel.GetYearlyChartData().Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarAfterDinner);
            var normalPointsDateTimeSeries2 = new LineSeries();

            foreach (var obj in valuesDateTimesWithType2)
            {
                normalPointsDateTimeSeries2.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
            }

            plotView2.Model = SetPlotModel(normalPointsDateTimeSeries2, true);
            var yGridLinesInterval2 = SetYAxisIntervals(normalPointsDateTimeSeries2);
            SetSeriesAxis(plotView2, normalPointsDateTimeSeries2, DateTimeIntervalType.Months, 31, yGridLinesInterval2, GraphType.Yearly);

            UnderlineButton(1);
        }

        /// <summary>
        /// Monthly range, also the first view drawn after loading. The null check on plotView
        /// covers the call from OnCreateView's continuation. The before-breakfast chart steps by 3
        /// days and the after-dinner chart by 7.
        /// </summary>
        private void BtnMonth_Click(object sender, EventArgs e)
        {
            if (plotView != null)
            {
                plotView.Model?.Series.Clear();
                var valuesDateTimesWithType = viewModel.GetMonthlyChartData().Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarBeforeBreakfast).ToList();
                var normalPointsDateTimeSeries = new LineSeries();

                foreach (var obj in valuesDateTimesWithType)
                {
                    normalPointsDateTimeSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
                }

                plotView.Model = SetPlotModel(normalPointsDateTimeSeries, true);
                var yGridLinesInterval = SetYAxisIntervals(normalPointsDateTimeSeries);
                SetSeriesAxis(plotView, normalPointsDateTimeSeries, DateTimeIntervalType.Days, 3, yGridLinesInterval, GraphType.Monthly);

                var valuesDateTimesWithType2 = viewModel.GetMonthlyChartData().Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarAfterDinner);
                var normalPointsDateTimeSeries2 = new LineSeries();

                foreach (var obj in valuesDateTimesWithType2)
                {
                    normalPointsDateTimeSeries2.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
                }

                plotView2.Model = SetPlotModel(normalPointsDateTimeSeries2, true);
                var yGridLinesInterval2 = SetYAxisIntervals(normalPointsDateTimeSeries2);
                SetSeriesAxis(plotView2, normalPointsDateTimeSeries2, DateTimeIntervalType.Days, 7, yGridLinesInterval2, GraphType.Monthly);

                UnderlineButton(2);
            }

        }

        /// <summary>
        /// Quarterly range: week-based x axes, with a step of 14 on the before-breakfast chart and
        /// 28 on the after-dinner chart.
        /// </summary>
        private void BtnThreeMonths_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();
            var valuesDateTimesWithType = viewModel.GetQuarterlyChartData().Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarBeforeBreakfast).ToList();
            var normalPointsDateTimeSeries = new LineSeries();

            foreach (var obj in valuesDateTimesWithType)
            {
                normalPointsDateTimeSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
            }

            plotView.Model = SetPlotModel(normalPointsDateTimeSeries, true);
            var yGridLinesInterval = SetYAxisIntervals(normalPointsDateTimeSeries);
            SetSeriesAxis(plotView, normalPointsDateTimeSeries, DateTimeIntervalType.Weeks, 14, yGridLinesInterval, GraphType.Quarterly);

            var valuesDateTimesWithType2 = viewModel.GetQuarterlyChartData().Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarAfterDinner);
            var normalPointsDateTimeSeries2 = new LineSeries();

            foreach (var obj in valuesDateTimesWithType2)
            {
                normalPointsDateTimeSeries2.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
            }

            plotView2.Model = SetPlotModel(normalPointsDateTimeSeries2, true);
            var yGridLinesInterval2 = SetYAxisIntervals(normalPointsDateTimeSeries2);
            SetSeriesAxis(plotView2, normalPointsDateTimeSeries2, DateTimeIntervalType.Weeks, 28, yGridLinesInterval2, GraphType.Quarterly);

            UnderlineButton(3);
        }

        /// <summary>
        /// Keyboard or D-pad focus on a range button only moves the underline; the chart is redrawn
        /// only on click.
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
        /// To-date range: uses the full ChartValues loaded in OnCreateView rather than a range
        /// query. Both charts get a fixed y step of 50 instead of SetYAxisIntervals.
        /// </summary>
        private void BtnToDate_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();
            var valuesDateTimesWithType = viewModel.ChartValues.Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarBeforeBreakfast).ToList();
            var normalPointsDateTimeSeries = new LineSeries();

            foreach (var obj in valuesDateTimesWithType)
            {
                normalPointsDateTimeSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
            }

            plotView.Model = SetPlotModel(normalPointsDateTimeSeries, true);
            // For ToDate, SetSeriesAxis starts the x axis 10 days before the earliest point and
            // ends it a day after now.
            SetSeriesAxis(plotView, normalPointsDateTimeSeries, DateTimeIntervalType.Weeks, 28, 50, GraphType.ToDate);


            var valuesDateTimesWithType2 = viewModel.ChartValues.Where(x => x.Type == MVVM.Enums.MeasurementType.BloodSugarAfterDinner);
            var normalPointsDateTimeSeries2 = new LineSeries();

            foreach (var obj in valuesDateTimesWithType2)
            {
                normalPointsDateTimeSeries2.Points.Add(new DataPoint(DateTimeAxis.ToDouble(obj.CreatedOn), obj.Value));
            }

            plotView2.Model = SetPlotModel(normalPointsDateTimeSeries2, true);
            SetSeriesAxis(plotView2, normalPointsDateTimeSeries2, DateTimeIntervalType.Weeks, 28, 50, GraphType.ToDate);

            UnderlineButton(4);
        }

        /// <summary>
        /// Two-state button. While isAfterOnUpdate is true, a click opens the editor through
        /// Update. Otherwise it fakes an Enter key-down on the field, which runs the same
        /// validation and save path as the keyboard.
        /// </summary>
        private void BtnUpdateAfter_Click(object sender, EventArgs e)
        {
            if (isAfterOnUpdate)
            {
                analyticsService.LogClick("BloodSugarAfterMealUpdateButton");
                // The flag returns to true only when the key handler accepts the input. After a
                // too-short entry the next click tries to save again instead of reopening the
                // editor.
                isAfterOnUpdate = false;
                Update(sender as View, etAfterEdit, (int)MVVM.Enums.MeasurementType.BloodSugarAfterDinner);
            }
            else
            {
                analyticsService.LogClick("BloodSugarAfterMealSaveButton");
                EtAfterEdit_KeyPress(etAfterEdit, new View.KeyEventArgs(true, Keycode.Enter, new KeyEvent(KeyEventActions.Down, Keycode.Enter)));
            }
        }

        private void BtnUpdateBefore_Click(object sender, EventArgs e)
        {
            if (isBeforeOnUpdate)
            {
                analyticsService.LogClick("BloodSugarBeforeMealUpdateButton");
                isBeforeOnUpdate = false;
                Update(sender as View, etBeforeEdit, (int)MVVM.Enums.MeasurementType.BloodSugarBeforeBreakfast);
            }
            else
            {
                analyticsService.LogClick("BloodSugarBeforeMealSaveButton");
                EtBeforeEdit_KeyPress(etBeforeEdit, new View.KeyEventArgs(true, Keycode.Enter, new KeyEvent(KeyEventActions.Down, Keycode.Enter)));
            }
        }

        /// <summary>
        /// Rejects fewer than two characters. For example, "7" clears the field, shows the error
        /// dialog and returns false, while "45" or "150" pass. The numeric range is checked later
        /// by the key handlers.
        /// </summary>
        private bool IsBloodSugarLevelValid(EditText et_bloodSugarLevel)
        {
            if (et_bloodSugarLevel.Text.Length < 2)
            {
                et_bloodSugarLevel.Text = "";
                ShowSugarLevelInputErrorDialog(Activity.GetString(Resource.String.err_bloodSugarLevel_should_be_minimum_45));
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// The builder is created once with the first message and reused. Each Show call creates
        /// and displays a new dialog from it.
        /// </summary>
        private void ShowSugarLevelInputErrorDialog(string errorMessage)
        {
            if (errorDialog == null)
            {
                errorDialog = new AlertDialog.Builder(Activity, Resource.Style.AlertDialogStyle);
                errorDialog.SetMessage(errorMessage);
                errorDialog.SetPositiveButton("OK", (sender, e) => { });
            }
            errorDialog.Show();
        }

        /// <summary>
        /// Makes the four checkboxes behave as a single-choice group that saves the checked
        /// diabetes type. Uncheck events, including those this handler causes, fail the IsChecked
        /// test and do nothing.
        /// </summary>
        private async void CbAll_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (e.IsChecked && checkBox?.Tag != null)
            {
                PopupHelper.ShowLoadingDialog(Activity, "Loading");

                // The tag set in OnCreateView is the value sent. It also picks the analytics name;
                // a tag outside -1 to 2 would be logged with an empty name.
                int diabetesType = Convert.ToInt32(checkBox.Tag);
                string analyticsButtonName = "";
                switch (diabetesType)
                {
                    case -1: analyticsButtonName = "DiabetUnsureButton"; break;
                    case 0: analyticsButtonName = "DiabetNoButton"; break;
                    case 1: analyticsButtonName = "DiabetYesType1Button"; break;
                    case 2: analyticsButtonName = "DiabetYesType2Button"; break;
                }
                analyticsService.LogClick(analyticsButtonName);

                // Unchecking the other boxes raises their CheckedChange with IsChecked false,
                // which returns at once, so this loop does not recurse into another save.
                foreach (var cb in listCheckBoxes)
                {
                    if (cb.Id != checkBox.Id && cb.Checked)
                    {
                        cb.Checked = false;
                    }
                }

                // The save is awaited before the dialog is dismissed. On error the checkbox is
                // unchecked again and the message is shown; that uncheck also re-enters this
                // handler as a no-op.
                await viewModel.MeasurementsUpdateDiabetesType(diabetesType);
                PopupHelper.DismissLoadingDialog(Activity);
                Activity.RunOnUiThread(() =>
                {
                    if (viewModel.HasException)
                    {
                        if (e.IsChecked)
                        {
                            checkBox.Checked = false;
                        }
                        ErrorHandling.ShowErrorMessage("Blood Sugar", Activity, true);
                    }
                });
            }
        }

        /// <summary>
        /// Builds a fresh model around the series and styles it as a dashed line with diamond
        /// markers. RGB 241, 81, 26 equals the orange "#f1511a" used for the text. Axes are added
        /// linear first and date second, which SetSeriesAxis relies on when it reads Axes[0] and
        /// Axes[1].
        /// </summary>
        private PlotModel SetPlotModel(LineSeries normalPointsSeries, bool isDateTime)
        {
            PlotModel Model = new PlotModel();
            Model.Background = OxyColors.Transparent;
            Model.LegendTextColor = OxyColors.DimGray;
            normalPointsSeries.LineStyle = LineStyle.Dash;
            normalPointsSeries.MarkerType = MarkerType.Diamond;
            normalPointsSeries.MarkerFill = OxyColor.FromRgb(241, 81, 26);
            normalPointsSeries.Color = OxyColor.FromRgb(241, 81, 26);

            LinearAxis ylinearAxis = new LinearAxis
            {
                MajorStep = 20,
                Title = "(mg/dL)",
                MaximumPadding = 0,
                MinimumPadding = 0,
                MinorStep = 5
            };
            // The y range is padded by 20 on each side and never goes below 0. Points from 90 to
            // 180 give 70 to 200, while a lowest point of 15 gives a minimum of 0.
            double minimum = 0;
            if (normalPointsSeries.Points.Count > 0)
            {
                minimum = normalPointsSeries.Points.Min(x => x.Y) - 20;
                ylinearAxis.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 20;
                ylinearAxis.Minimum = minimum > 0 ? minimum : 0;
            }
            Model.Axes.Add(ylinearAxis);
            if (isDateTime)
            {
                // The initial date window covers the last 30 days up to today's date.
                // SetSeriesAxis overwrites it whenever the series has points.
                var dateTimeAxis = new DateTimeAxis()
                {
                    StringFormat = "MMMdd",
                    Maximum = DateTimeAxis.ToDouble(DateTime.Now.Date),
                    Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30).Date)
                };
                Model.Axes.Add(dateTimeAxis);
            }
            Model.PlotAreaBorderColor = OxyColors.DimGray;
            Model.TextColor = OxyColors.DimGray;
            Model.Series.Add(normalPointsSeries);
            return Model;
        }

        /// <summary>
        /// Sets a points series to corresponding axis
        /// </summary>
        /// <param name="plotView">Plot to which points to be added</param>
        /// <param name="normalPointsSeries">Instance of list of points</param>
        /// <param name="intervalType">Indicates whether to use days, weeks or months for x-axis measurements</param>
        private void SetSeriesAxis(PlotView plotView, LineSeries normalPointsSeries, DateTimeIntervalType intervalType, double xInterval, double yInterval, GraphType graphType)
        {
            // Every caller passes a model built by SetPlotModel with isDateTime true, so index 1
            // is the DateTimeAxis and index 0 the LinearAxis. A model with any other axis order
            // would fail these casts.
            if (plotView?.Model?.Axes == null) return;

            DateTimeAxis dateTimeAxis = (DateTimeAxis)plotView.Model.Axes[1];
            LinearAxis linearAxis = (LinearAxis)plotView.Model.Axes[0];

            if (dateTimeAxis == null || linearAxis == null) return;


            dateTimeAxis.Position = AxisPosition.Bottom;

            // xInterval goes into the step settings and the interval length alike. OxyPlot date
            // values are in days, so a step of 31 with Months is roughly one tick per month.
            dateTimeAxis.IntervalLength = xInterval;
            dateTimeAxis.MajorStep = xInterval;
            dateTimeAxis.MinorStep = xInterval;
            dateTimeAxis.MinorIntervalType = intervalType;
            dateTimeAxis.IntervalType = intervalType;

            dateTimeAxis.MajorGridlineStyle = LineStyle.Solid;
            dateTimeAxis.MajorGridlineColor = OxyColors.DimGray;
            dateTimeAxis.MinorGridlineStyle = LineStyle.Solid;
            dateTimeAxis.MinorGridlineColor = OxyColors.DimGray;
            // Label format follows the interval type. Day and week ranges show month and day, and
            // month ranges show only the month name.
            switch (intervalType)
            {
                case DateTimeIntervalType.Days: dateTimeAxis.StringFormat = "MMMdd"; break;
                case DateTimeIntervalType.Weeks: dateTimeAxis.StringFormat = "MMMdd"; break;
                case DateTimeIntervalType.Months: dateTimeAxis.StringFormat = "MMM"; break;
                default: dateTimeAxis.StringFormat = "MM/dd/yy"; break;
            }

            linearAxis.Position = AxisPosition.Left;
            linearAxis.MinorStep = yInterval;
            linearAxis.MajorStep = yInterval;
            linearAxis.IntervalLength = yInterval;
            linearAxis.MajorGridlineStyle = LineStyle.Solid;
            linearAxis.MajorGridlineColor = OxyColors.DimGray;
            linearAxis.MinorGridlineStyle = LineStyle.Solid;
            linearAxis.MinorGridlineColor = OxyColors.DimGray;
            // With data, the x window depends on graphType. Monthly spans now-30 to now+1 days and
            // Quarterly now-90 to now+1. Yearly ends 10 days after the latest point and starts 335
            // days before it. ToDate starts 10 days before the earliest point.
            if (normalPointsSeries.Points.Count > 0)
            {
                switch (graphType)
                {
                    case GraphType.Monthly:
                        dateTimeAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                        dateTimeAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30));
                        break;
                    case GraphType.Quarterly:
                        dateTimeAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                        dateTimeAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-90));
                        break;
                    case GraphType.Yearly:
                        dateTimeAxis.Maximum = normalPointsSeries.Points.Max(x => x.X) + 10;
                        dateTimeAxis.Minimum = normalPointsSeries.Points.Max(x => x.X) - 335;
                        break;
                    case GraphType.ToDate:
                        dateTimeAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                        dateTimeAxis.Minimum = normalPointsSeries.Points.Min(x => x.X) - 10;
                        break;
                    default:
                        break;
                }

                // The y range here replaces SetPlotModel's: padding is 30 instead of 20, with the
                // same clamp at 0. Points from 100 to 250 give 70 to 280.
                linearAxis.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 30;
                var minimum = normalPointsSeries.Points.Min(x => x.Y);
                var min = minimum - 30; ;
                linearAxis.Minimum = (min >= 0) ? min : 0;
            }
            else
            {
                // With no points the y axis is fixed at 0 to 200, and the x axis keeps
                // SetPlotModel's 30-day window.
                linearAxis.Maximum = 200;
                linearAxis.Minimum = 0;
            }

            // The plot is redrawn with the data updated, and the axes are reset so that any
            // earlier zoom or pan gives way to the new minimum and maximum. Zoom and pan are then
            // switched off so the user cannot move the range.
            plotView.InvalidatePlot(true);
            plotView.Model.ResetAllAxes();

            dateTimeAxis.IsZoomEnabled = false;
            dateTimeAxis.IsPanEnabled = false;

            linearAxis.IsZoomEnabled = false;
            linearAxis.IsPanEnabled = false;

        }

        /// <summary>
        /// Chooses the y grid step from the data spread. For example, 520 minus 10 is 510, which is
        /// at least 500, so the step is 200. A spread of 310 gives 100, and anything smaller, or an
        /// empty series, gives 50.
        /// </summary>
        private double SetYAxisIntervals(LineSeries nPointsSeries)
        {
            if (nPointsSeries.Points.Count > 0)
            {
                var maximum = nPointsSeries.Points.Max(x => x.Y);
                var minimum = nPointsSeries.Points.Min(x => x.Y);

                if (maximum - minimum >= 500)
                {
                    return 200;
                }
                else if (maximum - minimum >= 300)
                {
                    return 100;
                }
                else
                {
                    return 50;
                }
            }
            return 50;
        }

        /// <summary>
        /// Underlines one range button and clears the underline on the other three. 1 is Year, 2 is
        /// Month, 3 is Three Months and 4 is To Date; any other value changes nothing.
        /// </summary>
        private void UnderlineButton(int which)
        {
            switch (which)
            {
                case 1:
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts editing a field. The current text is snapshotted for RootLayout_Touch to restore,
        /// the button shows the active drawable, and the field is cleared, enabled and given the
        /// keyboard.
        /// </summary>
        private void Update(View button, EditText editText, int typeId)
        {
            // Any typeId other than before-breakfast is stored as the after-dinner snapshot.
            if (typeId == (int)MVVM.Enums.MeasurementType.BloodSugarBeforeBreakfast)
            {
                oldBefore = editText.Text;
            }
            else
            {
                oldAfter = editText.Text;
            }
            button.SetBackgroundResource(Resource.Drawable.updateActive);
            editText.Text = "";
            editText.Enabled = true;
            LayoutMethods.ShowSoftInput(Activity, editText);

        }
    }
}
