/*
 * Runs the nutrition view models directly, without views, against the stub back end that each
 * test's own TestApp starts. Navigation goes to a recording Presenter registered as
 * IMvxViewPresenter, so tests can read which view models were shown or closed. View models are
 * built through the IoC container, so their constructor dependencies resolve. The constructor
 * resets the SessionContext nutrition caches and NutritionModel.DetailOpen, which are statics that
 * outlive a single test. The helpers either sign up a subscriber and pick the first plan, or build
 * one day's details and load them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.Nutrition;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>Eating plans, recipes and the older nutrition library against the stand-in back end.</summary>
    public sealed class NutritionTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the TestApp exists by the time
        /// the presenter is registered.
        /// </summary>
        private readonly TestApp app = new TestApp();
        private readonly Presenter presenter = new Presenter();

        public NutritionTests()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            // These statics persist between tests in the process, so a plan or meal-type list left
            // here would belong to an earlier test's user.
            SessionContext.UserCurrentNutritionPlan = null;
            SessionContext.MealTypes = null;
            // DetailOpen is static too, and it is reset so that each test starts with no detail
            // marked open.
            NutritionModel.DetailOpen = false;
        }

        public void Dispose() => app.Dispose();

        /// <summary>
        /// IoCConstruct fills constructor parameters from the container, so view models that need
        /// services or the messenger can be built here.
        /// </summary>
        private static T New<T>() where T : class => Mvx.IoCProvider.IoCConstruct<T>();

        /// <summary>Picks the first plan as a subscriber and returns the dashboard it opens.</summary>
        private async Task<NutritionDashboardViewModel> PickPlan()
        {
            await app.SignUpSubscriberAsync();
            var selection = New<NutritionPlanSelectionViewModel>();
            await selection.GetSummaries();
            await selection.SelectPlan(selection.Plans[0]);
            // SelectPlan shows the dashboard through the presenter, so the last view model shown
            // is that dashboard.
            return Assert.IsType<NutritionDashboardViewModel>(presenter.Shown.Last());
        }

        private static NutritionPlanDailyDetailsViewModel Day(int week, int day)
        {
            var daily = New<NutritionPlanDailyDetailsViewModel>();
            // An anonymous object is the navigation parameter. WeekRound counts from 0 and
            // DayNumber from 1, so Day(0, 1) is the plan's first day, which is today.
            daily.Prepare(new { WeekRound = week, DayNumber = day });
            // Callers read DailyModel or HasException right after this call returns.
            daily.GetDailyDetails();
            return daily;
        }

        [Fact]
        public async Task A_subscriber_picks_a_plan_and_the_dashboard_shows_todays_meals()
        {
            await app.SignUpSubscriberAsync();
            var selection = New<NutritionPlanSelectionViewModel>();
            await selection.GetSummaries();
            Assert.Equal(new[] { "Balanced Start", "Lean and Green" }, selection.Plans.Select(p => p.Name));

            await selection.SelectPlan(selection.Plans[0]);

            // Picking the plan shows exactly one view model and closes the selection view model
            // itself.
            var dashboard = Assert.IsType<NutritionDashboardViewModel>(presenter.Shown.Single());
            Assert.Same(selection, presenter.Closed.Single());
            Assert.Equal("Balanced Start", dashboard.EatingPlanName);
            // The dashboard holds all seven days of the plan, and CurrentDay is today's day.
            Assert.Equal(7, dashboard.AllDaysPlan.Count);
            Assert.Equal(DateTime.Today, dashboard.CurrentDay.DayAsDate.Date);
            Assert.Equal(new[] { "Oat porridge with berries", "Chicken quinoa bowl", "Baked salmon with greens", "Greek yogurt with honey", "Hummus and carrot sticks" },
                dashboard.CurrentDay.Meals.Select(m => m.Recipes.Single().Name));
            // This is the day's TotalCalories over the five meals listed above.
            Assert.Equal(1800m, dashboard.CurrentDay.TotalCalories);
            // Loading the dashboard also fills SessionContext with the five meal types.
            Assert.Equal(5, SessionContext.MealTypes.Count);
        }

        [Fact]
        public async Task The_menu_opens_plan_selection_without_a_plan_and_the_dashboard_with_one()
        {
            await app.SignUpSubscriberAsync();
            var menu = new BaseViewModel();
            menu.GetNutritionMealTypes();

            // Without a plan this returns null, and it is not counted as an exception.
            Assert.Null(menu.GetUserCurrentNutritionPlan());
            Assert.False(menu.HasException);
            menu.ShowNutritionPlanSelectionCommand.Execute(null);
            // Plan 2 is selected by its id alone, and the server supplies the rest of the plan.
            await ((NutritionPlanSelectionViewModel)presenter.Shown.Single()).SelectPlan(new NutritionPlanModel { Id = 2 });

            var plan = menu.GetUserCurrentNutritionPlan();
            Assert.Equal("Lean and Green", plan.EatingPlanName);
            Assert.Equal(2, plan.Weeks.Count);
            // The fetched plan is also the instance cached in SessionContext.
            Assert.Same(plan, SessionContext.UserCurrentNutritionPlan);
        }

        [Fact]
        public async Task Marking_a_meal_eaten_is_kept_and_counts_in_the_days_totals()
        {
            await PickPlan();
            var daily = Day(0, 1);
            var breakfast = daily.DailyModel.Day.Meals.First().Recipes.Single();
            var messages = new List<HasEatenMessage>();
            // The token is disposed when the test ends, which stops the messenger from adding to
            // the list.
            using var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<HasEatenMessage>(messages.Add);

            await breakfast.SetHasEaten(true);

            // SetHasEaten sends one message when it starts (isFinished false) and another once the
            // server has answered (true). Both carry the same recipe as sender.
            Assert.Equal(new[] { false, true }, messages.Select(m => m.isFinished));
            Assert.All(messages, m => Assert.Same(breakfast, m.Sender));
            Assert.True(messages[1].HasEaten);
            Assert.False(messages[1].HasException);
            // The day model is updated by hand before the eaten totals are recomputed. Breakfast
            // alone gives 350 kcal and 12 g of protein.
            daily.DailyModel.UpdateEatenRecipe(breakfast.Id, true);
            daily.DailyModel.GetEatenNutritionFacts();
            Assert.Equal(350m, daily.DailyModel.EatenCalories);
            Assert.Equal(12m, daily.DailyModel.EatenProtein);
            // The plan read through BaseViewModel also shows the eaten mark, with breakfast's 8 g
            // of fat in the day's eaten totals.
            var today = new BaseViewModel().GetUserCurrentNutritionPlan().Weeks[0].Days[0];
            Assert.True(today.Meals.First().Recipes.Single().HasEaten);
            Assert.Equal(8m, today.EatenFat);
        }

        [Fact]
        public async Task A_recipe_is_swapped_for_one_of_the_same_meal_type()
        {
            await PickPlan();
            var breakfast = Day(0, 1).DailyModel.Day.Meals.First().Recipes.Single();
            breakfast.SwapRecipeCommand.Execute(null);
            var swap = Assert.IsType<SwapRecipeViewModel>(presenter.Shown.Last());
            // The swap screen receives the meal slot's Id, held in its EatingPlanId, rather than
            // the recipe's id.
            Assert.Equal(breakfast.Id, swap.EatingPlanId);

            // Tab index 1 is set before loading. The loaded list then holds exactly one recipe
            // other than the current breakfast.
            swap.LastActiveTabIndex = 1;
            swap.GetSwapRecipes();
            var omelette = swap.SwapRecipes.Single(r => r.Id != breakfast.RecipeId);
            swap.SwapRecipe(omelette.Id);

            Assert.False(swap.HasException);
            Assert.Equal("Spinach omelette", Day(0, 1).DailyModel.Day.Meals.First().Recipes.Single().Name);
            // The server refuses recipe 3 for this breakfast slot, which sets HasException.
            swap.SwapRecipe(3);
            Assert.True(swap.HasException);
        }

        [Fact]
        public async Task The_days_PDF_is_a_PDF_document_with_the_plan_name()
        {
            var dashboard = await PickPlan();

            var pdf = dashboard.GetDailyDetailsPdf();

            // ASCII decoding is enough to check the header, the strings and the trailer as text.
            // PDF literal strings escape their parentheses with backslashes, hence the \( in the
            // expected line.
            var text = Encoding.ASCII.GetString(pdf);
            Assert.StartsWith("%PDF-", text);
            Assert.Contains("(Balanced Start)", text);
            Assert.Contains("(Breakfast: Oat porridge with berries \\(350 kcal\\))", text);
            Assert.EndsWith("%%EOF\n", text);
            // The dashboard's PDF and the day's own PDF for the same day must match byte for byte.
            Assert.Equal(pdf, Day(0, 1).GetDailyDetailsPdf());
        }

        [Fact]
        public async Task A_liked_recipe_is_a_favourite()
        {
            await app.SignUpSubscriberAsync();
            var recipes = New<NutritionRecipesViewModel>();
            // With allRecipes false, the screen opens on favourites rather than on all recipes.
            recipes.Prepare(new { allRecipes = false });
            recipes.GetAllFavoriteRecipes();
            Assert.False(recipes.ShowAllRecipes);
            Assert.Empty(recipes.NutritionNewestRecipeModels);

            recipes.HasLiked(4, true);
            // Clearing AllRecipes makes the next load go to the server, so the new like is seen.
            recipes.AllRecipes = null;
            recipes.GetAllFavoriteRecipes();

            Assert.False(recipes.HasException);
            Assert.Equal("Lentil soup", recipes.NutritionNewestRecipeModels.Single().Name);
            // After the unlike, the favourites load comes back empty again.
            recipes.HasLiked(4, false);
            recipes.GetAllFavoriteRecipes();
            Assert.Empty(recipes.NutritionNewestRecipeModels);
        }

        [Fact]
        public async Task A_like_on_the_recipes_own_screen_reaches_the_favourites()
        {
            var dashboard = await PickPlan();
            dashboard.GetNewestRecipe();
            var detail = New<NutritionRecipeDetailViewModel>();
            // The recipe's id is passed under the parameter name recipeModel.
            detail.Prepare(new { recipeModel = dashboard.NewestRecipe.Id });
            await detail.Initialize();
            Assert.Equal("Cottage cheese with pineapple", detail.Recipe.Name);
            Assert.Equal("20g", detail.Recipe.NutritionFacts.First().ValueText);
            var messages = new List<HasLikedMessage>();
            using var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<HasLikedMessage>(messages.Add);
            var recipes = New<NutritionRecipesViewModel>();
            recipes.GetAllRecipes();

            await detail.ToggleLike();

            Assert.True(detail.Recipe.HasLiked);
            // ToggleLike sends a HasLikedMessage when it starts and another when it finishes.
            Assert.Equal(new[] { false, true }, messages.Select(m => m.isFinished));
            // UpdateFavoriteRecipes rebuilds the favourites from the list GetAllRecipes loaded,
            // which now include the newly liked recipe 10.
            recipes.UpdateFavoriteRecipes();
            Assert.Equal(10, recipes.NutritionNewestRecipeModels.Single().Id);
        }

        [Fact]
        public async Task The_recipe_lists_come_from_the_cache_until_it_is_cleared()
        {
            await app.SignUpSubscriberAsync();
            var recipes = New<NutritionRecipesViewModel>();
            recipes.GetRecipeTags();
            recipes.GetAllRecipes();
            Assert.Equal(10, recipes.NutritionNewestRecipeModels.Count);
            // Recipe 11 is added on the server only, so the cached list stays at 10 until
            // AllRecipes is cleared.
            app.Server.Data.Nutrition.Recipes.Add(new ServerData.NutritionArea.Recipe { Id = 11, MealTypeId = 1, Name = "Banana pancakes", TagIds = { 1 } });

            recipes.Tags.Single(t => t.Name == "High protein").Selected = true;
            // The tag filter, the search and the unfiltered list all work on the cached 10
            // recipes. The search ignores case, so "CHEESE" finds recipe 10.
            recipes.GetAllRecipesWithTagsFromCache();
            Assert.Equal(new[] { 2, 3, 5, 7, 10 }, recipes.NutritionNewestRecipeModels.Select(r => r.Id));
            recipes.Search("CHEESE");
            Assert.Equal(10, recipes.NutritionNewestRecipeModels.Single().Id);
            recipes.GetAllRecipesFromCache();
            Assert.Equal(10, recipes.NutritionNewestRecipeModels.Count);

            recipes.AllRecipes = null;
            recipes.GetAllRecipes();
            Assert.Equal(11, recipes.NutritionNewestRecipeModels.Count);
        }

        [Fact]
        public async Task A_trial_user_cannot_start_a_plan()
        {
            await app.SignUpAsync();
            var selection = New<NutritionPlanSelectionViewModel>();
            await selection.GetSummaries();

            await selection.SelectPlan(selection.Plans[0]);

            Assert.True(selection.HasException);
            // The stub refuses a Trial user with 403, which is kept in SessionContext.StatusCode.
            // No view model is shown and no plan is stored.
            Assert.Equal(403, SessionContext.StatusCode);
            Assert.Empty(presenter.Shown);
            Assert.Null(new BaseViewModel().GetUserCurrentNutritionPlan());
        }

        [Fact]
        public async Task A_day_outside_the_plan_and_a_lost_connection_set_HasException()
        {
            var dashboard = await PickPlan();

            // Week 1 lies past the seven-day plan, so the load fails and DailyModel stays null.
            var outside = Day(1, 1);
            Assert.True(outside.HasException);
            Assert.Null(outside.DailyModel);

            // With maintenance on, the server answers with an error, and the dashboard records it
            // as HasException.
            app.Server.Data.Server.Maintenance = true;
            dashboard.GetNewestRecipe();
            Assert.True(dashboard.HasException);
            Assert.Null(dashboard.NewestRecipe);
        }

        [Fact]
        public async Task The_older_library_lists_its_tagged_items_and_opens_a_PDF()
        {
            await app.SignUpSubscriberAsync();
            var library = New<NutritionViewModel>();

            library.GetNutritionContents();

            // Contents come grouped by tag. The second group holds the guides, and its second
            // entry is pdf item 4.
            Assert.Equal(new[] { "Recipes", "Videos and guides" }, library.NutritionContents.CategorizedVideos.Select(c => c.Tag.Name));
            var guides = library.NutritionContents.CategorizedVideos[1];
            Assert.Equal(new[] { "Meal prep basics", "Grocery guide" }, guides.Nutritions.Select(n => n.Title));
            guides.ShowNutritionDetail.Execute(guides.Nutritions[1]);
            var pdf = Assert.IsType<NutritionPdfDetailsViewModel>(presenter.Shown.Single());
            Assert.Equal(4, pdf.NutritionId);
            pdf.GetNutritionPdfDetails(pdf.NutritionId);
            Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(pdf.NutritionPdf.Content));
            // A pdf item carries its bytes in Content and has no VideoUrl.
            Assert.True(string.IsNullOrEmpty(pdf.NutritionPdf.VideoUrl));
        }

        [Fact]
        public async Task The_older_library_searches_keeps_favourites_and_refuses_what_the_role_may_not_open()
        {
            // The user is only signed up, so this is a Trial user.
            await app.SignUpAsync();
            var library = New<NutritionViewModel>();
            library.SearchText = "GUIDE";
            library.SearchNutritionCommand.Execute(null);
            Assert.Equal(4, library.SearchNutritions.Single().Id);

            // Item 3 is content this role may not open, so loading its details fails and
            // NutritionVideo stays null.
            library.NutritionId = 3;
            library.ShowNutritionVideo.Execute(null);
            var video = Assert.IsType<NutritionVideoDetailsViewModel>(presenter.Shown.Single());
            video.GetNutritionVideoDetails(video.NutritionId);
            Assert.True(video.HasException);
            Assert.Null(video.NutritionVideo);

            // Favouriting still works for this user, and item 1 then appears among the library's
            // favourites.
            video.ToggleFavorite(1, true);
            library.GetNutritionContents();
            Assert.Equal(1, library.NutritionContents.Favorites.Single().Id);
        }

        [Fact]
        public async Task A_downloaded_recipe_opens_with_its_local_files()
        {
            await app.SignUpSubscriberAsync();
            var recipe = New<NutritionDetailsViewModel>();
            recipe.Prepare(new { Id = 1 });
            recipe.GetRecipeDetails(recipe.NutritionId);
            // Before any download, the video URL points at the stub server.
            Assert.StartsWith(app.Server.Url, recipe.NutritionRecipe.VideoUrl);

            // Local paths are recorded here, and the next load uses them: the first becomes
            // InstructionsUrl and the second VideoUrl. A NutritionDownloadedContent row exists
            // afterwards.
            recipe.NutritionRecipe.StoreInternally("/files/i.pdf", "/files/v.mp4", "/files/t.jpg", "/files/f.pdf");
            recipe.GetRecipeDetails(recipe.NutritionId);

            Assert.Equal("/files/v.mp4", recipe.NutritionRecipe.VideoUrl);
            Assert.Equal("/files/i.pdf", recipe.NutritionRecipe.InstructionsUrl);
            var row = app.Db.GetItem<NutritionDownloadedContent>();
            Assert.Equal((1, (int)NutritionType.Recipe, "Overnight oats"), (row.RemoteId, row.NutritionType, row.Title));
        }

        /// <summary>Records what navigation shows and closes.</summary>
        private sealed class Presenter : IMvxViewPresenter
        {
            /// <summary>
            /// View models in the order navigation showed them.
            /// </summary>
            public List<IMvxViewModel> Shown { get; } = new List<IMvxViewModel>();
            public List<IMvxViewModel> Closed { get; } = new List<IMvxViewModel>();

            public Task<bool> Show(MvxViewModelRequest request)
            {
                // The request is cast to an instance request, and its already built view model is
                // recorded.
                Shown.Add(((MvxViewModelInstanceRequest)request).ViewModelInstance);
                // Reports success without creating any view.
                return Task.FromResult(true);
            }

            public Task<bool> Close(IMvxViewModel viewModel)
            {
                Closed.Add(viewModel);
                return Task.FromResult(true);
            }
        }
    }
}
