/*
 * Shows a weight-tracking screen with start, current and goal weights, BMI values, a summary of
 * the change so far, and a line chart of past weigh-ins over a chosen period. OnCreateView looks
 * up every widget and fills them from the view model when the network is available. OnResume and
 * OnPause attach and detach all event handlers as a pair. Each edit follows one path: a button
 * swaps a label for an EditText, a confirming key saves the value on a background task, and the UI
 * thread then refills the fields or shows an alert. FillFields finishes by drawing the monthly
 * chart, which builds a PlotModel and then tunes its axes in SetSeriesAxis.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using static Android.Views.View;

namespace FenveTro.Android.Views
{
	[MvxFragmentPresentation(ViewModelType = typeof(MeasurementsViewModel))]
	public class WeightView : BaseOFragment
	{
		/// <summary>
		/// Set from ViewModel in OnCreateView; every handler reads it without a null check.
		/// </summary>
		private MeasurementsViewModel vm;
		private ProgressBar startWeight;
		private ProgressBar currentWeight;
		private ProgressBar goalWeight;
		private TextView txtCurrent;
		private TextView txtGoal;
		private TextView txtStart;
		private TextView txtStartBmi;
		private TextView txtCurrentBmi;
		private TextView txtLost;
		private TextView txtSince;
		private TextView txtLbsLost;
		private TextView txtLbsLeft;
		private TextView txtDay;
		private TextView txtWeightHist;
		private Button btnToDate;
		private Button btnMonth;
		private Button btnThreeMonths;
		private Button btnYear;
		private Button btnEditGoal;
		private Button btnEditStart;
		private Button btnGraph;
		private View btnWeighIn;
		private global::OxyPlot.Xamarin.Android.PlotView plotView;
		/// <summary>
		/// Root view inflated in OnCreateView and returned to the framework.
		/// </summary>
		private View v;
		private EditText txtCurrentEdit;
		private EditText txtStartEdit;
		private EditText txtGoalEdit;
		/// <summary>
		/// Last model shown by FillFields; CalculateBmi and setPlotModel read its IsMetric flag to
		/// choose units.
		/// </summary>
		private WeightMeasurementModel model;
		/// <summary>
		/// Chart panel that btnGraph_Click shows and hides.
		/// </summary>
		private RelativeLayout relLayout3;
		/// <summary>
		/// Content area whose touches cancel any edit in progress.
		/// </summary>
		private RelativeLayout rootLayout;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			v = this.BindingInflate(Resource.Layout.fragment_measurements_weight, null);

			// Resets the shared menu adapter's selection to its first item and redraws the menu
			// when it exists, so the highlighted menu entry matches this screen.
			MeasurementsMenuAdapter.SelectedItem = 0;
			analyticsService.LogScreen("WeightMeasurements");
			if (MeasurementsView.MeasurementsMenuAdapter != null)
				MeasurementsView.MeasurementsMenuAdapter.NotifyDataSetChanged();

			var layoutNumLabel = v.FindViewById<TextView>(Resource.Id.layoutNum);
			var swipeImage = v.FindViewById<TextView>(Resource.Id.swipeButton);
			plotView = v.FindViewById<PlotView>(Resource.Id.plot_view);

			if (swipeImage != null)
			{
				swipeImage.Text = GetString(Resource.String.icon_left_chevron);
			}
			layoutNumLabel.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			var r = global::Android.Graphics.Color.ParseColor("#2ba9e0");
			relLayout3 = v.FindViewById<RelativeLayout>(Resource.Id.relLayout3);
			rootLayout = v.FindViewById<RelativeLayout>(Resource.Id.MeasurementContent);
			btnToDate = v.FindViewById<global::Android.Widget.Button>(Resource.Id.btnToDate);
			btnYear = v.FindViewById<global::Android.Widget.Button>(Resource.Id.btnYear);
			btnThreeMonths = v.FindViewById<global::Android.Widget.Button>(Resource.Id.btnThreeMonths);
			btnMonth = v.FindViewById<global::Android.Widget.Button>(Resource.Id.btnMonth);
			btnWeighIn = v.FindViewById<View>(Resource.Id.btnWeightin);
			btnEditGoal = v.FindViewById<global::Android.Widget.Button>(Resource.Id.btnEditGoal);
			btnEditStart = v.FindViewById<global::Android.Widget.Button>(Resource.Id.btnEditStart);
			btnGraph = v.FindViewById<global::Android.Widget.Button>(Resource.Id.btnGraph);
			startWeight = v.FindViewById<ProgressBar>(Resource.Id.StartWeightProgress);
			goalWeight = v.FindViewById<ProgressBar>(Resource.Id.GoalWeightProgress);
			currentWeight = v.FindViewById<ProgressBar>(Resource.Id.CurrentWeightProgress);
			txtCurrent = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.CurrentWeight);
			txtGoal = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.GoalWeight);
			txtStart = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.StartWeight);
			txtStartBmi = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.StartWeightBmi);
			txtCurrentBmi = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.CurrentWeightBmi);
			txtLost = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.WeightChange);
			txtSince = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.WeightSince);
			txtWeightHist = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.txtWeightHistory);
			txtLbsLeft = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.WeightLeft);
			txtLbsLost = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.WeightLost);
			txtDay = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.CurrentDay);
			txtCurrentEdit = v.FindViewById<EditText>(Resource.Id.CurrentWeightEdit);
			txtStartEdit = v.FindViewById<EditText>(Resource.Id.StartWeightEdit);
			txtGoalEdit = v.FindViewById<EditText>(Resource.Id.GoalWeightEdit);
			// InSampleSize 2 decodes the tiled background at half its width and height, and
			// InScaled false skips scaling for screen density.
			BitmapFactory.Options options = new BitmapFactory.Options();
			options.InSampleSize = 2;
			options.InScaled = false;
			if (relLayout3 != null)
			{
				using (global::Android.Graphics.Bitmap imgKeywordsTop = global::Android.Graphics.BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.protected_background_repete, options))
				{
#pragma warning disable CS0618 // Type or member is obsolete
					using (global::Android.Graphics.Drawables.Drawable d = new global::Android.Graphics.Drawables.BitmapDrawable(this.Resources, imgKeywordsTop))
					{
						relLayout3.Background = d;
					}
				}
			}
			// The label gets the accent colour on every screen size except normal.
			if (Session.ScreenLayout != ScreenLayout.SizeNormal)
			{
				layoutNumLabel.SetTextColor(r);

			}
			txtDay.SetTextColor(r);
			txtLbsLost.SetTextColor(r);
			txtLbsLeft.SetTextColor(r);
			if (txtWeightHist != null)
			{
				txtWeightHist.SetTextColor(r);
				txtWeightHist.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			}
			var currentWeightText = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.CurrentWeightText);
			var goalWeightText = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.GoalWeightText);
			var StartWeightText = v.FindViewById<global::Android.Widget.TextView>(Resource.Id.StartWeightText);

			txtCurrent.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			txtGoal.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			txtStart.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			currentWeightText.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			goalWeightText.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			StartWeightText.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			txtCurrentEdit.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			txtStartEdit.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
			txtGoalEdit.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);

			// Without a view model the bare layout is returned; OnResume still attaches the
			// handlers.
			vm = (MeasurementsViewModel)ViewModel;
			if (vm == null)
				return v;

			// When the view model reports an error and the session flags a failed expectation, the
			// user is logged out, the security context is cleared and the hosting activity is
			// closed.
			if (vm.HasException)
			{
				if (SessionContext.HasExpectationFailed)
				{
					vm.Logout();
					SecurityContext.Clear();
					Activity.Finish();
				}
			}
			else
			{
				// Offline, an empty model is stored so later code finds a non-null WeightModel;
				// FillFields is not run, so the labels keep their layout text.
				if (DownloadSupport.IsNetworkAvailable(Activity))
				{
					FillFields();
				}
				else
				{
					vm.WeightModel = new WeightMeasurementModel();
				}
			}
			// Underlines the month button, which matches the monthly chart that FillFields draws
			// last.
			UnderlineButton(2);

			return v;
		}

		/// <summary>
		/// Removes every handler that OnResume adds; the two lists must stay in step, or each
		/// resume would attach another copy and one tap would run the handler twice.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			btnWeighIn.Click -= btnWeighIn_Click;
			txtCurrentEdit.KeyPress -= txtCurrentEdit_KeyPress;
			btnToDate.Click -= btnToDate_Click;
			btnThreeMonths.Click -= btnThreeMonths_Click;
			btnThreeMonths.FocusChange -= btnThreeMonths_FocusChange;
			btnMonth.Click -= btnMonth_Click;
			btnMonth.FocusChange -= btnMonth_FocusChange;
			btnYear.Click -= btnYear_Click;
			btnYear.FocusChange -= btnYear_FocusChange;
			btnEditStart.Click -= btnEditStart_Click;
			txtStartEdit.KeyPress -= txtStartEdit_KeyPress;
			btnEditGoal.Click -= btnEditGoal_Click;
			txtGoalEdit.KeyPress -= txtGoalEdit_KeyPress;
			if (btnGraph != null)
			{
				btnGraph.Click -= btnGraph_Click;
			}
			rootLayout.Touch -= rootLayout_Touch;
		}

		public override void OnResume()
		{
			base.OnResume();
			// AdjustPan moves the window instead of resizing it, so the layout does not shift when
			// the keyboard opens.
			Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
			btnWeighIn.Click += btnWeighIn_Click;
			txtCurrentEdit.KeyPress += txtCurrentEdit_KeyPress;
			btnToDate.Click += btnToDate_Click;
			btnThreeMonths.Click += btnThreeMonths_Click;
			btnThreeMonths.FocusChange += btnThreeMonths_FocusChange;
			btnMonth.Click += btnMonth_Click;
			btnMonth.FocusChange += btnMonth_FocusChange;
			btnYear.Click += btnYear_Click;
			btnYear.FocusChange += btnYear_FocusChange;
			btnEditStart.Click += btnEditStart_Click;
			txtStartEdit.KeyPress += txtStartEdit_KeyPress;
			btnEditGoal.Click += btnEditGoal_Click;
			txtGoalEdit.KeyPress += txtGoalEdit_KeyPress;
			if (btnGraph != null)
			{
				btnGraph.Click += btnGraph_Click;
			}
			rootLayout.Touch += rootLayout_Touch;
		}

		/// <summary>
		/// A touch on the content area cancels every edit: on the first finger-down the three
		/// EditTexts are emptied and hidden and the labels return. The keyboard is hidden for every
		/// touch event, not only on finger-down.
		/// </summary>
		private void rootLayout_Touch(object sender, TouchEventArgs e)
		{
			var icon = ContextCompat.GetDrawable(Activity, Resource.Drawable.info_icon);
			if (e.Event.Action == MotionEventActions.Down)
			{

				txtCurrentEdit.Text = "";
				txtStartEdit.Text = "";
				txtGoalEdit.Text = "";
				txtStartEdit.Visibility = txtGoalEdit.Visibility = txtCurrentEdit.Visibility = ViewStates.Invisible;
				txtGoal.Visibility = txtStart.Visibility = txtCurrent.Visibility = ViewStates.Visible;
			}

			LayoutMethods.HideSoftInput(Activity, null);
		}

		private void btnGraph_Click(object sender, System.EventArgs e)
		{
			// The cast assumes the button sits in a FrameLayout; other parent layout params would
			// throw here.
			var layoutParams = (FrameLayout.LayoutParams)btnGraph.LayoutParameters;
			// Toggles the chart panel. When it opens, the button's right margin is set to the
			// panel's width so the button sits beside it; when it closes, the margin returns to 0.
			// Only opening is logged.
			if (relLayout3.Visibility == ViewStates.Invisible || relLayout3.Visibility == ViewStates.Gone)
			{
				analyticsService.LogClick("MeasurementsGraphButton", null);
				relLayout3.Visibility = ViewStates.Visible;
				layoutParams.RightMargin = relLayout3.LayoutParameters.Width;
				btnGraph.LayoutParameters = layoutParams;
				btnGraph.SetBackgroundResource(Resource.Drawable.graphs_open_icon);
			}
			else
			{
				relLayout3.Visibility = ViewStates.Invisible;
				layoutParams.RightMargin = 0;
				btnGraph.LayoutParameters = layoutParams;
				btnGraph.SetBackgroundResource(Resource.Drawable.graphs_icon);
			}
		}

		/// <summary>
		/// Enter, D-pad centre or Back on key-down saves the goal weight; any other key sets
		/// Handled to false, so the EditText handles typing normally.
		/// </summary>
		private void txtGoalEdit_KeyPress(object sender, KeyEventArgs e)
		{
			if (e.Event.Action == KeyEventActions.Down && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.DpadCenter || e.KeyCode == Keycode.Back))
			{
				LayoutMethods.HideSoftInput(Activity, null);
				// TryParse always writes its out value, so this preset is replaced; when parsing
				// fails, result is 0 and the editor shows 0.
				double result = vm.WeightModel?.GoalWeight ?? 0;
				// AllowDecimalPoint with the invariant culture accepts only digits with an
				// optional "." decimal point: "172.5" parses, while "172,5", "-5" or " 172" fail.
				if (Double.TryParse(txtGoalEdit.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result))
				{
					// Values of 2000 or more are not saved; the loading dialog is dismissed and
					// the editor stays open.
					if (result < 2000)
					{
						Activity.RunOnUiThread(() => PopupHelper.ShowLoadingDialog(Activity, "Loading"));
						// The update runs on a thread-pool thread and the continuation posts back
						// to the UI thread, because views and dialogs may only be touched there.
						// The view model's HasException flag, not the task's state, decides
						// between the failure alert and a refill.
						Task.Run(() =>
						{
							vm.MeasurementsUpdateGoalWeight(result);
						}).ContinueWith(task =>
						{
							Activity.RunOnUiThread(() =>
							{
								if (vm.HasException)
								{
									AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
									alert.SetMessage(GetString(Resource.String.alert_new_goal_fail));
									alert.SetPositiveButton("Ok", (se, de) => { });
									alert.Show();
								}
								else
								{
									FillFields();
								}
								// Whether the save failed or worked, the label returns and the
								// editor is hidden, and the loading dialog opened above is closed.
								txtGoal.Visibility = ViewStates.Visible;
								txtGoalEdit.Visibility = ViewStates.Invisible;
								LayoutMethods.HideSoftInput(Activity, null);
								PopupHelper.DismissLoadingDialog(Activity);
							});
						});
					}
					else
					{
						Activity.RunOnUiThread(() => PopupHelper.DismissLoadingDialog(Activity));
					}
				}
				else
				{
					txtGoalEdit.Text = result.ToString();
				}
			}
			else
			{
				e.Handled = false;
			}
		}

		/// <summary>
		/// Swaps the goal label for an empty editor and opens the keyboard on it;
		/// txtGoalEdit_KeyPress then saves the value.
		/// </summary>
		private void btnEditGoal_Click(object sender, EventArgs e)
		{
			analyticsService.LogClick("MeasurementsEditGoalWeightButton", null);
			txtGoal.Visibility = ViewStates.Invisible;
			txtGoalEdit.Visibility = ViewStates.Visible;
			txtGoalEdit.Text = "";
			LayoutMethods.ShowSoftInput(Activity, txtGoalEdit);
		}

		/// <summary>
		/// Same flow as the goal editor, but for the starting weight; a successful save also pushes
		/// user properties to the analytics service.
		/// </summary>
		private void txtStartEdit_KeyPress(object sender, KeyEventArgs e)
		{
			if (e.Event.Action == KeyEventActions.Down && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.DpadCenter || e.KeyCode == Keycode.Back))
			{
				LayoutMethods.HideSoftInput(Activity, null);
				double result = vm.WeightModel?.StartingWeight ?? 0;
				// The extra condition sends values above 2000 to the else branch, so the editor
				// shows the parsed number. Exactly 2000 passes this test but fails the next one,
				// so only the loading dialog is dismissed.
				if (Double.TryParse(txtStartEdit.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result)
					&& !(result > 2000))
				{
					if (result < 2000)
					{
						Activity.RunOnUiThread(() => PopupHelper.ShowLoadingDialog(Activity, "Loading"));
						Task.Run(() =>
						{
							vm.MeasurementsUpdateStartingWeight(result);
						}).ContinueWith(task =>
						{
							Activity.RunOnUiThread(() =>
							{
								if (vm.HasException)
								{
									AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
									alert.SetMessage(GetString(Resource.String.alert_start_weight_fail));
									alert.SetPositiveButton("Ok", (se, de) => { });
									alert.Show();
								}
								else
								{
									analyticsService.SetUserPropertiesToFirebase();
									FillFields();
								}
								txtStart.Visibility = ViewStates.Visible;
								txtStartEdit.Visibility = ViewStates.Invisible;
								PopupHelper.DismissLoadingDialog(Activity);
							});
						});
					}
					else
					{
						Activity.RunOnUiThread(() => PopupHelper.DismissLoadingDialog(Activity));
					}
				}
				else
				{
					txtStartEdit.Text = result.ToString();
				}
			}
			else
			{
				e.Handled = false;
			}
		}

		/// <summary>
		/// Opens the starting-weight editor; txtStartEdit_KeyPress saves the value.
		/// </summary>
		private void btnEditStart_Click(object sender, EventArgs e)
		{
			analyticsService.LogClick("MeasurementsEditStartWeightButton", null);
			txtStart.Visibility = ViewStates.Invisible;
			txtStartEdit.Visibility = ViewStates.Visible;
			txtStartEdit.Text = "";
			LayoutMethods.ShowSoftInput(Activity, txtStartEdit);
		}

		private void btnYear_Click(object sender, EventArgs e)
		{
			// Clears the previous model's series before the new model replaces it.
			plotView.Model?.Series.Clear();
			var chartValues = vm.GetYearlyChartData();
			var normalPointsSeries = new LineSeries();
			foreach (MeasurementChartValueModel chartValue in chartValues)
			{
				var point = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
				normalPointsSeries.Points.Add(point);
			}

			// setPlotModel must run before SetSeriesAxis, which reads the new model's axes by
			// index.
			plotView.Model = setPlotModel(normalPointsSeries, true);
			double yInterval = SetYAxisIntervals(normalPointsSeries);
			SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Months, 31, yInterval, GraphType.Yearly);
			UnderlineButton(1);
		}

		/// <summary>
		/// Monthly chart with a step of 3 days; FillFields also calls it to draw the default view.
		/// </summary>
		private void btnMonth_Click(object sender, EventArgs e)
		{
			plotView.Model?.Series.Clear();

			var chartValues = vm.GetMonthlyChartData();
			var normalPointsSeries = new LineSeries();
			foreach (var chartValue in chartValues)
			{
				var point = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
				normalPointsSeries.Points.Add(point);
			}

			plotView.Model = setPlotModel(normalPointsSeries, true);

			double yInterval = SetYAxisIntervals(normalPointsSeries);
			SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Days, 3, yInterval, GraphType.Monthly);
			UnderlineButton(2);
		}

		/// <summary>
		/// Quarterly chart covering the last 90 days, with a step of 14 days.
		/// </summary>
		private void btnThreeMonths_Click(object sender, EventArgs e)
		{
			plotView.Model?.Series.Clear();

			var chartValues = vm.GetQuarterlyChartData();
			var normalPointsSeries = new LineSeries();
			foreach (var chartValue in chartValues)
			{
				var point = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
				normalPointsSeries.Points.Add(point);
			}

			plotView.Model = setPlotModel(normalPointsSeries, true);

			double yInterval = SetYAxisIntervals(normalPointsSeries);

			SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 14, yInterval, GraphType.Quarterly);
			UnderlineButton(3);
		}

		/// <summary>
		/// Focus on a period button underlines it without redrawing; only a click changes the
		/// chart.
		/// </summary>
		private void btnYear_FocusChange(object sender, FocusChangeEventArgs e)
		{
			if (btnYear.IsFocused)
			{
				UnderlineButton(1);
			}
		}
		private void btnMonth_FocusChange(object sender, FocusChangeEventArgs e)
		{
			if (btnMonth.IsFocused)
			{
				UnderlineButton(2);
			}
		}
		private void btnThreeMonths_FocusChange(object sender, FocusChangeEventArgs e)
		{
			if (btnThreeMonths.IsFocused)
			{
				UnderlineButton(3);
			}
		}

		/// <summary>
		/// Full-history chart built from the view model's ChartValues, starting 10 days before the
		/// earliest point, with a step of 28 days.
		/// </summary>
		private void btnToDate_Click(object sender, EventArgs e)
		{
			plotView.Model?.Series.Clear();

			var chartValues = vm.ChartValues;
			var normalPointsSeries = new LineSeries();
			foreach (var chartValue in chartValues)
			{
				var point = new DataPoint(DateTimeAxis.ToDouble(chartValue.CreatedOn), chartValue.Value);
				normalPointsSeries.Points.Add(point);
			}

			plotView.Model = setPlotModel(normalPointsSeries, true);

			double yInterval = SetYAxisIntervals(normalPointsSeries);

			SetSeriesAxis(plotView, normalPointsSeries, DateTimeIntervalType.Weeks, 28, yInterval, GraphType.ToDate);
			UnderlineButton(4);
		}

		/// <summary>
		/// Saves the current weight on Enter, D-pad centre or Back. It parses like the goal editor,
		/// and values of 2000 or more are ignored with no dialog shown. A successful save also
		/// pushes user properties to the analytics service.
		/// </summary>
		private void txtCurrentEdit_KeyPress(object sender, KeyEventArgs e)
		{
			if (e.Event.Action == KeyEventActions.Down && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.DpadCenter || e.KeyCode == Keycode.Back))
			{
				LayoutMethods.HideSoftInput(Activity, null);
				analyticsService.LogClick("MeasurementsCurrentWeightSaveButton", null);
				double result = vm.WeightModel == null ? 0 : vm.WeightModel.Measurement.CurrentValue;
				if (Double.TryParse(txtCurrentEdit.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result))
				{
					if (result < 2000)
					{
						Activity.RunOnUiThread(() => PopupHelper.ShowLoadingDialog(Activity, "Loading"));
						Task.Run(() =>
						{
							vm.MeasurementsUpdateCurrentWeight(result);
						}).ContinueWith(task =>
						{
							Activity.RunOnUiThread(() =>
							{
								if (vm.HasException)
								{
									AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
									alert.SetMessage(GetString(Resource.String.alert_new_current_weight_fail));
									alert.SetPositiveButton("Ok", (se, de) => { });
									alert.Show();
								}
								else
								{
									analyticsService.SetUserPropertiesToFirebase();
									FillFields();
								}
								txtCurrent.Visibility = global::Android.Views.ViewStates.Visible;
								txtCurrentEdit.Visibility = global::Android.Views.ViewStates.Invisible;
								LayoutMethods.HideSoftInput(Activity, null);
								PopupHelper.DismissLoadingDialog(Activity);
							});
						});
					}
				}
				else
				{
					// On a parse failure result is 0, so the current-weight label, not the editor,
					// shows 0.
					txtCurrent.Text = result.ToString();
				}
			}
			else
			{
				e.Handled = false;
			}
		}

		/// <summary>
		/// Opens the current-weight editor; txtCurrentEdit_KeyPress saves the value.
		/// </summary>
		private void btnWeighIn_Click(object sender, System.EventArgs e)
		{
			analyticsService.LogClick("MeasurementsCurrentWeightButton", null);
			txtCurrent.Visibility = ViewStates.Invisible;
			txtCurrentEdit.Visibility = ViewStates.Visible;
			txtCurrentEdit.Text = "";
			LayoutMethods.ShowSoftInput(Activity, txtCurrentEdit);
		}

		/// <summary>
		/// Underlines one period button and clears the underline on the other three: 1 is year, 2
		/// is month, 3 is three months, 4 is to date. Any other value changes nothing.
		/// </summary>
		private void UnderlineButton(int which)
		{
			switch (which)
			{
				case 1:
					btnYear.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
					btnMonth.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnToDate.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnThreeMonths.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					break;
				case 2:
					btnMonth.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
					btnYear.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnToDate.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnThreeMonths.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					break;
				case 3:
					btnThreeMonths.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
					btnMonth.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnToDate.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnYear.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					break;
				case 4:
					btnToDate.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
					btnYear.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnMonth.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					btnThreeMonths.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
					break;
			}
		}

		/// <summary>
		/// Copies the view model's WeightModel into the progress bars, labels and BMI fields, then
		/// loads chart data and draws the monthly chart. Because it is async void, callers do not
		/// wait for the chart, and an exception after the await is not returned to them. The
		/// model's StartingWeight, GoalWeight and Measurement are read without null checks.
		/// </summary>
		private async void FillFields()
		{
			model = vm.WeightModel;

			// ProgressBar.Min exists only from API level 26 (Android 8.0). On older devices the
			// minimum stays at its default, and Max is not set here either.
			if ((int)Build.VERSION.SdkInt >= 26)
			{
				startWeight.Min = 0;
				currentWeight.Min = 0;
				goalWeight.Min = 0;

				// All three bars share the starting weight as their maximum, so each one shows its
				// weight as a share of the start. For example, with a start of 200, a current 180
				// and a goal 160, the bars fill 100%, 90% and 80%.
				startWeight.Max = (int)model.StartingWeight.Value;
				currentWeight.Max = (int)model.StartingWeight.Value;
				goalWeight.Max = (int)model.StartingWeight.Value;
			}

			// Bar representing the weight now
			startWeight.Progress = (int)model.StartingWeight.Value;
			currentWeight.Progress = (int)model.Measurement.CurrentValue;
			goalWeight.Progress = (int)model.GoalWeight.Value;

			txtStart.Text = model.StartingWeight.ToString();
			txtGoal.Text = model.GoalWeight.ToString();
			txtCurrent.Text = model.Measurement.CurrentValue.ToString();

			// BMI is filled only when a height is known; otherwise the BMI labels keep their
			// existing text.
			if (model.Height.HasValue)
			{
				double startingBmi = CalculateBmi((double)model.StartingWeight, (double)model.Height);
				double currentBmi = CalculateBmi(model.Measurement.CurrentValue, (double)model.Height);
				txtStartBmi.Text = startingBmi.ToString("N1");
				txtCurrentBmi.Text = currentBmi.ToString("N1");
			}


			// Whole-number differences, since each value is cut to an int first. For a start of
			// 190.2, a current 182.7 and a goal 170, weightDiff is 182-190 = -8 ("8lbs lost", and
			// the change label reads "-8 lbs") and weightDiff2 is 182-170 = 12 ("12lbs left").
			var weightDiff = (int)model.Measurement.CurrentValue - (int)model.StartingWeight;
			var weightDiff2 = (int)model.Measurement.CurrentValue - (int)model.GoalWeight;

			txtLost.Text = weightDiff.ToString() + " lbs";
			txtSince.Text = "Since " + Convert.ToDateTime(model.CreatedOn).ToShortDateString();
			if (weightDiff > 0)
			{
				txtLbsLost.Text = weightDiff.ToString() + "lbs gained";
			}
			else
			{
				txtLbsLost.Text = (-weightDiff).ToString() + "lbs lost";
			}
			txtLbsLeft.Text = weightDiff2.ToString() + "lbs left";
			// Whole days since the model's CreatedOn, measured from the current UTC time; partial
			// days are dropped.
			txtDay.Text = (DateTime.UtcNow - Convert.ToDateTime(model.CreatedOn)).Days.ToString() + " days in";

			// Texts are first built with "lbs" and then rewritten for metric users, so each unit
			// string must contain "lbs" for the swap to work.
			if (model.IsMetric)
			{
				txtLost.Text = txtLost.Text.Replace("lbs", "kg");
				txtLbsLeft.Text = txtLbsLeft.Text.Replace("lbs", "kg");
				txtLbsLost.Text = txtLbsLost.Text.Replace("lbs", "kg");
			}

			// Chart data loads on a background thread; after the await, the monthly chart is drawn
			// from it.
			await Task.Run(() => vm.GetChartData(MeasurementType.Weight));
			btnMonth_Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns 0 when the weight or height is below 1 after truncation. Otherwise it uses
		/// weight over height squared, times 10000 for metric (kilograms and centimetres) or 703
		/// for imperial (pounds and inches). For example, 80 kg at 180 cm gives 80 / 32400 × 10000
		/// ≈ 24.7, and 180 lb at 70 in gives 180 / 4900 × 703 ≈ 25.8.
		/// </summary>
		private double CalculateBmi(double weight, double height)
		{
			if ((int)weight == 0 || (int)height == 0)
				return 0;

			double bmi = weight / (height * height);
			if (model.IsMetric)
				bmi *= 10000;
			else
				bmi *= 703;

			return bmi;
		}

		/// <summary>
		/// Picks the Y grid step from the spread of the values: 100 for a spread of 500 or more, 50
		/// for 300 or more, and 20 otherwise or when there are no points. A series from 150 to 190
		/// has a spread of 40, so the step is 20.
		/// </summary>
		private double SetYAxisIntervals(LineSeries nPointsSeries)
		{
			if (nPointsSeries.Points.Count > 0)
			{
				double upperBound = nPointsSeries.Points.Max(x => x.Y);
				double lowerBound = nPointsSeries.Points.Min(x => x.Y);
				if (upperBound - lowerBound >= 500)
				{
					return 100;
				}
				else if (upperBound - lowerBound >= 300)
				{
					return 50;
				}
				return 20;
			}
			else
				return 20;
		}

		/// <summary>
		/// Builds a new model that styles the series as a dashed orange line with diamond markers.
		/// The value axis is always added first, at index 0, and the date axis second, at index 1,
		/// only when isDateTime is true. SetSeriesAxis relies on that order, and every caller
		/// passes true.
		/// </summary>
		private OxyPlot.PlotModel setPlotModel(LineSeries normalPointsSeries, bool isDateTime)
		{
			var pm = new PlotModel();
			pm.Background = OxyColors.Transparent;
			pm.LegendTextColor = OxyColors.DimGray;
			normalPointsSeries.LineStyle = LineStyle.Dash;
			normalPointsSeries.MarkerType = MarkerType.Diamond;
			normalPointsSeries.MarkerFill = OxyColor.FromRgb(241, 81, 26);
			normalPointsSeries.Color = OxyColor.FromRgb(241, 81, 26);
			var linear = new LinearAxis();
			linear.MajorStep = 50;
			if (model == null || !model.IsMetric)
				linear.Title = "(lbs)";
			else
				linear.Title = "(kg)";
			linear.MaximumPadding = 0;
			linear.MinimumPadding = 0;
			linear.MinorStep = 5;
			// The Y range pads the data by 20 on each side and never goes below 0: points from 150
			// to 190 give 130 to 210, and a lowest point of 15 gives a minimum of 0.
			var min = 0.0;
			if (normalPointsSeries.Points.Count > 0)
			{
				min = normalPointsSeries.Points.Min(x => x.Y) - 20;
				linear.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 20;
				linear.Minimum = min > 0 ? min : 0;
			}
			pm.Axes.Add(linear);

			if (isDateTime)
			{
				// The default date range covers the last 30 days; SetSeriesAxis replaces it
				// whenever the series has points.
				pm.Axes.Add(new DateTimeAxis()
				{
					StringFormat = "MMMdd",
					Maximum = DateTimeAxis.ToDouble(DateTime.Now.Date),
					Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30).Date),
					Angle = -45,
					FontSize = 10,
					AxisTickToLabelDistance = 8
				});
			}
			pm.PlotAreaBorderColor = OxyColors.DimGray;
			pm.TextColor = OxyColors.DimGray;
			pm.Series.Add(normalPointsSeries);
			return pm;
		}

		/// <summary>
		/// Styles both axes and sets their ranges for the chosen period, then redraws. xInterval
		/// sets the date step in days, and yInterval sets the value step from SetYAxisIntervals.
		/// </summary>
		private void SetSeriesAxis(global::OxyPlot.Xamarin.Android.PlotView plotView, LineSeries normalPointsSeries,
			DateTimeIntervalType intervalType, double xInterval, double yInterval, GraphType graphType)
		{
			// Index 1 must hold the DateTimeAxis that setPlotModel adds, or the cast throws.
			var x0 = (DateTimeAxis)plotView.Model.Axes[1];
			if (x0 != null)
			{
				x0.Position = AxisPosition.Bottom;
				x0.IntervalLength = xInterval;
				x0.MajorStep = xInterval;
				x0.MinorStep = xInterval;
				x0.MinorIntervalType = intervalType;
				x0.IntervalType = intervalType;
				x0.MajorGridlineStyle = LineStyle.Solid;
				x0.MajorGridlineColor = OxyColors.DimGray;
				x0.MinorGridlineStyle = LineStyle.Solid;
				x0.MinorGridlineColor = OxyColors.DimGray;

				switch (intervalType)
				{
					case DateTimeIntervalType.Days:
						x0.StringFormat = "MMMdd";
						break;
					case DateTimeIntervalType.Weeks:
						x0.StringFormat = "MMMdd";
						break;
					case DateTimeIntervalType.Months:
						x0.StringFormat = "MMM";
						break;
					default:
						x0.StringFormat = "MM/dd/yy";
						break;
				}
			}

			var y0 = (LinearAxis)plotView.Model.Axes[0];
			if (y0 != null)
			{
				y0.Position = AxisPosition.Left;
				y0.MinorStep = yInterval;
				y0.MajorStep = yInterval;
				y0.IntervalLength = yInterval;
				y0.MajorGridlineStyle = LineStyle.Solid;
				y0.MajorGridlineColor = OxyColors.DimGray;
				y0.MinorGridlineStyle = LineStyle.Solid;
				y0.MinorGridlineColor = OxyColors.DimGray;
			}


			// Ranges come from the data only when it exists; an empty chart gets a fixed Y range
			// of 0 to 400 and keeps the 30-day window from setPlotModel.
			if (normalPointsSeries.Points.Count > 0)
			{
				switch (graphType)
				{
					case GraphType.Monthly:
						x0.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
						x0.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-30));
						break;
					case GraphType.Quarterly:
						x0.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
						x0.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(-90));
						break;
					case GraphType.Yearly:
						// X values are day counts, so the yearly window runs from 335 days before
						// the newest point to 10 days after it.
						x0.Maximum = normalPointsSeries.Points.Max(x => x.X) + 10;
						x0.Minimum = normalPointsSeries.Points.Max(x => x.X) - 335;
						break;
					case GraphType.ToDate:
						x0.Maximum = DateTimeAxis.ToDouble(DateTime.Now.AddDays(1));
						x0.Minimum = normalPointsSeries.Points.Min(x => x.X) - 10;
						break;
				}

				// Repeats the padding of 20 from setPlotModel, clamped at 0, so the range stays
				// consistent after the step changes.
				y0.Maximum = normalPointsSeries.Points.Max(x => x.Y) + 20;
				double min = normalPointsSeries.Points.Min(x => x.Y) - 20;
				y0.Minimum = min >= 0 ? min : 0;
			}
			else
			{
				y0.Maximum = 400;
				y0.Minimum = 0;
			}

			if (plotView != null)
			{
				// Redraws with the updated data, then resets the axes, which clears any earlier
				// zoom or pan so the new ranges apply.
				plotView.InvalidatePlot(true);
				plotView.Model.ResetAllAxes();

			}

			// Zoom and pan are turned off on both axes, so touches cannot move the view away from
			// the set ranges.
			x0.IsZoomEnabled = false;
			x0.IsPanEnabled = false;
			y0.IsZoomEnabled = false;
			y0.IsPanEnabled = false;
		}
	}
}
