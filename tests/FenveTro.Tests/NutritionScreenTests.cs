/*
 * Screen tests that run the Android app through the shared HostApp fixture and read the device's
 * screen dump as plain text. Each test starts a new install and logs in a subscriber, or a Trial
 * or Expired member. It then taps controls by view id or text and waits, through Wait or Loaded,
 * until the expected lines appear in the dump. After the UI steps, assertions also check the stub
 * server's nutrition data, the app's database or files the app saved, to show the taps reached
 * past the screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AndroidHost;
using Com.Artifex.Mupdf.Fitz;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// Eating plans, recipes and the older nutrition library through the host, as a subscriber (paid by the test's own
    /// purchase) does them from the side menu's NUTRITION and RECIPES rows and from a nutritions link.
    /// </summary>
    [Collection("Host")]
    public sealed class NutritionScreenTests
    {
        /// <summary>
        /// Both the sign-up and the login on the login screen use this one password.
        /// </summary>
        private const string Password = "Secret-123";
        /// <summary>
        /// The format matches the app's day labels (full month name, day, four-digit year), because
        /// the picked plan's first day is today.
        /// </summary>
        private static readonly string Today = DateTime.Today.ToString("MMMM d, yyyy");
        /// <summary>The library pdf's page, shown once its details have loaded (from Task.Run).</summary>
        private const string PdfPage = "imageSourceHtml ImageView image 1080x1397";
        /// <summary>
        /// One fixture serves the whole "Host" collection. Every test begins with a new install
        /// through LogIn, so each test gets its own device folder and database.
        /// </summary>
        private readonly HostApp app;

        public NutritionScreenTests(HostApp app)
        {
            this.app = app;
        }

        /// <summary>
        /// A new install (started from the link, if any) where a subscriber, or with a role a member the server holds as
        /// that role, has logged in: the screen after the login, with the side menu.
        /// </summary>
        private async Task<(Device, ServerData.User)> LogIn(string email, string link = null, string role = null)
        {
            // The arrange callback overwrites the server-side role only when a role is given;
            // otherwise it writes the user's own role back unchanged.
            var user = await app.LogInSubscriberAsync(email, Password, user => user.RoleType = role ?? user.RoleType, link);
            // Device is read only after the login, because Start replaced it with the new run's
            // device.
            return (app.Device, user);
        }

        /// <summary>Logs in, opens NUTRITION and picks the first plan ("Balanced Start"): the plan's dashboard, loaded.</summary>
        private async Task<(Device, ServerData.User)> PickPlan(string email)
        {
            var (device, user) = await LogIn(email);
            // While the user has no plan, side-menu row 5 opens plan selection.
            device.Tap("llSideMenu 5");
            // Loaded waits for the view's header and then for the loading dialog to go, since the
            // plan list arrives from Task.Run.
            app.Loaded("== NutritionPlanSelectionView");
            device.Tap("planList 0");
            app.Loaded("== NutritionDashboardView");
            return (device, user);
        }

        [Fact]
        public async Task Nutrition_opens_the_plans_until_one_is_picked_then_its_dashboard()
        {
            var (device, user) = await LogIn("plan@example.com");

            device.Tap("llSideMenu 5");
            var selection = app.Loaded("== NutritionPlanSelectionView");
            device.Tap("planList 0");
            var dashboard = app.Loaded("== NutritionDashboardView");
            // With a plan now picked, the same menu row leads to the dashboard, and the final
            // assertion checks that once loading has settled.
            device.Tap("llSideMenu 5");

            Assert.StartsWith("== NutritionPlanSelectionView", selection);
            Assert.Contains("planname TextView \"Lean and Green\"", selection);
            Assert.StartsWith("== NutritionDashboardView", dashboard);
            Assert.Contains("tvtitle TextView \"Balanced Start\"", dashboard);
            Assert.Contains($"completedate TextView \"Week 1 {Today}\"", dashboard);
            Assert.StartsWith("== NutritionDashboardView", app.Wait("tv_loading", false));
            // The server now records eating plan 1, the first row of the list, as the user's
            // current plan.
            Assert.Equal(1, app.Server.Data.Nutrition.CurrentPlan(user.Id).EatingPlanId);
        }

        [Fact]
        public async Task Todays_meals_show_and_one_is_marked_eaten()
        {
            var (device, user) = await PickPlan("eaten@example.com");

            device.Tap("completedate");
            var meals = app.Loaded("== NutritionPlanDailyDetailsView");
            // Checking the first meal's box should raise eaten calories to breakfast's 350, and
            // Wait below polls until that shows.
            device.Tap("haseaten");

            Assert.Contains($"day TextView \"Week 1 {Today}\"", meals);
            Assert.Contains("recipename TextView \"Oat porridge with berries\"", meals);
            var screen = app.Wait("eatencalories TextView \"350\"");
            Assert.Contains("haseaten CheckBox [x] \"Eaten\"", screen);
            Assert.Contains("eatencalories TextView \"350\"", screen);
            // Day 0, meal type 1 is the slot the tap marked in the server's copy of the plan.
            Assert.True(app.Server.Data.Nutrition.CurrentPlan(user.Id).Slots.Single(s => s.Day == 0 && s.MealTypeId == 1).HasEaten);
        }

        [Fact]
        public async Task A_recipe_of_the_day_is_swapped()
        {
            var (device, user) = await PickPlan("swap@example.com");
            device.Tap("completedate");
            app.Loaded("== NutritionPlanDailyDetailsView");
            // The lunch tab is selected first, so the swap applies to meal type 2.
            device.Tap("tablunch");

            device.Tap("swap");
            var choices = app.Loaded("== SwapRecipeView");
            // Choice 1 is Lentil soup, which the server then holds as recipe 4 in the lunch slot.
            device.Tap("ChooseRecipeButton 1");

            Assert.Contains("recipename TextView \"Lentil soup\"", choices);
            var screen = app.Loaded("== NutritionPlanDailyDetailsView");
            Assert.StartsWith("== NutritionPlanDailyDetailsView", screen);
            Assert.Contains("recipename TextView \"Lentil soup\"", screen);
            Assert.Equal(4, app.Server.Data.Nutrition.CurrentPlan(user.Id).Slots.Single(s => s.Day == 0 && s.MealTypeId == 2).RecipeId);
        }

        [Fact]
        public async Task The_newest_recipes_heart_shows_whether_it_is_liked_and_a_tap_likes_it()
        {
            var (device, _) = await PickPlan("heart@example.com");
            // A new user starts with the heart unliked, and Wait polls until that image is drawn.
            app.Wait("img_fav ImageView image unlike");

            device.Tap("img_fav");

            app.Wait("img_fav ImageView image like");
        }

        [Fact]
        public async Task The_days_pdf_is_saved_to_the_downloads()
        {
            var (device, _) = await PickPlan("pdf@example.com");
            device.Tap("completedate");
            app.Loaded("== NutritionPlanDailyDetailsView");

            device.Tap("menu");
            device.Tap("Print PDF");

            // The toast is waited for before the files are read, so the save has finished when
            // they are listed.
            app.Wait("toast: Pdf downloaded to the download folder.");
            // The host's media folder is searched recursively. Exactly one pdf must be there,
            // named after the plan, the day label and "_detail".
            var saved = Directory.GetFiles(global::Android.Runtime.AndroidDevice.Folder("media").AbsolutePath, "*.pdf", SearchOption.AllDirectories);
            Assert.EndsWith($"Balanced Start_Week 1 {Today}_detail.pdf", Assert.Single(saved));
            // MuPDF opens the saved file, which proves it is a readable PDF with one page.
            Assert.Equal(1, Document.OpenDocument(saved[0]).CountPages());
        }

        [Fact]
        public async Task Recipes_are_searched_liked_and_listed_among_the_favourites()
        {
            var (device, user) = await LogIn("recipes@example.com");
            device.Tap("llSideMenu 6");
            // The unfiltered list has 10 rows, and searching "soup" narrows it to 1.
            app.Loaded("recipes CorrectMvxRecyclerView 10 rows");

            device.Type("search_textbox", "soup");
            device.Enter("search_textbox");
            app.Loaded("recipes CorrectMvxRecyclerView 1 rows");
            device.Tap("Lentil soup");
            // Waiting for the calories makes sure the recipe's detail screen has loaded before
            // like is tapped.
            app.Wait("recipecalories TextView \"410\"");
            device.Tap("like");
            device.Back();
            device.Tap("tabmyfavorites");

            var screen = app.Loaded("favoriterecipes CorrectMvxRecyclerView 1 rows");
            Assert.Contains("recipename TextView \"Lentil soup\"", screen);
            // The server keeps the like for recipe 4, Lentil soup.
            Assert.True(app.Server.Data.Nutrition.Likes(user.Id, 4));
        }

        [Fact]
        public async Task A_nutritions_link_opens_the_library_item()
        {
            // The link is passed to Start, so the app goes to library item 4 right after the
            // login.
            var (device, _) = await LogIn("link@example.com", "https://fenvetronow/nutritions/pdf/4");

            var screen = app.Wait(PdfPage);
            Assert.StartsWith("== NutritionPdfDetailsView", screen);
            device.Back();
            // After Back, the library list shows the item's title, and the next line of the dump
            // holds its pdf type icon.
            app.Wait("nutritiontitle TextView \"Grocery guide\"\n          imgType ImageView image nutrition_pdf");
        }

        [Fact]
        public async Task A_closed_library_pdf_lets_the_next_item_open()
        {
            // The same pdf is opened and closed twice and then opened a third time, and each open
            // after a close must still reach the pdf page.
            var (device, _) = await LogIn("reopen@example.com", "https://fenvetronow/nutritions/pdf/4");
            app.Wait(PdfPage);
            device.Back();
            app.Loaded("Grocery guide");
            device.Tap("Grocery guide");
            app.Wait(PdfPage);
            device.Back();
            app.Loaded("Grocery guide");

            device.Tap("Grocery guide");

            Assert.StartsWith("== NutritionPdfDetailsView", app.Wait(PdfPage));
        }

        [Fact]
        public async Task A_library_pdf_is_downloaded_for_offline_use()
        {
            var (device, _) = await LogIn("download@example.com", "https://fenvetronow/nutritions/pdf/4");

            app.Wait(PdfPage);
            device.Tap("downloadButton");
            // A confirmation dialog must be accepted before the download goes ahead.
            app.Wait("This download needs");
            device.Tap("OK");

            // Once the download is done, the button shows a delete icon. The app's database row
            // then holds the title, and VideoUrl holds the local file path, which opens as a
            // one-page PDF.
            app.Wait("downloadButton ImageButton image ic_delete_primary (disabled)");
            var row = Mvx.IoCProvider.Resolve<IDatabaseService>().GetItems<NutritionDownloadedContent>().Single(r => r.RemoteId == 4);
            Assert.Equal("Grocery guide", row.Title);
            Assert.Equal(1, Document.OpenDocument(row.VideoUrl).CountPages());
        }

        [Theory]
        [InlineData("Trial")]
        [InlineData("Expired")]
        public async Task A_trial_or_expired_member_is_offered_the_upgrade_instead_of_the_plans(string role)
        {
            // The email differs per role, so both theory cases can sign up on the shared server.
            var (device, _) = await LogIn(role.ToLower() + "-plans@example.com", role: role);

            device.Tap("llSideMenu 5");

            var screen = app.Wait("buttons: [Upgrade] [Back]");
            Assert.StartsWith("== NutritionPlanSelectionView", screen);
            // The message names the role in lower case, the same as the email prefix.
            Assert.Contains($"This content is not available for {role.ToLower()} members.", screen);
            Assert.Contains("buttons: [Upgrade] [Back]", screen);
        }

        [Fact]
        public async Task A_completed_plan_opens_its_end_and_a_new_plan_is_chosen()
        {
            var (device, user) = await PickPlan("end@example.com");
            // Moving the server's start date back a week puts Balanced Start, whose dashboard
            // lists seven days, past its last day.
            app.Server.Data.Nutrition.CurrentPlan(user.Id).StartDate = DateTime.Today.AddDays(-7);

            device.Tap("llSideMenu 5");
            app.Loaded("planname TextView \"Balanced Start\"");
            // The completed-plan screen's new-plan button leads back to plan selection.
            device.Tap("btnNewPlan");

            app.Wait("== NutritionPlanSelectionView");
        }
    }
}
