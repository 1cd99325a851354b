/*
 * Shows a user's progress pictures, grouped by body position, in a landscape screen, and handles
 * viewing, deleting and uploading them. OnCreate sets up the tab buttons, backgrounds and a
 * reusable confirm dialog, and subscribes to messenger messages. If a network is available it
 * loads the pictures through the view model on a background task, gives empty positions a built-in
 * placeholder picture and sizes the list. Picture items publish messages that open the
 * confirm-and-delete dialog, the image picker (whose result returns through OnActivityResult into
 * HandleGalleryImageUpload) or a full-screen viewer. Click handlers are attached in OnResume and
 * removed in OnPause, and OnDestroy releases bitmaps, the dialog and the subscriptions.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Constants;
using static FenveTro.MVVM.Constants.Constants;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Devices;
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Because orientation, screen size and keyboard changes are listed as handled, rotating the
    /// device does not recreate the activity, so the async load in OnCreate is not repeated.
    /// </summary>
    [Activity(Label = "Progress Pictures", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class ProgressPicsView : BaseOActivity
    {
        /// <summary>
        /// Resolved from the IoC container when the activity is constructed; the same messenger
        /// delivers the messages published by picture items.
        /// </summary>
        private readonly IMvxMessenger messenger = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
        private ProgressPicsViewModel vm;
        /// <summary>
        /// Kept so OnDestroy can unsubscribe; all seven are assigned together in OnCreate, so
        /// checking _token alone tells whether any subscription exists.
        /// </summary>
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _token;
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _token2, _token3, _token4, _token5, _token6, _token7;
        /// <summary>
        /// Confirm dialog built once in OnCreate, shown by OpenDialog and dismissed by btnOk_Click.
        /// </summary>
        private Dialog builder;
        private TextView msg;
        private ImageButton btnOk;
        private ImageButton? btnNo;
        private RelativeLayout dialLayout;
        /// <summary>
        /// Id of the picture the user asked to delete; written by OpenDialog and read by
        /// btnOk_Click after confirmation.
        /// </summary>
        private int id;
        /// <summary>
        /// Collects placeholder bitmaps made by CreateDefaultPicture so OnDestroy can dispose them.
        /// </summary>
        private List<Bitmap> bitMapList;
        private Button btnProgPic, btnAchi, btnMsr, btnStats;
        private AlertDialog.Builder errorDialog;
        private Button btnLeaderboard;
        /// <summary>
        /// The most recently opened full-screen viewer; closed by its close icon or after a
        /// confirmed delete finishes.
        /// </summary>
        private Dialog dialogFullScreenImage;
        /// <summary>
        /// Request code passed to StartActivityForResult and matched in OnActivityResult to
        /// recognise the picker's result.
        /// </summary>
        private readonly int RESULT_IMAGEPICKER = 9876;


        /// <summary>
        /// Declared async void so the picture load can be awaited; the lifecycle continues while
        /// loading, and the code after each await resumes on the UI thread.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When the application reports it is not initialized, the app is restarted and none of
            // the setup below runs, so every view field stays null.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.ProgressPicsView);

            analyticsService.LogScreen("ProgressPics");
            CustomAdapter.SelectedMenu = 3;

            // btn
            btnStats = FindViewById<Button>(Resource.Id.btnStats);
            btnMsr = FindViewById<Button>(Resource.Id.btnMsr);
            btnAchi = FindViewById<Button>(Resource.Id.btnAchi);
            btnProgPic = FindViewById<Button>(Resource.Id.btnProgPic);
            btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);

            Color orange = Color.ParseColor("#f1511a");
            
            BitmapFactory.Options opts = new BitmapFactory.Options();
            opts.InSampleSize = 1;

            Session.SetupProgressImages(this);

            // Non-normal screen layouts mark the selected tab with an icon, orange text and the
            // custom font; normal layouts mark it with a background resource.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                // btn
                btnProgPic.SetCompoundDrawablesWithIntrinsicBounds(null, ContextCompat.GetDrawable(this, Resource.Drawable.tab_selected), null, null);
                btnProgPic.SetTextColor(orange);
                btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }
            else
            {
                // btn
                btnProgPic.SetBackgroundResource(Resource.Drawable.tab_selected);
            }

            // Created before any placeholder is made, because CreateDefaultPicture's continuations
            // add to this list.
            bitMapList = new List<Bitmap>();

            var rootLayout = FindViewById<RelativeLayout>(Resource.Id.rl_ProgressPicsView);
            var listView = FindViewById<CorrectMvxRecyclerView>(Resource.Id.list_ProgressPics);
            var paras = listView.LayoutParameters;
            // make sure list is not scrolling
            listView.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(this)
            {
                Orientation = (int)global::Android.Widget.Orientation.Vertical
            });
            // Together with the explicit height set at the end of OnCreate, this makes the list
            // lay out at its full content height instead of scrolling inside itself.
            listView.SetScrollContainer(false);

            var txtProgress = FindViewById<TextView>(Resource.Id.txtProgress);
            txtProgress.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtProgress.SetTextColor(orange);

            // Handlers are invoked on the main thread so they can touch views directly; the
            // returned tokens must be kept or the subscriptions cannot be removed.
            _token = messenger.SubscribeOnMainThread<OpenDialogMessage>(OpenDialog);
            _token2 = messenger.SubscribeOnMainThread<DetailOpenedMessage>(Loading);
            _token3 = messenger.SubscribeOnMainThread<ErrorOccuredMessage>(ShowError);
            _token4 = messenger.SubscribeOnMainThread<CloseSessionMessage>(ShowSizeExceed);
            _token5 = messenger.SubscribeOnMainThread<OpenImagePicker>(OpenImagePicker);
            _token6 = messenger.SubscribeOnMainThread<TakePhoto>(TakePhoto);
            _token7 = messenger.SubscribeOnMainThread<ShowImageInFullSizeMessage>(ShowImageInFullSize);

            SessionContext.ScreenSize = DeviceInfo.Idiom == DeviceIdiom.TV ? "FireTV" : Session.ScreenLayout.ToString();

            vm = (ProgressPicsViewModel)ViewModel;

            // InSampleSize 4 decodes at a quarter of the width and height, one sixteenth of the
            // pixels; a 2000x1200 resource decodes to 500x300.
            var bitmapOptions = new BitmapFactory.Options()
            {
                InSampleSize = 4
            };
            // set background image
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                using (var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.bg_timer, bitmapOptions))
                {
                    using (Drawable dr = new BitmapDrawable(Resources, bitmap))
                    {
                        rootLayout.Background = dr;
                    }
                }
            }
            else
            {
                var sessionTitleColor = Color.ParseColor("#2ba9e0");
                using (var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.liveSessionBg, bitmapOptions))
                {
                    using (Drawable dr = new BitmapDrawable(Resources, bitmap))
                    {
                        rootLayout.Background = dr;
                    }
                }
                txtProgress.SetTextColor(Color.White);
            }

            // Built once and reused for every delete confirmation; only its shown state changes
            // afterwards.
            builder = new Dialog(this, Resource.Style.AppTheme_Dialog);
            View view = LayoutInflater.Inflate(Resource.Layout.DialogLayout, null);
            msg = view.FindViewById<TextView>(Resource.Id.msg);
            msg.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            msg.Text = GetString(Resource.String.progressImageExceed);
            btnOk = view.FindViewById<ImageButton>(Resource.Id.btnOk);
            btnNo = view.FindViewById<ImageButton>(Resource.Id.btnNo);

            // Dialog size is fixed at 320x150 dp converted to pixels; at density 2.0 this gives
            // 640x300 px.
            ViewGroup.LayoutParams parasDialog = new ViewGroup.LayoutParams((int)(320 * Resources.DisplayMetrics.Density), (int)(150 * Resources.DisplayMetrics.Density));

            // set background image
            dialLayout = view.FindViewById<RelativeLayout>(Resource.Id.rl_dialLayout);

            using (var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.bg_dialog, bitmapOptions))
            {
                using (Drawable dr = new BitmapDrawable(Resources, bitmap))
                {
                    dialLayout.Background = dr;
                }
            }
            
            builder.SetContentView(view, parasDialog);
            builder.Window.SetBackgroundDrawableResource(Resource.Color.dialog_background);

            // When offline, the whole layout is hidden and only an alert is shown; nothing is
            // loaded, no placeholders are created, and the empty Ok delegate just closes the
            // alert.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                rootLayout.Visibility = ViewStates.Gone;
                errorDialog = new AlertDialog.Builder(this, Resource.Style.AppTheme_Dialog_Alert);
                errorDialog.SetTitle(GetString(Resource.String.noInternet));
                errorDialog.SetMessage(GetString(Resource.String.noInternetMsg));
                errorDialog.SetPositiveButton("Ok", delegate
                {
                });
                if (!IsFinishing) errorDialog.Show();
            }
            else
            {
                // GetProgressPics runs on a thread-pool thread while the loading dialog is up; the
                // await returns here on the UI thread, so the dismissal and the view work below
                // run there.
                PopupHelper.ShowLoadingDialog(this, "Loading");
                await Task.Run(() => vm.GetProgressPics());
                PopupHelper.DismissLoadingDialog(this);

                // An unsupported app version logs the user out and closes this screen before any
                // picture is shown.
                if (!SessionContext.IsAppVersionSupported)
                {
                    TriggerLogout();
                    Finish();
                    return;
                }
                
                if(!SessionContext.IsVersionAlreadyChecked)
                {
                    PopupHelper.ShowRecommendVersionDialog(this);
                }

                // An error message is shown here, and the rest of the setup is skipped when
                // ProgressPics is null.
                if (vm.ProgressPics == null)
                {
                    // Passing true to the error helper and returning leaves the list empty,
                    // without placeholders or height adjustment.
                    ErrorHandling.ShowErrorMessage("ProgressPics", this, true);
                    return;
                }
                // A failed expectation logs out through the view model, clears the security
                // context and closes the activity.
                if(SessionContext.HasExpectationFailed)
                {
                    await vm.Logout();
                    SecurityContext.Clear();
                    this.Finish();
                }
                
                // Storage permissions are requested here, before the user can reach the image
                // picker.
                PermissionHelper.CheckStoragePermissions(this);
                var positionPics = vm.ProgressPics.AllPositionPictures;
                // A position with no pictures gets a placeholder; otherwise each thumbnail load is
                // started without awaiting it, so the loop does not wait on downloads.
                foreach (var item in positionPics)
                {
                    if (item.Pictures.Count == 0)
                    {
                        CreateDefaultPicture(item);
                    }
                    else
                    {
                        foreach (var pics in item.Pictures)
                        {
                            _ = pics.GetThumbnailAsync();
                        }
                    }
                }
                
                // The list height comes from ListViewHeightValueConverter in dp and is converted
                // to pixels; for example 300 dp at density 1.5 becomes 450 px. The second argument
                // differs between the two screen layouts.
                RunOnUiThread(() =>
                {
                    if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
                    {
                        paras.Height = (int)ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 1));
                        listView.LayoutParameters = paras;
                    }
                    else
                    {
                        paras.Height = (int)ConvertDpToPixels(ListViewHeightValueConverter.Convert(listView.ItemsSource, 2));
                        listView.LayoutParameters = paras;
                    }
                });
            }
        }

        /// <summary>
        /// The version check is repeated on every resume, since the user can return to this screen
        /// later; the click handlers added here are removed in OnPause, so each is attached exactly
        /// once while the screen is visible. Without that pairing every resume would add another
        /// handler and one tap would run the command several times.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                Finish();
                return;
            }
            else
            {
                if (!SessionContext.IsVersionAlreadyChecked)
                {
                    PopupHelper.ShowRecommendVersionDialog(this);
                }

                // The buttons are null only when OnCreate left through the restart path before
                // finding the views.
                if (btnOk != null)
                {
                    btnOk.Click += btnOk_Click;
                }

                if (btnStats != null)
                {
                    btnStats.Click += btnStats_Click;
                    btnMsr.Click += btnMsr_Click;
                    btnProgPic.Click += btnProgPic_Click;
                    btnAchi.Click += btnAchi_Click;
                    btnLeaderboard.Click += BtnLeaderboard_Click;
                }
                // The event is reached through the type rather than an instance, so a handler left
                // attached would keep this activity referenced; OnPause removes it.
                ErrorHandling.Refresh += ErrorHandling_Refresh;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (btnOk != null)
            {
                btnOk.Click -= btnOk_Click;
            }
            if (btnStats != null)
            {
                btnStats.Click -= btnStats_Click;
                btnMsr.Click -= btnMsr_Click;
                btnProgPic.Click -= btnProgPic_Click;
                btnAchi.Click -= btnAchi_Click;
                btnLeaderboard.Click -= BtnLeaderboard_Click;
            }
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        /// <summary>
        /// Releases the resources created in OnCreate and CreateDefaultPicture, then removes the
        /// messenger subscriptions.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Both session values are released together, guarded only by the SeeAll check.
            if (Session.SeeAll != null)
            {
                Session.SeeAll.Dispose();
                Session.SeeAll = null;

                Session.CollapsedSeeAll.Dispose();
                Session.CollapsedSeeAll = null;
            }

            // Disposes the placeholder bitmaps collected by CreateDefaultPicture.
            if (bitMapList != null && bitMapList.Count > 0)
            {
                foreach (Bitmap i in bitMapList)
                {
                    i.Dispose();
                }
                bitMapList.Clear();
            }

            if (dialLayout != null)
            {
                dialLayout.Background?.Dispose();
                dialLayout.Background = null;
            }

            if (builder != null)
            {
                builder.Dispose();
                builder = null;
            }
            
            // The _token check covers all seven tokens because they are assigned together.
            if (messenger != null && _token != null)
            {
                messenger.Unsubscribe<OpenDialogMessage>(_token);
                messenger.Unsubscribe<DetailOpenedMessage>(_token2);
                messenger.Unsubscribe<ErrorOccuredMessage>(_token3);
                messenger.Unsubscribe<CloseSessionMessage>(_token4);
                messenger.Unsubscribe<OpenImagePicker>(_token5);
                messenger.Unsubscribe<TakePhoto>(_token6);
                messenger.Unsubscribe<ShowImageInFullSizeMessage>(_token7);
            }
        }

        /// <summary>
        /// Only a successful picker result carrying data continues; a cancelled pick changes
        /// nothing. The loading dialog is shown here, and HandleGalleryImageUpload continues
        /// asynchronously.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == RESULT_IMAGEPICKER && resultCode == Result.Ok && data != null)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                HandleGalleryImageUpload(data.Data);
            }
        }

        /// <summary>
        /// Finds the target position by the id that OpenImagePicker stored in the view model before
        /// launching the picker, so the result is attached to the position the user tapped.
        /// </summary>
        private async void HandleGalleryImageUpload(global::Android.Net.Uri uri)
        {
            var progressPictureModel = vm.ProgressPics.AllPositionPictures.FirstOrDefault(x => x.Position.Id == vm.positionPictureModelPositionId);
            
            // The whole stream is read into memory, and the size check runs on these original
            // bytes before any decoding.
            var orgImgByteArray = DownloadHelper.ReadFully(ContentResolver.OpenInputStream(uri));
            
            if (orgImgByteArray != null && progressPictureModel.IsImageFileSizeValid(orgImgByteArray))
            {
                Bitmap? bitmap = BitmapFactory.DecodeByteArray(orgImgByteArray, 0, orgImgByteArray.Length);
                // A stream that cannot be decoded as an image ends the upload here without sending
                // anything.
                if (bitmap == null) return;
                
                // The file path is needed only for EXIF orientation; when it cannot be resolved
                // the rotation stays 0 and the image is uploaded as decoded.
                string path = GetPathFromURI(uri);
                int rotationInDegrees = 0;
                if (path != null)
                {
                    ExifInterface exifInterface = new ExifInterface(path);
                    rotationInDegrees = ExifToDegrees(exifInterface.GetAttributeInt(ExifInterface.TagOrientation, (int)global::Android.Media.Orientation.Normal));
                }
                
                // picture max dimensions
                if (bitmap.Width > Defaults.MaxPixelForProgressPic || bitmap.Height > Defaults.MaxPixelForProgressPic)
                {
                    if (bitmap.Width > bitmap.Height)
                    {
                        int height = Defaults.MaxPixelForProgressPic * bitmap.Height / bitmap.Width;
                        bitmap = Bitmap.CreateScaledBitmap(bitmap, Defaults.MaxPixelForProgressPic, height, true);
                    }
                    else
                    {
                        int width = Defaults.MaxPixelForProgressPic * bitmap.Width / bitmap.Height;
                        bitmap = Bitmap.CreateScaledBitmap(bitmap, width, Defaults.MaxPixelForProgressPic, true);
                    }
                }
                // Rotation runs after scaling, so the matrix works on the smaller bitmap; for 90
                // or 270 degrees the result's width and height are swapped.
                if (rotationInDegrees > 0)
                {
                    var matrix = new Matrix();
                    matrix.SetRotate(rotationInDegrees);
                    bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    // PNG is lossless, so the quality argument 0 has no effect on the output.
                    await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 0, stream);
                    orgImgByteArray = stream.ToArray();
                    stream.Flush();
                }

                // Recycling frees the native pixel memory once the encoded bytes are held in
                // orgImgByteArray.
                if(bitmap != null && !bitmap.IsRecycled)
                {
                    bitmap.Recycle();
                    bitmap = null;
                }
                
                // compress loop before submit
                var myImage = progressPictureModel.ReduceProgressImageSizeIfNecessary(orgImgByteArray);
                // The thumbnail is made from the already reduced bytes, and the upload is tagged
                // with the position id chosen in OpenImagePicker.
                progressPictureModel.UploadPicture(myImage, progressPictureModel.CreateThumbnail(myImage),
                    vm.positionPictureModelPositionId);
            }
            // Cleared whether or not the image passed the size check.
            progressPictureModel.HasDefaultPicture = false;
        }

        /// <summary>
        /// Opens a new instance of this screen through navigation and finishes the current one, so
        /// the refreshed screen replaces it.
        /// </summary>
        private async void ErrorHandling_Refresh(object sender, bool e)
        {
            await this.NavigateTo<ProgressPicsViewModel>(true);
            Finish();
        }

        /// <summary>
        /// Each tab button runs its navigation command and then finishes this activity, so Back
        /// does not return to it.
        /// </summary>
        private void btnAchi_Click(object sender, EventArgs e)
        {
            vm.ShowScorecard.Execute(null);
            Finish();
        }

        private void btnMsr_Click(object sender, EventArgs e)
        {
            vm.ShowMeasureCommand.Execute(null);
            Finish();
        }

        private void btnStats_Click(object sender, EventArgs e)
        {
            vm.ShowStatsCommand.Execute(null);
            Finish();
        }

        private void btnProgPic_Click(object sender, EventArgs e)
        {
            vm.ShowProgressPicsCommand.Execute(null);
            Finish();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            builder.Dismiss();
        }

        /// <summary>
        /// Confirms a delete: the dialog is closed first, and without a network only an alert is
        /// shown. Otherwise the picture stored in id is found across all positions, deleted on a
        /// background thread, and the UI is updated afterwards.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            builder.Dismiss();
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.AppTheme_Dialog_Alert);
                errorDialog.SetTitle("Progress Pictures");
                errorDialog.SetMessage(GetString(Resource.String.noInternetMsg));
                errorDialog.SetPositiveButton("Ok", delegate
                {
                });
                if (!IsFinishing) errorDialog.Show();
            }
            else
            {
                var positionPics = vm.ProgressPics.AllPositionPictures;
                var picture = positionPics.SelectMany(x => x.Pictures).FirstOrDefault(x => x.Id == id);
                if (picture == null) return;
                // Counted before the delete starts, so it reflects the position's pictures at the
                // moment of confirmation.
                var positionCount = positionPics.SelectMany(x => x.Pictures).Count(x => x.PositionId == picture.PositionId);
                var positionId = picture.PositionId;
                // A plain ContinueWith runs whether the delete task succeeded or faulted, and
                // RunOnUiThread moves the list changes onto the UI thread.
                Task.Run(() => picture.DeletePictureCommand.Execute(null)).ContinueWith(task =>
                {
                    RunOnUiThread(() =>
                    {
                        // If the deleted picture was the only one at its position, the position is
                        // emptied and given a placeholder; for example, a position with one
                        // picture gets a placeholder, while one with three is left as it is.
                        if (positionCount == 1)
                        {
                            picture.Parent.Pictures.Clear();

                            foreach (var a in positionPics)
                            {
                                if (a.Position.Id == positionId)
                                    CreateDefaultPicture(a);
                            }
                        }
                        
                        // Closes any open full-screen viewer after the delete; exceptions from an
                        // already closed or disposed dialog are ignored.
                        try
                        {
                            dialogFullScreenImage?.Dismiss();
                            dialogFullScreenImage?.Dispose();
                        }
                        catch
                        {
                        }
                    });
                });
            }
        }
        
        private void BtnLeaderboard_Click(object sender, EventArgs e)
        {
            vm.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Only messages with IsOpen set show the generic error alert; the alert is not shown while
        /// the activity is finishing.
        /// </summary>
        private void ShowError(ErrorOccuredMessage obj)
        {
            if (obj.IsOpen)
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.AppTheme_Dialog_Alert);
                errorDialog.SetTitle("Progress Pictures");
                errorDialog.SetMessage(GetString(Resource.String.GenericError));
                errorDialog.SetPositiveButton("Ok", delegate
                {
                });
                if (!IsFinishing) RunOnUiThread(() => errorDialog.Show());
            }
        }

        /// <summary>
        /// Any CloseSessionMessage shows the size-exceeded alert.
        /// </summary>
        private void ShowSizeExceed(CloseSessionMessage obj)
        {
            errorDialog = new AlertDialog.Builder(this, Resource.Style.AppTheme_Dialog_Alert);
            errorDialog.SetTitle("Progress Pictures");
            errorDialog.SetMessage(GetString(Resource.String.progressImageExceed));
            errorDialog.SetPositiveButton("Ok", delegate
            {
            });
            if (!IsFinishing) RunOnUiThread(() => errorDialog.Show());
        }

        /// <summary>
        /// Without storage permission it only requests it again, so the user must tap again after
        /// granting. Otherwise the position id is stored for HandleGalleryImageUpload, and TV
        /// devices use ActionGetContent while others use ActionPick, both limited to image types.
        /// </summary>
        private void OpenImagePicker(OpenImagePicker obj)
        {
            if (!PermissionHelper.CheckIfPermissionsGranted(this, PermissionHelper.externalStoragePermissions))
            {
                PermissionHelper.CheckStoragePermissions(this);
            }
            else
            {
                analyticsService.LogClick("ProgressPicsUploadFromFileButton(" + obj.PositionPictureModel.Position.Name + ")");

                vm.positionPictureModelPositionId = obj.PositionPictureModel.Position.Id;

                var imageIntent = DeviceInfo.Idiom == DeviceIdiom.TV ? new Intent(Intent.ActionGetContent) : new Intent(Intent.ActionPick);
                imageIntent.SetType("image/*");

                StartActivityForResult(imageIntent, RESULT_IMAGEPICKER);
            }
        }

        /// <summary>
        /// Only logs the click to analytics; no capture is started from this screen.
        /// </summary>
        private void TakePhoto(TakePhoto obj)
        {
            analyticsService.LogClick("ProgressPicsTakePhotoButton(" + obj.PositionPictureModel.Position.Name + ")");
        }

        /// <summary>
        /// Mirrors the loading dialog to the message's IsOpen flag.
        /// </summary>
        private void Loading(DetailOpenedMessage obj)
        {
            if (obj.IsOpen)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
            }
            else
            {
                PopupHelper.DismissLoadingDialog(this);
            }
        }

        /// <summary>
        /// Stores the id before showing the dialog, because btnOk_Click reads it after the user
        /// confirms.
        /// </summary>
        private void OpenDialog(OpenDialogMessage obj)
        {
            id = obj.Id;
            builder.Show();
        }

        /// <summary>
        /// Positions with ids 1 to 6 map to built-in drawables; any other id gets no placeholder.
        /// The PNG bytes are produced asynchronously, then the model is built on the UI thread with
        /// Id 1 and IsDefault set, and the same bytes serve as content and thumbnail.
        /// </summary>
        private void CreateDefaultPicture(PositionPictureModel item)
        {
            Bitmap? bmp = null;

            if (item.Position.Id == 1)
            {
                bmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.progImgTop1);
            }
            else if (item.Position.Id == 2)
            {
                bmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.progImgMiddle1);
            }
            else if (item.Position.Id == 3)
            {
                bmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.progImgBottom1);
            }
            else if (item.Position.Id == 4)
            {
                bmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.progImgTop2);
            }
            else if (item.Position.Id == 5)
            {
                bmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.progImgMiddle2);
            }
            else if (item.Position.Id == 6)
            {
                bmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.progImgBottom2);
            }

            if (bmp != null)
            {
                MemoryStream ms = new MemoryStream();
                bmp.CompressAsync(Bitmap.CompressFormat.Png, 100, ms)
                    .ContinueWith(task =>
                    {
                        RunOnUiThread(() =>
                        {
                            var ppm = new ProgressPicModel
                            {
                                IsLoaded = false,
                                PositionId = item.Position.Id,
                                UserId = SecurityContext.UserId,
                                CreatedOn = DateTime.Now,
                                Content = ms.ToArray(),
                                ThumbnailContent = ms.ToArray(),
                                Id = 1,
                                IsDefault = true,
                            };
                            item.Pictures.Add(ppm);
                            item.HasDefaultPicture = true;
                            ms.Close();
                            bitMapList.Add(bmp);
                            bmp.Dispose();
                        });
                    });
            }
        }

        /// <summary>
        /// Truncates toward zero; 100 dp at density 2.625 gives 262 px.
        /// </summary>
        private int ConvertDpToPixels(float dpValue)
        {
            int pxValue = (int)(dpValue * Resources.DisplayMetrics.Density);
            return pxValue;
        }

        /// <summary>
        /// Resolves a content URI to a file path through the "_data" column. It returns null when
        /// the query yields no cursor, no row, or no such column (GetColumnIndexOrThrow throws
        /// IllegalArgumentException); the cursor is closed in every case.
        /// </summary>
        private string GetPathFromURI(global::Android.Net.Uri contentUri)
        {
            string path = null;
            var c = ContentResolver.Query(contentUri, new string[] { "_data" }, null, null, null);

            if (c == null) return null;

            try
            {
                if (c.MoveToFirst())
                {
                    path = c.GetString(c.GetColumnIndexOrThrow("_data"));
                }
            }
            catch (global::Java.Lang.IllegalArgumentException)
            {
                path = null;
            }
            finally
            {
                c.Close();
            }

            return path;
        }

        /// <summary>
        /// Any other value, including normal and mirrored orientations, yields 0, so no rotation is
        /// applied.
        /// </summary>
        private int ExifToDegrees(int exifOrientation)
        {
            if (exifOrientation == 6) //ExifInterface.OrientationRotate90
            {
                return 90;
            }
            else if (exifOrientation == 3) //ExifInterface.OrientationRotate180
            {
                return 180;
            }
            else if (exifOrientation == 8) //ExifInterface.OrientationRotate270
            {
                return 270;
            }
            return 0;
        }

        /// <summary>
        /// Shows one picture in a full-screen dialog with close, download and, on TV, delete
        /// controls. Because placeholders all share Id 1, several pictures can match; they are
        /// narrowed by position. If narrowing leaves nothing, indexing throws and the catch shows a
        /// generic error toast.
        /// </summary>
        private async void ShowImageInFullSize(ShowImageInFullSizeMessage obj)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            var positionPics = vm.ProgressPics.AllPositionPictures;
            var pictures = positionPics?.SelectMany(x => x.Pictures).Where(x => x.Id == obj.Id).ToList();

            if (pictures != null && pictures.Count > 0)
            {
                try
                {
                    if (pictures.Count > 1)
                    {
                        pictures = pictures.Where(x => x.PositionId == obj.PositionId).ToList();
                    }

                    var progressPicModel = pictures[0];
                    // Full-size content is fetched before decoding, since the list may hold only
                    // thumbnails.
                    await progressPicModel.GetContentImage();

                    var pictureData = progressPicModel.Content;
                    if (pictureData != null)
                    {

                        PopupHelper.DismissLoadingDialog(this);

                        // Set before the details view model is created and used by the download
                        // button.
                        SessionContext.SelectedProgressPic = progressPicModel;

                        var viewModelProgressPicDetails = new ProgressPicDetailsViewModel();

                        Bitmap? pictureBitmap = BitmapFactory.DecodeByteArray(pictureData, 0, pictureData.Length);

                        dialogFullScreenImage = new Dialog(this, Resource.Style.FullScreenDialogStyle);
                        // Clearing DimBehind and using a transparent background leaves the screen
                        // behind undimmed around the image.
                        dialogFullScreenImage.Window.ClearFlags(WindowManagerFlags.DimBehind);
                        dialogFullScreenImage.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                        dialogFullScreenImage.SetContentView(Resource.Layout.OpenImageInFullScreenLayout);

                        var ivFullScreen = dialogFullScreenImage.FindViewById<ImageView>(Resource.Id.ivFullScreen);
                        var ivDownload = dialogFullScreenImage.FindViewById<ImageView>(Resource.Id.ivDownload);
                        var ivClose = dialogFullScreenImage.FindViewById<ImageView>(Resource.Id.ivClose);
                        var ivDelete = dialogFullScreenImage.FindViewById<ImageView>(Resource.Id.ivDelete);

                        ivFullScreen.SetImageBitmap(pictureBitmap);
                        
                        // Placeholders carry Id 1, so they cannot be downloaded.
                        if (progressPicModel.Id == 1)
                        {
                            ivDownload.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            ivDownload.Click += async (sender, e) =>
                            {
                                // Disabled on the first tap, so one dialog saves the picture at
                                // most once; the toast follows after the save finishes.
                                ivDownload.Enabled = false;
                                await Task.Run(() => viewModelProgressPicDetails.DoSavePicCommand());
                                PopupHelper.ShowToast(this, GetString(Resource.String.PhotoSavedMessage), ToastLength.Long);
                            };
                        }

                        ivClose.Click += (sender, e) =>
                        {
                            try
                            {
                                dialogFullScreenImage?.Dismiss();
                                dialogFullScreenImage?.Dispose();
                            }
                            catch
                            {
                            }
                        };

                        // The delete icon is made visible only on TV and routes through the
                        // picture's own open-dialog command; on other devices it keeps its layout
                        // visibility.
                        if (DeviceInfo.Idiom == DeviceIdiom.TV)
                        {
                            ivDelete.Visibility = ViewStates.Visible;
                            ivDelete.Click += (sender, e) =>
                            {
                                progressPicModel.OpenDialogCommand.Execute(null);
                            };
                        }

                        dialogFullScreenImage.Show();

                    }
                    else
                    {
                        PopupHelper.DismissLoadingDialog(this);
                    }


                }
                catch (Exception)
                {
                    dialogFullScreenImage?.Dismiss();
                    PopupHelper.DismissLoadingDialog(this);
                    PopupHelper.ShowToast(this, GetString(Resource.String.GenericError), ToastLength.Long);
                }
            }
            else
            {
                PopupHelper.DismissLoadingDialog(this);
            }
        }
    }
}
