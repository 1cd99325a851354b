/*
 * Shows blood pressure history as two charts, systolic and diastolic, and lets the user edit the
 * current value of each. OnCreateView styles the labels, then does one of two things: it shows an
 * error, or it loads chart data on a background task and draws the monthly range on the UI thread.
 * OnResume attaches every event handler and OnPause detaches them, so the handlers are only live
 * while the fragment is resumed. Each range button builds a fresh plot model with SetPlotModel and
 * then tunes its axes with SetSeriesAxis. Each update button switches its field between a
 * read-only state and an editing state. The Done editor action saves the value through the view
 * model and restores the old text if the save fails.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(MeasurementsViewModel))]
    public class BpView : BaseOFragment
    {

        /// <summary>
        /// Cast from the MvvmCross ViewModel in OnCreateView; every handler reads chart data and
        /// measurements through it.
        /// </summary>
        MeasurementsViewModel viewModel;

        Button btnToDate;
        Button btnMonth;
        Button btnThreeMonths;
        Button btnYear;

        View btnUpdateSyst;
        View btnUpdateDias;

        // default is on update button active
        bool isSystOnUpdate = true;
        /// <summary>
        /// When a flag is true, the next click on its button starts editing. When false, the field
        /// is being edited and the next click saves. A flag goes false in the click handler and
        /// back to true on save, on Done, or when the root layout is touched.
        /// </summary>
        bool isDiasOnUpdate = true;

        /// <summary>
        /// plotView charts systolic values and plotView2 charts diastolic values; every range
        /// handler rebuilds both.
        /// </summary>
        OxyPlot.Xamarin.Android.PlotView plotView;
        OxyPlot.Xamarin.Android.PlotView plotView2;
        EditText etSystEdit;
        EditText etDiasEdit;
        RelativeLayout rlRoot;

        /// <summary>
        /// Text captured by Update just before a field is cleared for editing. It is put back when
        /// editing is cancelled by a touch on the root layout or when a save fails. It stays null
        /// until the first edit.
        /// </summary>
        string oldDias = null;
        string oldSyst = null;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // MvvmCross inflation with no parent, so bindings in the layout attach to this
            // fragment's view model.
            var view = this.BindingInflate(Resource.Layout.fragment_content_bp, null);

            analyticsService.LogScreen("BloodPressureMeasurement");

            viewModel = (MeasurementsViewModel)ViewModel;

            // Marks menu entry 3 as selected. The list is redrawn only if the adapter instance on
            // MeasurementsView already exists.
            MeasurementsMenuAdapter.SelectedItem = 3;

            if (MeasurementsView.MeasurementsMenuAdapter != null)
                MeasurementsView.MeasurementsMenuAdapter.NotifyDataSetChanged();

            var tvTotal = view.FindViewById<TextView>(Resource.Id.tvTotal);
            var tvSpPercTitle = view.FindViewById<TextView>(Resource.Id.tvSpPercTitle);
            var tvMaxSpTitle = view.FindViewById<TextView>(Resource.Id.tvMaxSpTitle);

            var tvMaxSpPercTitle = view.FindViewById<TextView>(Resource.Id.tvMaxSpPercTitle);
            var tvSpPerc = view.FindViewById<TextView>(Resource.Id.tvSpPerc);

            var tvMinSpPerc = view.FindViewById<TextView>(Resource.Id.tvMinSpPerc);
            var tvMinSpPercTitle = view.FindViewById<TextView>(Resource.Id.tvMinSpPercTitle);

            etSystEdit = view.FindViewById<EditText>(Resource.Id.etSystEdit);
            etDiasEdit = view.FindViewById<EditText>(Resource.Id.etDiasEdit);
            rlRoot = view.FindViewById<RelativeLayout>(Resource.Id.rlRoot);

            plotView = view.FindViewById<OxyPlot.Xamarin.Android.PlotView>(Resource.Id.plotview);
            plotView2 = view.FindViewById<OxyPlot.Xamarin.Android.PlotView>(Resource.Id.plotview2);

            btnToDate = view.FindViewById<Button>(Resource.Id.btnToDate);
            btnYear = view.FindViewById<Button>(Resource.Id.btnYear);
            btnThreeMonths = view.FindViewById<Button>(Resource.Id.btnThreeMonths);
            btnMonth = view.FindViewById<Button>(Resource.Id.btnMonth);


            btnUpdateDias = view.FindViewById(Resource.Id.btnUpdateDiaValue);
            btnUpdateSyst = view.FindViewById(Resource.Id.btnUpdateSystValue);

            Color ticks = Color.ParseColor("#2ba9e0");
            Color points = Color.ParseColor("#f1511a");

            // Some title views exist only in certain layout variants, hence the null checks. If
            // tvSpPercTitle is absent, the else branch uses tvMinSpPercTitle without a check, so
            // the layout must provide one of the two.
            if (tvMaxSpPercTitle != null)
            {
                tvMaxSpPercTitle.Text = GetString(Resource.String.Max_Pressure_Spanned);
            }

            if (tvSpPercTitle != null)
            {
                tvSpPercTitle.Text = GetString(Resource.String.Pressure_Spanned);
                tvSpPercTitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }
            else
            {
                tvMinSpPercTitle.Text = GetString(Resource.String.Min_Pressure_Spanned);
                tvMinSpPercTitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }

            // These views and the edit fields are used without null checks, so every layout
            // variant must contain them.
            tvTotal.Text = GetString(Resource.String.Total);
            tvMaxSpTitle.Text = GetString(Resource.String.Max_Pressure);

            tvSpPerc.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvMinSpPerc.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvTotal.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvMaxSpTitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            etSystEdit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            etDiasEdit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            tvMinSpPerc.SetTextColor(points);
            etDiasEdit.SetTextColor(points);
            etSystEdit.SetTextColor(points);
            etSystEdit.SetHintTextColor(points);
            etDiasEdit.SetHintTextColor(points);

            // The tick colour for the percentage text applies only on screen sizes other than
            // normal; normal screens keep the layout's colour.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                tvSpPerc.SetTextColor(ticks);
            }


            // When the view model already holds an exception, no data is loaded. If the session
            // reports a failed expectation, the user is also logged out, the security context is
            // cleared and the activity finishes. The error message is shown in every exception
            // case.
            if (viewModel.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    viewModel.Logout();
                    SecurityContext.Clear();
                    this.Activity.Finish();
                }

                ErrorHandling.ShowErrorMessage("Blood Pressure", (global::Android.App.Activity)this.Activity, true);
            }
            else
            {
                // Chart data is fetched on the thread pool to keep the UI thread free. The
                // continuation runs whether the fetch succeeds or not. It posts BtnMonth_Click
                // back to the UI thread because that method replaces plot models and changes
                // button paint flags. As a result, the monthly range is the default view and
                // starts underlined.
                Task
                    .Run(() => viewModel.GetChartData(MeasurementType.Systolic))
                    .ContinueWith(task =>
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            BtnMonth_Click(this, EventArgs.Empty);
                        });
                    });
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Pan rather than resize, so the soft keyboard opened for the edit fields does not
            // squeeze the charts.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
            // Every subscription here has a matching removal in OnPause, which keeps each handler
            // attached exactly once across pause and resume cycles. btnToDate has no focus
            // handler, unlike the other three range buttons.
            btnMonth.Click += BtnMonth_Click;
            btnMonth.FocusChange += btnMonth_FocusChange;
            btnThreeMonths.Click += BtnThreeMonths_Click;
            btnThreeMonths.FocusChange += btnThreeMonths_FocusChange;
            btnToDate.Click += BtnToDate_Click;
            btnYear.Click += BtnYear_Click;
            btnYear.FocusChange += btnYear_FocusChange;
            btnUpdateSyst.Click += BtnUpdateSyst_Click;
            btnUpdateDias.Click += BtnUpdateDias_Click;
            rlRoot.Touch += RlRoot_Touch;
            etDiasEdit.EditorAction += EtDiasEdit_EditorAction;
            etSystEdit.EditorAction += EtSystEdit_EditorAction;
            ErrorHandling.Refresh += ErrorHandling_Refresh;
        }



        public override void OnPause()
        {
            base.OnPause();

            // Detaching ErrorHandling.Refresh here stops a paused fragment from being detached and
            // reattached by a refresh request.
            btnMonth.Click -= BtnMonth_Click;
            btnMonth.FocusChange -= btnMonth_FocusChange;
            btnThreeMonths.Click -= BtnThreeMonths_Click;
            btnThreeMonths.FocusChange -= btnThreeMonths_FocusChange;
            btnToDate.Click -= BtnToDate_Click;
            btnYear.Click -= BtnYear_Click;
            btnYear.FocusChange -= btnYear_FocusChange;
            btnUpdateSyst.Click -= BtnUpdateSyst_Click;
            btnUpdateDias.Click -= BtnUpdateDias_Click;
            rlRoot.Touch -= RlRoot_Touch;
            etDiasEdit.EditorAction -= EtDiasEdit_EditorAction;
            etSystEdit.EditorAction -= EtSystEdit_EditorAction;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        /// <summary>
        /// A touch anywhere on the root layout cancels editing on both fields. On the down action,
        /// each field gets its old text back (if any was captured) and is disabled, its button
        /// reverts to the update drawable, and its flag is set to true. The keyboard is hidden on
        /// every touch action, not only on down.
        /// </summary>
        private void RlRoot_Touch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Down)
            {
                if (!string.IsNullOrWhiteSpace(oldDias)) etDiasEdit.Text = oldDias;
                etDiasEdit.Enabled = false;
                btnUpdateDias.SetBackgroundResource(Resource.Drawable.btn_update);
                isDiasOnUpdate = true;

                if (!string.IsNullOrWhiteSpace(oldSyst)) etSystEdit.Text = oldSyst;
                etSystEdit.Enabled = false;
                btnUpdateSyst.SetBackgroundResource(Resource.Drawable.btn_update);
                isSystOnUpdate = true;
            }

            Support.LayoutMethods.HideSoftInput(this.Activity);
        }

        /// <summary>
        /// Detaching and reattaching the fragment recreates its view, so OnCreateView runs again
        /// and either reloads the chart data or shows the error again. ExecutePendingTransactions
        /// applies this immediately instead of waiting for the next message loop pass. The bool
        /// argument is not used.
        /// </summary>
        private void ErrorHandling_Refresh(object sender, bool e)
        {
            var transaction = this.Activity.SupportFragmentManager.BeginTransaction();

            transaction.Detach(this).Attach(this).Commit();
            this.Activity.SupportFragmentManager.ExecutePendingTransactions();
        }

        /// <summary>
        /// Handles the keyboard's Done action and the synthetic Done sent by BtnUpdateSyst_Click.
        /// Any other action is marked unhandled so the system processes it. The flag and button are
        /// reset before validation, so an empty field returns with the button already back in
        /// update mode.
        /// </summary>
        async void EtSystEdit_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId != global::Android.Views.InputMethods.ImeAction.Done)
            {
                e.Handled = false;
                return;
            }

            isSystOnUpdate = true;
            btnUpdateSyst.SetBackgroundResource(Resource.Drawable.btn_update);

            LayoutMethods.HideSoftInput(Activity);

            var editText = ((TextView)sender);

            if (string.IsNullOrWhiteSpace(editText.Text))
                return;

            // Non-numeric text is replaced by the current systolic value from the model
            // (measurement type id 2), or by 0 when there is no model, and that value is then
            // saved. For example, "12a" with a current value of 118 becomes "118" and 118 is sent.
            // The diastolic handler returns at this point instead.
            if (!int.TryParse(editText.Text, out int result))
            {
                result = viewModel.BloodPressureModel == null ? 0 : (int)viewModel.BloodPressureModel.Measurements.Where(x => x.Measurement.MeasurementTypeId == 2).FirstOrDefault().Measurement.CurrentValue;
                editText.Text = result.ToString();
            }

            // Values above 999 end the handler with no save and no message; for example, "1200" is
            // left in the field as typed.
            if (result > 999)
                return;

            // The loading dialog is shown before the background call so the user sees progress
            // while the update runs.
            this.Activity.RunOnUiThread(() =>
            {
                PopupHelper.ShowLoadingDialog(this.Activity, "Loading");
                btnUpdateSyst.SetBackgroundResource(Resource.Drawable.btn_update);
            });

            // The view model update blocks, so it runs on the thread pool. The text is parsed
            // again here; by this point it is either the original numeric input or the replacement
            // written above.
            await Task.Run(() => { viewModel.MeasurementsUpdateSystolicBloodPressure(int.Parse(editText.Text)); });

            // The view model sets HasException when the update fails. In that case the field gets
            // its pre-edit text back and the error message is shown, and an expectation failure
            // additionally logs the user out. On both success and failure the field is disabled
            // and the dialog is dismissed.
            this.Activity.RunOnUiThread(() =>
            {
                if (viewModel.HasException)
                {
                    if (SessionContext.HasExpectationFailed)
                    {
                        viewModel.Logout();
                        SecurityContext.Clear();
                        this.Activity.Finish();
                    }

                    etSystEdit.Text = oldSyst;
                    ErrorHandling.ShowErrorMessage("Blood Pressure", (global::Android.App.Activity)this.Activity, true);
                }

                editText.Enabled = false;
                PopupHelper.DismissLoadingDialog(this.Activity);
            });
        }

        /// <summary>
        /// Same flow as the systolic handler, with two differences. It uses measurement type id 3
        /// for the fallback value. Non-numeric input is only replaced by the current value (or 0)
        /// and is not saved.
        /// </summary>
        async void EtDiasEdit_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId != global::Android.Views.InputMethods.ImeAction.Done)
            {
                e.Handled = false;
                return;
            }

            isDiasOnUpdate = true;
            btnUpdateDias.SetBackgroundResource(Resource.Drawable.btn_update);

            LayoutMethods.HideSoftInput(Activity);

            var editText = ((TextView)sender);

            if (string.IsNullOrWhiteSpace(editText.Text))
                return;

            if (!int.TryParse(editText.Text, out int result))
            {
                result = viewModel.BloodPressureModel == null ? 0 : (int)viewModel.BloodPressureModel.Measurements.Where(x => x.Measurement.MeasurementTypeId == 3).FirstOrDefault().Measurement.CurrentValue;
                editText.Text = result.ToString();
                return;
            }
            if (result > 999)
                return;

            this.Activity.RunOnUiThread(() =>
            {
                PopupHelper.ShowLoadingDialog(this.Activity, "Loading");
                btnUpdateDias.SetBackgroundResource(Resource.Drawable.btn_update);
            });

            await Task.Run(() => { viewModel.MeasurementsUpdateDiastolicBloodPressure(int.Parse(editText.Text)); });

            this.Activity.RunOnUiThread(() =>
            {
                if (viewModel.HasException)
                {
                    if (SessionContext.HasExpectationFailed)
                    {
                        viewModel.Logout();
                        SecurityContext.Clear();
                        this.Activity.Finish();
                    }

                    etDiasEdit.Text = oldDias;
                    ErrorHandling.ShowErrorMessage("Blood Pressure", (global::Android.App.Activity)this.Activity, true);
                }

                editText.Enabled = false;
                PopupHelper.DismissLoadingDialog(this.Activity);
            });

        }

        /// <summary>
        /// Toggle. The first click saves the current text through Update (type id 3) and opens the
        /// field for editing. The second click sends a synthetic Done action, so saving by button
        /// and by keyboard follow the same path. The async handler is not awaited, so the click
        /// returns before the save finishes.
        /// </summary>
        void BtnUpdateDias_Click(object sender, EventArgs e)
        {
            if (isDiasOnUpdate)
            {
                analyticsService.LogClick("BloodPressureDiastolicUpdateButton");

                isDiasOnUpdate = false;
                Update((View)sender, etDiasEdit, 3);
            }
            else
            {
                analyticsService.LogClick("BloodPressureDiastolicSaveButton");

                EtDiasEdit_EditorAction(etDiasEdit, new TextView.EditorActionEventArgs(true, global::Android.Views.InputMethods.ImeAction.Done, new KeyEvent(KeyEventActions.Down, Keycode.Enter)));
            }
        }

        /// <summary>
        /// Same toggle as the diastolic button, with Update called with type id 2 and the systolic
        /// editor handler used for saving.
        /// </summary>
        void BtnUpdateSyst_Click(object sender, EventArgs e)
        {
            if (isSystOnUpdate)
            {
                analyticsService.LogClick("BloodPressureSystolicUpdateButton");

                isSystOnUpdate = false;
                Update((View)sender, etSystEdit, 2);

            }
            else
            {
                analyticsService.LogClick("BloodPressureSystolicSaveButton");

                EtSystEdit_EditorAction(etSystEdit, new TextView.EditorActionEventArgs(true, global::Android.Views.InputMethods.ImeAction.Done, new KeyEvent(KeyEventActions.Down, Keycode.Enter)));
            }
        }

        /// <summary>
        /// Builds the yearly view. Systolic points get reference lines at 120 and 90, diastolic
        /// points at 80 and 60. The x axis steps by 31 in month intervals and the y axis by 50. The
        /// yearly data is queried once per series, and each query is filtered by measurement type.
        /// </summary>
        void BtnYear_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();

            var values = viewModel.GetYearlyChartData().Where(x => x.Type == MeasurementType.Systolic).ToList();
            var normalPointsSeries = new LineSeries();

            foreach (var val in values)
            {
                DataPoint p = new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value);
                normalPointsSeries.Points.Add(p);
            }

            // SetPlotModel must run before SetSeriesAxis, because SetSeriesAxis reads the axes of
            // the model assigned here.
            plotView.Model = SetPlotModel(normalPointsSeries, true, 120, 90);
            SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Months, 31, 50, GraphType.Yearly);

            var values2 = viewModel.GetYearlyChartData().Where(x => x.Type == MeasurementType.Diastolic);
            var normalPointsSeries2 = new LineSeries();

            foreach (var val in values2)
            {
                DataPoint p = new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value);
                normalPointsSeries2.Points.Add(p);
            }

            plotView2.Model = SetPlotModel(normalPointsSeries2, true, 80, 60);
            SetSeriesAxis(plotView2, normalPointsSeries2, DateTimeIntervalType.Months, 31, 50, GraphType.Yearly);
            UnderlineButton((int)buttonEnum.btnYear);
        }

        /// <summary>
        /// The only range handler that checks plotView for null, since OnCreateView's data
        /// continuation also calls it. The x axis steps by 3 in day intervals.
        /// </summary>
        void BtnMonth_Click(object sender, EventArgs e)
        {
            if (plotView != null)
            {
                plotView.Model?.Series.Clear();

                var values = viewModel.GetMonthlyChartData().Where(x => x.Type == MeasurementType.Systolic).ToList();
                var normalPointsSeries = new LineSeries();

                foreach (var val in values)
                {
                    DataPoint p = new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value);
                    normalPointsSeries.Points.Add(p);
                }


                plotView.Model = SetPlotModel(normalPointsSeries, true, 120, 90);
                SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Days, 3, 50, GraphType.Monthly);

                var values2 = viewModel.GetMonthlyChartData().Where(x => x.Type == MeasurementType.Diastolic);
                var normalPointsSeries2 = new LineSeries();

                foreach (var val in values2)
                {
                    DataPoint p = new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value);
                    normalPointsSeries2.Points.Add(p);
                }

                plotView2.Model = SetPlotModel(normalPointsSeries2, true, 80, 60);
                SetSeriesAxis(plotView2, normalPointsSeries2, DateTimeIntervalType.Days, 3, 50, GraphType.Monthly);
                UnderlineButton((int)buttonEnum.btnMonth);
            }
        }

        /// <summary>
        /// Quarterly view. It follows the same build order as the other ranges, with a step of 14
        /// in week intervals.
        /// </summary>
        void BtnThreeMonths_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();

            var values = viewModel.GetQuarterlyChartData().Where(x => x.Type == MeasurementType.Systolic).ToList();
            var normalPointsSeries = new LineSeries();

            foreach (var val in values)
            {
                normalPointsSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value));
            }

            plotView.Model = SetPlotModel(normalPointsSeries, true, 120, 90);
            SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 14, 50, GraphType.Quarterly);

            var values2 = viewModel.GetQuarterlyChartData().Where(x => x.Type == MeasurementType.Diastolic);
            var normalPointsSeries2 = new LineSeries();

            foreach (var val in values2)
            {
                normalPointsSeries2.Points.Add(new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value));
            }

            plotView2.Model = SetPlotModel(normalPointsSeries2, true, 80, 60);
            SetSeriesAxis(plotView2, normalPointsSeries2, DateTimeIntervalType.Weeks, 14, 50, GraphType.Quarterly);
            UnderlineButton((int)buttonEnum.btnThreeMonths);
        }

        /// <summary>
        /// Focus events fire both when focus is gained and when it is lost; checking IsFocused
        /// limits the underline to gaining focus.
        /// </summary>
        void btnYear_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (btnYear.IsFocused)
            {
                UnderlineButton((int)buttonEnum.btnYear);
            }
        }

        void btnMonth_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (btnMonth.IsFocused)
            {
                UnderlineButton((int)buttonEnum.btnMonth);
            }
        }

        void btnThreeMonths_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (btnThreeMonths.IsFocused)
            {
                UnderlineButton((int)buttonEnum.btnThreeMonths);
            }

        }

        /// <summary>
        /// Uses the view model's ChartValues list directly rather than a period query. It steps by
        /// 28 in week intervals, and SetSeriesAxis starts the range from the earliest point.
        /// </summary>
        void BtnToDate_Click(object sender, EventArgs e)
        {
            plotView.Model?.Series.Clear();

            var values = viewModel.ChartValues.Where(x => x.Type == MeasurementType.Systolic).ToList();
            var normalPointsSeries = new LineSeries();

            foreach (var val in values)
            {
                DataPoint p = new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value);
                normalPointsSeries.Points.Add(p);
            }

            plotView.Model = SetPlotModel(normalPointsSeries, true, 120, 90);
            SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 28, 50, GraphType.ToDate);

            var values2 = viewModel.ChartValues.Where(x => x.Type == MeasurementType.Diastolic);
            var normalPointsSeries2 = new LineSeries();

            foreach (var val in values2)
            {
                DataPoint p = new DataPoint(DateTimeAxis.ToDouble(val.CreatedOn), val.Value);
                normalPointsSeries2.Points.Add(p);
            }

            plotView2.Model = SetPlotModel(normalPointsSeries2, true, 80, 60);
            SetSeriesAxis(plotView2, normalPointsSeries2, DateTimeIntervalType.Weeks, 28, 50, GraphType.ToDate);
            UnderlineButton((int)buttonEnum.btnToDate);
        }

        /// <summary>
        /// Sets the underline flag on the chosen range button and clears it on the other three, so
        /// exactly one is underlined. A value that matches no case changes nothing.
        /// </summary>
        void UnderlineButton(int which)
        {
            switch (which)
            {
                case (int)buttonEnum.btnYear:
                    {
                        btnYear.PaintFlags |= PaintFlags.UnderlineText;
                        btnMonth.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnToDate.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnThreeMonths.PaintFlags &= ~PaintFlags.UnderlineText;
                        break;
                    }
                case (int)buttonEnum.btnMonth:
                    {
                        btnMonth.PaintFlags |= PaintFlags.UnderlineText;
                        btnYear.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnToDate.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnThreeMonths.PaintFlags &= ~PaintFlags.UnderlineText;
                        break;
                    }
                case (int)buttonEnum.btnThreeMonths:
                    {
                        btnThreeMonths.PaintFlags |= PaintFlags.UnderlineText;
                        btnMonth.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnToDate.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnYear.PaintFlags &= ~PaintFlags.UnderlineText;
                        break;
                    }
                case (int)buttonEnum.btnToDate:
                    {
                        btnToDate.PaintFlags |= PaintFlags.UnderlineText;
                        btnYear.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnMonth.PaintFlags &= ~PaintFlags.UnderlineText;
                        btnThreeMonths.PaintFlags &= ~PaintFlags.UnderlineText;
                        break;
                    }
            }
        }

        /// <summary>
        /// Callers pass 2 for systolic and 3 for diastolic. Old text is captured only when these
        /// equal the MeasurementType values; any other id still clears and enables the field. The
        /// button switches to the save drawable and the keyboard opens on the field.
        /// </summary>
        void Update(View button, EditText editText, int typeId)
        {

            switch (typeId)
            {
                case (int)MeasurementType.Systolic:
                    oldSyst = ((TextView)editText).Text;
                    break;
                case (int)MeasurementType.Diastolic:
                    oldDias = ((TextView)editText).Text;
                    break;
            }

            button.SetBackgroundResource(Resource.Drawable.btn_save);
            ((TextView)editText).Text = "";
            editText.Enabled = true;
            LayoutMethods.ShowSoftInput(Activity, editText);
        }

        /// <summary>
        /// Two dotted horizontal lines mark the reference values format and format2, each labelled
        /// with its number. The y range is fitted to the data with a margin of 20, and the lower
        /// bound is held at 0 or above. For example, points from 95 to 140 give an axis from 75 to
        /// 160. SetSeriesAxis later overrides this range when points exist.
        /// </summary>
        PlotModel SetPlotModel(LineSeries normalPointsSeries, bool isDateTime, int format, int format2)
        {
            PlotModel plotModel = new PlotModel()
            {
                Background = OxyColors.Transparent,
                LegendTextColor = OxyColors.DimGray
            };

            //horizontal line limit
            plotModel.Annotations.Add(new LineAnnotation
            {
                Type = LineAnnotationType.Horizontal,
                Color = OxyColor.FromRgb(241, 81, 26),
                LineStyle = LineStyle.Dot,
                Y = format,
                Selectable = false,
                Text = format.ToString(),
                TextColor = OxyColor.FromRgb(241, 81, 26)
            });

            plotModel.Annotations.Add(new LineAnnotation
            {
                Type = LineAnnotationType.Horizontal,
                Color = OxyColor.FromRgb(241, 81, 26),
                LineStyle = LineStyle.Dot,
                Y = format2,
                Selectable = false,
                Text = format2.ToString(),
                TextColor = OxyColor.FromRgb(241, 81, 26)
            });

            normalPointsSeries.LineStyle = LineStyle.Dash;
            normalPointsSeries.MarkerType = MarkerType.Diamond;
            normalPointsSeries.MarkerFill = OxyColor.FromRgb(241, 81, 26);
            normalPointsSeries.Color = OxyColor.FromRgb(241, 81, 26);

            // Zero padding makes the axis end exactly at the computed minimum and maximum.
            var y1 = new LinearAxis()
            {
                MajorStep = 20,
                Title = "(mmHg)",
                MaximumPadding = 0.0,
                MinimumPadding = 0.0,
                MinorStep = 5
            };

            if (normalPointsSeries.Points.Count > 0)
            {
                var minValue = normalPointsSeries.Points.Min(x => x.Y) - 20;
                y1.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 20;
                y1.Minimum = minValue > 0 ? minValue : 0;
            }

            // Axis order is relied on: the linear axis is index 0 and the date axis is index 1.
            // This holds only when isDateTime is true, as every caller here passes.
            plotModel.Axes.Add(y1);


            if (isDateTime)
            {
                // Default window of the last 30 days up to today. It remains in place when the
                // series is empty, because SetSeriesAxis only changes the x range when points
                // exist.
                plotModel.Axes.Add(new DateTimeAxis()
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
        /// Retunes the axes of the model already assigned to plotView. The same xInterval goes to
        /// the interval length and to both the major and minor steps, and the same applies to
        /// yInterval on the value axis. Labels show month and day for day and week intervals, and
        /// month only for month intervals.
        /// </summary>
        private void SetSeriesAxis(OxyPlot.Xamarin.Android.PlotView plotView, LineSeries normalPointsSeries, DateTimeIntervalType intervalType, double xInterval, double yInterval, GraphType graphType)
        {
            if (plotView?.Model?.Axes == null)
                return;

            var axisDateTime = (DateTimeAxis)plotView.Model.Axes[1];
            var yAxis = (LinearAxis)plotView.Model.Axes[0];

            if (axisDateTime == null || yAxis == null)
                return;

            axisDateTime.Position = AxisPosition.Bottom;
            axisDateTime.IntervalLength = xInterval;
            axisDateTime.MajorStep = xInterval;
            axisDateTime.MinorStep = xInterval;
            axisDateTime.MinorIntervalType = intervalType;
            axisDateTime.IntervalType = intervalType;
            axisDateTime.MajorGridlineStyle = LineStyle.Solid;
            axisDateTime.MajorGridlineColor = OxyColors.DimGray;
            axisDateTime.MinorGridlineStyle = LineStyle.Solid;
            axisDateTime.MinorGridlineColor = OxyColors.DimGray;

            switch (intervalType)
            {
                case DateTimeIntervalType.Days:
                    axisDateTime.StringFormat = "MMMdd";
                    break;
                case DateTimeIntervalType.Weeks:
                    axisDateTime.StringFormat = "MMMdd";
                    break;
                case DateTimeIntervalType.Months:
                    axisDateTime.StringFormat = "MMM";
                    break;
                default:
                    axisDateTime.StringFormat = "MM/dd/yy";
                    break;
            }

            yAxis.Position = AxisPosition.Left;
            yAxis.MinorStep = yInterval;
            yAxis.MajorStep = yInterval;
            yAxis.IntervalLength = yInterval;
            yAxis.MajorGridlineStyle = LineStyle.Solid;
            yAxis.MajorGridlineColor = OxyColors.DimGray;
            yAxis.MinorGridlineStyle = LineStyle.Solid;
            yAxis.MinorGridlineColor = OxyColors.DimGray;


            if (normalPointsSeries.Points.Count > 0)
            {
                switch (graphType)
                {
                    case GraphType.Monthly:
                        {
                            axisDateTime.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            axisDateTime.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30));

                            break;
                        }
                    case GraphType.Quarterly:
                        {
                            axisDateTime.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            axisDateTime.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-3 * 30));
                            break;
                        }
                    case GraphType.Yearly:
                        {
                            axisDateTime.Maximum = normalPointsSeries.Points.Max(x => x.X) + 10;
                            axisDateTime.Minimum = normalPointsSeries.Points.Max(x => x.X) - 335;
                            break;
                        }
                    case GraphType.ToDate:
                        {
                            axisDateTime.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            axisDateTime.Minimum = normalPointsSeries.Points.Min(x => x.X) - 10;
                            break;
                        }
                }

                // The y range becomes 50 up to the highest value plus 30, replacing the range from
                // SetPlotModel. For example, a maximum of 140 gives 50 to 170. An empty series
                // gets a fixed 0 to 200.
                yAxis.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 30;
                yAxis.Minimum = 50;
            }
            else
            {
                yAxis.Maximum = 200;
                yAxis.Minimum = 0;
            }


            // Redraws with updated data and resets the axes so the Minimum and Maximum set above
            // take effect over any earlier zoom or pan. Zoom and pan are then switched off on both
            // axes, so the view stays fixed.
            plotView.InvalidatePlot(true);
            plotView.Model.ResetAllAxes();
            axisDateTime.IsZoomEnabled = false;
            axisDateTime.IsPanEnabled = false;
            yAxis.IsZoomEnabled = false;
            yAxis.IsPanEnabled = false;
        }
    }
}
