/*
 * Shows the A1C measurement screen: a chart of past A1C values, an editable estimate field and
 * four check boxes that record a diabetes answer. OnCreateView binds the views, styles them and
 * loads chart data on a background thread. It then builds the plot on the UI thread through
 * SetPlotModel followed by SetSeriesAxis. OnResume attaches the input handlers and OnPause
 * detaches them. The estimate field moves between a locked state and an editing state through the
 * shared isEstOnUpdate flag and oldValue, which BtnUpdate_Click, TvEstEdit_KeyPress and
 * RootLayout_Touch all read and write. Saving an estimate or choosing a check box calls the view
 * model and then reloads or checks its results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(MeasurementsViewModel))]
    public class AOneCView : BaseOFragment
    {
        MeasurementsViewModel viewModel;
        /// <summary>
        /// True means the next button press starts editing and the button shows the pencil; false
        /// means the field is in edit mode and the next press saves.
        /// </summary>
        bool isEstOnUpdate = true;
        ImageButton btnUpdate;
        EditText tvEstEdit;
        RelativeLayout rlRoot;
        CheckBox cbYes1, cbYes2, cbNo, cbUnsure;
        List<CheckBox> listCheckBoxes;
        OxyPlot.Xamarin.Android.PlotView plotView;
        /// <summary>
        /// Text of the estimate field before editing began; it is restored when the user taps
        /// outside the field or a save fails.
        /// </summary>
        string oldValue;

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_a1c, null);

            analyticsService.LogScreen("A1CLevelsMeasurement");

            viewModel = (MeasurementsViewModel)ViewModel;
            // Marks the matching entry in the measurements menu as selected and refreshes that
            // list, if one exists.
            Adapters.MeasurementsMenuAdapter.SelectedItem = 5;
            MeasurementsView.MeasurementsMenuAdapter?.NotifyDataSetChanged();

            TextView tvEst = view.FindViewById<TextView>(Resource.Id.tv_est);
            TextView tvGraphTitle = view.FindViewById<TextView>(Resource.Id.tv_graphTitle);
            TextView tvLatestTitle = view.FindViewById<TextView>(Resource.Id.tv_latest);
            TextView tvEstUpdatetitle = view.FindViewById<TextView>(Resource.Id.tv_est_update);
            TextView tvLatestUpdatetitle = view.FindViewById<TextView>(Resource.Id.tv_latest_update);

            rlRoot = view.FindViewById<RelativeLayout>(Resource.Id.rl_root);           
            btnUpdate = view.FindViewById<ImageButton>(Resource.Id.btnUpdate);
            tvEstEdit = view.FindViewById<EditText>(Resource.Id.tv_estEdit);
            cbNo = view.FindViewById<CheckBox>(Resource.Id.cb_no);
            cbUnsure = view.FindViewById<CheckBox>(Resource.Id.cb_unsure);
            cbYes1 = view.FindViewById<CheckBox>(Resource.Id.cb_yes1);
            cbYes2 = view.FindViewById<CheckBox>(Resource.Id.cb_yes2);
            plotView = view.FindViewById<OxyPlot.Xamarin.Android.PlotView>(Resource.Id.plotView);           
            // Each box's Tag holds the diabetes type that gets sent to the view model: No is 0,
            // Unsure is -1, Yes1 is 1 and Yes2 is 2. ChkYes2_CheckedChange reads these values back
            // with Convert.ToInt32.
            listCheckBoxes = new List<CheckBox> { cbNo, cbUnsure, cbYes1, cbYes2 };
            cbNo.Tag = (Java.Lang.Object)0;
            cbUnsure.Tag = (Java.Lang.Object)(-1);
            cbYes1.Tag = (Java.Lang.Object)1;
            cbYes2.Tag = (Java.Lang.Object)2;

            Color blueColor = Color.ParseColor("#2ba9e0");
            Color orangeColor = Color.ParseColor("#f1511a");
            if (tvLatestTitle != null)
            {             
                tvLatestTitle.Text = "DO\nYOU\nHAVE\nDIABETES?";
                tvLatestTitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }

            if (tvGraphTitle != null)
            {
                tvGraphTitle.Text = GetString(Resource.String.a1crs);
            }

            tvEst.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvEstUpdatetitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvEstEdit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbNo.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbUnsure.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbYes1.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            cbYes2.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvLatestUpdatetitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            if (Session.ScreenLayout != ScreenLayout.SizeNormal) 
            {
                tvEst.SetTextColor(blueColor);                
            }
            tvEstUpdatetitle.SetTextColor(orangeColor);
            tvEstEdit.SetTextColor(orangeColor);
            tvEstEdit.SetHintTextColor(orangeColor);

            // The chart data is fetched off the UI thread. The continuation goes back to the UI
            // thread because OxyPlot views must be changed there.
            Task.Run(() => viewModel.GetChartData(MeasurementType.AOneC)).ContinueWith(task =>
            {
                Activity.RunOnUiThread(() =>
                {
                    List<MeasurementChartValueModel> dataList = viewModel.ChartValues;
                    var normalPointsSeries = new LineSeries();

                    foreach (MeasurementChartValueModel data in dataList)
                    {
                        // Each point's X is the creation date as an OxyPlot day count and Y is the
                        // measured value, so the date axis can place it.
                        var normalPoint = new DataPoint(DateTimeAxis.ToDouble(data.CreatedOn), data.Value);
                        normalPointsSeries.Points.Add(normalPoint);
                    }

                    if (plotView != null)
                    {
                        plotView.Model = SetPlotModel(normalPointsSeries, true);
                        // SetSeriesAxis must run after Model is set, because it reads the axes
                        // from plotView.Model.
                        SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Months, 31, 2, GraphType.ToDate);
                    }
                });
            });

            // If logging out is required, the session is cleared and the activity finished, but
            // the error message is still shown before the view is returned.
            if (viewModel.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    viewModel.Logout();
                    SecurityContext.Clear();
                    Activity.Finish();
                }

                ErrorHandling.ShowErrorMessage("AOneC Measurements", this.Activity, true);
                return view;
            }

            return view;
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause. Each resume then adds one
        /// subscription and each pause removes it, so handlers never stack up across resumes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            Activity.Window.SetSoftInputMode(global::Android.Views.SoftInput.AdjustPan);

            cbYes2.CheckedChange += ChkYes2_CheckedChange;
            cbNo.CheckedChange += ChkYes2_CheckedChange;
            cbYes1.CheckedChange += ChkYes2_CheckedChange;
            cbUnsure.CheckedChange += ChkYes2_CheckedChange;
            btnUpdate.Click += BtnUpdate_Click;
            rlRoot.Touch += RootLayout_Touch;
            tvEstEdit.KeyPress += TvEstEdit_KeyPress;

            ErrorHandling.Refresh += ErrorHandling_Refresh;
        }

        public override void OnPause()
        {
            base.OnPause();
            cbYes2.CheckedChange -= ChkYes2_CheckedChange;
            cbNo.CheckedChange -= ChkYes2_CheckedChange;
            cbYes1.CheckedChange -= ChkYes2_CheckedChange;
            cbUnsure.CheckedChange -= ChkYes2_CheckedChange;
            btnUpdate.Click -= BtnUpdate_Click;
            rlRoot.Touch -= RootLayout_Touch;
            tvEstEdit.KeyPress -= TvEstEdit_KeyPress;

            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        /// <summary>
        /// Detaching and reattaching the fragment rebuilds its view, which runs OnCreateView again
        /// and reloads the chart. ExecutePendingTransactions makes this happen at once instead of
        /// on a later loop.
        /// </summary>
        void ErrorHandling_Refresh(object sender, bool e)
        {
            Activity.SupportFragmentManager.BeginTransaction().Detach(this).Attach(this).Commit();
            Activity.SupportFragmentManager.ExecutePendingTransactions();
        }

        /// <summary>
        /// Saves the estimate when Enter is pressed. BtnUpdate_Click also calls it directly with a
        /// synthetic Enter event, so both save paths share this logic.
        /// </summary>
        private async void TvEstEdit_KeyPress(object sender, global::Android.Views.View.KeyEventArgs e)
        {
            // Key-up events and any key other than Enter are marked unhandled, so the EditText
            // still handles normal typing.
            if (e.Event.Action != global::Android.Views.KeyEventActions.Down) 
            {
                e.Handled = false;
                return; 
            }
            if (e.KeyCode != global::Android.Views.Keycode.Enter)
            {
                e.Handled = false;
                return;
            }

            TextView textView = (TextView)sender;

            LayoutMethods.HideSoftInput(Activity);

            // Blank input stops here with the keyboard already hidden and isEstOnUpdate unchanged.
            if (string.IsNullOrWhiteSpace(textView.Text))
                return;
            isEstOnUpdate = true;

            decimal value;
            // When parsing fails, value is left at zero, so the field text becomes "0" and nothing
            // is saved.
            if(!decimal.TryParse(textView.Text, out value))
            {
                textView.Text = value.ToString();
                return;
            }
            // Values of 100 or more are rejected with a toast. For example, 6.2 goes on to be
            // saved, while 150 stops here.
            if (value >= 100) 
            {
                Toast.MakeText(Activity, GetString(Resource.String.valid_deficiency), ToastLength.Long).Show();
                return;
            }

            Activity.RunOnUiThread(() =>
            {
                PopupHelper.ShowLoadingDialog(this.Activity, "Loading");
                btnUpdate.SetImageResource(Resource.Drawable.icon_pencil);
            });
            // The update call blocks, so it runs on a pool thread. The await keeps the chart
            // reload from starting until the save has finished.
            await Task.Run(() => 
            {
                viewModel.MeasurementsUpdateA1C((double)value);
            });

            // The chart is rebuilt from fresh data so that the new estimate shows up as a point.
            if (plotView != null)
            {
                await Task.Run(() => viewModel.GetChartData(MeasurementType.AOneC));
                Activity.RunOnUiThread(() =>
                {

                    List<MeasurementChartValueModel> dataList = viewModel.ChartValues;
                    var normalPointsSeries = new LineSeries();

                    foreach (MeasurementChartValueModel data in dataList)
                    {
                        var normalPoint = new DataPoint(DateTimeAxis.ToDouble(data.CreatedOn), data.Value);
                        normalPointsSeries.Points.Add(normalPoint);
                    }

                    plotView.Model = SetPlotModel(normalPointsSeries, true);
                    SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Months, 31, 2, GraphType.ToDate);
                });
            }
            
            Activity.RunOnUiThread(() => 
            {
                // If logging out is required, the session ends. In either error case the field
                // goes back to the value it had before editing.
                if (viewModel.HasException)
                {
                    if (SessionContext.HasExpectationFailed)
                    {
                        viewModel.Logout();
                        SecurityContext.Clear();
                        Activity.Finish();
                    }

                    textView.Text = oldValue;
                    ErrorHandling.ShowErrorMessage("AOneC Measurements", this.Activity, true);
                }

                // Whatever the field now shows becomes the new oldValue. The field is then locked
                // and the loading dialog closed, whether or not the save worked.
                oldValue = textView.Text;
                textView.Enabled = false;
                PopupHelper.DismissLoadingDialog(this.Activity); 
            });
        }        

        /// <summary>
        /// A touch anywhere on the root layout cancels editing: on the Down action the previous
        /// text comes back (if there was any), the field locks and the button returns to the
        /// pencil. The keyboard is hidden for every touch action.
        /// </summary>
        private void RootLayout_Touch(object sender, global::Android.Views.View.TouchEventArgs e)
        {
            if (e.Event.Action == global::Android.Views.MotionEventActions.Down)
            {
                if (!string.IsNullOrWhiteSpace(oldValue))
                    tvEstEdit.Text = oldValue;
                tvEstEdit.Enabled = false;
                isEstOnUpdate = true;
                btnUpdate.SetImageResource(Resource.Drawable.icon_pencil);
            }

            LayoutMethods.HideSoftInput(Activity);
        }

        /// <summary>
        /// The same button both starts editing and saves. isEstOnUpdate chooses the branch and is
        /// flipped each time, so presses alternate between edit and save.
        /// </summary>
        private void BtnUpdate_Click(object sender, EventArgs e)
        {
            if (isEstOnUpdate)
            {
                analyticsService.LogClick("A1CLevelsUpdateButton");
                isEstOnUpdate = false;
                Update((ImageButton)sender, tvEstEdit);
            }
            else
            {
                analyticsService.LogClick("A1CLevelsSaveButton");
                isEstOnUpdate = true;
                btnUpdate.SetImageResource(Resource.Drawable.icon_pencil);
                // Saving sends a made-up Enter key-down event through the key handler, so
                // validation and upload behave just as if the user had pressed Enter.
                TvEstEdit_KeyPress(tvEstEdit, new global::Android.Views.View.KeyEventArgs(true, global::Android.Views.Keycode.Enter, new global::Android.Views.KeyEvent(global::Android.Views.KeyEventActions.Down, global::Android.Views.Keycode.Enter)));
            }
        }

        /// <summary>
        /// Shared handler for all four boxes, so they act like radio buttons. Only a box that
        /// becomes checked is processed. Unchecking the other boxes below fires this handler again
        /// for them with IsChecked false, and those calls return at once.
        /// </summary>
        private async void ChkYes2_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            CheckBox chkBox = (CheckBox)sender;

            if (!e.IsChecked || chkBox?.Tag == null)
                return;

            PopupHelper.ShowLoadingDialog(this.Activity, "Loading");

            // The Tag values set in OnCreateView become the diabetes type. For example, checking
            // cbUnsure gives -1 and logs "DiabetUnsureButton".
            int diabetesType = Convert.ToInt32(chkBox.Tag);

            string analyticsButtonName = "";
            switch (diabetesType)
            {
                case -1:
                    analyticsButtonName = "DiabetUnsureButton";
                    break;
                case 0:
                    analyticsButtonName = "DiabetNoButton";
                    break;
                case 1:
                    analyticsButtonName = "DiabetYesType1Button";
                    break;
                case 2:
                    analyticsButtonName = "DiabetYesType2Button";
                    break;
            }
            analyticsService.LogClick(analyticsButtonName);

            // Boxes are compared by Id, and any other box that is checked is cleared so that only
            // one answer stays selected.
            foreach (CheckBox item in listCheckBoxes)
            {
                if (item.Id != chkBox.Id)
                {
                    if (item.Checked)
                    {
                        item.Checked = false;
                    }
                }
            }

            await viewModel.MeasurementsUpdateDiabetesType(diabetesType, 1);

            PopupHelper.DismissLoadingDialog(this.Activity);

            Activity.RunOnUiThread(() => 
            {
                // If the update fails, the chosen box is unchecked again, which re-enters this
                // handler with IsChecked false, and an alert explains the error.
                if (viewModel.HasException)
                {
                    if (e.IsChecked)
                    {
                        chkBox.Checked = false;
                    }

                    global::Android.App.AlertDialog.Builder alert = new global::Android.App.AlertDialog.Builder(this.Activity);
                    alert.SetMessage(GetString(Resource.String.DiabetUpdateError));
                    alert.SetPositiveButton("Ok", (s, args) =>
                    {

                    });
                    alert.Show();
                }
            });
        }

        /// <summary>
        /// Builds a new model each time it is called. The left value axis is added first and the
        /// date axis second, and SetSeriesAxis depends on these indexes 0 and 1. Passing isDateTime
        /// false leaves out index 1.
        /// </summary>
        private PlotModel SetPlotModel(LineSeries normalPointsSeries, bool isDateTime)
        {
            var plotModel1 = new PlotModel { Background = OxyColors.Transparent, LegendTextColor = OxyColors.DimGray };

            normalPointsSeries.LineStyle = LineStyle.Dash;

            normalPointsSeries.MarkerType = MarkerType.Diamond;
            normalPointsSeries.MarkerFill = OxyColor.FromRgb(241, 81, 26);
            normalPointsSeries.Color = OxyColor.FromRgb(241, 81, 26);

            // Dotted reference lines mark the A1C thresholds at 5.7 and 6.4 percent.
            plotModel1.Annotations.Add(new LineAnnotation
            {
                Type = LineAnnotationType.Horizontal,
                Y = 5.7,
                Color = OxyColors.White,
                LineStyle = LineStyle.Dot,
                Selectable = false,
                Text = "NORMAL LEVELS (<5.7 %)"
            });
            plotModel1.Annotations.Add(new LineAnnotation
            {
                Type = LineAnnotationType.Horizontal,
                Y = 6.4,
                Color = OxyColors.White,
                LineStyle = LineStyle.Dot,
                Selectable = false,
                Text = GetString(Resource.String.high_diabetes),
                TextVerticalAlignment = OxyPlot.VerticalAlignment.Top
            });

            // Tinted bands are drawn below the series: green from 0 to 5.7 and red from 5.7 to 10,
            // so the data line stays on top of them.
            plotModel1.Annotations.Add(new RectangleAnnotation()
            {
                Fill = OxyColor.FromAColor(60, OxyColors.Red),
                MinimumY = 5.7,
                MaximumY = 10,
                Layer = AnnotationLayer.BelowSeries
            });
            plotModel1.Annotations.Add(new RectangleAnnotation()
            {
                Fill = OxyColor.FromAColor(60, OxyColors.Green),
                MinimumY = 0,
                MaximumY = 5.7,
                Layer = AnnotationLayer.BelowSeries
            });


            // The value axis is fixed at 0 to 10 with no padding, matching the top of the red
            // band.
            var leftYAxis = new LinearAxis
            {
                MajorStep = 2,
                Maximum = 10,
                MaximumPadding = 0,
                Minimum = 0,
                MinimumPadding = 0,
                MinorStep = 2,
                Title = "(%)"
            };

            plotModel1.Axes.Add(leftYAxis);

            if (isDateTime)
            {
                var dateTimeAxis2 = new DateTimeAxis { StringFormat = "MMM", Angle = -45, FontSize = 10, AxisTickToLabelDistance = 8 };
                plotModel1.Axes.Add(dateTimeAxis2);
            }

            plotModel1.PlotAreaBorderColor = OxyColors.DimGray;
            plotModel1.TextColor = OxyColors.DimGray;

            plotModel1.Series.Add(normalPointsSeries);

            return plotModel1;
        }

        /// <summary>
        /// Tunes the axes of a model already built by SetPlotModel. Axes[1] has to be a
        /// DateTimeAxis, so the model must have been created with isDateTime true. The limits of
        /// the date axis depend on graphType, and the axis ends up with fixed limits, no zoom and
        /// no pan.
        /// </summary>
        private void SetSeriesAxis(OxyPlot.Xamarin.Android.PlotView plotView, LineSeries normalPointsSeries, OxyPlot.Axes.DateTimeIntervalType intervalType, double xInterval, double yInterval, GraphType graphType)
        {
            if (plotView == null)
                return;

            var dateAxis = (DateTimeAxis)plotView.Model.Axes[1];
            var valueAxis = (LinearAxis)plotView.Model.Axes[0];

            if (dateAxis != null)
            {
                dateAxis.Position = AxisPosition.Bottom;
                // On a date axis the steps are measured in days. With the Months interval and
                // xInterval 31 used in this class, gridlines fall about one month apart.
                dateAxis.IntervalLength = xInterval;
                dateAxis.MajorStep = xInterval;
                dateAxis.MinorStep = xInterval;
                dateAxis.MinorIntervalType = intervalType;
                dateAxis.IntervalType = intervalType;
                dateAxis.MajorGridlineStyle = LineStyle.Solid;
                dateAxis.MajorGridlineColor = OxyColors.DimGray;
                dateAxis.MinorGridlineStyle = LineStyle.Solid;
                dateAxis.MinorGridlineColor = OxyColors.DimGray;

                switch (intervalType)
                {
                    case OxyPlot.Axes.DateTimeIntervalType.Weeks:
                        dateAxis.StringFormat = "MMMdd";
                        break;
                    case OxyPlot.Axes.DateTimeIntervalType.Days:
                        dateAxis.StringFormat = "MMMdd";
                        break;
                    case OxyPlot.Axes.DateTimeIntervalType.Months:
                        dateAxis.StringFormat = "MMM";
                        break;
                    default:
                        dateAxis.StringFormat = "MM/dd/yy";
                        break;
                }

                // With no points the date limits stay unset, so OxyPlot picks a range by itself.
                // This also keeps Min and Max from running on an empty sequence.
                if (normalPointsSeries.Points.Count > 0)
                {
                    switch (graphType)
                    {
                        case GraphType.Monthly:
                            dateAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            dateAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30));
                            break;
                        case GraphType.Quarterly:
                            dateAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            dateAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-90));
                            break;
                        case GraphType.Yearly:
                            // X values are day counts, so Yearly shows from 335 days before the
                            // newest point to 10 days after it. For example, a newest X of 45000
                            // gives a range of 44665 to 45010.
                            dateAxis.Maximum = (normalPointsSeries.Points.Max(x => x.X)) + 10;
                            dateAxis.Minimum = (normalPointsSeries.Points.Max(x => x.X)) - 335;
                            break;
                        case GraphType.ToDate:
                            // ToDate runs from 10 days before the oldest point up to tomorrow. For
                            // example, an oldest X of 44800 gives a Minimum of 44790.
                            dateAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
                            dateAxis.Minimum = normalPointsSeries.Points.Min(x => x.X) - 10;
                            break;
                    }
                }
                dateAxis.IsZoomEnabled = false;
                dateAxis.IsPanEnabled = false;
            }

            if (valueAxis != null)
            {
                valueAxis.Position = AxisPosition.Left;
                valueAxis.MinorStep = yInterval;
                valueAxis.MajorStep = yInterval;
                valueAxis.IntervalLength = yInterval;
                valueAxis.MajorGridlineStyle = LineStyle.Solid;
                valueAxis.MajorGridlineColor = OxyColors.DimGray;
                valueAxis.MinorGridlineStyle = LineStyle.Solid;
                valueAxis.MinorGridlineColor = OxyColors.DimGray;
                valueAxis.Minimum = 0;
                valueAxis.Maximum = 10;
                valueAxis.IsZoomEnabled = false;
                valueAxis.IsPanEnabled = false;
            }

            // The plot is redrawn with the data updated, and then the axes are reset so that the
            // new Minimum and Maximum take effect instead of any earlier view.
            plotView.InvalidatePlot(true);

            plotView.Model.ResetAllAxes();
        }

        /// <summary>
        /// Puts the field into edit mode: the save icon replaces the pencil, the current text is
        /// kept in oldValue for a later restore, the field is cleared and enabled, and the keyboard
        /// opens.
        /// </summary>
        private void Update(ImageButton button, EditText editText)
        {
            button.SetImageResource(Resource.Drawable.save_icon);
            oldValue = editText.Text;
            editText.Text = "";
            editText.Enabled = true;            
            LayoutMethods.ShowSoftInput(Activity, editText);
        }
    }
}
