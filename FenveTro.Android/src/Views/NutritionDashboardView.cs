/*
 * Shows a landscape dashboard for one day of the user's nutrition plan. A pie chart shows the fat,
 * protein and carb split, either for the day's goal totals or for what has been eaten, and
 * progress bars compare eaten amounts with the goals. OnCreate binds the views, subscribes to
 * messenger messages and loads the day and the newest recipe while a loading dialog is up. The
 * tab, day-arrow and eaten-update paths all end in SetVisibilitiesOfFacts, which reads isTotalPlot
 * and the view model's CurrentDay to choose and redraw the pie. OnResume and OnPause attach and
 * detach the view handlers as a matched pair, and OnDestroy drops the messenger subscriptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using FenveTro.Android.Support;
using Android.Views;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using FenveTro.MVVM.ViewModels;
using FenveTro.MVVM.Models.Nutrition;
using static OxyPlot.Series.PieSeries;
using FenveTro.Android.Adapters;
using FenveTro.MVVM;
using FenveTro.MVVM.Messages;
using Android.Graphics;
using Android.Content.PM;
using static Android.Widget.PopupMenu;

namespace FenveTro.Android.Views
{

    [Activity(Label = "Profile", ScreenOrientation = ScreenOrientation.SensorLandscape)
    ]
    public class NutritionDashboardView : BaseOActivity
    {
        /// <summary>
        /// Resolved from the IoC container when the activity object is built, before OnCreate runs,
        /// so the container must already be set up by then.
        /// </summary>
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        /// <summary>
        /// Subscription tokens kept so OnDestroy can unsubscribe; they stay null if OnCreate
        /// returns early through the restart path.
        /// </summary>
        MvxSubscriptionToken token;
        MvxSubscriptionToken token2;
        NutritionDashboardViewModel viewModel;
        TextView title;
        TextView eatencalories, eatenprotein, eatenfat, eatencarb;
        TextView totalcalories, totalprotein, totalfat, totalcarb;
        /// <summary>
        /// The tab that is currently drawn as selected. TotalEatenGoal_Click compares against it
        /// and restyles it, so it must always point at one of the two tabs.
        /// </summary>
        RelativeLayout previousClickedTab;
        RelativeLayout tabeatentoday, tabtodaysgoal;
        RelativeLayout btnpreviousday, btnnextday;
        RelativeLayout eatencaloriegroup, eatenfatgroup, eatenproteingroup, eatencarbgroup;
        RelativeLayout totalfatgroup, totalproteingroup, totalcarbgroup;
        PlotView piechart;
        LinearLayout lineerallrecipes, lineerfavorites;
        ImageView imgFav;
        PopupMenu popup;
        ImageButton menu;
        ImageButton back;
        TextView completedate;
        TextView newestrecipename;
        ImageView newestrecipeimage;

        ProgressBar progressprotein, progresscarb, progressfat;
        /// <summary>
        /// Unselected and selected tab heights, captured once from the layout in OnCreate and
        /// reused each time the tabs are toggled.
        /// </summary>
        int tabHeight, selectedTabHeight;
        /// <summary>
        /// True while the goal-totals tab is selected, false while the eaten tab is selected;
        /// SetVisibilitiesOfFacts uses it to pick which pie to draw.
        /// </summary>
        private bool isTotalPlot = true;
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When the application object reports it is not initialized, the app is restarted and
            // OnCreate returns before SetContentView, so none of the view fields below get
            // assigned.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            SetContentView(Resource.Layout.activity_nutrition_madisplaynam);
            CustomAdapter.SelectedMenu = 5;

            title = FindViewById<TextView>(Resource.Id.tvtitle);
            totalcalories = FindViewById<TextView>(Resource.Id.tv_donecalories);
            totalprotein = FindViewById<TextView>(Resource.Id.tv_doneprotein);
            totalfat = FindViewById<TextView>(Resource.Id.tv_donefat);
            totalcarb = FindViewById<TextView>(Resource.Id.tv_donecarb);

            eatencalories = FindViewById<TextView>(Resource.Id.tv_doneeatencalories);
            eatenprotein = FindViewById<TextView>(Resource.Id.tv_doneeatenprotein);
            eatenfat = FindViewById<TextView>(Resource.Id.tv_doneeatenfat);
            eatencarb = FindViewById<TextView>(Resource.Id.tv_doneeatencarb);

            tabeatentoday = FindViewById<RelativeLayout>(Resource.Id.rtv_eatentotal);
            tabtodaysgoal = FindViewById<RelativeLayout>(Resource.Id.rtv_todaysgoaltotal);

            btnpreviousday = FindViewById<RelativeLayout>(Resource.Id.btn_previousday);
            btnnextday = FindViewById<RelativeLayout>(Resource.Id.btn_nextday);

            piechart = FindViewById<PlotView>(Resource.Id.doneplotView);

            menu = FindViewById<ImageButton>(Resource.Id.img_menu);
            back = FindViewById<ImageButton>(Resource.Id.img_back);

            lineerallrecipes = FindViewById<LinearLayout>(Resource.Id.lineerallrecipes);
            lineerfavorites = FindViewById<LinearLayout>(Resource.Id.lineerfavorites);

            newestrecipeimage = FindViewById<ImageView>(Resource.Id.newestrecipeimage);
            newestrecipename = FindViewById<TextView>(Resource.Id.newestrecipename);
            completedate = FindViewById<TextView>(Resource.Id.completedate);

            imgFav = FindViewById<ImageView>(Resource.Id.img_fav);

            // elements with different font
            title.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            TextView totalprotein2 = FindViewById<TextView>(Resource.Id.tv_doneproteinTATM);
            TextView totalfat2 = FindViewById<TextView>(Resource.Id.tv_donefatTATM);
            TextView totalcarb2 = FindViewById<TextView>(Resource.Id.tv_donecarbTATM);
            // Kept as the concrete type so the handlers can reach day data, recipe calls and the
            // navigation service without casting again.
            viewModel = (NutritionDashboardViewModel)ViewModel;

            // The goal tab starts as the selected tab. Its current height is therefore the
            // selected height, and the eaten tab's height is the unselected one. Both must be read
            // before any tab click changes them.
            previousClickedTab = tabtodaysgoal;
            selectedTabHeight = tabtodaysgoal.LayoutParameters.Height;
            tabHeight = tabeatentoday.LayoutParameters.Height;
            eatencaloriegroup = FindViewById<RelativeLayout>(Resource.Id.eatencaloriegroup);
            eatenproteingroup = FindViewById<RelativeLayout>(Resource.Id.eatenproteingroup);
            eatenfatgroup = FindViewById<RelativeLayout>(Resource.Id.eatenfatgroup);
            eatencarbgroup = FindViewById<RelativeLayout>(Resource.Id.eatencarbgroup);

            totalproteingroup = FindViewById<RelativeLayout>(Resource.Id.tprotein);
            totalfatgroup = FindViewById<RelativeLayout>(Resource.Id.tfat);
            totalcarbgroup = FindViewById<RelativeLayout>(Resource.Id.tcarb);

            progressprotein = FindViewById<ProgressBar>(Resource.Id.progress_protein);
            progressfat = FindViewById<ProgressBar>(Resource.Id.progress_fat);
            progresscarb = FindViewById<ProgressBar>(Resource.Id.progress_carb);

            // A completed plan opens the plan-end screen. This method does not return afterwards,
            // so the rest of the setup still runs once the navigation await finishes.
            if(SessionContext.UserCurrentNutritionPlan != null && SessionContext.UserCurrentNutritionPlan.IsCompleted)
            {
                await viewModel.NavigationService.Navigate<NutritionPlanEndViewModel>();
            }

            totalcalories.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalprotein.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalcarb.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);

            totalfat2.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalprotein2.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalcarb2.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);

            totalfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatencalories.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatenfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatenprotein.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatenfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatencarb.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);

            // Main-thread subscriptions, so HasEatenChange and CloseThis can touch views and
            // dialogs directly.
            token = messenger.SubscribeOnMainThread<HasEatenMessage>(HasEatenChange);
            token2 = messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);
            // The null-conditional leaves the name null when the user has no current plan.
            viewModel.EatingPlanName = SessionContext.UserCurrentNutritionPlan?.EatingPlanName;
            // Reads CurrentDayIndex and AllDaysPlan, so the view model must already hold the
            // plan's days at this point.
            SetNextPreviousButtonsVisibility();
            
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // The day switch runs on the UI thread here and the recipe fetch on a worker thread.
            // HasException is checked only after both, so an error from either call shows the
            // error message and skips drawing the facts.
            viewModel.SwitchToDay(viewModel.CurrentDayIndex);
            await Task.Run(() => viewModel.GetNewestRecipe());
            PopupHelper.DismissLoadingDialog(this);

            if (viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("", this, true);
            }
            else
            {
                SetVisibilitiesOfFacts();
            }
        }
        /// <summary>
        /// Raised through ErrorHandling.Refresh, which is subscribed only between OnResume and
        /// OnPause. It repeats OnCreate's load, with both calls off the UI thread, and then redraws
        /// the facts or shows the error again.
        /// </summary>
        private async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() => viewModel.SwitchToDay(viewModel.CurrentDayIndex));
            await Task.Run(() => viewModel.GetNewestRecipe());
            PopupHelper.DismissLoadingDialog(this);

            if (viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("", this, true);
            }
            else
            {
                SetVisibilitiesOfFacts();
            }
        }
        /// <summary>
        /// Every subscription added here has a matching removal in OnPause. Adding one without the
        /// other would make the handler fire once more after each resume.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            btnpreviousday.Click += PreviousDay_Click;
            btnnextday.Click += NextDay_Click;
            tabeatentoday.Click += TotalEatenGoal_Click;
            tabtodaysgoal.Click += TotalEatenGoal_Click;
            imgFav.Click += ImgFav_Click;
            menu.Click += Menu_Click;
            back.Click += Back_Click;
            lineerallrecipes.Click += LineerAllRecipesFavorites_Click;
            lineerfavorites.Click += LineerAllRecipesFavorites_Click;
            lineerallrecipes.FocusChange += View_FocusChange;
            lineerfavorites.FocusChange += View_FocusChange;
            imgFav.FocusChange += View_FocusChange;
            newestrecipeimage.Click += NewestRecipeImage_Click;
            newestrecipename.Click += NewestRecipeName_Click;
            completedate.Click += CompleteDate_Click;
            ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
        }
        protected override void OnPause()
        {
            base.OnPause();
            btnpreviousday.Click -= PreviousDay_Click;
            btnnextday.Click -= NextDay_Click;
            tabeatentoday.Click -= TotalEatenGoal_Click;
            tabtodaysgoal.Click -= TotalEatenGoal_Click;
            imgFav.Click -= ImgFav_Click;
            menu.Click -= Menu_Click;
            back.Click -= Back_Click;
            lineerallrecipes.Click -= LineerAllRecipesFavorites_Click;
            lineerfavorites.Click -= LineerAllRecipesFavorites_Click;
            lineerallrecipes.FocusChange -= View_FocusChange;
            lineerfavorites.FocusChange -= View_FocusChange;
            imgFav.FocusChange -= View_FocusChange;
            newestrecipeimage.Click -= NewestRecipeImage_Click;
            newestrecipename.Click -= NewestRecipeName_Click;
            completedate.Click -= CompleteDate_Click;
            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;
        }
        /// <summary>
        /// The null checks cover an OnCreate that ended at the restart path before subscribing.
        /// </summary>
        protected override void OnDestroy()
        {

            base.OnDestroy();
            if (token != null) messenger?.Unsubscribe<HasEatenMessage>(token);
            if (token2 != null) messenger?.Unsubscribe<CloseSessionMessage>(token2);
        }
        /// <summary>
        /// isTotalPlot is set before the early return, so clicking the selected tab leaves it
        /// unchanged. Trace: goal selected, then eaten tapped. The goal tab drops to tabHeight,
        /// turns grey and loses its elevation. The eaten tab, at tabHeight, grows to
        /// selectedTabHeight, turns blue, gets elevation 1 and a negative bottom margin. It becomes
        /// previousClickedTab, and the eaten facts are drawn.
        /// </summary>
        void TotalEatenGoal_Click(object sender, EventArgs e)
        {
            isTotalPlot = ((sender as RelativeLayout) == tabtodaysgoal) ? true : false;
            var clickedTab = sender as RelativeLayout;

            if (previousClickedTab == clickedTab)
            {
                return;
            }
            var exTab = previousClickedTab.LayoutParameters as ViewGroup.MarginLayoutParams;

            float density = Resources.DisplayMetrics.Density;
            var tabpadding = GetTabPadding();

            exTab.Height = tabHeight;
            exTab.BottomMargin = 0;
            previousClickedTab.SetBackgroundResource(Resource.Drawable.textviewroundedgrey);
            previousClickedTab.TranslationZ = 0f;
            previousClickedTab.LayoutParameters = exTab;
            // The clicked tab is treated as unselected when it sits at tabHeight and is enlarged.
            // Any other height sends it back to the unselected size and colour.
            if (clickedTab.LayoutParameters.Height == tabHeight)
            {
                clickedTab.LayoutParameters.Height = selectedTabHeight;
                clickedTab.SetBackgroundResource(Resource.Drawable.textviewroundedblue);
                clickedTab.TranslationZ = 1f;
                (clickedTab.LayoutParameters as ViewGroup.MarginLayoutParams).BottomMargin = tabpadding;
            }
            else
            {
                clickedTab.LayoutParameters.Height = tabHeight;
                clickedTab.SetBackgroundResource(Resource.Drawable.textviewroundedgrey);
                (clickedTab.LayoutParameters as ViewGroup.MarginLayoutParams).BottomMargin = 0;
            }


            previousClickedTab = clickedTab;
            SetVisibilitiesOfFacts();
        }
        /// <summary>
        /// Converts a dp offset to pixels by density with +0.5 rounding. Because the value is
        /// negative, the int cast truncates toward zero. Example at density 2: large gives -4*2+0.5
        /// = -7.5, which becomes -7; xlarge gives -5.5, which becomes -5; any other size gives
        /// -4.9, which becomes -4.
        /// </summary>
        int GetTabPadding()
        {

            var density = Resources.DisplayMetrics.Density;
            int tabPadding;
            if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
            {

                tabPadding = (int)(-3f * density + 0.5f);
            }

            else if (Session.ScreenLayout == ScreenLayout.SizeLarge)
            {
                tabPadding = (int)(-4f * density + 0.5f);
            }
            else
            {
                tabPadding = (int)(-2.7 * density + 0.5);
            }



            return tabPadding;

        }
        /// <summary>
        /// Opens the daily details for the shown day, passing its week and day numbers. Finish
        /// removes this activity, so returning from there does not land back here.
        /// </summary>
        void CompleteDate_Click(object sender, EventArgs e)
        {
            var day = viewModel.CurrentDay;

            viewModel.NavigationService.Navigate<NutritionPlanDailyDetailsViewModel, object>(new { WeekRound = day.WeekNumber, DayNumber = day.DayNumber });
            Finish();
        }
        /// <summary>
        /// Requires NewestRecipe to be loaded, since its Id is read directly. The image click below
        /// does the same navigation.
        /// </summary>
        void NewestRecipeName_Click(object sender, EventArgs e)
        {
            var recipe = viewModel.NewestRecipe;
            viewModel.NavigationService.Navigate<NutritionRecipeDetailViewModel, object>(new { recipeModel = recipe.Id });
            Finish();
        }
        void NewestRecipeImage_Click(object sender, EventArgs e)
        {
            var recipe = viewModel.NewestRecipe;
            viewModel.NavigationService.Navigate<NutritionRecipeDetailViewModel, object>(new { recipeModel = recipe.Id });
            Finish();

        }
        /// <summary>
        /// Invisible rather than Gone keeps the arrows' layout space. Example with 7 days: index 0
        /// hides previous, index 6 hides next, and a one-day plan hides both. These hidden buttons
        /// are what keep the arrow clicks inside the index range.
        /// </summary>
        void SetNextPreviousButtonsVisibility()
        {
            btnnextday.Visibility = viewModel.CurrentDayIndex == viewModel.AllDaysPlan.Count - 1 ? ViewStates.Invisible : ViewStates.Visible;
            btnpreviousday.Visibility = viewModel.CurrentDayIndex == 0 ? ViewStates.Invisible : ViewStates.Visible;
        }
        /// <summary>
        /// Moves back one day. The button is hidden at index 0, so this is not reached from the
        /// first day.
        /// </summary>
        private void PreviousDay_Click(object sender, System.EventArgs e)
        {
            SwitchToDay(viewModel.CurrentDayIndex - 1);
        }

        /// <summary>
        /// In total mode the calorie TextView itself is toggled, while in eaten mode the whole
        /// eaten calorie group is toggled. The chart update runs after the visibility change, in
        /// both modes on the same shared PlotView.
        /// </summary>
        void SetVisibilitiesOfFacts()
        {
            if (isTotalPlot)
            {
                eatencaloriegroup.Visibility = ViewStates.Invisible;
                eatenfatgroup.Visibility = ViewStates.Invisible;
                eatenproteingroup.Visibility = ViewStates.Invisible;
                eatencarbgroup.Visibility = ViewStates.Invisible;
                totalcalories.Visibility = ViewStates.Visible;
                totalfatgroup.Visibility = ViewStates.Visible;
                totalproteingroup.Visibility = ViewStates.Visible;
                totalcarbgroup.Visibility = ViewStates.Visible;

                UpdateTotalNutritionFacts();
            }
            else
            {
                eatencaloriegroup.Visibility = ViewStates.Visible;
                eatenfatgroup.Visibility = ViewStates.Visible;
                eatenproteingroup.Visibility = ViewStates.Visible;
                eatencarbgroup.Visibility = ViewStates.Visible;
                totalcalories.Visibility = ViewStates.Invisible;
                totalfatgroup.Visibility = ViewStates.Invisible;
                totalproteingroup.Visibility = ViewStates.Invisible;
                totalcarbgroup.Visibility = ViewStates.Invisible;
                UpdateEatenNutritionFacts();
            }
        }
        /// <summary>
        /// Builds a new PlotModel and replaces the chart's model, unlike UpdateTotalNutritionFacts,
        /// which reuses the existing one. Each Value read throws if that nullable total is empty.
        /// The int cast truncates, so 12.8 g counts as 12.
        /// </summary>
        void SetTotalNutritionFacts()
        {
            var myModel = new PlotModel();
            var fontsize = getPlotViewFontSize();
            PieSeries series = new PieSeries
            {
                StrokeThickness = 0.0,
                InsideLabelPosition = 0,
                AngleSpan = 360,
                StartAngle = 0,
                TextColor = OxyColors.White,
                OutsideLabelFormat = "{1}: {2:0}%",
                InsideLabelFormat = "",
                InsideLabelColor = OxyColors.White,
                FontSize = fontsize,
                TickLabelDistance = 1

            };
            int fat = (int)viewModel.CurrentDay.TotalFat.Value;
            int protein = (int)viewModel.CurrentDay.TotalProtein.Value;
            int carb = (int)viewModel.CurrentDay.TotalCarb.Value;

            series.Slices.Add(new PieSlice("F", fat) { IsExploded = true, Fill = OxyColor.Parse("#54a5da") });
            series.Slices.Add(new PieSlice("P", protein) { IsExploded = true, Fill = OxyColor.Parse("#eed453") });
            series.Slices.Add(new PieSlice("C", carb) { IsExploded = true, Fill = OxyColor.Parse("#f46c0f") });

            piechart.Model = myModel;
            myModel.Series.Add(series);
            myModel.PlotMargins = getOxyThickness();
        }
        /// <summary>
        /// Creates the model and series lazily the first time, then reuses the first PieSeries.
        /// Clearing its slices before re-adding keeps exactly three, and InvalidatePlot(true) makes
        /// the view redraw from the changed data. The font size applies only when the series is
        /// first created.
        /// </summary>
        void UpdateTotalNutritionFacts()
        {
            if (piechart.Model == null)
            {
                piechart.Model = new PlotModel();
                piechart.Model.PlotMargins = getOxyThickness();
            }
            var myModel = piechart.Model;
            var fontsize = getPlotViewFontSize();
            var series = myModel.Series.OfType<PieSeries>().FirstOrDefault();
            if (series == null)
            {
                series = new PieSeries
                {
                    StrokeThickness = 0.0,
                    InsideLabelPosition = 0,
                    AngleSpan = 360,
                    StartAngle = 0,
                    TextColor = OxyColors.White,
                    OutsideLabelFormat = "{1}: {2:0}%",
                    InsideLabelFormat = "",
                    InsideLabelColor = OxyColors.White,
                    FontSize = fontsize,
                    TickLabelDistance = 1

                };
                myModel.Series.Add(series);
            }

            int fat = (int)viewModel.CurrentDay.TotalFat.Value;
            int protein = (int)viewModel.CurrentDay.TotalProtein.Value;
            int carb = (int)viewModel.CurrentDay.TotalCarb.Value;

            series.Slices.Clear();

            series.Slices.Add(new PieSlice("F", fat) { IsExploded = true, Fill = OxyColor.Parse("#54a5da") });
            series.Slices.Add(new PieSlice("P", protein) { IsExploded = true, Fill = OxyColor.Parse("#eed453") });
            series.Slices.Add(new PieSlice("C", carb) { IsExploded = true, Fill = OxyColor.Parse("#f46c0f") });

            piechart.InvalidatePlot(true);
        }
        /// <summary>
        /// Eaten variant that builds a fresh model. Slice sizes are the eaten grams, so the
        /// percentages are shares of what was eaten, not of the goals. The goal totals serve only
        /// as progress bar maxima.
        /// </summary>
        void SetEatenNutritionFacts()
        {
            var myModel = new PlotModel();
            var fontsize = getPlotViewFontSize();
            PieSeries series = new PieSeries
            {
                StrokeThickness = 0.0,
                InsideLabelPosition = 0,
                AngleSpan = 360,
                StartAngle = 0,
                TextColor = OxyColors.White,
                OutsideLabelFormat = "{1}: {2:0}%",
                InsideLabelFormat = "",
                InsideLabelColor = OxyColors.White,
                FontSize = fontsize,
                TickLabelDistance = 1

            };
            myModel.TitleFont = Session.FontDDin.ToString();
            int fat = (int)viewModel.CurrentDay.TotalFat.Value;
            int protein = (int)viewModel.CurrentDay.TotalProtein.Value;
            int carb = (int)viewModel.CurrentDay.TotalCarb.Value;

            int eatenFat = (int)viewModel.CurrentDay.EatenFat.Value;
            int eatenProtein = (int)viewModel.CurrentDay.EatenProtein.Value;
            int eatenCarb = (int)viewModel.CurrentDay.EatenCarb.Value;

            series.Slices.Add(new PieSlice("F", eatenFat) { IsExploded = true, Fill = OxyColor.Parse("#54a5da") });
            series.Slices.Add(new PieSlice("P", eatenProtein) { IsExploded = true, Fill = OxyColor.Parse("#eed453") });
            series.Slices.Add(new PieSlice("C", eatenCarb) { IsExploded = true, Fill = OxyColor.Parse("#f46c0f") });

            piechart.Model = myModel;
            myModel.Series.Add(series);
            myModel.PlotMargins = getOxyThickness();

            // Each bar's maximum is the day's goal and its progress is the eaten amount. Example:
            // a goal of 120 g protein with 90 g eaten fills 75%. Android clamps progress above
            // Max, so overeating shows a full bar.
            progressfat.Max = fat;
            progressprotein.Max = protein;
            progresscarb.Max = carb;
            progressfat.Progress = eatenFat;
            progressprotein.Progress = eatenProtein;
            progresscarb.Progress = eatenCarb;
        }
        /// <summary>
        /// Same reuse-and-clear pattern as UpdateTotalNutritionFacts, but the slices are eaten
        /// amounts, and the progress bars are refreshed before the redraw.
        /// </summary>
        void UpdateEatenNutritionFacts()
        {
            if (piechart.Model == null)
            {
                piechart.Model = new PlotModel();
                piechart.Model.TitleFont = Session.FontDDin.ToString();
                piechart.Model.PlotMargins = getOxyThickness();
            }
            var myModel = piechart.Model;
            var series = myModel.Series.OfType<PieSeries>().FirstOrDefault();
            if (series == null)
            {
                var fontsize = getPlotViewFontSize();
                series = new PieSeries
                {
                    StrokeThickness = 0.0,
                    InsideLabelPosition = 0,
                    AngleSpan = 360,
                    StartAngle = 0,
                    TextColor = OxyColors.White,
                    OutsideLabelFormat = "{1}: {2:0}%",
                    InsideLabelFormat = "",
                    InsideLabelColor = OxyColors.White,
                    FontSize = fontsize,
                    TickLabelDistance = 1

                };
                myModel.Series.Add(series);
            }
            int fat = (int)viewModel.CurrentDay.TotalFat.Value;
            int protein = (int)viewModel.CurrentDay.TotalProtein.Value;
            int carb = (int)viewModel.CurrentDay.TotalCarb.Value;

            int eatenFat = (int)viewModel.CurrentDay.EatenFat.Value;
            int eatenProtein = (int)viewModel.CurrentDay.EatenProtein.Value;
            int eatenCarb = (int)viewModel.CurrentDay.EatenCarb.Value;

            series.Slices.Clear();

            series.Slices.Add(new PieSlice("F", eatenFat) { IsExploded = true, Fill = OxyColor.Parse("#54a5da") });
            series.Slices.Add(new PieSlice("P", eatenProtein) { IsExploded = true, Fill = OxyColor.Parse("#eed453") });
            series.Slices.Add(new PieSlice("C", eatenCarb) { IsExploded = true, Fill = OxyColor.Parse("#f46c0f") });

            progressfat.Max = fat;
            progressprotein.Max = protein;
            progresscarb.Max = carb;
            progressfat.Progress = eatenFat;
            progressprotein.Progress = eatenProtein;
            progresscarb.Progress = eatenCarb;


            piechart.InvalidatePlot(true);
        }

        /// <summary>
        /// Pie label size by screen class: 20 for xlarge, 14 for large, 17 for every other size.
        /// </summary>
        double getPlotViewFontSize()
        {
            double fontSize;
            if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
            {
                fontSize = 20;
            }
            else if (Session.ScreenLayout == ScreenLayout.SizeLarge)
            {
                fontSize = 14;
            }
            else
            {
                fontSize = 17;
            }
            return fontSize;
        }
        /// <summary>
        /// Equal plot margins on all four sides: 15 for xlarge, 7 for large, 5 for others.
        /// </summary>
        OxyThickness getOxyThickness()
        {
            OxyThickness oxyThickness;
            if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
            {
                oxyThickness = new OxyThickness(15, 15, 15, 15);
            }
            else if (Session.ScreenLayout == ScreenLayout.SizeLarge)
            {
                oxyThickness = new OxyThickness(7, 7, 7, 7);
            }
            else
            {
                oxyThickness = new OxyThickness(5, 5, 5, 5);
            }
            return oxyThickness;
        }


        void Back_Click(object sender, EventArgs e)
        {
            viewModel.NavigationService.PopAndClose();
        }
        /// <summary>
        /// Builds a new popup on each tap, anchored to the tapped button.
        /// </summary>
        void Menu_Click(object sender, EventArgs e)
        {
            ContextThemeWrapper wrapper = new ContextThemeWrapper(this, Resource.Style.PopupMenuStyle);
            popup = null;
            popup = new PopupMenu(wrapper, sender as View);
            var inflater = popup.MenuInflater;

            // Reaches the PopupMenu's private mPopup helper by reflection and calls its
            // setForceShowIcon(true), so the menu items show their icons. If that field or method
            // is absent in the platform build, the Java reflection call throws.
            Java.Lang.Reflect.Field field =
            popup.Class.GetDeclaredField("mPopup");
            field.Accessible = true;
            Java.Lang.Object menuPopupHelper = field.Get(popup);
            Java.Lang.Reflect.Method method = menuPopupHelper.Class.GetDeclaredMethod("setForceShowIcon", new Java.Lang.Class[] { Java.Lang.Boolean.Type });
            method.Invoke(menuPopupHelper, new Java.Lang.Object[] { true });

            popup.Inflate(Resource.Menu.nutritiondetailsmenu);
            popup.Show();
            // The handler is attached right after Show; items cannot be chosen before that. Only
            // the plan-changing choices finish this activity, while the PDF choice keeps the
            // dashboard open.
            popup.MenuItemClick += (s1, arg1) =>
            {
                switch (arg1.Item.ItemId)
                {
                    case Resource.Id.menu_shopping_list:
                        GetDailyDetailsPdf();
                        break;
                    case Resource.Id.menu_change_plan:
                        viewModel.NavigationService.Navigate<NutritionPlanWeeksViewModel>();
                        Finish();
                        break;
                    case Resource.Id.menu_new_plan:
                        viewModel.ShowNutritionPlanSelectionCommand.Execute();
                        Finish();
                        break;
                }
            };
        }
        /// <summary>
        /// Moves forward one day. The button is hidden on the last day, which keeps the index
        /// inside AllDaysPlan.
        /// </summary>
        void NextDay_Click(object sender, System.EventArgs e)
        {
            SwitchToDay(viewModel.CurrentDayIndex + 1);
        }
        /// <summary>
        /// The liked state is captured before the background call, and the local flag is flipped
        /// only when the call succeeds. A failure leaves HasLiked as it was and shows the
        /// no-network message. The dialog is dismissed on both outcomes.
        /// </summary>
        async void ImgFav_Click(object sender, EventArgs e)
        {
            bool newestRecipeHasLiked = viewModel.NewestRecipe.HasLiked;
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() => viewModel.HasLiked(viewModel.NewestRecipe.Id, !newestRecipeHasLiked));

            if (viewModel.HasException)
            {
                ErrorHandling.ShowNoNetworkMessage(this);
            }
            else
            {
                viewModel.NewestRecipe.HasLiked = !newestRecipeHasLiked;
            }

            PopupHelper.DismissLoadingDialog(this);
        }

        /// <summary>
        /// Shared by both links; the sender decides whether all recipes or only favourites are
        /// requested. This activity finishes after the navigation completes.
        /// </summary>
        private async void LineerAllRecipesFavorites_Click(object sender, System.EventArgs e)
        {
            bool showAllRecipes = ((sender as LinearLayout) == lineerallrecipes) ? true : false;
            await viewModel.NavigationService.Navigate<NutritionRecipesViewModel, object>(new { allRecipes = showAllRecipes });
            Finish();
        }
        /// <summary>
        /// The view model is switched first, so CurrentDayIndex and CurrentDay are already the new
        /// day when the arrows and the chart read them.
        /// </summary>
        void SwitchToDay(int index)
        {
            viewModel.SwitchToDay(index);
            SetNextPreviousButtonsVisibility();
            SetVisibilitiesOfFacts();
        }
        /// <summary>
        /// Handles the two phases of an eaten toggle: a message with isFinished false opens the
        /// loading dialog, and the finished one closes it. On success the current day marks the
        /// recipe, matched by the sender's Id, as eaten or not, and the chart is redrawn. The
        /// sender must be a MealRecipeModel, since its Id is read after the cast.
        /// </summary>
        void HasEatenChange(HasEatenMessage obj)
        {
            if (!obj.isFinished)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
            }
            else
            {
                PopupHelper.DismissLoadingDialog(this);
                if (obj.HasException)
                    ErrorHandling.ShowNoNetworkMessage(this);
                else
                {

                    var recipeModel = obj.Sender as MealRecipeModel;
                    viewModel.CurrentDay.UpdateEatenRecipe(recipeModel.Id, obj.HasEaten);
                    SetVisibilitiesOfFacts();
                }
            }
        }
        /// <summary>
        /// Finishes only for UserRoleType 1; any other value leaves the activity open.
        /// </summary>
        void CloseThis(CloseSessionMessage obj)
        {
            if (obj.UserRoleType == 1)
            {
                Finish();
            }
        }
        /// <summary>
        /// Without storage permission this only asks for it and returns; OnActivityResult retries
        /// once a result comes back Ok. The file name is the day's WeekAndDateString plus
        /// "_recipe_detail". The save result chooses the toast, and the dialog is closed after
        /// every branch past the permission check.
        /// </summary>
        private async void GetDailyDetailsPdf()
        {
            if (!PermissionHelper.CheckIfPermissionsGranted(this, PermissionHelper.externalStoragePermissions))
            {
                PermissionHelper.CheckStoragePermissions(this, true);
                return;
            }
            PopupHelper.ShowLoadingDialog(this, "Loading");
            var pdfContent = await Task.Run(() => viewModel.GetDailyDetailsPdf());
            if (viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("", this, true);
            }
            else
            {
                string recipename = viewModel.CurrentDay.WeekAndDateString;
                string filename = $"{recipename}_recipe_detail";

                bool isSaved = DownloadSupport.SavePdfToDownloadsFolder(this, filename, pdfContent);
                if (isSaved)
                    Toast.MakeText(this, "Pdf downloaded to the download folder.", ToastLength.Long).Show();
                else
                {
                    Toast.MakeText(this, "An error occured while saving the pdf to downloads folder..", ToastLength.Long).Show();
                }
            }
            PopupHelper.DismissLoadingDialog(this);
        }

        /// <summary>
        /// Any result of Ok, whatever its requestCode, starts the PDF download again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if ((int)resultCode == (int)Result.Ok)
            {
                GetDailyDetailsPdf();
            }
        }
        /// <summary>
        /// Focused views get a light grey background at alpha 150 of 255, about 59% opaque. Losing
        /// focus restores the transparent colour resource.
        /// </summary>
        void View_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var view = sender as View;
            if (view.IsFocused)
            {
                view.SetBackgroundColor(Color.ParseColor("#f0f0f0"));
                view.Background.Alpha = 150;
            }
            else
                view.SetBackgroundResource(Resource.Color.transparent);

        }
    }
}
