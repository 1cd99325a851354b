/*
 * Shows one day of a nutrition plan in a landscape screen with meal tabs, a fat/protein/carb pie
 * chart for either the day's goal or what was eaten, progress bars and a horizontal recipe list.
 * OnCreate binds the views, subscribes to messages, then loads the day on a background thread.
 * Loading, refresh, swap and eaten messages all redraw in the same order: SwitchToMeal,
 * GetEatenNutritionFacts, then the Set* methods. The selected tabs, stored tab heights and
 * currentTab decide which tab looks selected and which meal the view model shows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.Nutrition;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using NutritionPlanWeeks = FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// SensorLandscape keeps the screen landscape but lets it flip between the two landscape sides
    /// as the device turns.
    /// </summary>
    [Activity(Label = "Profile", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    
    public class NutritionPlanDailyDetailsView : BaseOActivity
    {
        /// <summary>
        /// Meal tab currently drawn as selected; Meal_Click shrinks it back before enlarging the
        /// newly clicked tab.
        /// </summary>
        private RelativeLayout previousClickedTab;
        /// <summary>
        /// Goal/eaten tab currently drawn as selected; starts as the goal tab to match the initial
        /// value of isTotalPlot.
        /// </summary>
        private RelativeLayout previousClickedGoalTab;
        private RelativeLayout tabbreakfast;
        private RelativeLayout tablunch;
        private RelativeLayout tabdinner;
        private RelativeLayout tabsnackam;
        private RelativeLayout tabsnackpm;
        private RelativeLayout tabeatentoday ;
        private RelativeLayout tabtodaysgoal;
        private NutritionPlanDailyDetailsViewModel viewModel;
        private MvxSubscriptionToken token, token1, token2, token3;
        private CorrectMvxRecyclerView recipelist;
        private bool isTotalPlot = true;
        private PopupMenu popup;
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        private ImageView menu,back;
        private RelativeLayout eatencaloriegroup, eatenfatgroup, eatenproteingroup, eatencarbgroup, totalfatgroup,totalproteingroup,totalcarbgroup ;
        private TextView meal,eatencalories, eatenprotein, eatenfat, eatencarb,totalcalories,totalprotein,totalfat,totalcarb, previousClickedMeal,breakfast, lunch, dinner, snackam, snackpm;
        private PlotView piechart;
        private ProgressBar progressprotein, progresscarb, progressfat,currentprogressprotein, currentprogresscarb, currentprogressfat;
        /// <summary>
        /// Height of an unselected meal tab, read from the lunch tab in OnCreate because lunch
        /// starts unselected.
        /// </summary>
        private int tabHeight;
        private int tabGoalHeight;
        /// <summary>
        /// Height of a selected meal tab, read from the breakfast tab in OnCreate because breakfast
        /// starts selected.
        /// </summary>
        private int selectedTabHeight;
        private int selectedGoalTabHeight;
        /// <summary>
        /// Meal-type id of the shown meal (1 to 5, matching the Tag values set on the tabs); also
        /// used as the key for the meal name lookup.
        /// </summary>
        public static int currentTab;
        

        /// <summary>
        /// Async void so the data load can be awaited without blocking the UI thread; the views and
        /// handlers are all set up before the first await.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // When the application object reports it was not initialized, the app is restarted and
            // this screen returns before any view or subscription exists.
            if (!((FenveTroApplication)Application).isAppInitialized)
            {
                if (!IsFinishing)
                {
                    AppRestartHelper.RestartApp(this);
                    return; // Stop further execution in this activity
                }
            }
            SetContentView  (Resource.Layout.NutritionPlanDailyDetailsView);
            // Keeps the display awake while this screen is in front.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            // Breakfast is the first selected meal, matching previousClickedTab and
            // previousClickedMeal set below.
            currentTab = 1;
            viewModel = (NutritionPlanDailyDetailsViewModel)this.ViewModel;
            TextView day = FindViewById<TextView>(Resource.Id.day);
            TextView plan = FindViewById<TextView>(Resource.Id.plan);
            eatencalories = FindViewById<TextView>(Resource.Id.eatencalories);
            eatenprotein = FindViewById<TextView>(Resource.Id.eatenprotein);
            eatenfat = FindViewById<TextView>(Resource.Id.eatenfat);
            eatencarb = FindViewById<TextView>(Resource.Id.eatencarb);
            totalcalories = FindViewById<TextView>(Resource.Id.totalcalories);
            totalprotein = FindViewById<TextView>(Resource.Id.totalprotein);
            totalfat = FindViewById<TextView>(Resource.Id.totalfat);
            totalcarb = FindViewById<TextView>(Resource.Id.totalcarb);
            eatencaloriegroup = FindViewById<RelativeLayout>(Resource.Id.eatencaloriegroup);
            eatenproteingroup = FindViewById<RelativeLayout>(Resource.Id.eatenproteingroup);
            eatenfatgroup = FindViewById<RelativeLayout>(Resource.Id.eatenfatgroup);
            eatencarbgroup = FindViewById<RelativeLayout>(Resource.Id.eatencarbgroup);
            totalproteingroup = FindViewById<RelativeLayout>(Resource.Id.totalproteingroup);
            totalfatgroup = FindViewById<RelativeLayout>(Resource.Id.totalfatgroup);
            totalcarbgroup = FindViewById<RelativeLayout>(Resource.Id.totalcarbgroup);
            progressprotein = FindViewById<ProgressBar>(Resource.Id.progressprotein);
            progressfat = FindViewById<ProgressBar>(Resource.Id.progressfat);
            progresscarb = FindViewById<ProgressBar>(Resource.Id.progresscarb);
            currentprogressprotein= FindViewById<ProgressBar>(Resource.Id.currentprogressprotein);
            currentprogressfat = FindViewById<ProgressBar>(Resource.Id.currentprogressfat);
            currentprogresscarb = FindViewById<ProgressBar>(Resource.Id.currentprogresscarb);
            tabdinner = FindViewById<RelativeLayout>(Resource.Id.tabdinner);
            tabsnackam = FindViewById<RelativeLayout>(Resource.Id.tabsnackam);
            tabsnackpm = FindViewById<RelativeLayout>(Resource.Id.tabsnackpm);
            tabbreakfast = FindViewById<RelativeLayout>(Resource.Id.tabbreakfast);
            tablunch = FindViewById<RelativeLayout>(Resource.Id.tablunch);
            tabeatentoday = FindViewById<RelativeLayout>(Resource.Id.tabeatentoday);
            tabtodaysgoal = FindViewById<RelativeLayout>(Resource.Id.tabtodaysgoal);
            TextView dailymacrostitle = FindViewById<TextView>(Resource.Id.dailymacrostitle);
            breakfast = FindViewById<TextView>(Resource.Id.breakfast);
            lunch = FindViewById<TextView>(Resource.Id.lunch);
            dinner = FindViewById<TextView>(Resource.Id.dinner);
            snackam = FindViewById<TextView>(Resource.Id.snackam);
            snackpm = FindViewById<TextView>(Resource.Id.snackpm);
            TextView mealcalories = FindViewById<TextView>(Resource.Id.mealcalories);
            TextView mealfat = FindViewById<TextView>(Resource.Id.mealfat);
            TextView mealprotein = FindViewById<TextView>(Resource.Id.mealprotein);
            TextView mealcarb = FindViewById<TextView>(Resource.Id.mealcarb);
            mealcalories.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            mealfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            mealprotein.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            mealcarb.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalcalories.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalprotein.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalcarb.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            totalfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatencalories.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatenfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatenprotein.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatenfat.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            eatencarb.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            breakfast.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            lunch.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            dinner.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            snackam.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            snackpm.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            meal = FindViewById<TextView>(Resource.Id.meal);
            
            day.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            plan.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            meal.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            meal.Text = "TODAY'S\n" + getCurrentMealName(currentTab);
            previousClickedTab = tabbreakfast;
            // The heights are captured from the layout before any click changes them, so they
            // serve as the fixed selected/unselected sizes the tab handlers switch between.
            selectedTabHeight = tabbreakfast.LayoutParameters.Height;
            previousClickedGoalTab = tabtodaysgoal;
            selectedGoalTabHeight = tabtodaysgoal.LayoutParameters.Height;
            tabGoalHeight = tabeatentoday.LayoutParameters.Height;
            previousClickedMeal = breakfast;
            tabHeight = tablunch.LayoutParameters.Height;
            piechart = FindViewById<PlotView>(Resource.Id.mealsplotview);
            menu = FindViewById<ImageView>(Resource.Id.menu);
            back= FindViewById<ImageView>(Resource.Id.back);
            recipelist = FindViewById<CorrectMvxRecyclerView>(Resource.Id.recipelist);
            // Recipes scroll horizontally in a single row.
            recipelist.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(this) { Orientation = AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal });
            recipelist.SetScrollContainer(false);
            // The tags carry each tab's meal-type id; Meal_Click casts Tag back to int to set
            // currentTab.
            tabbreakfast.Tag = 1;
            tablunch.Tag = 2;
            tabdinner.Tag = 3;
            tabsnackam.Tag = 4;
            tabsnackpm.Tag = 5;
            // Subscriptions deliver on the main thread, so the handlers can touch views directly;
            // the tokens are kept so OnDestroy can unsubscribe.
            token = messenger.SubscribeOnMainThread<HasEatenMessage>(HasEatenChange);
            token1 = messenger.SubscribeOnMainThread<SwapMessage>(SwapRecipe);
            token2 = messenger.SubscribeOnMainThread<HasLikedMessage>(HasLikedChange);
            token3 = messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);

            PopupHelper.ShowLoadingDialog(this, "Loading");
            // GetDailyDetails runs on a worker thread; the view model reports failure through
            // HasException instead of throwing here.
            await Task.Run(() => viewModel.GetDailyDetails());
            PopupHelper.DismissLoadingDialog(this);

            if (viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("", this, true);
                return;
            }
            // SwitchToMeal must come before the progress calls because SetCurrentMealProgress
            // reads viewModel.CurrentMeal, and GetEatenNutritionFacts must come before
            // SetVisibilitiesOfFacts so the eaten chart uses fresh totals.
            viewModel.SwitchToMeal(currentTab);
                viewModel.DailyModel.GetEatenNutritionFacts();
                SetVisibilitiesOfFacts();
                SetMealTotalFactProgress();
                SetMealEatenFactProgress();
                SetCurrentMealProgress();

        }

        /// <summary>
        /// Click handlers and the refresh event are attached here and detached in OnPause, so each
        /// resume adds exactly one handler per event and none fire while the screen is in the
        /// background.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            tabbreakfast.Click += Meal_Click;
            tablunch.Click += Meal_Click;
            tabdinner.Click += Meal_Click;
            tabsnackam.Click += Meal_Click;
            tabsnackpm.Click += Meal_Click;
            back.Click += Back_Click;
            menu.Click += Menu_Click;
            tabeatentoday.Click += TotalEatenGoal_Click;
            tabtodaysgoal.Click += TotalEatenGoal_Click;
            ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
        }
        /// <summary>
        /// Tokens are checked for null because OnCreate can return through the restart path before
        /// any subscription is made.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (token != null) messenger?.Unsubscribe<HasEatenMessage>(token);
            if (token1 != null) messenger?.Unsubscribe<SwapMessage>(token1);
            if (token2 != null) messenger?.Unsubscribe<HasLikedMessage>(token2);
            if (token3 != null) messenger?.Unsubscribe<CloseSessionMessage>(token3);

        }
        /// <summary>
        /// Handler for ErrorHandling.Refresh, raised after an error message offers a retry; reloads
        /// the whole day and redraws in the same order as OnCreate.
        /// </summary>
        private async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");

            await Task.Run(() => viewModel.GetDailyDetails());

            PopupHelper.DismissLoadingDialog(this);
            if (viewModel.HasException)
            {
                ErrorHandling.ShowNoNetworkMessage(this);
                return;
            }

            viewModel.SwitchToMeal(currentTab);
            viewModel.DailyModel.GetEatenNutritionFacts();
            SetVisibilitiesOfFacts();
            SetMealTotalFactProgress();
            SetMealEatenFactProgress();
            SetCurrentMealProgress();

        }
        protected override void OnPause()
        {
            base.OnPause();
            tabbreakfast.Click -= Meal_Click;
            tablunch.Click -= Meal_Click;
            tabdinner.Click -= Meal_Click;
            tabsnackam.Click -= Meal_Click;
            tabsnackpm.Click -= Meal_Click;
            back.Click -= Back_Click;
            menu.Click -= Menu_Click;
            tabeatentoday.Click -= TotalEatenGoal_Click;
            tabtodaysgoal.Click -= TotalEatenGoal_Click;
            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;

        }
        

        private void Back_Click(object sender, EventArgs e)
        {
            viewModel.NavigationService.PopAndClose();
            
        }
        

        /// <summary>
        /// Builds a fresh popup on every click, anchored to the tapped menu icon and styled through
        /// the CustomPopupMenu theme.
        /// </summary>
        private void Menu_Click(object sender, EventArgs e)
        {
            ContextThemeWrapper cm = new(this, Resource.Style.CustomPopupMenu);
            popup = null;
            popup = new PopupMenu
           (cm, sender as View);
            MenuInflater menuInflater = popup.MenuInflater;
            // Reads PopupMenu's private "mPopup" field through Java reflection and calls its
            // setForceShowIcon(true), so the inflated menu items show their icons.
            Java.Lang.Reflect.Field field = popup.Class.GetDeclaredField("mPopup");
            field.Accessible = true;
            Java.Lang.Object menuPopupHelper = field.Get(popup);
            Java.Lang.Reflect.Method setForceIcons = menuPopupHelper.Class.GetDeclaredMethod("setForceShowIcon", new Java.Lang.Class[] { Java.Lang.Boolean.Type });
            setForceIcons.Invoke(menuPopupHelper, true);
            popup.Inflate(Resource.Menu.nutritionmealmenu);
            popup.Show();
            // The item handler is attached to the new popup object each time, so earlier popups do
            // not receive it.
            popup.MenuItemClick += async (s1, arg1) =>
            {
                switch (arg1.Item.ItemId)
                {
                    case Resource.Id.meals_printpdf:
                        GetDailyDetailsPdf();
                        break;
                    case Resource.Id.dashboard_showmealplans:
                        PopupHelper.ShowLoadingDialog(this, "Loading");
                        // Meal types and the user's current plan are loaded in sequence before the
                        // dashboard opens; this screen then finishes so it is not left on the back
                        // stack.
                        await Task.Run(() => viewModel.GetNutritionMealTypes());
                        await Task.Run(() => viewModel.GetUserCurrentNutritionPlan());
                        PopupHelper.DismissLoadingDialog(this);

                            viewModel.ShowNutritionDashboardCommand.Execute();
                            this.Finish();
                        break;
                    case Resource.Id.dashboard_changebmi:
                        viewModel.ShowNutritionPlanSelectionCommand.Execute();

                        this.Finish();
                        break;

                    case Resource.Id.dashboard_changeweeklygoal:
                        // Navigation is awaited so the next screen has been requested before this
                        // one finishes.
                        await viewModel.NavigationService.Navigate<NutritionPlanWeeksViewModel>();
                        this.Finish();
                        break;

                };
            };
        }
        private void Print_Click(object sender, EventArgs e)
        {
            GetDailyDetailsPdf();
        }
        /// <summary>
        /// Ignores a click on the already selected tab; otherwise restores the previous tab to
        /// normal height, background and elevation, then raises the clicked one and swaps the
        /// black/white label colors.
        /// </summary>
        private void Meal_Click(object sender, EventArgs e)
        {
            RelativeLayout clickedMeal = sender as RelativeLayout;
            if (previousClickedTab == clickedMeal) return;
            previousClickedTab.LayoutParameters.Height = tabHeight;
            previousClickedTab.SetBackgroundResource(Resource.Drawable.nutrition_tab);
            previousClickedTab.TranslationZ = 0;
            // A clicked tab at the unselected height gets the selected height, background and
            // raised elevation; the else branch keeps it unselected when its height is anything
            // else.
            if (clickedMeal.LayoutParameters.Height == tabHeight)
            {
                
                clickedMeal.LayoutParameters.Height = selectedTabHeight;
                clickedMeal.SetBackgroundResource(Resource.Drawable.nutrition_tab_selected);
                clickedMeal.TranslationZ = 1;
                
            }
            else
            {
                clickedMeal.LayoutParameters.Height = tabHeight;
                clickedMeal.SetBackgroundResource(Resource.Drawable.nutrition_tab);
                
            }
            // Both backgrounds are reset to full opacity after the drawable swap.
            previousClickedTab.Background.Alpha = 255;
            clickedMeal.Background.Alpha = 255;
            // The first child of each tab layout is expected to be its label TextView.
            TextView meal = clickedMeal.GetChildAt(0) as TextView;
            previousClickedMeal.SetTextColor(Color.Black);
            meal.SetTextColor(Color.White);
            previousClickedTab = clickedMeal;
            previousClickedMeal = meal;
            currentTab = (int)clickedMeal.Tag;
            // The title is updated even before data exists; only the data-driven parts below wait
            // for DailyModel.
            this.meal.Text = "TODAY'S\n" + getCurrentMealName(currentTab);
            if (viewModel.DailyModel == null) return;
            
            // Totals, eaten values and the current meal's percentages are redrawn for the new
            // meal; GetEatenNutritionFacts is not called because switching meals does not change
            // what was eaten.
            viewModel.SwitchToMeal(currentTab);
            SetMealTotalFactProgress();
            SetMealEatenFactProgress();
            SetCurrentMealProgress();


        }
        /// <summary>
        /// isTotalPlot chooses which group of figures is visible: the goal totals with the goal pie
        /// chart, or the eaten figures with the eaten pie chart. Hidden views use Invisible, so
        /// they keep their space and the layout does not shift when switching.
        /// </summary>
        private void SetVisibilitiesOfFacts()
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
                SetTotalNutritionFacts();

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
                SetEatenNutritionFacts();
            }
            
        }

        /// <summary>
        /// isTotalPlot is true only when the goal tab was clicked, so any other sender selects the
        /// eaten view.
        /// </summary>
        private void TotalEatenGoal_Click(object sender, EventArgs e)
        {
            isTotalPlot = (sender as RelativeLayout)==tabtodaysgoal;
            RelativeLayout clickedMeal = sender as RelativeLayout;

            // A click on the already selected tab stops here, after isTotalPlot has been set to
            // the value it already had.
            if (previousClickedGoalTab == clickedMeal) return;
            // The selected tab gets a negative bottom margin so it overlaps the edge below; the
            // margin is reset to 0 on the tab being deselected.
            int paddingToApply = GetTabPadding();
            ViewGroup.MarginLayoutParams previousParams = (ViewGroup.MarginLayoutParams)previousClickedGoalTab.LayoutParameters;
            previousParams.Height = tabGoalHeight;
            previousParams.BottomMargin = 0;
            previousClickedGoalTab.SetBackgroundResource(Resource.Drawable.nutrition_tab_left);
            previousClickedGoalTab.TranslationZ = 0;
            // The changed parameters are assigned back to the view so the new height and margin
            // are applied.
            previousClickedGoalTab.LayoutParameters = previousParams;
            if (clickedMeal.LayoutParameters.Height == tabGoalHeight)
            {
                ViewGroup.MarginLayoutParams clickedParams = (ViewGroup.MarginLayoutParams)clickedMeal.LayoutParameters;
                clickedParams.Height = selectedGoalTabHeight;
                clickedParams.BottomMargin = paddingToApply;
                clickedMeal.SetBackgroundResource(Resource.Drawable.nutrition_tab_left_selected);
                clickedMeal.TranslationZ = 1;
                clickedMeal.LayoutParameters = clickedParams;
            }
            else
            {
                
                clickedMeal.LayoutParameters.Height = tabGoalHeight;
                clickedMeal.SetBackgroundResource(Resource.Drawable.nutrition_tab_left);
                // Set margins to 0
                ViewGroup.MarginLayoutParams param = (ViewGroup.MarginLayoutParams)clickedMeal.LayoutParameters;
                param.BottomMargin = 0;

            }

            previousClickedGoalTab = clickedMeal;
            SetVisibilitiesOfFacts();
        }
        /// <summary>
        /// Converts a small negative offset in dp to pixels from the screen density, choosing it by
        /// Session.ScreenLayout. The cast to int truncates toward zero, so adding 0.5 rounds halves
        /// up: density 2.0 on a default screen gives -3*2+0.5 = -5.5, truncated to -5; density 3.0
        /// on a large screen gives -12+0.5 = -11.5, truncated to -11.
        /// </summary>
        private int GetTabPadding()
        {
            float dip = Resources.DisplayMetrics.Density;

            if ((int)Session.ScreenLayout == 4) // Extra large devices
            {
                return (int)(-3f * dip + 0.5f); // Padding value for xlarge screens
            }
            else if ((int)Session.ScreenLayout == 3) // Large devices
            {
                return (int)(-4f * dip + 0.5f); // Padding value for large screens
            }
            else
            {
                return (int)(-3f * dip + 0.5f); // Default padding value for other screens
            }
        }
        /// <summary>
        /// Pie chart label font size, chosen by Session.ScreenLayout.
        /// </summary>
        private double getPlotViewFontSize()
        {
            
            double fontSize;
            if ((int)Session.ScreenLayout == 4) // Extra large devices
            {
                fontSize = 20;
            }
            else if ((int)Session.ScreenLayout == 3) // Large devices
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
        /// Equal plot margins on all four sides around the pie chart, chosen by
        /// Session.ScreenLayout in the same way as the font size.
        /// </summary>
        private OxyThickness getOxyThickness()
        {
            OxyThickness thickness;
            if ((int)Session.ScreenLayout == 4) // Extra large devices
            {
                thickness = new OxyThickness(30, 30, 30, 30);
            }
            else if ((int)Session.ScreenLayout == 3) // Large devices
            {
                thickness = new OxyThickness(13, 13, 13, 13);
            }
            else
            {
                thickness = new OxyThickness(10, 10, 10, 10);
            }
            return thickness;
        }
        /// <summary>
        /// Builds a new pie of the day's goal fat, protein and carb values, each truncated to an
        /// int. The outside label shows the slice label and its share of the total: goals of 50
        /// fat, 100 protein and 50 carb give "F: 25%", "P: 50%" and "C: 25%". The empty inside
        /// label format hides the labels inside the slices.
        /// </summary>
        private void SetTotalNutritionFacts()
        {
            if (viewModel.DailyModel == null) return;
            double fontsize = getPlotViewFontSize();
            var model = new PlotModel();
            var s = new PieSeries
            {
                StrokeThickness = 0.0,
                InsideLabelPosition = 0.0,
                AngleSpan = 360,
                StartAngle = 0,
                InsideLabelColor = OxyColors.White,
                TextColor = OxyColors.White,
                OutsideLabelFormat = "{1}: {2:0}%",
                InsideLabelFormat = "",
                
                
            };
            // Distance between each outside label and the chart edge.
            s.TickLabelDistance = 5;//this changes the distance of the label to the plotview
            var myValueF = (int)viewModel.DailyModel.Day.TotalFat.Value;
            var myValueP = (int)viewModel.DailyModel.Day.TotalProtein.Value;
            var myValueC = (int)viewModel.DailyModel.Day.TotalCarb.Value;
            s.Slices.Add(new PieSlice("F", myValueF) { IsExploded = true, Fill = OxyColor.Parse("#54a5da") });
            s.Slices.Add(new PieSlice("P", myValueP) { IsExploded = true, Fill = OxyColor.Parse("#eed453") });
            s.Slices.Add(new PieSlice("C", myValueC) { IsExploded = true, Fill = OxyColor.Parse("#f46c0f") });
            s.FontSize = fontsize;
            model.PlotMargins = getOxyThickness();
            piechart.Model = model;
            model.Series.Add(s);
        }
        /// <summary>
        /// Same pie as SetTotalNutritionFacts but from the eaten amounts computed by
        /// DailyModel.GetEatenNutritionFacts, so that method must have run first.
        /// </summary>
        private void SetEatenNutritionFacts()
        {
            if (viewModel.DailyModel == null) return;
            double fontsize = getPlotViewFontSize();
            var model = new PlotModel();
            var s = new PieSeries
            {
                StrokeThickness = 0.0,
                InsideLabelPosition = 0.0,
                AngleSpan = 360,
                StartAngle = 0,
                InsideLabelColor = OxyColors.White,
                TextColor = OxyColors.White,
                OutsideLabelFormat = "{1}: {2:0}%",
                InsideLabelFormat = "",


            };
            var myValueF = (int)viewModel.DailyModel.EatenFat;
            var myValueP = (int)viewModel.DailyModel.EatenProtein;
            var myValueC = (int)viewModel.DailyModel.EatenCarb;
            s.Slices.Add(new PieSlice("F", myValueF) { IsExploded = true, Fill = OxyColor.Parse("#54a5da") });
            s.Slices.Add(new PieSlice("P", myValueP) { IsExploded = true, Fill = OxyColor.Parse("#eed453") });
            s.Slices.Add(new PieSlice("C", myValueC) { IsExploded = true, Fill = OxyColor.Parse("#f46c0f") });
            s.FontSize = fontsize;
            s.TickLabelDistance = 5;//this changes the distance of the label to the plotview
            model.PlotMargins = getOxyThickness();
            piechart.Model = model;
            model.Series.Add(s);
        }

        /// <summary>
        /// Each daily progress bar's maximum is the day's goal for that nutrient, so the eaten
        /// amount set by SetMealEatenFactProgress fills the bar in proportion to the goal: 30 eaten
        /// of a 60 goal fills half.
        /// </summary>
        private void SetMealTotalFactProgress()
        {
            if (viewModel.DailyModel == null) return;
            progressfat.Max = (int)viewModel.DailyModel.Day.TotalFat;
            progressprotein.Max = (int)viewModel.DailyModel.Day.TotalProtein;
            progresscarb.Max = (int)viewModel.DailyModel.Day.TotalCarb;
        }
        /// <summary>
        /// Eaten amounts truncated to ints; they only make sense after SetMealTotalFactProgress has
        /// set the bars' maximums.
        /// </summary>
        private void SetMealEatenFactProgress()
        {
            if (viewModel.DailyModel == null) return;
            progressfat.Progress = (int)viewModel.DailyModel.EatenFat;
            progressprotein.Progress = (int)viewModel.DailyModel.EatenProtein;
            progresscarb.Progress = (int)viewModel.DailyModel.EatenCarb;
        }
        /// <summary>
        /// Shows the current meal's calorie share per nutrient; relies on SwitchToMeal having
        /// selected the meal.
        /// </summary>
        private void SetCurrentMealProgress()
        {
            currentprogressfat.Progress = (int)viewModel.CurrentMeal.CalorieFatPercent.Value;
            currentprogressprotein.Progress = (int)viewModel.CurrentMeal.CalorieProteinPercent.Value;
            currentprogresscarb.Progress = (int)viewModel.CurrentMeal.CalorieCarbPercent.Value;


        }
        /// <summary>
        /// Handles a message that arrives twice: first unfinished, which only shows the loading
        /// dialog, then finished, which hides it and either reports a network error or applies the
        /// change.
        /// </summary>
        private void HasEatenChange(HasEatenMessage obj)
        {
            if (!obj.isFinished)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                return;
            }

            PopupHelper.DismissLoadingDialog(this);
            if (obj.HasException) ErrorHandling.ShowNoNetworkMessage(this);
            else
            {
                
                // The message sender is the recipe that was marked; its Id selects the recipe in
                // DailyModel to update.
                var sender = (obj as MvxMessage).Sender as NutritionPlanRecipeModel;
                viewModel.DailyModel.UpdateEatenRecipe(sender.Id, obj.HasEaten);
                // Eaten totals are recomputed and the chart and eaten bars redrawn; goal maximums
                // are left alone because marking a recipe eaten does not change them.
                viewModel.DailyModel.GetEatenNutritionFacts();
                SetVisibilitiesOfFacts();
                SetMealEatenFactProgress();
            }
        }
        /// <summary>
        /// Follows the same two-phase pattern as HasEatenChange but only manages the loading dialog
        /// and error message; nothing on this screen is redrawn.
        /// </summary>
        private void HasLikedChange(HasLikedMessage obj)
        {
            if (!obj.isFinished)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                return;
            }

            PopupHelper.DismissLoadingDialog(this);
            if (obj.HasException) ErrorHandling.ShowNoNetworkMessage(this);


        }
        /// <summary>
        /// Closes this screen only for a session-closing message whose UserRoleType is 1; other
        /// values are ignored.
        /// </summary>
        private void CloseThis(CloseSessionMessage obj)
        {

            if (obj.UserRoleType == 1)
            {
                this.Finish();
            }
        }
        /// <summary>
        /// A swapped recipe can change the day's totals, so the whole day is reloaded and every
        /// part redrawn in the same order as OnCreate before the notice is shown.
        /// </summary>
        private async void SwapRecipe(SwapMessage obj)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");

            await Task.Run(() => viewModel.GetDailyDetails());

            PopupHelper.DismissLoadingDialog(this);
            if (viewModel.HasException)
            {
                ErrorHandling.ShowNoNetworkMessage(this);
                return;
            }

            viewModel.SwitchToMeal(currentTab);
            viewModel.DailyModel.GetEatenNutritionFacts();
            SetVisibilitiesOfFacts();
            SetMealTotalFactProgress();
            SetMealEatenFactProgress();
            SetCurrentMealProgress();
            ShowViewMoreWarning();
        }
        /// <summary>
        /// Shows the swap notice in a dialog of 1900 by 450 pixels, centered, for two seconds, then
        /// dismisses and disposes it. Being async void, it returns to SwapRecipe at the first await
        /// while the delay runs.
        /// </summary>
        private async void ShowViewMoreWarning()
        {
            Dialog swapWarning = new(this);
            swapWarning.SetContentView(Resource.Layout.popup_swapmessage);
            var attr = swapWarning.Window.Attributes;
            attr.Width = 1900;
            attr.Height = 450;
            attr.Gravity = GravityFlags.Center;
            swapWarning.Show();
            await Task.Delay(2000);
            swapWarning.Dismiss();
            swapWarning.Dispose();
        }
        /// <summary>
        /// Looks up the meal type whose Id equals the given tab id in the session's meal types and
        /// returns its name in upper case.
        /// </summary>
        private string getCurrentMealName(int mealType)
        {
            NutritionPlanWeeks.MealTypeModel model = SessionContext.MealTypes.FirstOrDefault(type => type.Id == mealType);
            return model.Name.ToUpper();
        }
        

        

        /// <summary>
        /// Without storage permission it only requests it and returns; OnActivityResult calls this
        /// method again on an OK result. With permission it downloads the PDF bytes on a worker
        /// thread and saves them to Downloads.
        /// </summary>
        private async void GetDailyDetailsPdf()
        {
            if (!PermissionHelper.CheckIfPermissionsGranted(this, PermissionHelper.externalStoragePermissions))
            {
                PermissionHelper.CheckStoragePermissions(this, true);
                return; // Exit the method if permissions are not granted
            }
            PopupHelper.ShowLoadingDialog(this, "Loading");
            byte[] pdfContent = await Task.Run(() => viewModel.GetDailyDetailsPdf());

            if (viewModel.HasException)
            {
                ErrorHandling.ShowNoNetworkMessage(this);
            }
            else
            {
                // The file name is the plan name, an underscore, the Day value's string form and
                // the suffix "_detail".
                string eatingPlanName = viewModel.DailyModel.EatingPlanName + "_" + viewModel.DailyModel.Day;
                string filename = eatingPlanName + "_detail";
                bool isSaved = DownloadSupport.SavePdfToDownloadsFolder(this, filename, pdfContent);
                if (isSaved)
                    Toast.MakeText(this, "Pdf downloaded to the download folder.", ToastLength.Long).Show();
                else
                {
                    Toast.MakeText(this, "An error occured while saving the pdf to downloads folder..", ToastLength.Long).Show();

                }

            }
            // The loading dialog is dismissed after both the error and the save paths.
            PopupHelper.DismissLoadingDialog(this);
        }
        /// <summary>
        /// Any request that returns Ok starts the PDF export again, whatever its requestCode.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if ((int)resultCode == (int)Result.Ok)
            {
                GetDailyDetailsPdf();
            }
        }

        private static readonly int NOTIFICATION_ID = 1000;
        private static readonly string CHANNEL_ID = "pdf_download_notification";
    }
}
