using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models.Nutrition;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Plugin.Messenger;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Represents the Nutrition recipes view.
    /// </summary>
    [Activity(Label = "Profile", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape)]
	public class NutritionRecipesView : BaseOActivity, IRecyclerViewItemClickListener
	{
		#region Private Fields
		readonly IMvxMessenger messenger = MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>();
		MvxSubscriptionToken token;
		MvxSubscriptionToken token2;

        /// <summary>
        /// Represents the previously clicked tab.
        /// </summary>
		RelativeLayout previousClickedTab;

        /// <summary>
        /// Represents the taballrecipes.
        /// </summary>
		RelativeLayout taballrecipes;

        /// <summary>
        /// Represents the tabmyfavorites
        /// </summary>
		RelativeLayout tabmyfavorites;

        /// <summary>
        /// Represents the layout for tablet.
        /// </summary>
        RelativeLayout relativeLayout1;

        /// <summary>
        /// Represents the layout for tablet.
        /// </summary>
        RelativeLayout relativeLayout2;

        /// <summary>
        /// The tab height
        /// </summary>
		int tabHeight;

        /// <summary>
        /// Selected tab height
        /// </summary>
		int selectedTabHeight;

        /// <summary>
        /// Represents the tab number.
        /// </summary>
		int currentTab;

        /// <summary>
        /// The nutrition recipes view model.
        /// </summary>
		NutritionRecipesViewModel viewModel;

        /// <summary>
        /// Button to open search frame.
        /// </summary>
        Button btnSearch;

        /// <summary>
        /// The search frame.
        /// </summary>
        FrameLayout searchFrame;

        /// <summary>
        /// The clear search field button.
        /// </summary>
        Button btnClearText;

        /// <summary>
        /// The text no result.
        /// </summary>
        TextView txtNoResult;
        
        /// <summary>
        /// The recipes
        /// </summary>
        CorrectMvxRecyclerView recipes;

        /// <summary>
        /// The favorite recipes
        /// </summary>
        CorrectMvxRecyclerView favoriterecipes;

        /// <summary>
        /// The search text
        /// </summary>
        EditText searchText;

        /// <summary>
        /// Represents the popup.
        /// </summary>
        PopupMenu popup;

        /// <summary>
        /// The myfavorites
        /// </summary>
        TextView myfavorites;

        /// <summary>
        /// The allrecipes
        /// </summary>
		TextView allrecipes;

        /// <summary>
        /// The error dialog
        /// </summary>
		AlertDialog.Builder errorDialog;

        /// <summary>
        /// Represents the tags RecyclerView.
        /// </summary>
		AndroidX.RecyclerView.Widget.RecyclerView tags;

        /// <summary>
        /// Represents the update list button.
        /// </summary>
		Button updatelist;

        /// <summary>
        /// The close tag dialog button.
        /// </summary>
		Button closetagdialog;

        /// <summary>
        /// The filter button
        /// </summary>
		ImageView filter;

        /// <summary>
        /// The back button
        /// </summary>
		ImageView back;

        /// <summary>
        /// The dialog view
        /// </summary>
		View dialogView;

        /// <summary>
        /// The tags dialog
        /// </summary>
		Dialog tagsDialog;

        /// <summary>
        /// The nutrition recipes adapter.
        /// </summary>
        NutritionRecipesAdapter nutritionRecipesAdapter;
		#endregion

		#region protected methods
        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">State of the saved instance.</param>
		protected async override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            // When the process was restored without app start-up having run, the screen cannot
            // work, so the app is restarted and nothing below runs.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            // to select the menu button bar
			Adapters.CustomAdapter.SelectedMenu = 6;
			SetContentView(Resource.Layout.nutritionrecipesactivity);
			Window.AddFlags(WindowManagerFlags.KeepScreenOn);

			viewModel = (NutritionRecipesViewModel)ViewModel;

            // Get tabs
			taballrecipes = FindViewById<RelativeLayout>(Resource.Id.taballrecipes);
			tabmyfavorites = FindViewById<RelativeLayout>(Resource.Id.tabmyfavorites);

            // Get lists
			recipes = FindViewById<CorrectMvxRecyclerView>(Resource.Id.recipes);
            favoriterecipes = FindViewById<CorrectMvxRecyclerView>(Resource.Id.favoriterecipes);

            // Get Screen title
			TextView title = FindViewById<TextView>(Resource.Id.nutritionrecipesactivity_title);

            // Get Search components
            searchFrame = FindViewById<FrameLayout>(Resource.Id.searchFrame);
            btnSearch = FindViewById<Button>(Resource.Id.btnSearch);
            searchText = FindViewById<EditText>(Resource.Id.search_textbox);
            txtNoResult = FindViewById<TextView>(Resource.Id.text_no_results);
            btnClearText = FindViewById<Button>(Resource.Id.btnClear);

            // Get filter button
            filter = FindViewById<ImageView>(Resource.Id.filter);

            // Get back button
			back = FindViewById<ImageView>(Resource.Id.back);

			allrecipes = FindViewById<TextView>(Resource.Id.allrecipes);
			myfavorites = FindViewById<TextView>(Resource.Id.myfavorites);

            if (Session.ScreenLayout == ScreenLayout.SizeLarge)
            {
                relativeLayout1 = FindViewById<RelativeLayout>(Resource.Id.relativeLayout1);
                relativeLayout2 = FindViewById<RelativeLayout>(Resource.Id.relativeLayout2);
            }

            // Set button's default backgrounds
            taballrecipes.Tag = (Java.Lang.Object)1;
            tabmyfavorites.Tag = (Java.Lang.Object)2;
            // Starting from the all-recipes tab means a first call of Tab_Click with that same tab
            // is a no-op, while a call with the favourites tab performs a real switch.
            previousClickedTab = taballrecipes;

            // The heights are read before any tab is switched, so they are the layout's heights:
            // all-recipes starts as the selected (taller) tab and favourites as the plain one.
            selectedTabHeight = taballrecipes.LayoutParameters.Height;
            tabHeight = tabmyfavorites.LayoutParameters.Height;

			dialogView = LayoutInflater.From(this).Inflate(Resource.Layout.nutrition_tags_popup, null);
			tags = dialogView.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.rvTags);
			updatelist = dialogView.FindViewById<Button>(Resource.Id.updatelist);
			closetagdialog = dialogView.FindViewById<Button>(Resource.Id.closetagdialog);

            updatelist.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            title.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

			// always reset nutrition exercise view for seeing the updates
			viewModel.AllRecipes = null;

            if (viewModel.ShowAllRecipes)
            {
                taballrecipes.SetBackgroundResource(Resource.Drawable.tabbackground2_selected);
                allrecipes.SetTextColor(Color.White);
                myfavorites.SetTextColor(Color.Black);
            }
            else
            {
                allrecipes.SetTextColor(Color.Black);
                myfavorites.SetTextColor(Color.White);

                taballrecipes.SetBackgroundResource(Resource.Drawable.tabbackground2);
                tabmyfavorites.SetBackgroundResource(Resource.Drawable.tabbackground2_selected);
            }
            // Both subscriptions are delivered on the main thread because the handlers touch
            // views; the tokens are kept so OnDestroy can unsubscribe.
            token = messenger.SubscribeOnMainThread<HasLikedMessage>(HasLikedChange);
            token2 = messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);

			allrecipes.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
			myfavorites.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);


            var layoutManager = new LinearLayoutManager(this) { Orientation = RecyclerView.Vertical };
            recipes.SetLayoutManager(layoutManager);
			// Favourites use a three-column grid while all recipes use a vertical list.
			favoriterecipes.SetLayoutManager(new GridLayoutManager(this, 3));

            // first time load data
            PopupHelper.ShowLoadingDialog(this, "Loading");

            // Tags load off the UI thread; the await returns to the UI thread, so the views below
            // can be touched safely.
            await Task.Run(()=> viewModel.GetRecipeTags());

            // Check network availability
            if (viewModel.HasException)
            {
                PopupHelper.DismissLoadingDialog(this);
                ErrorHandling.ShowErrorMessage(GetString(Resource.String.NetworkFailureMessage), this, true);
                return;
            }

            if (viewModel.ShowAllRecipes)
            {
                currentTab = 1;
				GetAllRecipes();
                // Because previousClickedTab starts as taballrecipes, this call returns at once
                // and does not load again; GetAllRecipes above does the loading for the first tab.
                Tab_Click(taballrecipes, null);
            } else
            {
                currentTab = 2;
                // Switching from the preset all-recipes tab to favourites runs the full tab swap,
                // which also loads the favourite recipes.
                Tab_Click(tabmyfavorites, null);
            }

            SetListsVisibility();
        }

        private void SetListsVisibility()
        {
            // Tab 1 is all recipes and tab 2 is favourites; any other value leaves the visibility
            // unchanged. The two large-layout containers exist only on large screens, where they
            // were looked up in OnCreate.
            if(currentTab == 1)
            {
                recipes.Visibility = ViewStates.Visible;
                favoriterecipes.Visibility = ViewStates.Gone;

                if (Session.ScreenLayout == ScreenLayout.SizeLarge)
                {
                    relativeLayout2.Visibility = ViewStates.Visible;
                    relativeLayout1.Visibility = ViewStates.Gone;
                }

            }
            else if (currentTab == 2)
            {
                recipes.Visibility = ViewStates.Gone;
                favoriterecipes.Visibility = ViewStates.Visible;

                if (Session.ScreenLayout == ScreenLayout.SizeLarge)
                {
                    relativeLayout2.Visibility = ViewStates.Gone;
                    relativeLayout1.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Called when [resume].
        /// </summary>
		protected override void OnResume()
		{
			base.OnResume();

            // Handlers are attached here and removed in OnPause, so a paused screen gets no clicks
            // and never adds the same handler twice.
            searchText.KeyPress += srchText_KeyPress;
            btnSearch.Click += btnSearch_Click;
            btnClearText.Click += btnClearText_Click;

            taballrecipes.Click += Tab_Click;
			tabmyfavorites.Click += Tab_Click;
			updatelist.Click += UpdateList_Click;
			closetagdialog.Click += CloseTagDialog_Click;
            filter.Click += Filter_Click;
            back.Click += Back_Click;
            ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
        }

        /// <summary>
        /// Called when [pause].
        /// </summary>
		protected override void OnPause()
		{
			base.OnPause();

            searchText.KeyPress -= srchText_KeyPress;
            btnSearch.Click -= btnSearch_Click;
            btnClearText.Click -= btnClearText_Click;

            taballrecipes.Click -= Tab_Click;
			tabmyfavorites.Click -= Tab_Click;
			updatelist.Click -= UpdateList_Click;
			closetagdialog.Click -= CloseTagDialog_Click;
            filter.Click -= Filter_Click;
            back.Click -= Back_Click;
            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;
        }

        private void Menu_Click(object sender, EventArgs e)
        {
            ContextThemeWrapper a = new ContextThemeWrapper(this, Resource.Style.PopupMenuStyle);
            popup = null;
            popup = new PopupMenu(a, sender as View);
            global::Android.Views.MenuInflater inflater = popup.MenuInflater;

            // Mit IconMarginShow Popupmenu ohne Verschachtelungsicons
            var field = popup.Class.GetDeclaredField("mPopup");
            field.Accessible = true;
            var popupHelper = field.Get((Java.Lang.Object)popup);
            var method = popupHelper.Class.GetDeclaredMethod("setForceShowIcon", new Java.Lang.Class[] { Java.Lang.Boolean.Type });
            method.Invoke(popupHelper, new Java.Lang.Object[] { true });

            inflater.Inflate(Resource.Menu.nutritional_menu, popup.Menu);
             
            popup.Show();
             
            // The handler is added to a new PopupMenu on each call, so each menu has exactly one
            // handler.
            popup.MenuItemClick += (s1, arg1) =>
            {
                switch (arg1.Item.ItemId)
                {
                    case Resource.Id.nutritionDashboard:
                        viewModel.ShowNutritionDashboardCommand.Execute();
                        Finish();
                        break;
                    case Resource.Id.nutritionalPlan:
                        viewModel.ShowNutritionPlanSelectionCommand.Execute();
                        Finish();
                        break;
                    // This screen is already the recipes screen, so choosing it does nothing.
                    case Resource.Id.nutritionRecipes:
                        break;
                    case Resource.Id.nutritionWorkouts:
                        viewModel.NavigationService.Navigate<NutritionPlanWeeksViewModel>();
                        Finish();
                        break;
                }
            };
             
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The tokens are null when OnCreate returned early for an app restart.
            if (token != null) messenger?.Unsubscribe<HasLikedMessage>(token);
            if(token2 != null) messenger?.Unsubscribe<CloseSessionMessage>(token2);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Tab layout default background handling
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Tab_Click(object sender, EventArgs e)
		{
            //Check this is first loading
			if (previousClickedTab == null)
				return;

            //Check layout is already selected tab
            var currentTab = sender as RelativeLayout;
			// Re-clicking the tab that is already selected does nothing, so no search reset and no
			// reload happen; OnCreate relies on this for the all-recipes tab, which starts as the
			// previous tab.
			if (previousClickedTab == currentTab)
				return;

            
            ClearSearchField();
            // Clearing tag selection on every tab switch keeps a filter chosen on one tab from
            // carrying over into the other.
            viewModel?.Tags?.ForEach(tag => tag.Selected = false);

			// selected previous
			previousClickedTab.LayoutParameters.Height = tabHeight;
			previousClickedTab.SetBackgroundResource(Resource.Drawable.tabbackground2);
			previousClickedTab.TranslationZ = 0f;

			// new selected
            //Tab height control
			if (currentTab.LayoutParameters.Height == tabHeight)
			{
				// A tab at the plain height grows to the selected height; the else branch shrinks
				// a tab that somehow already had another height.
				currentTab.LayoutParameters.Height = selectedTabHeight;
				currentTab.SetBackgroundResource(Resource.Drawable.tabbackground2_selected);
				currentTab.TranslationZ = 1f;
			}
			else
			{
				currentTab.LayoutParameters.Height = tabHeight;
				currentTab.SetBackgroundResource(Resource.Drawable.tabbackground2);
			}

            //Back ground
			previousClickedTab.Background.Alpha = 255;
			currentTab.Background.Alpha = 255;

            //Layouts changes
			previousClickedTab = currentTab;
			// Tag was set to 1 or 2 in OnCreate; the unboxing cast relies on every tab passed here
			// carrying an int tag, and the value drives which list loads below.
			this.currentTab = (int)currentTab.Tag;
            
            //List visibility
            SetListsVisibility();

            //Get lists
            if(this.currentTab == 1)
            {
                GetAllRecipes();
            } else
            {
                GetFavoriteRecipes();
            }
        }

        /// <summary>
        /// Hases the liked change.
        /// </summary>
        /// <param name="obj">The object.</param>
        private async void HasLikedChange(HasLikedMessage obj)
		{
			// The like flow sends the message twice: once when it starts, to show the loading
			// dialog, and once when it ends, to close the dialog and refresh.
			if (!obj.isFinished)
			{
				PopupHelper.ShowLoadingDialog(this, "Loading");
				return;
			}

			// Only the favourites list can lose an item when a like changes, so it is the only one
			// rebuilt.
			if (currentTab == 2)
			{
				viewModel.UpdateFavoriteRecipes();
			}

			PopupHelper.DismissLoadingDialog(this);

            if (obj.HasException) ErrorHandling.ShowNoNetworkMessage(this);
		}

        /// <summary>
        /// Closes the this.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void CloseThis(CloseSessionMessage obj)
        {
            // Only role type 1 closes this screen; other roles leave it open.
            if (obj.UserRoleType == 1)
            {
                Finish();
            }
        }

        /// <summary>
        /// Updates the list click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void UpdateList_Click(object sender, EventArgs e)
		{
			// The dialog is created again on every Filter_Click, so the old instance is dropped
			// here.
			tagsDialog.Dismiss();
			tagsDialog = null;

			// No tags, or no tag selected, means no filter, so the full list is loaded.
			var shouldGetAll = viewModel.Tags.Count() == 0 || !viewModel.Tags.Any(tag => tag.Selected);
			// A null AllRecipes means nothing is cached yet, so the lists come from the service;
			// otherwise they are filtered from the cache without a loading dialog.
			if (viewModel.AllRecipes == null)
			{
                PopupHelper.ShowLoadingDialog(this, "Loading");

				if (currentTab == 1)
				{
					if (shouldGetAll)
						await Task.Run(() => viewModel.GetAllRecipes());
					else
						await Task.Run(() => viewModel.GetAllRecipesWithTags());
				}
				else
				{
					if (shouldGetAll)
						await Task.Run(() => viewModel.GetAllFavoriteRecipes());
					else
						await Task.Run(() => viewModel.GetFavoriteRecipeWithTags());
				}

                PopupHelper.DismissLoadingDialog(this);
			}
			else
			{
				if (currentTab == 1)
				{
					if (shouldGetAll)
						viewModel.GetAllRecipesFromCache();
					else
						viewModel.GetAllRecipesWithTagsFromCache();
				}
				else
				{
					if (shouldGetAll)
						viewModel.GetAllFavoriteRecipesFromCache();
					else
						viewModel.GetFavoriteRecipesWithTagsFromCache();
				}
			}

			nutritionRecipesAdapter = new NutritionRecipesAdapter(viewModel.NutritionNewestRecipeModels, this, this, viewModel);
		}

        /// <summary>
        /// Closes the tag dialog click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CloseTagDialog_Click(object sender, EventArgs e)
        {
			// Undoes the tag choices made in the dialog since it was opened, so closing without
			// confirming keeps the earlier filter.
			var tagAdapter = (NutritionTagsAdapter)tags.GetAdapter();
			tagAdapter.CancelChanges();
            tagsDialog.Dismiss();
			tagsDialog = null;
        }

        /// <summary>
        /// Backs the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Back_Click(object sender, EventArgs e)
	    {
			viewModel.NavigationService.PopAndClose();
	    }

        /// <summary>
        /// Filters the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void Filter_Click(object sender, EventArgs e)
		{
			// dialogView is inflated once and reused; it must be detached from the last dialog's
			// window before it can be added as content again.
			if (dialogView.Parent != null)
				((ViewGroup)dialogView.Parent).RemoveView(dialogView);
			
			tagsDialog = new Dialog(this, Resource.Style.DialogTheme);

			tags.SetLayoutManager(new GridLayoutManager(this, 4));

			var tagAdapter = new NutritionTagsAdapter(viewModel.AllTags, this);
			tags.SetAdapter(tagAdapter);


			var widthPixel = LayoutMethods.GetWidthGutterPixelNutritionPopUp(this);
			var heightPixel = LayoutMethods.GetHeightGutterPixelNutritionPopUp(this);

			tagsDialog.SetContentView(dialogView);
			// The dialog can be left only through its two buttons, so every close goes through
			// UpdateList_Click or CloseTagDialog_Click.
			tagsDialog.SetCancelable(false);//user cant close with back button and outside

			int dialog_height;
			var attrs = tagsDialog.Window.Attributes;
            if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
            {
                // For example, on a 1600 px tall display this gives 800 px on extra-large screens,
                // 1000 px on large screens and 1200 px otherwise.
                dialog_height = (Resources.DisplayMetrics.HeightPixels * 2) / 4;
                heightPixel = (int)(heightPixel * 4);
            }
            else if (Session.ScreenLayout == ScreenLayout.SizeLarge)
            {
                dialog_height = (Resources.DisplayMetrics.HeightPixels * 5) / 8;
            }
            else
            {
                dialog_height = (Resources.DisplayMetrics.HeightPixels * 3) / 4;
            }

			attrs.X = LayoutMethods.GetExtraXPositionNutritionPopup(this);
			attrs.Y = 25;
			attrs.Height = dialog_height;
			// This assignment replaces the height set one line above, so the final height is the
			// display height minus heightPixel.
			attrs.Height = Resources.DisplayMetrics.HeightPixels - heightPixel;
			attrs.Width = Resources.DisplayMetrics.WidthPixels - widthPixel;
			attrs.Gravity = GravityFlags.Center;

			tagsDialog.Show();
		}

        /// <summary>
        /// Gets all recipes.
        /// </summary>
		private async void GetAllRecipes()
		{
			allrecipes.SetTextColor(Color.White);
			myfavorites.SetTextColor(Color.Black);

			// Only the service call can set HasException; reading from the cache skips that check.
			if (viewModel.AllRecipes == null)
			{
                PopupHelper.ShowLoadingDialog(this, "Loading");

				await Task.Run(() => viewModel.GetAllRecipes());

                PopupHelper.DismissLoadingDialog(this);

                if (viewModel.HasException)
                {
                    ErrorHandling.ShowErrorMessage(GetString(Resource.String.NetworkFailureMessage), this, true);
                    return;
                }
			}
			else
			{
				viewModel.GetAllRecipesFromCache();
			}
		}

        /// <summary>
        /// Gets the favorite recipes.
        /// </summary>
		private async void GetFavoriteRecipes()
		{
			allrecipes.SetTextColor(Color.Black);
			myfavorites.SetTextColor(Color.White);

			if (viewModel.AllRecipes == null)
			{
                PopupHelper.ShowLoadingDialog(this, "Loading");

				await Task.Run(() => viewModel.GetAllFavoriteRecipes());

                PopupHelper.DismissLoadingDialog(this);

                if (viewModel.HasException)
                {
                    ErrorHandling.ShowErrorMessage(GetString(Resource.String.NetworkFailureMessage), this, true);
                    return;
                }
			}
			else
			{
				viewModel.GetAllFavoriteRecipesFromCache();
			}

			// Assigning AllTags back to Tags clears any tag selection made while filtering.
			viewModel.Tags = viewModel.AllTags; // resets selected status

			nutritionRecipesAdapter = new NutritionRecipesAdapter(viewModel.NutritionNewestRecipeModels, this, this, viewModel);
		}

        /// <summary>
        /// Handles the RefreshAsync event of the ErrorHandling control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">if set to <c>true</c> [e].</param>
        private async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            // Runs when the user retries after the network error shown by OnCreate or the recipe
            // loaders, repeating the first-load steps.
            await Task.Run(() => viewModel.GetRecipeTags());

            if (viewModel.ShowAllRecipes)
            {
                currentTab = 1;
                GetAllRecipes();
                Tab_Click(taballrecipes, null);
            } else
            {
                currentTab = 2;
                if (previousClickedTab == tabmyfavorites)
                    GetFavoriteRecipes();
                Tab_Click(tabmyfavorites, null);
            }
        }

        /// <summary>
        /// called from list when recipe's favourite button is onclicked
        /// </summary>
        /// <param name="adapterType">Type of the adapter.</param>
		/// <param name="position">The position.</param>
		public async void OnItemClick(AdapterTypes adapterType, int position)
        {
            //Get object which clicked
			var recipe = viewModel.NutritionNewestRecipeModels[position];
            
            PopupHelper.ShowLoadingDialog(this, "Loading");

            await Task.Run(() => viewModel.HasLiked(recipe.Id, !recipe.HasLiked));

            PopupHelper.DismissLoadingDialog(this);

            if (viewModel.HasException)
            {
                ErrorHandling.ShowNoNetworkMessage(this);
                return;
            }

			// The local flag is flipped only after the service call succeeds, so a failed call
			// leaves the heart unchanged.
			recipe.HasLiked = !recipe.HasLiked;
			(currentTab == 2 ? favoriterecipes : recipes).GetAdapter()?.NotifyDataSetChanged();

            // On the favourites tab, unliking a recipe removes it from the list right away.
            if (currentTab == 2)
            {
                viewModel.NutritionNewestRecipeModels.RemoveAt(position);
                favoriterecipes.GetAdapter()?.NotifyDataSetChanged();
            }
        }
        #endregion

        /// <summary>
        /// To open or close the search field
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Search needs the network, so without a connection the search field stays closed and
            // an error dialog opens.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                ShowErrorDialog(GetString(Resource.String.SearchFailureTitle), GetString(Resource.String.SearchFailureMessage));
                return;
            }

            if (searchFrame.Visibility == ViewStates.Invisible)
            {
                searchFrame.Visibility = ViewStates.Visible;
                RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
                // The button is moved left by the frame's width plus 10 so it sits next to the
                // open search field; 10 is its margin when the field is closed.
                lp.RightMargin = searchFrame.Width + 10;
                btnSearch.LayoutParameters = lp;
                LayoutMethods.ShowSoftInput(this, searchText);
            }
            else
            {
                searchFrame.Visibility = ViewStates.Invisible;
                txtNoResult.Visibility = ViewStates.Invisible;
                RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
                lp.RightMargin = 10;
                btnSearch.LayoutParameters = lp;
                LayoutMethods.HideSoftInput(this, null);
            }
        }

        /// <summary>
        /// To clear the search field
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnClearText_Click(object sender, EventArgs e)
        {
            ClearSearchField();
            // Clearing the search puts back the full unsearched list.
            viewModel.NutritionNewestRecipeModels = viewModel.AllNutritionNewestRecipeModels;

            nutritionRecipesAdapter = new NutritionRecipesAdapter(viewModel.NutritionNewestRecipeModels, this, this, viewModel);
        }

        /// <summary>
        /// function to clear the search field
        /// </summary>
        private void ClearSearchField()
        {
            searchText.Text = "";
            searchFrame.Visibility = ViewStates.Invisible;
            txtNoResult.Visibility = ViewStates.Invisible;
            RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
            lp.RightMargin = 10;
            btnSearch.LayoutParameters = lp;
            LayoutMethods.HideSoftInput(this, null);
        }


        /// <summary>
        /// Event to check which value is entered in the edittext
        /// When user hits Enter key
        /// </summary>
        /// <param name="sender">
        /// object
        /// </param>
        /// <param name="e">
        /// instance containing the event data.
        /// </param>
        private void srchText_KeyPress(object sender, View.KeyEventArgs e)
        {
            // Only the key-down of Enter runs the search, so one press does not search twice on
            // key-up.
            if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
            {
                LayoutMethods.HideSoftInput(this, null);
                viewModel.Search(searchText.Text.Trim());

                nutritionRecipesAdapter = new NutritionRecipesAdapter(viewModel.NutritionNewestRecipeModels, this, this, viewModel);

                //Txt_ Error message control
                if (!string.IsNullOrWhiteSpace(searchText.Text.Trim()))
                {
                    // The no-results text appears only when real search text found nothing, never
                    // for an empty query.
                    txtNoResult.Visibility = viewModel.NutritionNewestRecipeModels.Count == 0 ? ViewStates.Visible : ViewStates.Invisible;
                }

            }
            else
            {
                e.Handled = false;
            }
        }

        private void GetTaggedRecipes_Action()
        {
        }

        /// <summary>
        /// Show error message if errorTitle is not IsNullOrWhiteSpace
        /// </summary>
        /// <param name="errorTitle">errorTitle parameter</param>
        /// <param name="errorMessage">errorMessage parameter</param>
        private void ShowErrorDialog(string errorTitle, string errorMessage)
        {
            // The builder is created once and keeps the first title and message; later calls show
            // it again with that same text.
            if (errorDialog == null)
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.DialogTheme);
                errorDialog.SetTitle(errorTitle);
                errorDialog.SetMessage(errorMessage);

                errorDialog.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)((sender, de) => { }));
            }

            // Showing a dialog on a finishing activity would throw, so it is skipped.
            if (!IsFinishing)
                RunOnUiThread(() => errorDialog.Show());
        }

    }
}
