/*
 * Shows the workout video list and loads it from the view model when online, or from downloaded
 * content when offline. The user can filter it by difficulty with five diamond buttons and search
 * it by text. OnCreate resolves services, subscribes to messenger messages through static tokens
 * shared by all instances, finds the views and loads the data. OnResume and OnPause add and remove
 * the click, key, focus and error-refresh handlers in pairs, and OnDestroy releases the tokens
 * this instance still owns. Every reload runs VM.GetVideos on a background task with the selected
 * difficulty, inside a loading dialog, then checks VM.HasException.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Adapters;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using FenveTro.Android.Support;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Android.App.Backup;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Listing orientation, screen size and keyboard in ConfigurationChanges keeps Android from
    /// recreating the activity when those change, so the loaded list and the diamond selection
    /// survive them. SensorLandscape allows either landscape direction but never portrait.
    /// </summary>
    [Activity(Label = "Videos", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.KeyboardHidden, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape)]
    public class WorkoutsView : BaseOActivity
    {
        /// <summary>
        /// True while one diamond is the active difficulty filter. Diamond_Click reads it to decide
        /// between selecting, switching and deselecting.
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// The diamond just tapped. Diamond_Click sets it, and GetSelectedDifficulty sets it again
        /// to the matching field.
        /// </summary>
        private ImageView selectedDiamondView;
        /// <summary>
        /// The diamond selected by the last tap that selected one. It is kept after a deselect, so
        /// SetDiamondsLayoutParams can shrink it when another diamond is picked later.
        /// </summary>
        private ImageView previousSelectedDiamondView;
        private Button btnClearText;
        private View btnSearch;
        private View btnEdit;
        private EditText srchText;
        private FrameLayout searchFrame;
        private IMvxMessenger _messenger;
        /// <summary>
        /// These are static, so they outlive the activity instance. OnCreate unsubscribes whatever
        /// a previous instance left in them before subscribing its own handlers, which keeps one
        /// live subscription per message type.
        /// </summary>
        private static MvxSubscriptionToken _token, _token2, _token4, _token5;
        /// <summary>
        /// Instance field, subscribed in OnResume and removed in OnPause and OnDestroy, so error
        /// dialogs only come while this screen is in the foreground.
        /// </summary>
        private MvxSubscriptionToken _token3;
        /// <summary>
        /// Copy of the static _token taken when this instance subscribed. OnDestroy compares it
        /// with _token to tell whether the static tokens still belong to this instance or were
        /// replaced by a newer one.
        /// </summary>
        private MvxSubscriptionToken _ownToken;
        private AlertDialog.Builder builder;
        private CorrectMvxRecyclerView listView;
        private WorkoutsViewModel VM;
        private TextView txtNoResult;
        private Button btnCustom;
        /// <summary>
        /// Difficulty value passed to VM.GetVideos on each reload. It is 0 when no diamond is
        /// selected or the view id is not one of the five diamonds.
        /// </summary>
        private int selectedDiamond;
        /// <summary>
        /// Both sizes are computed once in OnCreate from the blue diamond's layout size, and
        /// SetDiamondsLayoutParams copies one of them onto each diamond it resizes.
        /// </summary>
        private LinearLayout.LayoutParams selectedDiamondsLayoutParams;
        private LinearLayout.LayoutParams notSelectedDiamondsLayoutParams;
        private ImageView blueDiamond, yellowDiamond, greenDiamond, redDiamond, darkRedDiamond;
        private TextView txtWorkoutHeader;
        private AlertDialog.Builder errorDialog;
        private IDatabaseService DBService { get; set; }
        /// <summary>
        /// The list view's own layout params, captured once. RefreshWorkouts changes their Height
        /// and assigns them back to resize the list.
        /// </summary>
        private ViewGroup.LayoutParams paras { get; set; }
        /// <summary>
        /// async void means Android gets control back at the first await, so OnResume can run while
        /// the workouts are still loading. Every exception thrown inside the try block is caught
        /// there rather than crashing the activity.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Without an initialized application, the app is restarted and nothing below runs, so
            // no layout or services are set up for this instance.
            if (!((FenveTroApplication)Application).isAppInitialized && !this.IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            DBService = Mvx.IoCProvider.Resolve<IDatabaseService>();
            SetContentView(Resource.Layout.Videos);

            analyticsService.LogScreen("Workouts");
            CustomAdapter.SelectedMenu = 2;

            try
            {
                _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                // A previous instance's subscriptions are removed before new ones are made.
                // Otherwise two live activities would both react to the same message.
                if (_token != null)
                    _messenger.Unsubscribe<AlertMessage>(_token);

                if (_token2 != null)
                    _messenger.Unsubscribe<AlertMessage>(_token2);

                if (_token4 != null)
                    _messenger.Unsubscribe<CloseSessionMessage>(_token4);

                if (_token5 != null)
                    _messenger.Unsubscribe<ShowMyProgramPopupMessage>(_token5);

                // Both AlertMessage subscriptions receive every AlertMessage. DisplayAlertDialog
                // acts only when UserRoleType is non-empty and RefreshWorkouts only when it is
                // empty, so each message takes exactly one of the two paths.
                _token = _messenger.SubscribeOnMainThread<AlertMessage>(DisplayAlertDialog, MvxReference.Weak);
                _token2 = _messenger.SubscribeOnMainThread<AlertMessage>(RefreshWorkouts, MvxReference.Weak);
                _token4 = _messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis, MvxReference.Weak);
                _token5 = _messenger.SubscribeOnMainThread<ShowMyProgramPopupMessage>(OnMyProgramPopupOpen, MvxReference.Weak);
                // Records which token this instance created, so OnDestroy leaves alone the tokens
                // a newer instance has since stored in the static fields.
                _ownToken = _token;

                listView = FindViewById<CorrectMvxRecyclerView>(Resource.Id.listYogaVideos);
                listView.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(this) { Orientation = AndroidX.RecyclerView.Widget.RecyclerView.Vertical }); listView.SetScrollContainer(false);
                listView.HasFixedSize = true;
                // Kept so RefreshWorkouts can later change the list height without calling
                // LayoutParameters again.
                paras = listView.LayoutParameters;


                txtWorkoutHeader = FindViewById<TextView>(Resource.Id.txtWorkoutHeader);
                txtWorkoutHeader.SetTextColor(global::Android.Graphics.Color.Black);


                btnEdit = this.FindViewById(Resource.Id.btnEdit);



                btnClearText = FindViewById<Button>(Resource.Id.btnClearText);
                btnCustom = FindViewById<Button>(Resource.Id.btnCustomWorkout);


                greenDiamond = FindViewById<ImageView>(Resource.Id.greenDiamond);
                yellowDiamond = FindViewById<ImageView>(Resource.Id.yellowDiamond);
                blueDiamond = FindViewById<ImageView>(Resource.Id.blueDiamond);
                redDiamond = FindViewById<ImageView>(Resource.Id.redDiamond);
                darkRedDiamond = FindViewById<ImageView>(Resource.Id.darkRedDiamond);             
                // These sizes must be read before any diamond is resized, because later resizing
                // changes blueDiamond.LayoutParameters itself.
                notSelectedDiamondsLayoutParams = new LinearLayout.LayoutParams(blueDiamond.LayoutParameters.Height, blueDiamond.LayoutParameters.Width);
                // The multiplication runs before the integer division, so a 50 px side becomes 50
                // * 7 / 5 = 70 px. Doing the division first would lose precision (50 / 5 * 7
                // happens to match, but 52 gives 72 this way versus 70).
                selectedDiamondsLayoutParams = new LinearLayout.LayoutParams(blueDiamond.LayoutParameters.Height * 7 / 5, blueDiamond.LayoutParameters.Width * 7 / 5);

                btnClearText = FindViewById<Button>(Resource.Id.btnClearText);
                btnCustom = FindViewById<Button>(Resource.Id.btnCustomWorkout);


                VM = (WorkoutsViewModel)ViewModel;

                ConvertPixelsToDp();

                searchFrame = FindViewById<FrameLayout>(Resource.Id.searchFrame);
                btnSearch = this.FindViewById(Resource.Id.btnSearch);
                srchText = FindViewById<EditText>(Resource.Id.srchText);
                txtNoResult = FindViewById<TextView>(Resource.Id.txtNoResult);

                var txtLimited = FindViewById<TextView>(Resource.Id.txtLimited);
                var txtBeginner = FindViewById<TextView>(Resource.Id.txtBeginner);
                var txtInt = FindViewById<TextView>(Resource.Id.txtInt);
                var txtAdvanced = FindViewById<TextView>(Resource.Id.txtAdvanced);
                var txtExtreme = FindViewById<TextView>(Resource.Id.txtExtremeTxt);
                txtLimited.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
                txtBeginner.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
                txtInt.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
                txtAdvanced.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
                txtExtreme.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);


                builder = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
                builder.SetPositiveButton("OK", (sender, args) =>
                {
                });




                txtWorkoutHeader.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);


                // Offline, the list is built from stored downloads instead of the server, and the
                // edit button is disabled.
                if (!DownloadSupport.IsNetworkAvailable(this))
                {
                    btnEdit.Enabled = false;

                    var downloaded = databaseService.GetItems<DownloadedContent>(x => x.IsWorkoutVideo);

                    // A fresh empty result replaces anything the view model held, so the offline
                    // list shows only what is stored on the device.
                    VM.AllWorkouts = new AllWorkoutsResult();
                    if (downloaded.Count > 0)
                    {
                        // The downloads become one category with tag id -1 and name "Downloaded",
                        // inserted at position 0 so it is listed first.
                        VM.AllWorkouts.CategorizedVideos.Insert(0, new CategorizedVideoResult
                        {
                            Tag = new TagResult { Id = -1, Name = "Downloaded" },
                            Videos = new ObservableCollection<VideoResult>(downloaded.Select(dc => new VideoResult
                            {
                                Id = dc.RemoteId,
                                Title = dc.Title,
                                ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath, dc.ImageUrl),
                                VideosVM = VM,
                                IsFavorite = dc.FavoriteForUser,
                                Difficulty = dc.Difficulty,
                                Duration = dc.Duration,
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
                        // Favorites are rebuilt from downloaded workout videos flagged
                        // FavoriteForUser. Each carries only id, title, image path and IsFavorite,
                        // not the difficulty or access flags set on the category entries above.
                        var downloadedFavorites = databaseService.GetItems<DownloadedContent>().Where(dc => dc.IsWorkoutVideo && dc.FavoriteForUser).Select(dc => new VideoResult
                        {
                            Id = dc.RemoteId,
                            Title = dc.Title,
                            ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath, dc.ImageUrl),
                            IsFavorite = true
                        }).ToList();

                        foreach (VideoResult item in downloadedFavorites)
                        {
                            VM.AllWorkouts.Favorites.Add(item);
                        }
                    }
                    else
                    {
                        errorDialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
                        errorDialog.SetTitle("Workouts");
                        errorDialog.SetMessage(GetString(Resource.String.offlinemessage));
                        errorDialog.SetPositiveButton("Ok", (sender, de) =>
                        {
                        });
                        // The IsFinishing check keeps the dialog from being shown on an activity
                        // that is closing.
                        if (!this.IsFinishing) RunOnUiThread(() => errorDialog.Show());
                    }

                }
                else
                {
                    PopupHelper.ShowLoadingDialog(this, "Loading");
                    // The fetch runs only when the view model has no data yet, so a view model
                    // that already holds workouts is shown as is, whatever diamond filter produced
                    // them.
                    if (VM.AllWorkouts == null)
                        await Task.Run(() => VM.GetVideos(selectedDiamond));
                    PopupHelper.DismissLoadingDialog(this);

                    // The version checks run after loading, because the loading call is the step
                    // before them that can update these SessionContext flags.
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


                    // When loading failed, an expectation failure logs the user out and closes the
                    // screen. When no categories arrived, an offline dialog is added, and the
                    // generic error message is shown in every failure case.
                    if (VM.HasException)
                    {
                        if (SessionContext.HasExpectationFailed)
                        {
                            await VM.Logout();

                            SecurityContext.Clear();

                            Finish();
                        }

                        if (VM.AllWorkouts.CategorizedVideos.Count == 0)
                        {
                            errorDialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
                            errorDialog.SetTitle("Workouts");
                            errorDialog.SetMessage(GetString(Resource.String.offlinemessage));
                            errorDialog.SetPositiveButton("Ok", (sender, de) =>
                            {
                            });
                            if (!this.IsFinishing) errorDialog.Show();

                        }
                        ErrorHandling.ShowErrorMessage("Videos", this);
                    }

                    // A finished program sends the user to the dashboard instead. Returning here
                    // skips deep-link processing.
                    if (SecurityContext.IsProgramFinished)
                    {
                        await NavigateTo<DashboardViewModel>();
                        this.Finish();
                        return;
                    }

                    // A pending deep link is handled only online and only after the workouts have
                    // loaded.
                    if (SessionContext.DeepLinkingMessageContent != null)
                    {
                        ProcessDeepLinking();
                    }
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
                PopupHelper.DismissLoadingDialog(this);
                ErrorHandling.ShowErrorMessage("Videos", this);
            }

        }

        /// <summary>
        /// Mirrors OnResume: the handlers, the error subscription and the Refresh handler added
        /// there are removed here. Without this, each resume would attach another copy and one tap
        /// would fire several times.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            RemoveHandlers();

            _messenger?.Unsubscribe<ErrorOccuredMessage>(_token3);
            RemoveButtons_Click();
            RemoveDiamonds_FocusChange();
            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The calendar table is read before the flag check. The whole program is added only
            // when the intent asks for it and no CalendarEvent rows exist yet, so repeated resumes
            // do not add the program again.
            var table = DBService.GetItems<CalendarEvent>();
            var save = Intent.GetBooleanExtra("SaveWeeksPopup", false);
            if (save)
            {
                if (table.Count == 0)
                    AddWholeProgramToCalendar();
            }

            // An unsupported app version logs out and closes the screen, and no handlers are
            // attached.
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                Finish();
            }
            else
            {
                if (!SessionContext.IsVersionAlreadyChecked)
                {
                    PopupHelper.ShowRecommendVersionDialog(this);
                }

                AddButtons_Click();
                AddDiamonds_FocusChange();
                if (_messenger != null)
                    _token3 = _messenger.SubscribeOnMainThread<ErrorOccuredMessage>(ErrorOccured, MvxReference.Weak);

                ErrorHandling.Refresh += ErrorHandling_RefreshAsync;

            }

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Each token this instance owns is unsubscribed, disposed and cleared so the next
            // instance's OnCreate finds nothing stale to remove.
            if (_messenger != null)
            {
                // Ownership example: instance A subscribes and sets _ownToken; instance B is
                // created before A is destroyed and overwrites the static tokens. When A is
                // destroyed, _token no longer equals A's _ownToken, so B's subscriptions stay
                // intact.
                var ownsTokens = _token != null && _token == _ownToken;
                if (ownsTokens)
                {
                    _messenger.Unsubscribe<AlertMessage>(_token);
                    _token.Dispose();
                    _token = null;
                }

                if (ownsTokens && _token2 != null)
                {
                    _messenger.Unsubscribe<AlertMessage>(_token2);
                    _token2.Dispose();
                    _token2 = null;
                }

                // _token3 is an instance field, so it is released without the ownership check.
                if (_token3 != null)
                {
                    _messenger.Unsubscribe<ErrorOccuredMessage>(_token3);
                    _token3.Dispose();
                    _token3 = null;
                }

                if (ownsTokens && _token4 != null)
                {
                    _messenger.Unsubscribe<CloseSessionMessage>(_token4);
                    _token4.Dispose();
                    _token4 = null;
                }

                if (ownsTokens && _token5 != null)
                {
                    _messenger.Unsubscribe<ShowMyProgramPopupMessage>(_token5);
                    _token5.Dispose();
                    _token5 = null;
                }
            }

            // Clearing the messenger stops later OnResume or OnPause calls from subscribing or
            // unsubscribing through it.
            _messenger = null;
            if (btnCustom != null)
            {
                // The background drawable is disposed and detached from the button when the
                // activity is destroyed.
                btnCustom.Background?.Dispose();
                btnCustom.Background = null;
            }
        }

        /// <summary>
        /// Raised through ErrorHandling.Refresh while the screen is resumed, and reloads the list
        /// with the current difficulty filter.
        /// </summary>
        private async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() => VM.GetVideos(selectedDiamond));
            PopupHelper.DismissLoadingDialog(this);
            if (VM.HasException)
                ErrorHandling.ShowErrorMessage("Videos", this);
        }

        /// <summary>
        /// Only an Enter key-down starts a search. Every other key event is marked unhandled so the
        /// EditText still processes typing.
        /// </summary>
        private async void srchText_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
            {
                analyticsService.LogClick("SearchWorkoutButton", srchText.Text.Trim());
                LayoutMethods.HideSoftInput(this, null);
                // The trimmed text is read again on the background thread. The list scrolls to the
                // top afterwards so results show from their first item.
                await Task.Run(() => VM.Search(srchText.Text.Trim()));
                listView.SmoothScrollToPosition(0);
                RunOnUiThread(() =>
                {
                    if (VM.HasException)
                    {
                        errorDialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
                        errorDialog.SetTitle("Workouts");
                        errorDialog.SetMessage("Sorry we couldn't fulfill your request at the moment.");
                        errorDialog.SetPositiveButton("Ok", (se, de) =>
                        {
                        });
                        if (!this.IsFinishing) RunOnUiThread(() => errorDialog.Show());
                    }
                    else
                    {
                        // "No result" is updated only for a non-blank query. A blank search leaves
                        // the label as it was.
                        if (!string.IsNullOrWhiteSpace(srchText.Text.Trim()))
                        {
                            txtNoResult.Visibility = VM.SearchWorkouts.Count == 0 ? ViewStates.Visible : ViewStates.Invisible;
                        }
                    }
                });
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Focus handlers are attached only when all five diamonds exist, and
        /// RemoveDiamonds_FocusChange checks the same condition, so they always add and remove as a
        /// pair.
        /// </summary>
        private void AddDiamonds_FocusChange()
        {
            if (redDiamond != null && blueDiamond != null && greenDiamond != null && darkRedDiamond != null && yellowDiamond != null)
            {
                redDiamond.FocusChange += Diamond_FocusChange;
                blueDiamond.FocusChange += Diamond_FocusChange;
                greenDiamond.FocusChange += Diamond_FocusChange;
                darkRedDiamond.FocusChange += Diamond_FocusChange;
                yellowDiamond.FocusChange += Diamond_FocusChange;
            }
        }

        private void RemoveDiamonds_FocusChange()
        {
            if (redDiamond != null && blueDiamond != null && greenDiamond != null && darkRedDiamond != null && yellowDiamond != null)
            {
                redDiamond.FocusChange -= Diamond_FocusChange;
                blueDiamond.FocusChange -= Diamond_FocusChange;
                greenDiamond.FocusChange -= Diamond_FocusChange;
                darkRedDiamond.FocusChange -= Diamond_FocusChange;
                yellowDiamond.FocusChange -= Diamond_FocusChange;
            }
        }

        /// <summary>
        /// The search field, search button and clear button handlers added here are removed by
        /// RemoveHandlers, and the diamond click handlers by RemoveButtons_Click. OnPause calls
        /// both.
        /// </summary>
        private void AddButtons_Click()
        {
            if (btnClearText != null)
                btnClearText.Click += btnClearText_Click;

            if (srchText != null)
                srchText.KeyPress += srchText_KeyPress;

            if (btnSearch != null)
                btnSearch.Click += btnSearch_Click;

            if (greenDiamond != null)
            {
                greenDiamond.Click += Diamond_Click;
            }

            if (blueDiamond != null)
            {
                blueDiamond.Click += Diamond_Click;
            }

            if (yellowDiamond != null)
            {
                yellowDiamond.Click += Diamond_Click;
            }

            if (redDiamond != null)
            {
                redDiamond.Click += Diamond_Click;
            }

            if (darkRedDiamond != null)
            {
                darkRedDiamond.Click += Diamond_Click;
            }
        }

        private void RemoveButtons_Click()
        {
            if (greenDiamond != null)
            {
                greenDiamond.Click -= Diamond_Click;
            }

            if (blueDiamond != null)
            {
                blueDiamond.Click -= Diamond_Click;
            }

            if (yellowDiamond != null)
            {
                yellowDiamond.Click -= Diamond_Click;
            }

            if (redDiamond != null)
            {
                redDiamond.Click -= Diamond_Click;
            }

            if (darkRedDiamond != null)
            {
                darkRedDiamond.Click -= Diamond_Click;
            }
        }

        /// <summary>
        /// Three cases, traced: with nothing selected, tapping blue selects and enlarges it.
        /// Tapping yellow next selects and enlarges yellow and shrinks blue. Tapping yellow again
        /// deselects it, shrinks it and sets the difficulty to 0. Each tap then reloads the list.
        /// </summary>
        private void Diamond_Click(object sender, EventArgs e)
        {
            selectedDiamondView = (ImageView)sender;
            selectedDiamond = GetSelectedDifficulty(selectedDiamondView.Id);

            if (!isSelected)
            {
                selectedDiamondView.Selected = true;
                isSelected = true;

                SetDiamondsLayoutParams(selectedDiamondView, previousSelectedDiamondView);

                previousSelectedDiamondView = selectedDiamondView;
            }
            else if (isSelected)
            {
                // previousSelectedDiamondView is never null here, because isSelected only becomes
                // true after it has been assigned.
                if (previousSelectedDiamondView.Id != selectedDiamondView.Id)
                {
                    selectedDiamondView.Selected = true;
                    previousSelectedDiamondView.Selected = false;

                    SetDiamondsLayoutParams(selectedDiamondView, previousSelectedDiamondView);

                    previousSelectedDiamondView = selectedDiamondView;

                    isSelected = true;
                }
                else
                {
                    selectedDiamondView.Selected = false;
                    isSelected = false;
                    // 0 is the difficulty sent to GetVideos when no diamond is selected.
                    selectedDiamond = 0;

                    SetDiamondsLayoutParams(selectedDiamondView, previousSelectedDiamondView);
                }
            }

            GetVideos();
        }

        /// <summary>
        /// The loading dialog is dismissed after the error message is shown, whether or not loading
        /// failed.
        /// </summary>
        private async void GetVideos()
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");

            await Task.Run(() => VM.GetVideos(selectedDiamond));
            if (VM.HasException)
                ErrorHandling.ShowErrorMessage("Videos", this);


            PopupHelper.DismissLoadingDialog(this);
        }

        /// <summary>
        /// The tapped diamond's size follows its Selected flag: enlarged when selected, base size
        /// when not. A different, non-null previous diamond is always reset to base size. Assigning
        /// LayoutParameters back makes Android lay the view out again.
        /// </summary>
        private void SetDiamondsLayoutParams(View selectedDiamondView, View previousSelectedDiamondView)
        {
            var selectedDiamondLayoutParams = selectedDiamondView.LayoutParameters;
            selectedDiamondLayoutParams.Height = selectedDiamondView.Selected ? selectedDiamondsLayoutParams.Height : notSelectedDiamondsLayoutParams.Height;
            selectedDiamondLayoutParams.Width = selectedDiamondView.Selected ? selectedDiamondsLayoutParams.Width : notSelectedDiamondsLayoutParams.Width;
            selectedDiamondView.LayoutParameters = selectedDiamondLayoutParams;

            if (previousSelectedDiamondView != null)
            {
                if (selectedDiamondView != previousSelectedDiamondView)
                {
                    var previousSelectedDiamondLayoutParams = previousSelectedDiamondView.LayoutParameters;
                    previousSelectedDiamondLayoutParams.Height = notSelectedDiamondsLayoutParams.Height;
                    previousSelectedDiamondLayoutParams.Width = notSelectedDiamondsLayoutParams.Width;
                    previousSelectedDiamondView.LayoutParameters = previousSelectedDiamondLayoutParams;
                }
            }
        }

        /// <summary>
        /// Maps a diamond's view id to its DifficultyModality value as an int. Any other id returns
        /// 0 and leaves selectedDiamondView unchanged.
        /// </summary>
        private int GetSelectedDifficulty(int diamondId)
        {
            switch (diamondId)
            {
                case Resource.Id.greenDiamond:
                    selectedDiamondView = greenDiamond;
                    return (int)DifficultyModality.Limited;

                case Resource.Id.blueDiamond:
                    selectedDiamondView = blueDiamond;
                    return (int)DifficultyModality.Beginner;

                case Resource.Id.yellowDiamond:
                    selectedDiamondView = yellowDiamond;
                    return (int)DifficultyModality.Intermediate;

                case Resource.Id.redDiamond:
                    selectedDiamondView = redDiamond;
                    return (int)DifficultyModality.Advanced;

                case Resource.Id.darkRedDiamond:
                    selectedDiamondView = darkRedDiamond;
                    return (int)DifficultyModality.Extreme;

                default:
                    return 0;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {

            // Search needs the network. Offline, only an explanatory dialog is shown and the
            // search bar is not toggled.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                ShowErrorDialog(GetString(Resource.String.search_unavailable_title), GetString(Resource.String.search_unavailable_message));
            }
            else
            {
                var layoutParams = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
                // Opening the bar moves the search button left by the frame's width plus 10 px. An
                // Invisible view still takes part in layout, so Width already holds its measured
                // size. Closing the bar restores the 10 px margin.
                if (searchFrame.Visibility == ViewStates.Invisible)
                {
                    searchFrame.Visibility = ViewStates.Visible;
                    layoutParams.RightMargin = searchFrame.Width + 10;
                    btnSearch.LayoutParameters = layoutParams;
                    LayoutMethods.ShowSoftInput(this, srchText);
                }
                else
                {
                    searchFrame.Visibility = ViewStates.Invisible;
                    txtNoResult.Visibility = ViewStates.Invisible;
                    layoutParams.RightMargin = 10;
                    btnSearch.LayoutParameters = layoutParams;
                    LayoutMethods.HideSoftInput(this, null);
                }
            }
        }

        /// <summary>
        /// Empties the query and closes the search bar the same way as the closing branch of
        /// btnSearch_Click, without running a new search.
        /// </summary>
        private void btnClearText_Click(object sender, EventArgs e)
        {
            srchText.Text = "";
            searchFrame.Visibility = ViewStates.Invisible;
            txtNoResult.Visibility = ViewStates.Invisible;
            var layoutParams = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
            layoutParams.RightMargin = 10;
            btnSearch.LayoutParameters = layoutParams;
            LayoutMethods.HideSoftInput(this, null);
        }

        /// <summary>
        /// Handles only AlertMessages that carry a role type and offers an upgrade. The flag is set
        /// before ShowSubscriptionCommand runs, so it is in place when the command executes.
        /// </summary>
        void DisplayAlertDialog(AlertMessage obj)
        {
            if (!String.IsNullOrEmpty(obj.UserRoleType))
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
                // The role type is lowercased before it is inserted into the localized upgrade
                // message.
                errorDialog.SetMessage(string.Format(GetString(Resource.String.updatesubscription), obj.UserRoleType.ToLower()));

                errorDialog.SetPositiveButton(GetString(Resource.String.upgrade), (sender, de) =>
                {
                    SessionContext.RedirectToSubscriptionTier = true;
                    VM.ShowSubscriptionCommand.Execute(null);
                });
                errorDialog.SetNegativeButton(GetString(Resource.String.notnow), (sender, de) =>
                {
                });
                if (!this.IsFinishing) RunOnUiThread(() => errorDialog.Show());
            }
        }

        /// <summary>
        /// A new builder is built on each call, so the dialog always shows the given title and
        /// message.
        /// </summary>
        private void ShowErrorDialog(string errorTitle, string errorMessage)
        {
            errorDialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
            errorDialog.SetTitle(errorTitle);
            errorDialog.SetMessage(errorMessage);
            errorDialog.SetPositiveButton("OK", (sender, de) =>
            {
            });
            if (!this.IsFinishing) RunOnUiThread(() => errorDialog.Show());
        }

        /// <summary>
        /// Both sides are cast to int, so role values from different enum types are compared by
        /// their numbers. Only a StandardUser value closes this screen.
        /// </summary>
        void CloseThis(CloseSessionMessage obj)
        {
            if ((int)obj.UserRoleType == (int)UserRoles.StandardUser)
                Finish();
        }

        async void OnMyProgramPopupOpen(ShowMyProgramPopupMessage message)
        {
            if (message.SelectedWorkout != null)
            {
                // The workout is stored in a static property before navigation so the popup can
                // read it once it opens. A message without a workout does nothing.
                MyProgramPopupView.SelectedWorkout = message.SelectedWorkout;
                await NavigateTo<MyProgramPopupViewModel>(false);
            }
        }

        /// <summary>
        /// Shown directly because the subscription delivers on the main thread. This happens only
        /// between OnResume and OnPause.
        /// </summary>
        private void ErrorOccured(ErrorOccuredMessage obj)
        {
            errorDialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
            errorDialog.SetMessage("Sorry, We couldn't fulfill your request at the moment.\nMake sure you are connected to the internet and try again");

            errorDialog.SetPositiveButton("Ok", (sender, de) =>
            {
            });
            if (!this.IsFinishing) errorDialog.Show();
        }

        /// <summary>
        /// Every branch clears the pending deep link, so each link is handled once. A null
        /// ContentType is dropped without acting.
        /// </summary>
        private void ProcessDeepLinking()
        {
            if (SessionContext.DeepLinkingMessageContent.ContentType == null)
            {
                SessionContext.DeepLinkingMessageContent = null;
            }
            else
            {
                // Lowercasing makes the content type match regardless of case. Unknown types are
                // dropped.
                switch (SessionContext.DeepLinkingMessageContent.ContentType.ToLower())
                {
                    case "dorvefen":
                        // ContentId has to be copied before the link is cleared, because clearing
                        // sets SessionContext.DeepLinkingMessageContent to null.
                        VM.SelectedVideoId = SessionContext.DeepLinkingMessageContent.ContentId;
                        SessionContext.DeepLinkingMessageContent = null;
                        VM.ShowWorkoutDetail.Execute(null);
                        break;
                    case "custom":
                        SessionContext.DeepLinkingMessageContent = null;
                        VM.StartCustomWorkout.Execute(null);
                        break;
                    case "weeklyguide":
                        VM.SelectedVideoId = SessionContext.DeepLinkingMessageContent.ContentId;
                        SessionContext.DeepLinkingMessageContent = null;
                        VM.ShowWeeklyGuideDetail.Execute(null);
                        break;
                    default:
                        SessionContext.DeepLinkingMessageContent = null;
                        break;
                }
            }
        }

        private void ConvertPixelsToDp()
        {
        }

        /// <summary>
        /// Multiplies dp by the screen density and truncates toward zero. For example, 100 dp at
        /// density 2.5 gives 250 px, and 10.5 dp at density 1.5 gives 15.75, returned as 15.
        /// </summary>
        private int ConvertDpToPixels(float dpValue)
        {
            var value = (int)(dpValue * Resources.DisplayMetrics.Density);

            return value;
        }

        /// <summary>
        /// Undoes the search field, search button and clear button handlers added in
        /// AddButtons_Click.
        /// </summary>
        private void RemoveHandlers()
        {
            srchText.KeyPress -= srchText_KeyPress;
            btnSearch.Click -= btnSearch_Click;
            btnClearText.Click -= btnClearText_Click;
        }

        /// <summary>
        /// Handles AlertMessages without a role type: it reloads the list and then resizes it to
        /// fit the new items.
        /// </summary>
        private async void RefreshWorkouts(AlertMessage obj)
        {
            if (string.IsNullOrEmpty(obj.UserRoleType))
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                await Task.Run(() => VM.GetVideos(selectedDiamond));
                if (VM.HasException)
                {
                    ErrorHandling.ShowErrorMessage("Videos", this);
                }
                RunOnUiThread(() =>
                {
                    // The list items are converted with argument 1, or 2 on extra-large screens.
                    // The result is treated as dp and turned into pixels before becoming the list
                    // height.
                    if (Session.ScreenLayout != ScreenLayout.SizeXlarge)
                    {
                        paras.Height = ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 1));
                        listView.LayoutParameters = paras;
                    }
                    else
                    {
                        paras.Height = ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 2));
                        listView.LayoutParameters = paras;
                    }
                    // The loading dialog closes only after the list has been resized.
                    PopupHelper.DismissLoadingDialog(this);
                });

            }
        }

        /// <summary>
        /// A focused diamond gets a light grey background at alpha 150 out of 255. When focus
        /// leaves, the background is set to the ddpred color resource.
        /// </summary>
        private void Diamond_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var view = sender as View;
            if (view.IsFocused)
            {
                view.SetBackgroundColor(Color.ParseColor("#f0f0f0"));
                view.Background.Alpha = 150;
            }
            else
                view.SetBackgroundResource(Resource.Color.ddpred);
        }
    }
}
