/*
 * Shows a landscape screen that lists categorized videos from the view model, with a toggleable
 * search field and an alert dialog. OnCreate wires views and messenger subscriptions, then either
 * builds a "Downloaded" category from the local database when offline or loads videos from the
 * view model when online, handling version checks, logout on failure and pending deep links.
 * OnResume and OnPause attach and detach the UI and refresh handlers as a pair, and OnDestroy
 * releases the messenger subscriptions. One AlertMessage type feeds two subscribers, split by
 * whether UserRoleType is empty: a permission prompt for non-empty roles, a video reload
 * otherwise.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.Android.Views
{
    [Activity(Label = "Priveren", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape)]
    public class PriverenView : BaseOActivity
    {
        /// <summary>
        /// Its PriveRen model is only fetched when null, so a view model that survives recreation
        /// keeps its loaded videos.
        /// </summary>
        PriverenViewModel viewModel;
        IMvxMessenger _messenger;
        MvxSubscriptionToken _token;
        MvxSubscriptionToken _token2;
        MvxSubscriptionToken _token3;

        EditText etSearch;
        FrameLayout flSearch;
        View btnSearch;
        Button btnClearText;
        CorrectMvxRecyclerView listView;
        TextView tvNoResult;
        RelativeLayout rlDialLayout;
        /// <summary>
        /// Layout parameters of the list, captured once in OnCreate and mutated in place whenever
        /// the list height is recomputed after a reload.
        /// </summary>
        ViewGroup.LayoutParams paras;
        Dialog builder;
        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // If the application object was not fully initialized, the app is restarted and
            // nothing else in OnCreate runs, so no view or field below is set up.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.PriverenView);
            analyticsService.LogScreen("PRIVEREN");
            CustomAdapter.SelectedMenu = 7;

            etSearch = FindViewById<EditText>(Resource.Id.etSearch);
            flSearch = FindViewById<FrameLayout>(Resource.Id.fl_search);
            btnSearch = FindViewById<View>(Resource.Id.btnSearch);
            var btnEdit = FindViewById<View>(Resource.Id.btnEditLogoSection);
            var ivDdp = FindViewById<ImageView>(Resource.Id.ivDdp);
            tvNoResult = FindViewById<TextView>(Resource.Id.tvNoResult);
            viewModel = (PriverenViewModel)ViewModel;
            btnClearText = FindViewById<Button>(Resource.Id.btnClear);
            // InSampleSize 1 and InScaled false decode the logo at its full stored size, without
            // density scaling.
            BitmapFactory.Options opts = new BitmapFactory.Options() { InSampleSize = 1, InScaled = false };
            using (Bitmap bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.logo_ddp_tv, opts))
            {
                using (Drawable dr = new BitmapDrawable(Resources, bitmap))
                {
                    ivDdp.SetImageDrawable(dr);
                }
            }

            listView = FindViewById<CorrectMvxRecyclerView>(Resource.Id.listView);
            listView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
            listView.SetScrollContainer(false);

            paras = listView.LayoutParameters;

            #region Dialog
            builder = new Dialog(this, Resource.Style.DialogSlideAnim);
            var view = LayoutInflater.Inflate(Resource.Layout.layout_dialog, null);

            var tvMsg = view.FindViewById<TextView>(Resource.Id.tv_msg);
            tvMsg.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            var btnOk = view.FindViewById<Button>(Resource.Id.layout_btn_ok);
            btnOk.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnOk.Click += (sender, args) => 
            {
                builder.Dismiss();
            };

            // The dialog size is given in dp and scaled by density; at density 2.0 this gives 640
            // by 300 pixels.
            var parasDialog = new ViewGroup.LayoutParams(
                        (int)(320 * Resources.DisplayMetrics.Density),
                        (int)(150 * Resources.DisplayMetrics.Density));
            rlDialLayout = view.FindViewById<RelativeLayout>(Resource.Id.layout_root);
            builder.SetContentView(view, parasDialog);
            builder.Window.SetBackgroundDrawableResource(Resource.Color.transparent);
            #endregion

            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // These tokens are only set by the subscriptions just below, so these checks only
            // unsubscribe when a token is already held.
            if (_token != null) _messenger.Unsubscribe<AlertMessage>(_token);
            if (_token2 != null) _messenger.Unsubscribe<AlertMessage>(_token2);

            // Both subscribers receive every AlertMessage; DisplayAlertDialog acts only when
            // UserRoleType is set, RefreshWorkouts only when it is empty.
            _token = _messenger.SubscribeOnMainThread<AlertMessage>(DisplayAlertDialog);
            _token2 = _messenger.SubscribeOnMainThread<AlertMessage>(async (obj) => await RefreshWorkouts(obj));

            // Offline, editing is disabled and the model is replaced with a fresh one holding only
            // locally downloaded non-workout videos, or an alert is shown when there are none.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                btnEdit.Enabled = false;
                viewModel.PriveRen = new PriveRenModel();
                var downloaded = viewModel.DBService.GetItems<DownloadedContent>(content => content.IsWorkoutVideo == false);
                if (downloaded.Count > 0)
                {
                    // Inserting at index 0 puts the "Downloaded" category first; Id -1 marks it as
                    // a category built here rather than loaded with the videos, and image paths
                    // are joined to the local download folder.
                    viewModel.PriveRen.CategorizedVideos.Insert(0,
                        new CategorizedVideoResult
                        {
                            Tag = new TagResult { Id = -1, Name = "Downloaded" },
                            Videos = new System.Collections.ObjectModel.ObservableCollection<VideoResult>(downloaded
                                .Select(dc => new VideoResult
                                {
                                    Id = dc.RemoteId,
                                    Title = dc.Title,
                                    ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath, dc.ImageUrl),
                                    PriveRenVM = viewModel,
                                    IsFavorite = dc.FavoriteForUser,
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
                }
                else
                {
                    PopupHelper.ShowAlertDialog(this, "DDP TV", GetString(Resource.String.device_not_connected_online), "OK");
                }
            }
            else
            {
                PopupHelper.ShowLoadingDialog(this);

                // Videos are fetched on a background thread only when no model is loaded yet; the
                // loading dialog stays up until the await completes.
                if (viewModel.PriveRen == null)
                    await Task.Run(() => viewModel.GetVideos());

                PopupHelper.DismissLoadingDialog(this);

                // An unsupported app version logs the user out and closes the screen before any
                // error or deep-link handling.
                if (SessionContext.IsAppVersionSupported == false)
                {
                    TriggerLogout();
                    Finish();
                    return;
                }

                if (SessionContext.IsVersionAlreadyChecked == false)
                {
                    PopupHelper.ShowRecommendVersionDialog(this);
                }

                // With an expectation failure the session is ended and the screen closed; for
                // other errors a message appears only when there are no categories at all to show.
                if (viewModel.HasException)
                {
                    if (SessionContext.HasExpectationFailed)
                    {
                        await viewModel.Logout();
                        SecurityContext.Clear();
                        Finish();
                    }
                    else
                    {
                        if (viewModel.PriveRen == null || viewModel.PriveRen.CategorizedVideos == null || viewModel.PriveRen.CategorizedVideos.Count == 0)
                        {
                            ErrorHandling.ShowErrorMessage("DDP TV", this);
                        }
                    }
                }
                else
                {
                    // A pending deep link is handled only after a successful load, so the detail
                    // screen opens with the model already populated.
                    if (SessionContext.DeepLinkingMessageContent != null)
                    {
                        ProcessDeepLinking();
                    }
                }
            }
        }
        protected override void OnResume()
        {
            base.OnResume();

            if (SessionContext.IsAppVersionSupported == false)
            {
                TriggerLogout();
                Finish();
                return;
            }

            if (SessionContext.IsVersionAlreadyChecked == false)
            {
                PopupHelper.ShowRecommendVersionDialog(this);
            }

            // Handlers are attached here and detached in OnPause, so each resume adds exactly one
            // subscription per event and a paused screen gets no clicks or refresh requests.
            if (btnSearch != null) btnSearch.Click += BtnSearch_Click;
            if (etSearch != null) etSearch.KeyPress += EtSearch_KeyPress;
            if (btnClearText != null) btnClearText.Click += BtnClearText_Click;
            ErrorHandling.Refresh += ErrorHandling_Refresh;
            // The ErrorOccuredMessage token is replaced on each resume and released only in
            // OnDestroy.
            if (_messenger != null) _token3 = _messenger.SubscribeOnMainThread<ErrorOccuredMessage>(ErrorOccured);
        }
        protected override void OnPause()
        {
            base.OnPause();

            if (btnSearch != null) btnSearch.Click -= BtnSearch_Click;
            if (etSearch != null) etSearch.KeyPress -= EtSearch_KeyPress;
            if (btnClearText != null) btnClearText.Click -= BtnClearText_Click;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }
        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The dialog root's background drawable is disposed and detached so the view no longer
            // holds it after the screen is gone.
            if (rlDialLayout != null)
            {
                rlDialLayout.Background?.Dispose();
                rlDialLayout.Background = null;
            }

            if (_messenger != null)
            {
                if (_token != null) _messenger.Unsubscribe<AlertMessage>(_token);
                if (_token2 != null) _messenger.Unsubscribe<AlertMessage>(_token2);
                if (_token3 != null) _messenger.Unsubscribe<ErrorOccuredMessage>(_token3);
            }

            _token = null;
            _token2 = null;
            _token3 = null;
        }
        /// <summary>
        /// Reloads videos when an error-handling refresh is requested, repeating OnCreate's failure
        /// handling, then resizes the list to fit the new items.
        /// </summary>
        private void ErrorHandling_Refresh(object sender, bool e)
        {
            PopupHelper.ShowLoadingDialog(this);
            Task.Run(() =>
                viewModel.GetVideos()
            ).ContinueWith(task =>
            {
                if (viewModel.HasException)
                {
                    if (SessionContext.HasExpectationFailed)
                    {
                        viewModel.Logout();
                        SecurityContext.Clear();
                        Finish();
                    }
                    else
                    {
                        if (viewModel.PriveRen == null || viewModel.PriveRen.CategorizedVideos == null || viewModel.PriveRen.CategorizedVideos.Count == 0)
                        {
                            ErrorHandling.ShowErrorMessage("DDP TV", this);
                        }
                    }
                }

                RunOnUiThread(() =>
                {
                    // Screens whose layout is not the normal size pass 1 to the height converter
                    // and normal screens pass 2; the dp result is converted to pixels before being
                    // applied.
                    if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
                    {
                        paras.Height = this.ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 1));
                        listView.LayoutParameters = paras;
                    }
                    else
                    {
                        paras.Height = this.ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 2));
                        listView.LayoutParameters = paras;
                    }

                    PopupHelper.DismissLoadingDialog(this);
                });
            });
        }
        /// <summary>
        /// Clears the query and collapses the search field, hiding the no-result label and the
        /// keyboard and restoring the button's 10-pixel right margin.
        /// </summary>
        private void BtnClearText_Click(object sender, EventArgs e)
        {
            etSearch.Text = "";
            flSearch.Visibility = ViewStates.Invisible;
            tvNoResult.Visibility = ViewStates.Invisible;
            var param = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
            param.RightMargin = 10;
            btnSearch.LayoutParameters = param;
            LayoutMethods.HideSoftInput(this);
        }
        /// <summary>
        /// Toggles the search field; when opening, the button's right margin becomes the field's
        /// width plus 10 pixels so the button sits just left of the now visible field.
        /// </summary>
        private void BtnSearch_Click(object sender, EventArgs e)
        {
            RelativeLayout.LayoutParams param;

            if (flSearch.Visibility == ViewStates.Invisible)
            {
                flSearch.Visibility = ViewStates.Visible;
                param = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
                param.RightMargin = flSearch.Width + 10;
                btnSearch.LayoutParameters = param;
                LayoutMethods.ShowSoftInput(this, etSearch);
            }
            else
            {
                flSearch.Visibility = ViewStates.Invisible;
                tvNoResult.Visibility = ViewStates.Invisible;
                param = (RelativeLayout.LayoutParams)btnSearch.LayoutParameters;
                param.RightMargin = 10;
                btnSearch.LayoutParameters = param;
                LayoutMethods.HideSoftInput(this);
            }
        }
        /// <summary>
        /// Runs the search only on the key-down of Enter, with the trimmed text, on a background
        /// thread; the await then resumes on the UI thread to scroll the list back to the top.
        /// </summary>
        private async void EtSearch_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
            {
                analyticsService.LogClick("PRIVERENSearchButton", etSearch.Text.Trim());
                LayoutMethods.HideSoftInput(this);

                await Task.Run(() => viewModel.Search(etSearch.Text.Trim()));

                listView.SmoothScrollToPosition(0);
                RunOnUiThread(() =>
                {
                    if (viewModel.HasException)
                    {
                        PopupHelper.ShowAlertDialog(this, "DDP TV", "Sorry we couldn't fulfill your request at the moment.", "OK");
                    }
                    else
                    {
                        // A blank query leaves the no-result label as it was, so it only appears
                        // for a real search returning zero workouts.
                        if (string.IsNullOrWhiteSpace(etSearch.Text.Trim())) return;
                        tvNoResult.Visibility = viewModel.SearchWorkouts.Count == 0 ? ViewStates.Visible : ViewStates.Invisible;
                    }
                });
            }
            else
            {
                // Setting Handled to false lets keys other than Enter go on to the EditText so
                // normal typing still works.
                e.Handled = false;
            }
        }
        /// <summary>
        /// Shows a permission prompt naming the lowercased role; OK marks that the subscription
        /// tier should be redirected to and runs the subscription command, Cancel just closes it.
        /// </summary>
        private void DisplayAlertDialog(AlertMessage obj)
        {
            if (string.IsNullOrEmpty(obj.UserRoleType))
                return;

            PopupHelper.ShowAlertDialog(this, "", string.Format(GetString(Resource.String.do_not_have_permission_to_view_the_content_message), obj.UserRoleType.ToLower()), GetString(Resource.String.ok_button), delegate
            {
                SessionContext.RedirectToSubscriptionTier = true;
                viewModel.ShowSubscriptionCommand.Execute(null);
            }, GetString(Resource.String.cancel_button));
        }
        private void ErrorOccured(ErrorOccuredMessage obj)
        {
            PopupHelper.ShowAlertDialog(this, "", "Sorry, We couldn't fulfill your request at the moment.\nMake sure you are connected to the internet and try again", "OK");
        }
        /// <summary>
        /// Handles AlertMessages without a role by reloading videos in the background, then
        /// resizing the list on the UI thread; only extra-large screens use converter argument 1
        /// here.
        /// </summary>
        private async Task RefreshWorkouts(AlertMessage obj)
        {
            if (!String.IsNullOrEmpty(obj.UserRoleType)) return;
            PopupHelper.ShowLoadingDialog(this);
            await Task.Run(() => viewModel.GetVideos());
            RunOnUiThread(() =>
            {
                if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeXlarge)
                {
                    paras.Height = this.ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 1));
                    listView.LayoutParameters = paras;
                }
                else
                {
                    paras.Height = this.ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 2));
                    listView.LayoutParameters = paras;
                }

                PopupHelper.DismissLoadingDialog(this);
            });
        }
        /// <summary>
        /// The deep link is cleared in every case so it is handled once; a ContentId of 0 is
        /// dropped, any other id becomes the selected video and opens its detail view.
        /// </summary>
        private void ProcessDeepLinking()
        {
            if (SessionContext.DeepLinkingMessageContent.ContentId == 0)
            {
                SessionContext.DeepLinkingMessageContent = null;
                return;
            }

            viewModel.VideoID = SessionContext.DeepLinkingMessageContent.ContentId;
            SessionContext.DeepLinkingMessageContent = null;
            viewModel.ShowPriveRenDetail.Execute(null);
        }
        /// <summary>
        /// Truncates rather than rounds: 10.5 dp at density 1.5 gives 15.75, returned as 15 pixels.
        /// </summary>
        private int ConvertDpToPixels(float dpValue)
        {
            var pixelsValue = (int)(dpValue * this.Resources.DisplayMetrics.Density);
            return pixelsValue;
        }
    }
}
