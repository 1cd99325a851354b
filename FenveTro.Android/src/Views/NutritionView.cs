/*
 * Hosts the nutrition catalogue screen: it lists nutrition content, searches it, and sends deep
 * links to video, PDF or recipe detail. OnCreate loads content in one of two ways. Without a
 * network it builds a local catalogue from downloaded database rows; with one it fetches through
 * the view model and then checks the app version. OnResume subscribes to alert and error messages
 * on the messenger, and OnPause and OnStop release those subscriptions. The search and clear
 * buttons, the key listener and the shared Refresh event are wired in AddHandlers at the end of
 * OnCreate and detached in OnDestroy.
 */
namespace FenveTro.Android.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using FenveTro.Android.Support;
    using FenveTro.MVVM;
    using FenveTro.MVVM.ViewModels;
    using MvvmCross.Plugin.Messenger;
    using IO = System.IO;
    using FenveTro.MVVM.Messages;
    using System.IO;
    using FenveTro.MVVM.Models;
    using global::Android.Views.Animations;
    using global::Android.Net;
    using Plugin.CurrentActivity;
    using AndroidX.RecyclerView.Widget;
    using File = Java.IO.File;
    using System.Collections.ObjectModel;
    using FenveTro.Android.Adapters;
    using System.Threading.Channels;
    using FenveTro.MVVM.Database;
    using MvvmCross;

    /// <summary>
    /// SensorLandscape lets the screen follow the device between both landscape orientations but
    /// never show in portrait.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.SensorLandscape, Label = "Nutrition")]
    public class NutritionView : BaseOActivity
    {
        View btnSearch;
        Button btnClearText;
        EditText srchText;
        FrameLayout searchFrame;
        /// <summary>
        /// Resolved again on every OnResume, because OnStop sets it to null.
        /// </summary>
        IMvxMessenger _messenger;
        /// <summary>
        /// Subscription tokens that OnResume creates; OnStop unsubscribes, disposes and nulls them
        /// so the next resume starts clean.
        /// </summary>
        MvxSubscriptionToken _token, _token2;
        CorrectMvxRecyclerView listView;
        ImageView imgWorkoutHeader;
        NutritionViewModel VM;
        /// <summary>
        /// Layout parameters of the list, captured once in OnCreate; RefreshWorkouts changes their
        /// Height and assigns them back to the list.
        /// </summary>
        ViewGroup.LayoutParams paras;
        TextView txtNoResult;
        /// <summary>
        /// Every dialog path builds a new builder into this field, so OnDestroy disposes only the
        /// most recent one.
        /// </summary>
        AlertDialog.Builder errorDialog;
        MvxSubscriptionToken _token3;

        /// <summary>
        /// async void: the activity lifecycle goes on past each await, and any exception thrown
        /// inside the try block is only written to the console.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // A process brought back without app initialization restarts the app instead of
            // building the screen on missing state.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            NutritionModel.DetailOpen = false;
            // Create your application here
            SetContentView(Resource.Layout.nutrition_layout);
            analyticsService.LogScreen("Nutrition");

            // Sets the shared menu selection that the menu adapter reads.
            CustomAdapter.SelectedMenu = 5;
            try
            {
                //Initialize the controls here
                listView = FindViewById<CorrectMvxRecyclerView>(Resource.Id.listView);
                listView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
                listView.SetScrollContainer(false);
                paras = listView.LayoutParameters;
                btnClearText = FindViewById<Button>(Resource.Id.btnClearText);
                // A view model of another type throws InvalidCastException here, which the catch
                // below absorbs.
                VM = (NutritionViewModel)ViewModel;

                //Expecting failed, clear session variables and redirect to main page
                if (SessionContext.HasExpectationFailed)
                {
                    // Logout is awaited before the security context is cleared. Returning here
                    // skips AddHandlers, so none of the controls get listeners.
                    await VM.Logout();
                    SecurityContext.Clear();
                    Finish();
                    return;
                }

                imgWorkoutHeader = FindViewById<ImageView>(Resource.Id.headerImageView);

                BitmapFactory.Options options = new BitmapFactory.Options();
                options.InSampleSize = 1;
                options.InScaled = false;

                searchFrame = FindViewById<FrameLayout>(Resource.Id.searchFrame);
                btnSearch = FindViewById(Resource.Id.btnSearch);
                srchText = FindViewById<EditText>(Resource.Id.edttxtSearch);
                txtNoResult = FindViewById<TextView>(Resource.Id.txtNoResult);

                // Offline path: the catalogue comes only from content stored in the local
                // database.
                if (!DownloadSupport.IsNetworkAvailable(this))
                {
                    List<NutritionDownloadedContent> downloadedContents = databaseService.GetItems<NutritionDownloadedContent>();
                    // Replaces any contents the view model already held with an empty index.
                    VM.NutritionContents = new NutritionIndexViewModel();
                    if (downloadedContents.Count > 0)
                    {
                        // Inserting at index 0 puts a synthetic "Downloaded" category, tag Id -1,
                        // ahead of any others. For example, three stored rows become one category
                        // of three models. Each image path is joined to the download base path, so
                        // "img.jpg" becomes "<base>/img.jpg".
                        VM.NutritionContents.CategorizedVideos.Insert(0, new TaggedNutritionModel()
                        {
                            Tag = new TagResult
                            {
                                Id = -1,
                                Name = "Downloaded"
                            },
                            Nutritions = new ObservableCollection<NutritionModel>(
                        downloadedContents.Select(dc => new NutritionModel
                        {
                            Id = dc.RemoteId,
                            Title = dc.Title,
                            ImageUrl = IO.Path.Combine(SessionContext.DownloadedContentBasePath, dc.ImageUrl),
                            IsFavorite = dc.FavoriteForUser,
                            NutritionType = dc.NutritionType,
                            SubsCanSee = dc.SubsCanSee,
                            SubsCanWatch = dc.SubsCanWatch,
                            MilitaryCanSee = dc.MilitaryCanSee,
                            MilitaryCanWatch = dc.MilitaryCanWatch,
                            ExpCanSee = dc.ExpCanSee,
                            ExpCanWatch = dc.ExpCanWatch,
                            TrialCanSee = dc.TrialCanWatch,
                            TrialCanWatch = dc.TrialCanWatch
                        }).ToList())
                        });

                        // Queries the database again and keeps only rows marked favourite. These
                        // models carry just id, title, image and IsFavorite, so their permission
                        // flags keep their defaults.
                        List<NutritionModel> downloadedFavorites = databaseService.GetItems<NutritionDownloadedContent>()
                            .Where(dc => dc.FavoriteForUser)
                            .Select(dc => new NutritionModel
                            {
                                Id = dc.RemoteId,
                                Title = dc.Title,
                                ImageUrl = IO.Path.Combine(SessionContext.DownloadedContentBasePath, dc.ImageUrl),
                                IsFavorite = true
                            }).ToList();

                        foreach (var item in downloadedFavorites)
                        {
                            VM.NutritionContents.Favorites.Add(item);
                        }
                    }
                    else
                    {
                        // When nothing has been downloaded, the screen shows an informational
                        // dialog whose Ok button only dismisses it.
                        errorDialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
                        errorDialog.SetTitle("Nutrition");
                        errorDialog.SetMessage(this.GetString(Resource.String.network_error_message));

                        errorDialog.SetPositiveButton("Ok", delegate
                        {
                        });

                        if (!IsFinishing)
                            RunOnUiThread(() => errorDialog.Show());
                    }
                }
                else
                {
                    //start loader here
                    PopupHelper.ShowLoadingDialog(this, "Loading");
                    // Content is fetched only when the view model has none yet, and the fetch runs
                    // on a worker thread so the loading dialog stays responsive.
                    if (VM.nutritionContents == null)
                        await Task.Run(() => VM.GetNutritionContents());
                    //close loader here
                    PopupHelper.DismissLoadingDialog(this);

                    // The version check runs after loading, and an unsupported version logs out
                    // and closes the screen.
                    if (!SessionContext.IsAppVersionSupported)
                    {
                        TriggerLogout();
                        Finish();
                        return;
                    }

                    if (!SessionContext.IsVersionAlreadyChecked)
                    {
                        PopupHelper.ShowRecommendVersionDialog(this);
                    }

                    if (VM.HasException)
                    {
                        // A pending deep link is dropped when loading failed, so it is not
                        // replayed on a later visit.
                        SessionContext.DeepLinkingMessageContent = null;
                        ErrorHandling.ShowErrorMessage("Nutrition", this, true);
                    }
                    else
                    {
                        if (SessionContext.DeepLinkingMessageContent != null)
                        {
                            ProcessDeepLinking();
                        }
                    }

                }

                // Reached after both the offline and the online branch, but not after any early
                // return above.
                AddHandlers();

            }
            catch (Exception e)
            {
                // A failure anywhere in setup also discards a pending deep link.
                SessionContext.DeepLinkingMessageContent = null;
                System.Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// Only the error subscription is released here; the alert subscriptions stay until OnStop.
        /// A NullReferenceException is swallowed.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                if (_token3 != null)
                    _messenger.Unsubscribe<ErrorOccuredMessage>(_token3);
            }
            catch (NullReferenceException) { }
        }

        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Resolved on every resume, because OnStop clears the reference.
                _messenger = MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>();

                // Removing old subscriptions first keeps a resume without a stop in between from
                // subscribing twice.
                if (_token != null)
                    _messenger.Unsubscribe<AlertMessage>(_token);

                if (_token2 != null)
                    _messenger.Unsubscribe<AlertMessage>(_token2);

                // Every AlertMessage reaches both handlers. DisplayAlertDialog acts only when
                // UserRoleType is set, and RefreshWorkouts only when it is empty.
                _token = _messenger.SubscribeOnMainThread<AlertMessage>(DisplayAlertDialog);
                _token2 = _messenger.SubscribeOnMainThread<AlertMessage>(RefreshWorkouts);

                if (!SessionContext.IsAppVersionSupported)
                {
                    TriggerLogout();
                    Finish();
                    return;
                }

                if (!SessionContext.IsVersionAlreadyChecked)
                {
                    PopupHelper.ShowRecommendVersionDialog(this);
                }

                // Subscribed after the version check, so the early return above leaves no error
                // subscription.
                _token3 = _messenger.SubscribeOnMainThread<ErrorOccuredMessage>(ErrorOccured);

            }
            catch (NullReferenceException)
            {
                // On a null reference during resume, a fresh instance of this screen is opened and
                // this one is closed.
                await NavigateTo<NutritionViewModel>(true);
                Finish();
            }

        }

        /// <summary>
        /// Null-conditional calls cover a stop that comes before any resume resolved the messenger.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (_token != null)
                _messenger?.Unsubscribe<AlertMessage>(_token);

            if (_token2 != null)
                _messenger?.Unsubscribe<AlertMessage>(_token2);

            if (_token3 != null)
                _messenger?.Unsubscribe<AlertMessage>(_token3);

            _messenger = null;
            _token?.Dispose();
            _token = null;

            _token2?.Dispose();
            _token2 = null;

            _token3?.Dispose();
            _token3 = null;
        }

        /// <summary>
        /// Clearing the drawable before disposing the view releases the header image together with
        /// the view.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            //Dispose of all variables that might possibly cause memory leaks
            imgWorkoutHeader?.SetImageDrawable(null);
            imgWorkoutHeader?.Dispose();
            imgWorkoutHeader = null;
            errorDialog?.Dispose();
            // Detaching Refresh stops a later Refresh from navigating out of a destroyed activity.
            RemoveHandlers();
        }

        /// <summary>
        /// Refresh reloads by opening a new instance of this screen and finishing the current one.
        /// </summary>
        async void ErrorHandling_Refresh(object sender, bool e)
        {
            await NavigateTo<NutritionViewModel>(true);
            Finish();
        }

        async void srchText_KeyPress(object sender, View.KeyEventArgs e)
        {
            // Only Enter key-down starts a search; other keys are marked unhandled so the EditText
            // still processes typing.
            if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
            {
                analyticsService.LogClick("NutritionsSearchButton", srchText.Text.Trim());
                LayoutMethods.HideSoftInput(this, null);
                // The search command runs on a worker thread, and the list then scrolls back to
                // the top to show the first results.
                await Task.Run(() => VM.SearchNutritionCommand.Execute(null));
                listView.SmoothScrollToPosition(0);
                RunOnUiThread(() =>
                {
                    if (VM.HasException)
                    {
                        errorDialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
                        errorDialog.SetTitle("Nutrition");
                        errorDialog.SetMessage("Sorry we couldn't fulfill your request at the moment.");

                        errorDialog.SetPositiveButton("Ok", delegate
                        {
                        });
                        // Checking IsFinishing keeps the dialog from being shown on a closing
                        // activity.
                        if (!IsFinishing)
                            RunOnUiThread(() => errorDialog.Show());

                        return;
                    }

                    // The no-result label is updated only for a non-blank query. Invisible rather
                    // than Gone keeps its layout space.
                    if (!string.IsNullOrWhiteSpace(srchText.Text.Trim()))
                    {
                        txtNoResult.Visibility = VM.SearchNutritions.Count == 0 ? ViewStates.Visible : ViewStates.Invisible;
                    }
                });

            }
            else
                e.Handled = false;

        }
        /// <summary>
        /// Toggles the search frame. Opening pushes the button left by the frame width plus 10 px;
        /// a frame 300 px wide gives a margin of 310. The frame is hidden with Invisible, so it
        /// keeps its measured width.
        /// </summary>
        void btnSearch_Click(object sender, EventArgs e)
        {
            if (searchFrame.Visibility == ViewStates.Invisible)
            {
                searchFrame.Visibility = ViewStates.Visible;
                var paras = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
                paras.RightMargin = searchFrame.Width + 10;
                btnSearch.LayoutParameters = paras;
                LayoutMethods.ShowSoftInput(this, srchText);
            }
            else
            {
                // Closing restores the 10 px margin and also hides the no-result label.
                searchFrame.Visibility = ViewStates.Invisible;
                txtNoResult.Visibility = ViewStates.Invisible;
                var paras = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
                paras.RightMargin = 10;
                btnSearch.LayoutParameters = paras;
                LayoutMethods.HideSoftInput(this, null);
            }
        }

        /// <summary>
        /// Empties the query and returns the controls to the same closed state as the toggle's
        /// close branch.
        /// </summary>
        void btnClearText_Click(object sender, EventArgs e)
        {
            srchText.Text = "";
            searchFrame.Visibility = ViewStates.Invisible;
            txtNoResult.Visibility = ViewStates.Invisible;
            var paras = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
            paras.RightMargin = 10;
            btnSearch.LayoutParameters = paras;
            LayoutMethods.HideSoftInput(this, null);
        }

        /// <summary>
        /// Messenger delivery already happens on the main thread, so the dialog is shown directly.
        /// </summary>
        private void ErrorOccured(ErrorOccuredMessage obj)
        {
            errorDialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
            errorDialog.SetMessage("Sorry, We couldn't fulfill your request at the moment.\nMake sure you are connected to the internet and try again");
            errorDialog.SetPositiveButton("Ok", delegate
            {
            });
            if (!IsFinishing)
                errorDialog.Show();
        }

        private void DisplayAlertDialog(AlertMessage obj)
        {
            // Alerts without a role type are ignored here and handled by RefreshWorkouts.
            if (!string.IsNullOrEmpty(obj.UserRoleType))
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
                // The role type is lowercased and placed into the localized message format.
                errorDialog.SetMessage(string.Format(GetString(Resource.String.no_workout_available_error_message), obj.UserRoleType.ToLower()));
                errorDialog.SetPositiveButton(GetString(Resource.String.generic_upgradenow_button), delegate
                {
                    // Sets the flag before running the subscription command.
                    SessionContext.RedirectToSubscriptionTier = true;
                    VM.ShowSubscriptionCommand.Execute(null);
                });
                errorDialog.SetNegativeButton(GetString(Resource.String.general_cancel_button), delegate
                {
                });

                if (!IsFinishing)
                    RunOnUiThread(() => errorDialog.Show());
            }
        }

        /// <summary>
        /// Consumes a pending deep link once: each branch clears the session copy before running
        /// its command, so a re-entry does not open the same content again.
        /// </summary>
        private void ProcessDeepLinking()
        {
            // A link without a content type is discarded.
            if (SessionContext.DeepLinkingMessageContent.ContentType == null)
            {
                SessionContext.DeepLinkingMessageContent = null;
                return;
            }

            // Matching is case-insensitive; "Video" and "video" both open the video.
            switch(SessionContext.DeepLinkingMessageContent.ContentType.ToLower())
            {
                case "video":
                    VM.NutritionId = SessionContext.DeepLinkingMessageContent.ContentId;
                    SessionContext.DeepLinkingMessageContent = null;
                    VM.ShowNutritionVideo.Execute(null);
                    break;
                case "pdf":
                    VM.NutritionId = SessionContext.DeepLinkingMessageContent.ContentId;
                    SessionContext.DeepLinkingMessageContent = null;
                    VM.ShowNutritionPdf.Execute(null);
                    break;
                case "recipe":
                    VM.NutritionId = SessionContext.DeepLinkingMessageContent.ContentId;
                    SessionContext.DeepLinkingMessageContent = null;
                    VM.ShowNutritionRecipe.Execute(null);
                    break;
                default:
                    // Unknown content types are dropped without navigating.
                    SessionContext.DeepLinkingMessageContent = null;
                    break;

            }
        }

        /// <summary>
        /// Removing a newly built delegate works because delegate equality compares target and
        /// method; it mirrors AddHandlers exactly.
        /// </summary>
        private void RemoveHandlers()
        {
            if (srchText != null)
                srchText.KeyPress -= new EventHandler<View.KeyEventArgs>(srchText_KeyPress);

            if (btnSearch != null)
                btnSearch.Click -= new EventHandler(btnSearch_Click);

            if (btnClearText != null)
                btnClearText.Click -= new EventHandler(btnClearText_Click);

            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        /// <summary>
        /// Called once from OnCreate, so each handler is attached a single time per activity.
        /// </summary>
        private void AddHandlers()
        {
            if (srchText != null)
                srchText.KeyPress += new EventHandler<View.KeyEventArgs>(srchText_KeyPress);

            if (btnSearch != null)
                btnSearch.Click += new EventHandler(btnSearch_Click);

            if (btnClearText != null)
                btnClearText.Click += new EventHandler(btnClearText_Click);

            ErrorHandling.Refresh += ErrorHandling_Refresh;
        }

        /// <summary>
        /// Reloads content for role-less alerts, then resizes the list to fit its items.
        /// Extra-large screens pass 1 to the height converter and other screens pass 2.
        /// </summary>
        private async void RefreshWorkouts(AlertMessage obj)
        {
            if (string.IsNullOrEmpty(obj.UserRoleType))
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                // The fetch runs on a worker thread, and the layout change is posted back to the
                // UI thread.
                await Task.Run(() => VM.GetNutritionContents());
                RunOnUiThread(() =>
                {
                    if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeXlarge)
                    {
                        paras.Height = ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 1));
                        listView.LayoutParameters = paras;
                    }
                    else
                    {
                        paras.Height = ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 2));
                        listView.LayoutParameters = paras;
                    }
                    // The loading dialog is dismissed only after the new height is applied.
                    PopupHelper.DismissLoadingDialog(this);
                });
            }
        }

        /// <summary>
        /// Multiplies density-independent pixels by screen density and truncates the result: 100 dp
        /// at density 2.75 gives 275 px, and 101 dp at 1.5 gives 151 px, not 152.
        /// </summary>
        private int ConvertDpToPixels(float dpValue)
        {
            int pixel = (int)(dpValue * Resources.DisplayMetrics.Density);
            return pixel;
        }
    }
}
