/*
 * Shows a gender-specific body diagram with nine measurement buttons, a label or editor for the
 * selected measurement's current value, and an OxyPlot line chart of that measurement's history
 * over a month, three months, a year or its whole range. OnCreateView inflates and styles the
 * views, tags each body button with its measurement type id, then loads Chest chart data in the
 * background and draws the monthly chart on the UI thread. OnResume attaches every event handler
 * and OnPause detaches the same set, so the handlers run only while the fragment is resumed. Body
 * buttons swap the view model's CurrentMeasurement, reload its chart data and redraw the monthly
 * view. The update button toggles between opening the editor and saving the typed value. Every
 * chart is built by SetPlotModel, which adds the value axis at index 0 and the date axis at index
 * 1; SetSeriesAxis then reads both axes by those indexes and sets their steps and ranges per range
 * button.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(MeasurementsViewModel))]
    public class MeasureView : BaseOFragment
    {
        /// <summary>
        /// Set in OnCreateView by casting the MvvmCross ViewModel; every handler reads and writes
        /// measurement state through it.
        /// </summary>
        private MeasurementsViewModel viewModel;
        /// <summary>
        /// Edit/save toggle for btnUpdate: true while the editor is closed, so the next tap opens
        /// it; false while editing, so the next tap saves. EtCurrentEdit_KeyPress sets it back to
        /// true.
        /// </summary>
        private bool isOnUpdate = true;

        /// <summary>
        /// Copied from viewModel.MeasureModel in OnCreateView only when the view model has no
        /// exception; SetPlotModel reads its IsMetric flag for the value-axis title.
        /// </summary>
        private BodyMeasurementsModel bodyMeasurementsModel;

        private TextView tvCurrent;
        private TextView tvMeasure;
        private Button btnToDate;
        private Button btnMonth;
        private Button btnThreeMonths;
        private Button btnYear;

        private Button btnRightBicep;
        private Button btnLeftBicep;
        private Button btnChest;
        private Button btnWaist;
        private Button btnHip;
        private Button btnRightThigh;
        private Button btnLeftThigh;
        private Button btnRightCalf;
        private Button btnLeftCalf;
        private ImageView btnUpdate;

        private PlotView plotView;
        private EditText etCurrentEdit;

        /// <summary>
        /// Root layout; any touch on it cancels editing in RlRoot_Touch.
        /// </summary>
        private RelativeLayout rlRoot;
        /// <summary>
        /// Set while a body button's chart reload is running, so further body taps are ignored;
        /// cleared in that reload's UI-thread continuation.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Value shown before an edit, restored into the editor when the save reports an exception.
        /// </summary>
        private double oldValue;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflated with MvvmCross bindings and no parent; this view is what the method returns
            // and the source of every FindViewById below.
            var ignore = this.BindingInflate(Resource.Layout.fragment_measurements, null);

            analyticsService.LogScreen("BodyMeasurements");

            viewModel = (MeasurementsViewModel)ViewModel;

            // Marks entry 1 as selected in the measurements menu and redraws that menu if its
            // adapter already exists.
            MeasurementsMenuAdapter.SelectedItem = 1;
            MeasurementsView.MeasurementsMenuAdapter?.NotifyDataSetChanged();

            // Only tvTopSubMessage, tvMeasure and imageviewLayout are null-checked later; every
            // other view found here is dereferenced directly, so each layout variant must contain
            // them.
            var tvTitle = ignore.FindViewById<TextView>(Resource.Id.tv_title);
            var tvTopSubMessage = ignore.FindViewById<TextView>(Resource.Id.tv_sub_message_top);
            var tvHOW = ignore.FindViewById<TextView>(Resource.Id.tv_binary_HOW);
            var tvMEASUREMENT = ignore.FindViewById<TextView>(Resource.Id.tv_binary_MEAUREMENT);
            var tvSHOW = ignore.FindViewById<TextView>(Resource.Id.tv_binary_SHOW);
            var tvCURRENT = ignore.FindViewById<TextView>(Resource.Id.tv_binary_CURRENT);
            var tv3MONTHS = ignore.FindViewById<TextView>(Resource.Id.tv_binary_3MONTHS);
            var imageviewLayout = ignore.FindViewById<FrameLayout>(Resource.Id.framelayout_image);

            tvMeasure = ignore.FindViewById<TextView>(Resource.Id.tv_measure);

            plotView = ignore.FindViewById<PlotView>(Resource.Id.plotview);

            rlRoot = ignore.FindViewById<RelativeLayout>(Resource.Id.rl_root);
            tvCurrent = ignore.FindViewById<TextView>(Resource.Id.tv_current);
            btnToDate = ignore.FindViewById<Button>(Resource.Id.btn_to_date);
            btnYear = ignore.FindViewById<Button>(Resource.Id.btn_year);
            btnThreeMonths = ignore.FindViewById<Button>(Resource.Id.btn_threemonths);
            btnMonth = ignore.FindViewById<Button>(Resource.Id.btn_month);
            btnUpdate = ignore.FindViewById<ImageView>(Resource.Id.btn_update);
            btnChest = ignore.FindViewById<Button>(Resource.Id.btn_chest);
            btnHip = ignore.FindViewById<Button>(Resource.Id.btn_hip);
            btnLeftBicep = ignore.FindViewById<Button>(Resource.Id.btn_left_bicep);
            btnLeftCalf = ignore.FindViewById<Button>(Resource.Id.btn_left_calf);
            btnLeftThigh = ignore.FindViewById<Button>(Resource.Id.btn_left_thigh);
            btnRightBicep = ignore.FindViewById<Button>(Resource.Id.btn_right_bicep);
            btnRightCalf = ignore.FindViewById<Button>(Resource.Id.btn_right_calf);
            btnRightThigh = ignore.FindViewById<Button>(Resource.Id.btn_right_thigh);
            btnWaist = ignore.FindViewById<Button>(Resource.Id.btn_waist);
            etCurrentEdit = ignore.FindViewById<EditText>(Resource.Id.et_current_edit);

            if (tvTopSubMessage != null)
            {
                // The line break splits the prompt onto two lines.
                tvTopSubMessage.Text = "USE THE DIAGRAM PROVIDED TO UPDATE " + System.Environment.NewLine + " YOUR PERSONAL MEASUREMENTS";
            }

            tvTitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvMeasure?.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // Shared accent colours: blue for the body buttons and instructions, orange for the
            // range label text.
            var blue = Color.ParseColor("#2ba9e0");
            var orange = Color.ParseColor("#f1511a");

            tv3MONTHS.SetTextColor(orange);
            tvSHOW.SetTextColor(orange);

            tvHOW.SetTextColor(blue);
            btnWaist.SetTextColor(blue);
            btnRightThigh.SetTextColor(blue);
            btnRightCalf.SetTextColor(blue);
            btnRightBicep.SetTextColor(blue);
            btnLeftThigh.SetTextColor(blue);
            btnLeftCalf.SetTextColor(blue);
            btnLeftBicep.SetTextColor(blue);
            btnHip.SetTextColor(blue);
            btnChest.SetTextColor(blue);

            btnChest.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnWaist.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnRightThigh.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnRightCalf.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnRightBicep.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnLeftThigh.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnLeftCalf.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnLeftBicep.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnHip.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvCurrent.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvMEASUREMENT.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvSHOW.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tv3MONTHS.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvCURRENT.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvHOW.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            etCurrentEdit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // Runs on whatever text the bindings put on the buttons: a button showing "0 ''" or
            // blank text is emptied and given the no-data background.
            HasValue(new List<Button> { btnChest, btnWaist, btnRightThigh, btnRightCalf, btnRightBicep, btnLeftThigh, btnLeftCalf, btnLeftBicep, btnHip });

            // Each Tag holds the measurement type id as a boxed int; BtnBody_Click unboxes it with
            // an (int) cast and matches it against MeasurementTypeId, so the Tag must stay an int.
            btnChest.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.Chest;
            btnWaist.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.Waist;
            btnRightThigh.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.RightThigh;
            btnRightCalf.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.RightCalf;
            btnRightBicep.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.RightBicep;
            btnLeftThigh.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.LeftThigh;
            btnLeftCalf.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.LeftCalf;
            btnLeftBicep.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.LeftBicep;
            btnHip.Tag = (int)FenveTro.MVVM.Enums.MeasurementType.Hip;

            // Sample size 1 with scaling off decodes the diagram at full resolution, without
            // density scaling.
            var options = new BitmapFactory.Options()
            {
                InSampleSize = 1,
                InScaled = false
            };

            // Gender 1 selects the male diagram; every other value selects the female one.
            var imageResource = SecurityContext.Gender == 1 ? Resource.Drawable.male : Resource.Drawable.female;

            if (imageviewLayout != null)
            {
                // The using blocks dispose the managed bitmap and drawable wrappers once the
                // drawable is assigned as the frame's background.
                using (var skin = BitmapFactory.DecodeResource(Resources, imageResource, options))
                {
                    using (var LayoutBackground = new BitmapDrawable(Resources, skin))
                    {
                        imageviewLayout.Background = LayoutBackground;
                    }
                }
            }

            // The title is recoloured only on screen layouts other than the normal size.
            if (Session.ScreenLayout != ScreenLayout.SizeNormal)
            {
                tvTitle.SetTextColor(blue);
            }

            // With an exception, the screen logs out, clears the security context and finishes the
            // activity only when the session reports an expectation failure; otherwise it is
            // returned without data or a chart.
            if (viewModel.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    viewModel.Logout();
                    SecurityContext.Clear();
                    Activity.Finish();
                }
            }
            else
            {
                bodyMeasurementsModel = viewModel.MeasureModel;

                // A zero value is shown as "0 ''", the same text HasValue treats as no data.
                if (viewModel.CurrentMeasurement.Measurement.CurrentValue == 0)
                {
                    tvCurrent.Text = "0 ''";
                }

                if (tvMeasure != null) tvMeasure.Text = viewModel.CurrentMeasurement.Measurement.MeasurementType.GetDisplayNameOfMeasurementType().ToUpperInvariant() + " MEASUREMENT";

                // Chest data is fetched off the UI thread; the continuation runs whether the task
                // faulted or not and draws the monthly chart on the UI thread. Handlers are not
                // attached yet, so BtnMonth_Click is called directly.
                Task.Run(() => viewModel.GetChartData(MeasurementType.Chest)).ContinueWith((task) =>
                {
                    Activity.RunOnUiThread(() =>
                    {
                        BtnMonth_Click(this, EventArgs.Empty);
                    });
                });
            }

            return ignore;
        }

        /// <summary>
        /// Detaches exactly the handlers OnResume attaches, so repeated pause/resume cycles leave
        /// one subscription per event rather than stacking duplicates.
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

            btnChest.Click -= BtnBody_Click;
            btnWaist.Click -= BtnBody_Click;
            btnRightThigh.Click -= BtnBody_Click;
            btnRightCalf.Click -= BtnBody_Click;
            btnRightBicep.Click -= BtnBody_Click;
            btnLeftThigh.Click -= BtnBody_Click;
            btnLeftCalf.Click -= BtnBody_Click;
            btnLeftBicep.Click -= BtnBody_Click;
            btnHip.Click -= BtnBody_Click;
            btnUpdate.Click -= BtnUpdate_Click;
            rlRoot.Touch -= RlRoot_Touch;
            etCurrentEdit.KeyPress -= EtCurrentEdit_KeyPress;

        }

        public override void OnResume()
        {
            base.OnResume();

            // Pan mode shifts the window so the focused editor stays visible above the soft
            // keyboard.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);

            // Only the year, month and three-month buttons get focus handlers; the to-date button
            // has a click handler only.
            btnToDate.Click += BtnToDate_Click;
            btnThreeMonths.Click += BtnThreeMonths_Click;
            btnThreeMonths.FocusChange += btnThreeMonths_FocusChange;
            btnMonth.Click += BtnMonth_Click;
            btnMonth.FocusChange += btnMonth_FocusChange;
            btnYear.Click += BtnYear_Click;
            btnYear.FocusChange += btnYear_FocusChange;
            btnChest.Click += BtnBody_Click;
            btnWaist.Click += BtnBody_Click;
            btnRightThigh.Click += BtnBody_Click;
            btnRightCalf.Click += BtnBody_Click;
            btnRightBicep.Click += BtnBody_Click;
            btnLeftThigh.Click += BtnBody_Click;
            btnLeftCalf.Click += BtnBody_Click;
            btnLeftBicep.Click += BtnBody_Click;
            btnHip.Click += BtnBody_Click;
            btnUpdate.Click += BtnUpdate_Click;
            rlRoot.Touch += RlRoot_Touch;
            etCurrentEdit.KeyPress += EtCurrentEdit_KeyPress;
        }

        /// <summary>
        /// Builds the yearly chart: each value's CreatedOn becomes an OxyPlot date double (days), a
        /// fresh model replaces the old one, the value-axis step comes from the data spread, and
        /// the date axis is set to month ticks with step 31 and the range anchored on the latest
        /// point.
        /// </summary>
        private void BtnYear_Click(object sender, EventArgs e)
        {
            // The model is absent before the first draw, hence the null-conditional; old series
            // are cleared before the model is replaced.
            plotView.Model?.Series.Clear();

            if (viewModel.CurrentMeasurement != null)
            {
                var chartValues = viewModel.GetYearlyChartData();

                var normalPointsSeries = new LineSeries();

                foreach (var chartValue in chartValues)
                {
                    var dataPoint = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
                    normalPointsSeries.Points.Add(dataPoint);
                }

                plotView.Model = SetPlotModel(normalPointsSeries, true);

                double yInterval = SetYAxisIntervals(normalPointsSeries);

                SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Months, 31, yInterval, GraphType.Yearly);

                // Code 1 underlines Year; 2 is Month, 3 is Three Months, 4 is To Date.
                UnderlineButton(1);
            }
        }
        /// <summary>
        /// Builds the monthly chart with day ticks every 3 days over the last 30 days. The only
        /// range handler that null-checks plotView, and the one called from OnCreateView,
        /// body-button reloads and saves.
        /// </summary>
        private void BtnMonth_Click(object sender, EventArgs e)
        {
            if (plotView != null)
            {
                plotView.Model?.Series.Clear();

                if (viewModel.CurrentMeasurement != null)
                {
                    var chartValues = viewModel.GetMonthlyChartData();

                    var normalPointsSeries = new LineSeries();

                    foreach (var chartValue in chartValues)
                    {
                        var dataPoint = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
                        normalPointsSeries.Points.Add(dataPoint);
                    }

                    plotView.Model = SetPlotModel(normalPointsSeries, true);

                    double yInterval = SetYAxisIntervals(normalPointsSeries);

                    SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Days, 3, yInterval, GraphType.Monthly);

                    UnderlineButton(2);
                }
            }
        }

        /// <summary>
        /// Builds the three-month chart with week ticks, step 14, over the last 90 days.
        /// </summary>
        private void BtnThreeMonths_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();

            if (viewModel.CurrentMeasurement != null)
            {
                var chartValues = viewModel.GetQuarterlyChartData();

                var normalPointsSeries = new LineSeries();

                foreach (var chartValue in chartValues)
                {
                    var dataPoint = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
                    normalPointsSeries.Points.Add(dataPoint);
                }

                plotView.Model = SetPlotModel(normalPointsSeries, true);

                double yInterval = SetYAxisIntervals(normalPointsSeries);

                SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 14, yInterval, GraphType.Quarterly);
                UnderlineButton(3);
            }
        }

        /// <summary>
        /// Focus handlers only move the underline; they do not redraw the chart.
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
        /// Charts the view model's full ChartValues rather than a range query, with a fixed
        /// value-axis step of 10 and the date range running from 10 days before the earliest point
        /// to tomorrow.
        /// </summary>
        private void BtnToDate_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();
            if (viewModel.CurrentMeasurement != null)
            {
                var chartValues = viewModel.ChartValues;

                var normalPointsSeries = new LineSeries();

                foreach (var chartValue in chartValues)
                {
                    var dataPoint = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
                    normalPointsSeries.Points.Add(dataPoint);
                }

                plotView.Model = SetPlotModel(normalPointsSeries, true);

                SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 28, 10, GraphType.ToDate);
                UnderlineButton(4);
            }
        }

        /// <summary>
        /// Saves the edited value. Acts only on an Enter key-down; any other key is marked
        /// unhandled so the EditText processes it normally. Being async void, callers get control
        /// back at the first await.
        /// </summary>
        private async void EtCurrentEdit_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
            {
                // Resets the toggle so the next update tap opens the editor again.
                isOnUpdate = true;
                btnUpdate.SetImageResource(Resource.Drawable.modals_save_button);
                LayoutMethods.HideSoftInput(Activity);

                double result;
                // Keeps the pre-edit value (0 when nothing is selected) in oldValue; result is
                // preset too, but TryParse always overwrites it.
                oldValue = result = viewModel.CurrentMeasurement == null ? 0.0 : viewModel.CurrentMeasurement.Measurement.CurrentValue;

                // AllowDecimalPoint with the invariant culture accepts only digits and a '.'
                // point: "34.5" gives 34.5, while "34,5", "-3" or " 34" fail.
                if (Double.TryParse(etCurrentEdit.Text, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out result))
                {
                    // Values above 999 are dropped silently: no request is sent and the editor
                    // stays visible with the keyboard hidden.
                    if (result > 999)
                        return;
                    // The update and the chart reload each run on a worker thread and are awaited
                    // in turn, so the chart reflects the saved value.
                    Activity.RunOnUiThread(() => PopupHelper.ShowLoadingDialog(Activity, "Loading"));
                    await Task.Run(() => viewModel.MeasurementsUpdateBodyMeasurement(result));
                    if (viewModel.CurrentMeasurement != null)
                    {
                        await Task.Run(() => viewModel.GetChartData(viewModel.CurrentMeasurement.Measurement.MeasurementType));
                    }

                    Activity.RunOnUiThread(() =>
                    {
                        // Checked only after both calls; on failure the editor is reset to the old
                        // value and an alert is shown, but the chart is still redrawn and the
                        // editor closed.
                        if (viewModel.HasException)
                        {
                            etCurrentEdit.Text = oldValue.ToString();
                            PopupHelper.ShowAlertDialog(Activity, "Measurements", "Unable to load update measurements." + "\n" + "Make sure you are connected to the internet and try again.", "OK");
                        }

                        if (plotView != null)
                        {
                            plotView.Model?.Series.Clear();
                            BtnMonth_Click(this, EventArgs.Empty);
                        }
                        tvCurrent.Visibility = ViewStates.Visible;
                        etCurrentEdit.Visibility = ViewStates.Invisible;

                        // Re-evaluates every body button so its background matches its current
                        // text.
                        HasValue(new List<Button> { btnChest, btnWaist, btnRightThigh, btnRightCalf, btnRightBicep, btnLeftThigh, btnLeftCalf, btnLeftBicep, btnHip });

                        PopupHelper.DismissLoadingDialog(Activity);
                    });
                }
                else
                {
                    // A failed parse leaves result at 0, since TryParse zeroes its out parameter,
                    // so "0" is written into the editor.
                    etCurrentEdit.Text = result.ToString();
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// The first tap logs, opens an empty editor and shows the keyboard; the second tap logs
        /// and saves by sending a synthetic Enter key-down through EtCurrentEdit_KeyPress, so both
        /// save paths share one code path.
        /// </summary>
        private void BtnUpdate_Click(object sender, EventArgs e)
        {
            if (isOnUpdate)
            {
                analyticsService.LogClick($"BodyMeasurementsUpdateButton({viewModel.CurrentMeasurement?.Measurement?.MeasurementType})");

                isOnUpdate = false;
                btnUpdate.SetImageResource(Resource.Drawable.modals_edit_button);
                tvCurrent.Visibility = ViewStates.Invisible;
                etCurrentEdit.Visibility = ViewStates.Visible;
                etCurrentEdit.Text = "";
                LayoutMethods.ShowSoftInput(Activity, etCurrentEdit);
            }
            else
            {
                analyticsService.LogClick($"BodyMeasurementsSaveButton({viewModel.CurrentMeasurement?.Measurement?.MeasurementType})");

                EtCurrentEdit_KeyPress(etCurrentEdit, new View.KeyEventArgs(true, Keycode.Enter, new KeyEvent(KeyEventActions.Down, Keycode.Enter)));
            }
        }

        private void BtnBody_Click(object sender, EventArgs e)
        {
            // Without a network connection only an alert with a no-op OK button is shown; the
            // selection and chart are left unchanged.
            if (!DownloadSupport.IsNetworkAvailable(Activity))
            {
                var builder = new global::Android.App.AlertDialog.Builder(this.Activity);
                builder.SetMessage(GetString(Resource.String.no_internet_connection));
                builder.SetPositiveButton("Ok", (se, de) => { });
                builder.Show();
            }
            else
            {
                // The re-entry guard applies only when the chart view exists: a tap while a
                // previous reload is running returns at once.
                if (plotView != null)
                {
                    if (isLoading)
                        return;
                    isLoading = true;
                }

                // The sender must be one of the tagged body buttons; its Tag is unboxed back to
                // the measurement type id.
                var b = (Button)sender;
                int typeId = (int)b.Tag;

                BodyMeasurementsModel measurementsModel = viewModel.MeasureModel;

                // Takes the first measurement in the model whose type id matches the tapped
                // button.
                var nextMeasurement = measurementsModel.Measurements.FirstOrDefault(x => x.Measurement.MeasurementTypeId == typeId);

                if (nextMeasurement != null)
                {
                    // Switches the selection, then updates the heading, clears the chart and shows
                    // the zero marker when the value is 0, before loading.
                    viewModel.CurrentMeasurement = nextMeasurement;

                    if (tvMeasure != null) tvMeasure.Text = viewModel.CurrentMeasurement.Measurement.MeasurementType.GetDisplayNameOfMeasurementType().ToUpperInvariant() + " MEASUREMENT";

                    plotView?.Model?.Series?.Clear();

                    if (viewModel.CurrentMeasurement.Measurement.CurrentValue == 0)
                        tvCurrent.Text = "0 ''";

                    PopupHelper.ShowLoadingDialog(this.Activity, "Loading");

                    // The continuation runs on success or failure, so isLoading is always cleared,
                    // the monthly chart redrawn and the loading dialog dismissed on the UI thread.
                    Task.Run(() => viewModel.GetChartData(((MeasurementType)nextMeasurement.Measurement.MeasurementTypeId)))
                        .ContinueWith((task) =>
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                isLoading = false;
                                BtnMonth_Click(this, EventArgs.Empty);
                                PopupHelper.DismissLoadingDialog(Activity);
                            });
                        });
                }
                else
                {
                    // With no stored measurement of this type, a placeholder with Id 0, value 0
                    // and null chart values and notes becomes CurrentMeasurement; the heading,
                    // label and chart are left as they were.
                    var measurement = new MeasurementBaseModel()
                    {
                        ChartValues = null,
                        Measurement = new MeasurementModel()
                        {
                            MeasurementTypeId = (int)b.Tag,
                            CurrentValue = 0,
                            Id = 0
                        },
                        NoteList = null
                    };
                    viewModel.CurrentMeasurement = measurement;
                    // Cleared here because no background load follows.
                    isLoading = false;
                }
            }

        }

        /// <summary>
        /// Any touch on the root cancels editing: the keyboard is hidden, the value label reappears
        /// and the editor is hidden and emptied. It fires for every touch event the root receives.
        /// </summary>
        private void RlRoot_Touch(object sender, View.TouchEventArgs e)
        {
            LayoutMethods.HideSoftInput(Activity);
            btnUpdate.SetImageResource(Resource.Drawable.modals_save_button);
            tvCurrent.Visibility = ViewStates.Visible;
            etCurrentEdit.Visibility = ViewStates.Invisible;
            etCurrentEdit.Text = "";
        }

        /// <summary>
        /// Underlines exactly one range button and clears the underline on the other three, using
        /// the bit OR to set and AND-NOT to clear; values other than 1 to 4 change nothing.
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

            }
        }

        /// <summary>
        /// A button counts as empty when its text is "0 ''" or blank; empty buttons lose their text
        /// and get the no-data background, others get the normal update background.
        /// </summary>
        private void HasValue(List<Button> btnList)
        {
            foreach (var item in btnList)
            {
                if (item.Text.Equals("0 ''") || string.IsNullOrWhiteSpace(item.Text))
                {
                    item.Text = "";
                    item.SetBackgroundResource(Resource.Drawable.measurement_update_nodata);
                }
                else if (!string.IsNullOrWhiteSpace(item.Text))
                {
                    item.SetBackgroundResource(Resource.Drawable.measurement_update);
                }
            }
        }

        /// <summary>
        /// Builds a transparent model holding a dashed orange diamond-marker series, value axis
        /// first (index 0) and, when isDateTime is true, a date axis second (index 1). Every caller
        /// passes true, and SetSeriesAxis depends on that order.
        /// </summary>
        private PlotModel SetPlotModel(LineSeries normalPointsSeries, bool isDateTime)
        {
            var plotModel = new PlotModel
            {
                Background = OxyColors.Transparent,
                LegendTextColor = OxyColors.DimGray
            };

            normalPointsSeries.LineStyle = LineStyle.Dash;
            normalPointsSeries.MarkerType = MarkerType.Diamond;
            normalPointsSeries.MarkerFill = OxyColor.FromRgb(241, 81, 26);
            // 241, 81, 26 is the same orange as the "#f1511a" used for the labels.
            normalPointsSeries.Color = OxyColor.FromRgb(241, 81, 26);

            var leftAxis = new LinearAxis { MajorStep = 10 };

            // Requires bodyMeasurementsModel to be set; the axis title shows the unit system.
            leftAxis.Title = bodyMeasurementsModel.IsMetric ? "(cm)" : "(inches)";
            leftAxis.MaximumPadding = 0.0;
            leftAxis.MinimumPadding = 0.0;
            leftAxis.MinorStep = 5;

            // Pads the data range by 20 on each side, clamped at 0: values 30 to 40 give an axis
            // of 10 to 60; values 12 to 18 give 0 to 38.
            if (normalPointsSeries.Points.Count > 0)
            {
                var minValue = normalPointsSeries.Points.Min(x => x.Y) - 20;

                leftAxis.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 20;
                leftAxis.Minimum = minValue > 0 ? minValue : 0;
            }

            plotModel.Axes.Add(leftAxis);

            if (isDateTime)
            {
                // Defaults to the last 30 days up to today's midnight; SetSeriesAxis overrides
                // this range when the series has points.
                var bottomAxis = new DateTimeAxis { StringFormat = "MMMdd" };
                bottomAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.Date);
                bottomAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.Date.AddDays(-30));

                plotModel.Axes.Add(bottomAxis);
            }

            plotModel.PlotAreaBorderColor = OxyColors.DimGray;
            plotModel.TextColor = OxyColors.DimGray;

            plotModel.Series.Add(normalPointsSeries);

            return plotModel;
        }

        /// <summary>
        /// Requires a model built with a date axis, since Axes[1] is cast to DateTimeAxis and
        /// Axes[0] to LinearAxis. xInterval sets the date step and yInterval the value step, each
        /// also used as the axis interval length.
        /// </summary>
        private void SetSeriesAxis(PlotView plotView, LineSeries normalPointsSeries, DateTimeIntervalType intervalType, double xInterval, double yInterval, GraphType graphType)
        {
            if (plotView == null)
                return;

            var bottomAxis = (DateTimeAxis)plotView.Model.Axes[1];
            var leftAxis = (LinearAxis)plotView.Model.Axes[0];

            if (bottomAxis != null)
            {
                bottomAxis.Position = AxisPosition.Bottom;
                bottomAxis.IntervalLength = xInterval;
                bottomAxis.MajorStep = xInterval;
                bottomAxis.MinorStep = xInterval;
                bottomAxis.MinorIntervalType = intervalType;
                bottomAxis.IntervalType = intervalType;
                bottomAxis.MajorGridlineStyle = LineStyle.Solid;
                bottomAxis.MajorGridlineColor = OxyColors.DimGray;
                bottomAxis.MinorGridlineStyle = LineStyle.Solid;
                bottomAxis.MinorGridlineColor = OxyColors.DimGray;

                // Label format follows the tick unit: day and week ticks show month and day, month
                // ticks show the month only, anything else a full short date.
                switch (intervalType)
                {
                    case DateTimeIntervalType.Days:
                        bottomAxis.StringFormat = "MMMdd";
                        break;
                    case DateTimeIntervalType.Weeks:
                        bottomAxis.StringFormat = "MMMdd";
                        break;
                    case DateTimeIntervalType.Months:
                        bottomAxis.StringFormat = "MMM";
                        break;
                    default:
                        bottomAxis.StringFormat = "MM/dd/yy";
                        break;
                }

                // The range is set per graph type only when there are points; an empty series
                // keeps the 30-day default from SetPlotModel.
                if (normalPointsSeries.Points.Count > 0)
                {
                    switch (graphType)
                    {
                        case GraphType.Monthly:
                            // Uses the current time rather than midnight, so the window runs from
                            // 30 days ago to one day from now.
                            bottomAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            bottomAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30));
                            break;
                        case GraphType.Quarterly:
                            bottomAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            bottomAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-90));
                            break;
                        case GraphType.Yearly:
                            // Anchored on the latest point, in days: a latest point at X gives a
                            // range from X - 335 to X + 10, 345 days wide.
                            bottomAxis.Maximum = normalPointsSeries.Points.Max(x => x.X) + 10;
                            bottomAxis.Minimum = normalPointsSeries.Points.Max(x => x.X) - 335; //335 because some months only have 30 days
                            break;
                        case GraphType.ToDate:
                            bottomAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            // From 10 days before the earliest point to one day from now.
                            bottomAxis.Minimum = normalPointsSeries.Points.Min(x => x.X) - 10;
                            break;
                    }
                }

                // Zoom and pan are off so the ranges set here stay fixed.
                bottomAxis.IsZoomEnabled = false;
                bottomAxis.IsPanEnabled = false;
            }

            if (leftAxis != null)
            {
                leftAxis.Position = AxisPosition.Left;
                leftAxis.MinorStep = yInterval;
                leftAxis.MajorStep = yInterval;
                leftAxis.IntervalLength = yInterval;
                leftAxis.MajorGridlineStyle = LineStyle.Solid;
                leftAxis.MajorGridlineColor = OxyColors.DimGray;
                leftAxis.MinorGridlineStyle = LineStyle.Solid;
                leftAxis.MinorGridlineColor = OxyColors.DimGray;

                // Repeats SetPlotModel's padding by 20 clamped at 0; an empty series gets a fixed
                // 0 to 100 range.
                if (normalPointsSeries.Points.Count > 0)
                {
                    leftAxis.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 20;

                    double minValue = normalPointsSeries.Points.Min(x => x.Y) - 20;
                    leftAxis.Minimum = minValue >= 0 ? minValue : 0;
                }
                else
                {
                    leftAxis.Maximum = 100;
                    leftAxis.Minimum = 0;
                }

                leftAxis.IsZoomEnabled = false;
                leftAxis.IsPanEnabled = false;
            }

            // Redraws with updated data, then resets the model's axes.
            plotView.InvalidatePlot(true);
            plotView.Model.ResetAllAxes();
        }

        /// <summary>
        /// Chooses the value-axis step from the spread of the Y values: 500 or more gives 200, 300
        /// to below 500 gives 100, anything smaller or an empty series gives 20. For example 30 to
        /// 45 (spread 15) gives 20, and 100 to 450 (spread 350) gives 100.
        /// </summary>
        private double SetYAxisIntervals(LineSeries nPointsSeries)
        {
            if (nPointsSeries.Points.Count > 0)
            {
                var maximum = nPointsSeries.Points.Max(x => x.Y);
                var minimum = nPointsSeries.Points.Min(x => x.Y);
                var interval = maximum - minimum;

                if (interval >= 500)
                {
                    return 200;
                }
                else if (interval >= 300)
                {
                    return 100;
                }
                else
                {
                    return 20;
                }
            }
            else
            {
                return 20;
            }
        }
    }
}
