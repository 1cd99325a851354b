/*
 * Shows a modal progress dialog that downloads a piece of content and its side files, then records
 * the stored file names on the matching model. Each constructor takes its URLs from one source:
 * the session's workout details, a TV details view model, or a nutrition video, recipe or PDF view
 * model. It also sets nutritionType and isWorkout, which Download switches on to choose which
 * files to fetch at the same time through DownloadSupport.DownloadContent. One shared progress
 * reporter drives the bar, Download_OnFinish restores the host screen's buttons and closes the
 * dialog, and Cancel_OnClick cancels the shared token. A nested broadcast receiver handles the
 * system DownloadManager's completion broadcasts for a workout and moves the finished files into
 * internal storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Java.IO;
using Java.Nio.Channels;
using AndroidX.Core.App;
using NotificationCompat = AndroidX.Core.App.NotificationCompat;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using File = Java.IO.File;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Dialog fragment that starts its download as soon as it is created and closes itself on
    /// success, failure or cancel. The caller's views passed to the constructors are changed
    /// directly from here.
    /// </summary>
    public class DownloadingFragment : DialogFragment
    {
        private readonly Activity activity;
        /// <summary>
        /// Raw PDF bytes, set only by the PDF constructor. In that case they are written to disk
        /// instead of being downloaded.
        /// </summary>
        private readonly byte[] file;
        private readonly string previewUrl;
        private readonly string url;
        /// <summary>
        /// Recipe instructions and nutrition-facts URLs, set only by the recipe constructor.
        /// Download fetches both in the Recipe case.
        /// </summary>
        private readonly string instrUrl;
        private readonly string factUrl;
        private readonly string directory;
        private readonly string thumbUrl;
        /// <summary>
        /// Set once state has been saved. When the fragment is recreated from that state, OnCreate
        /// closes it at once instead of starting a second download.
        /// </summary>
        private bool isBackgrounded;
        /// <summary>
        /// Highest percentage shown so far. The bar only moves forward, so late or repeated
        /// progress reports are ignored.
        /// </summary>
        private int previousPercentage;
        /// <summary>
        /// Created anew by each Download call. Every download task and Cancel_OnClick share its
        /// token.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private readonly bool isWorkout;
        /// <summary>
        /// One reporter is shared by every download that is given it. Progress_OnProgressChanged is
        /// attached when the dialog is built and detached on finish or cancel.
        /// </summary>
        private readonly Progress<DownloadBytesProgress> progressReporter = new Progress<DownloadBytesProgress>();
        private readonly NutritionDetailsViewModel nutritionDetailsViewModel;
        private readonly NutritionPdfDetailsViewModel nutritionPdfDetailsViewModel;
        private readonly PriverenDetailsViewModel priverenDetailsViewModel;
        private readonly NutritionVideoDetailsViewModel nutritionVideoDetailsViewModel;
        private readonly View downloadingIndicatorLayout;
        private readonly Button btnDeleteWorkout;
        private readonly ImageButton ibDownload;
        /// <summary>
        /// Null for the workout and TV constructors. Download's switch then uses isWorkout to tell
        /// those two apart.
        /// </summary>
        private readonly NutritionType? nutritionType;
        private ProgressBar progressBar;
        private TextView tvPercentage;

        /// <summary>
        /// Static, so it is shared by every instance. The receiver uses it to clear all
        /// notifications once a workout batch completes; a null value is skipped.
        /// </summary>
        private static NotificationManager NotificationManager { get; set; }
        private readonly View btnStartSession;

        /// <summary>
        /// Parameterless constructor that the fragment framework needs to recreate the fragment.
        /// Every field stays unset, which OnCreate covers by dismissing when the saved flag is
        /// present.
        /// </summary>
        public DownloadingFragment()
        {
        }

        public DownloadingFragment(Activity activity, string directory, ImageButton ibDownload, Button btnDeleteWorkout,
            View vDownloadingIndicatorLayout = null, View btnStartSession = null)
        {
            // Uses the fragment's own Activity if it is already set, otherwise the activity passed
            // in. The same pattern appears in each constructor.
            this.activity = Activity ?? activity;
            this.directory = directory;
            // The workout constructor reads its URLs from the static
            // SessionContext.WorkoutDetails, so that must be populated before this runs.
            this.thumbUrl = SessionContext.WorkoutDetails.ImageUrl;
            this.url = SessionContext.WorkoutDetails.DownloadUrl;
            this.previewUrl = SessionContext.WorkoutDetails.DownloadPreviewUrl;
            this.ibDownload = ibDownload;
            this.btnDeleteWorkout = btnDeleteWorkout;
            // A null nutritionType together with isWorkout true sends Download into the workout
            // branch of case null.
            this.nutritionType = null;
            this.isWorkout = true;
            this.downloadingIndicatorLayout = vDownloadingIndicatorLayout;

            this.btnStartSession = btnStartSession;
        }

        public DownloadingFragment(Activity activity, string directory, PriverenDetailsViewModel priverenDetailsViewModel,
            ImageButton ibDownload)
        {
            this.activity = Activity ?? activity;
            this.directory = directory;
            this.thumbUrl = priverenDetailsViewModel.TvDetails.ImageUrl;
            this.url = priverenDetailsViewModel.TvDetails.DownloadUrl;
            this.previewUrl = priverenDetailsViewModel.TvDetails.DownloadPreviewUrl;
            this.priverenDetailsViewModel = priverenDetailsViewModel;
            this.ibDownload = ibDownload;
            this.nutritionType = null;
            // The TV constructor also leaves nutritionType null, but isWorkout false sends
            // Download into the second branch of case null.
            this.isWorkout = false;
        }

        public DownloadingFragment(Activity activity, string directory,
            NutritionVideoDetailsViewModel nutritionVideoDetailsViewModel, ImageButton ibDownload,
            NutritionType nutritionType)
        {
            this.activity = Activity ?? activity;
            this.directory = directory;
            this.thumbUrl = nutritionVideoDetailsViewModel.NutritionVideo.ImageUrl;
            // No preview URL is kept for nutrition videos, so Download stores an empty preview
            // name for them.
            this.url = nutritionVideoDetailsViewModel.NutritionVideo.VideoUrl;
            this.nutritionVideoDetailsViewModel = nutritionVideoDetailsViewModel;
            this.ibDownload = ibDownload;
            this.nutritionType = nutritionType;
            this.isWorkout = false;
        }

        public DownloadingFragment(Activity activity, string directory,
            NutritionDetailsViewModel nutritionDetailsViewModel, ImageButton ibDownload, NutritionType nutritionType)
        {
            this.activity = Activity ?? activity;
            this.directory = directory;
            this.nutritionDetailsViewModel = nutritionDetailsViewModel;
            this.thumbUrl = nutritionDetailsViewModel.NutritionRecipe.ImageUrl;
            this.url = nutritionDetailsViewModel.NutritionRecipe.VideoUrl;
            this.instrUrl = nutritionDetailsViewModel.NutritionRecipe.InstructionsUrl;
            this.factUrl = nutritionDetailsViewModel.NutritionRecipe.NutritionUrl;
            this.ibDownload = ibDownload;
            this.nutritionType = nutritionType;
            this.isWorkout = false;
        }

        public DownloadingFragment(Activity activity, string directory,
            NutritionPdfDetailsViewModel nutritionPdfDetailsViewModel, ImageButton ibDownload, NutritionType nutritionType)
        {
            this.activity = Activity ?? activity;
            this.directory = directory;
            this.nutritionPdfDetailsViewModel = nutritionPdfDetailsViewModel;
            this.thumbUrl = nutritionPdfDetailsViewModel.NutritionPdf.ImageUrl;
            // PDF content arrives as bytes already in memory. The url stays null and only the
            // thumbnail is downloaded.
            this.file = nutritionPdfDetailsViewModel.NutritionPdf.Content;
            this.ibDownload = ibDownload;
            this.nutritionType = nutritionType;
            this.isWorkout = false;
        }

        /// <summary>
        /// Async void, so any exception from Download is swallowed here, and the fragment's
        /// creation does not wait for the download to finish.
        /// </summary>
        public override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The |= keeps a flag already set on this instance. The saved bundle can only turn the
            // flag on, never off.
            this.isBackgrounded |= savedInstanceState?.GetBoolean("isBackgrounded", false) == true;

            if (!this.isBackgrounded)
            {
                try
                {
                    await Download();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // ShowsDialog is turned off before Dismiss, so a recreated fragment with no URLs
                // never shows an empty dialog.
                this.ShowsDialog = false;
                this.Dismiss();
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Builds the dialog from the stored activity, not from the fragment's context. This is
            // why the constructors capture an activity.
            AlertDialog.Builder builder = new AlertDialog.Builder(this.activity);

            View view = this.activity.LayoutInflater.Inflate(Resource.Layout.download_progress_bar, null);

            this.progressBar = view.FindViewById<ProgressBar>(Resource.Id.pgbDownloadCompletionPercentage);
            this.progressBar.Progress = 0;
            // The progress handler is attached only here, once the bar and label exist. Reports
            // that arrive earlier are not shown.
            this.progressReporter.ProgressChanged += this.Progress_OnProgressChanged;

            this.tvPercentage = view.FindViewById<TextView>(Resource.Id.tvDownloadingCompletionPercentage);

            // The dialog can't be cancelled by back or by an outside touch. The negative button is
            // the only user path to Cancel_OnClick.
            builder.SetView(view)
                .SetNegativeButton("Cancel", this.Cancel_OnClick)
                .SetCancelable(false);
            var dialog = builder.Create();
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Marks this instance as backgrounded as well as writing the flag. A later OnCreate on
            // a recreated instance then reads true from the bundle.
            this.isBackgrounded = true;
            outState.PutBoolean("isBackgrounded", true);
        }

        private void Progress_OnProgressChanged(object sender, DownloadBytesProgress args)
        {
            try
            {
                // PercentComplete is a fraction. For example, 0.456 × 100 = 45.6 truncates to 45.
                int percentage = (int)(100.0f * args.PercentComplete);

                // Caps what is shown at 99 and only ever moves forward. If previousPercentage is
                // 45, a report of 45 or 44 is dropped, 46 is shown, and 100 is never shown here,
                // because Download_OnFinish sets the full bar.
                if (percentage <= 99 && percentage > this.previousPercentage)
                {
                    // Reports may arrive off the UI thread, so the view updates are posted to it.
                    // previousPercentage is updated right away, before the posted update runs.
                    this.activity.RunOnUiThread(() =>
                    {
                        this.progressBar.Progress = (int)(100.0f * args.PercentComplete);
                        this.tvPercentage.Text = $@"{percentage}%";
                    });

                    this.previousPercentage = percentage;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called after the stored names are recorded on the model. It restores the host screen's
        /// delete, download and start controls and shows the full bar.
        /// </summary>
        private void Download_OnFinish()
        {
            try
            {
                this.activity.RunOnUiThread(() =>
                {
                    if (this.btnDeleteWorkout != null)
                        this.btnDeleteWorkout.Visibility = ViewStates.Visible;

                    if (this.progressBar != null)
                        this.progressBar.Progress = 100;

                    if (this.downloadingIndicatorLayout != null)
                        this.downloadingIndicatorLayout.Visibility = ViewStates.Gone;

                    // Detaching the handler means that progress reports still in flight from other
                    // downloads can't touch the bar after the dialog is gone.
                    if (this.progressReporter != null)
                        this.progressReporter.ProgressChanged -= this.Progress_OnProgressChanged;
                    this.ibDownload.Visibility = ViewStates.Visible;
                    // The download button switches to a delete icon, so the host screen treats the
                    // content as downloaded.
                    this.ibDownload.SetImageResource(Resource.Drawable.ic_delete_primary);

                    if (this.btnStartSession != null)
                    {
                        btnStartSession.Visibility = ViewStates.Visible;
                        btnStartSession.Enabled = true;
                    }
                    
                    // DismissAllowingStateLoss lets the dialog close even if the activity has
                    // already saved its state, which can happen while the download runs in the
                    // background.
                    this.DismissAllowingStateLoss();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restores the host controls and cancels every task that shares the token. The dialog is
        /// dismissed only when a token source exists, which means Download has started.
        /// </summary>
        private void Cancel_OnClick(object sender, DialogClickEventArgs args)
        {
            if(this.downloadingIndicatorLayout != null)
                this.downloadingIndicatorLayout.Visibility = ViewStates.Gone;

            if (this.ibDownload != null)
                this.ibDownload.Visibility = ViewStates.Visible;

            if(this.progressReporter != null)
                this.progressReporter.ProgressChanged -= this.Progress_OnProgressChanged;

            if(this.cancellationTokenSource != null)
            {
                // Cancelling the token reaches every DownloadContent call in the current Download.
                // Their outcome then flows through Download's catch blocks.
                this.cancellationTokenSource.Cancel();

                if (this.ibDownload != null)
                    this.ibDownload.Enabled = true;
                this.Dismiss();
            }

            if (this.btnStartSession != null)
                this.btnStartSession.Enabled = true;
        }

        /// <summary>
        /// Starts every file for the current content type concurrently, waits for all of them, and
        /// then, only if the model is present and results are complete, stores the returned names
        /// on it on the UI thread. Any exception, or a missing model, dismisses the dialog instead.
        /// </summary>
        private async Task Download()
        {
            if (this.ibDownload != null)
                this.ibDownload.Visibility = ViewStates.Gone;

            if(this.downloadingIndicatorLayout != null)
                this.downloadingIndicatorLayout.Visibility = ViewStates.Visible;
            this.cancellationTokenSource = new CancellationTokenSource();
            List<Task<string>> taskList = new List<Task<string>>();

            try
            {
                // Recipe, Video and Pdf come from the nutrition constructors. Null covers both
                // workout and TV, and any other value does nothing.
                switch (this.nutritionType)
                {
                    case NutritionType.Recipe:
                        // Stays null when the recipe has no video URL. That decides both the list
                        // length and which task gets the progress reporter.
                        Task<string> fileGuid0 = null;
                        string filename0 = string.Empty;

                        if (!string.IsNullOrWhiteSpace(this.url))
                        {
                            fileGuid0 = DownloadSupport.DownloadContent(
                                this.directory, this.progressReporter, this.url, this.cancellationTokenSource.Token);
                        }

                        Task<string> thumbnailUrl0 =
                            DownloadSupport.DownloadContent(this.directory, null,
                                this.thumbUrl, this.cancellationTokenSource.Token);

                        Task<string> facts =
                            DownloadSupport.DownloadContent(
                                this.directory, null, this.factUrl, this.cancellationTokenSource.Token);

                        // Only one recipe download reports progress: the video if there is one,
                        // otherwise the instructions file.
                        Task<string> instructions = DownloadSupport.DownloadContent(
                            this.directory, fileGuid0 == null ? this.progressReporter : null, this.instrUrl,
                            this.cancellationTokenSource.Token);

                        // The order fixes the result indexes: 0 thumbnail, 1 facts, 2
                        // instructions, 3 video (if present).
                        taskList.Add(thumbnailUrl0);
                        taskList.Add(facts);
                        taskList.Add(instructions);

                        if (fileGuid0 != null)
                            taskList.Add(fileGuid0);

                        string[] results0 = await Task.WhenAll(taskList);

                        // With no video, results0 has three entries and filename0 stays an empty
                        // string rather than null, so the store below still runs.
                        if (results0.Length == 4)
                            filename0 = results0[3];

                        if (results0.Length >= 3 && filename0 != null && this.nutritionDetailsViewModel?.NutritionRecipe != null)
                        {
                            // Stores instructions, video, thumbnail and facts in that argument
                            // order, matching the indexes set when the tasks were added.
                            this.activity.RunOnUiThread(() => this.nutritionDetailsViewModel.NutritionRecipe.StoreInternally(
                                results0[2], filename0, results0[0], results0[1]));
                            // Reloads the recipe details on a worker thread after the store has
                            // been posted. Download_OnFinish runs only after that reload finishes.
                            await Task.Run(() =>
                                this.nutritionDetailsViewModel.GetRecipeDetails(this.nutritionDetailsViewModel.NutritionId));
                            this.Download_OnFinish();
                        }
                        else
                        {
                            this.Dismiss();
                        }

                        break;

                    case NutritionType.Video:
                        Task<string> fileGuid1 = DownloadSupport.DownloadContent(
                            this.directory, this.progressReporter, this.url, this.cancellationTokenSource.Token);

                        Task<string> thumbnailUrlGuid =
                            DownloadSupport.DownloadContent(this.directory, null, 
                                this.thumbUrl, this.cancellationTokenSource.Token);

                        // Result index 0 is the video and index 1 is the thumbnail.
                        taskList.Add(fileGuid1);
                        taskList.Add(thumbnailUrlGuid);

                        string[] results1 = await Task.WhenAll(taskList);

                        // Nutrition videos have no preview, so an empty string fills the preview
                        // slot of StoreInternally.
                        string previewGuid1 = string.Empty;

                        if (results1.Length >= 2 && this.nutritionVideoDetailsViewModel?.NutritionVideo != null)
                        {
                            this.activity.RunOnUiThread(() =>
                                this.nutritionVideoDetailsViewModel.NutritionVideo.StoreInternally(previewGuid1,
                                    results1[0], results1[1]));
                            this.Download_OnFinish();
                        }
                        else
                        {
                            this.Dismiss();
                        }

                        break;

                    case NutritionType.Pdf:
                        // The PDF gets a fresh GUID name under
                        // SessionContext.DownloadedContentBasePath, not under this.directory. Each
                        // download therefore writes a new file.
                        Guid fileGuid2 = Guid.NewGuid();
                        string filename2 = Path.Combine(SessionContext.DownloadedContentBasePath,
                            fileGuid2 + ".pdf");
                        FileOutputStream fos = new FileOutputStream(filename2);
                        // The whole byte array is written before the thumbnail request starts.
                        // Here the steps run one after another, not concurrently.
                        await fos.WriteAsync(this.file);
                        fos.Close();

                        // The thumbnail gets the progress reporter because it is the only download
                        // in this case. ConfigureAwait(false) lets the rest continue off the UI
                        // thread, so the store is posted with RunOnUiThread.
                        var thumbnailUrl2 = await DownloadSupport.DownloadContent(
                            this.directory, this.progressReporter,
                            this.thumbUrl, this.cancellationTokenSource.Token).ConfigureAwait(false);

                        string previewGuid2 = string.Empty;

                        // A null thumbnail name, or a missing PDF model, dismisses the dialog
                        // without storing. The PDF file already written stays on disk.
                        if (thumbnailUrl2 != null && this.nutritionPdfDetailsViewModel?.NutritionPdf != null)
                        {
                            this.activity.RunOnUiThread(() =>
                                this.nutritionPdfDetailsViewModel.NutritionPdf.StoreInternally(previewGuid2,
                                    filename2, thumbnailUrl2));
                            this.Download_OnFinish();
                        }
                        else
                        {
                            this.Dismiss();
                        }

                        break;

                    // Null nutritionType covers both the workout and the TV constructors, and
                    // isWorkout picks the branch.
                    case null:
                        if (this.isWorkout)
                        {
                            try
                            {
                                Task<string> contentGuid = DownloadSupport.DownloadContent(
                                    this.directory, this.progressReporter, this.url, this.cancellationTokenSource.Token);

                                Task<string> thumbnailGuid = DownloadSupport.DownloadContent(
                                    this.directory, null, this.thumbUrl, this.cancellationTokenSource.Token);

                                // Content is index 0 and thumbnail is index 1. A preview, when its
                                // URL is set, becomes index 2.
                                taskList.Add(contentGuid);
                                taskList.Add(thumbnailGuid);

                                string previewResult = string.Empty;

                                // Without a preview URL only two results come back and
                                // previewResult stays an empty string, which still passes the null
                                // check below.
                                if (!string.IsNullOrWhiteSpace(previewUrl))
                                {
                                    Task<string> previewGuid = DownloadSupport.DownloadContent(
                                        this.directory, null, this.previewUrl, this.cancellationTokenSource.Token);

                                    taskList.Add(previewGuid);
                                }

                                string[] results = await Task.WhenAll(taskList);

                                if (results.Length == 3)
                                    previewResult = results[2];

                                if (results.Length >= 2 && previewResult != null && SessionContext.WorkoutDetails != null)
                                {
                                    // Uses the fragment's Activity property here, where the other
                                    // branches use the captured activity field.
                                    Activity.RunOnUiThread(() => 
                                        SessionContext.WorkoutDetails.StoreInternally(previewResult, results[0],
                                            results[1]));
                                    this.Download_OnFinish();
                                }
                                else
                                {
                                    this.Dismiss();
                                }
                            }
                            catch (Exception ex)
                            {
                                this.Dismiss();
                            }
                        }
                        else
                        {
                            try
                            {
                                // URLs are read again from TvDetails rather than from the fields
                                // copied in the constructor. The previewUrl field still decides
                                // whether a preview is fetched.
                                Task<string> contentGuid = DownloadSupport.DownloadContent(
                                    this.directory, this.progressReporter,
                                    this.priverenDetailsViewModel.TvDetails.DownloadUrl,
                                    this.cancellationTokenSource.Token);

                                Task<string> thumbnailGuid = DownloadSupport.DownloadContent(
                                    this.directory, null, 
                                    this.priverenDetailsViewModel.TvDetails.ImageUrl,
                                    this.cancellationTokenSource.Token);

                                taskList.Add(contentGuid);
                                taskList.Add(thumbnailGuid);

                                string previewResult = string.Empty;

                                if (!string.IsNullOrWhiteSpace(previewUrl))
                                {
                                    // Here the preview also receives the progress reporter, so
                                    // reports from both content and preview drive the same bar.
                                    // The rising-only check in Progress_OnProgressChanged keeps it
                                    // from jumping back.
                                    Task<string> previewGuid = DownloadSupport.DownloadContent(
                                        this.directory, this.progressReporter,
                                        this.priverenDetailsViewModel.TvDetails.DownloadPreviewUrl,
                                        this.cancellationTokenSource.Token);

                                    taskList.Add(previewGuid);
                                }

                                string[] results = await Task.WhenAll(taskList);

                                if (results.Length == 3)
                                    previewResult = results[2];

                                if (results.Length >= 2 && previewResult != null && this.priverenDetailsViewModel?.TvDetails != null)
                                {
                                    this.activity.RunOnUiThread(() =>
                                    {
                                        // The final false argument is passed only for TV details.
                                        // Its meaning depends on StoreInternally, which is defined
                                        // on the model.
                                        this.priverenDetailsViewModel.TvDetails.StoreInternally(
                                            previewResult,
                                            results[0],
                                            results[1],
                                            false
                                        );
                                    });

                                    this.Download_OnFinish();
                                }
                                else
                                {
                                    this.Dismiss();
                                }
                            }
                            catch (Exception ex)
                            {
                                this.Dismiss();
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the switch, including a failed file write in the PDF case,
                // closes the dialog without changing the host controls.
                this.Dismiss();
            }
        }

        /// <summary>
        /// Tracks a batch of system DownloadManager requests for a workout. When every tracked id
        /// has completed successfully, it moves the files into internal storage, stores their paths
        /// on the session's workout details and unregisters itself.
        /// </summary>
        public class DownloadManagerWorkoutBroadcastReceiver : BroadcastReceiver
        {
            private readonly Activity context;
            private readonly DownloadManager downloadManager;
            /// <summary>
            /// Maps each finished download id to its local file path. It later holds the moved
            /// path, or null for a file that never arrived.
            /// </summary>
            private readonly IDictionary<long, string> downloadUris;
            private readonly Action<object, EventArgs> onDownloadFinishCallback;
            /// <summary>
            /// Pairs each download id with a done flag. Position matters: entry 0 is the video, 1
            /// the preview, 2 the thumbnail.
            /// </summary>
            private List<KeyValuePair<long, bool>> DownloadIds { get; set; }

            public DownloadManagerWorkoutBroadcastReceiver(Activity context,
                Action<object, EventArgs> onDownloadFinish = null)
            {
                this.context = context;
                this.downloadManager = DownloadSupport.GetDownloadManager(context);
                this.downloadUris = new Dictionary<long, string>();
                this.onDownloadFinishCallback = onDownloadFinish;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // Returns early when there are no tracked ids, so a broadcast that arrives before
                // any are set does nothing.
                if (intent == null || this.DownloadIds == null || this.DownloadIds.Count <= 0)
                    return;

                if ("android.intent.action.DOWNLOAD_COMPLETE".Equals(intent.Action))
                {
                    long[] downloadIds = new long[this.DownloadIds.Count];

                    for (int i = 0; i < this.DownloadIds.Count; i++)
                    {
                        downloadIds[i] = this.DownloadIds[i].Key;
                    }

                    // The id of the single download this broadcast is about. 0 is returned if the
                    // extra is missing and matches no real id.
                    long downloadId = intent.GetLongExtra(DownloadManager.ExtraDownloadId, 0);
                    // Queries every tracked id, but only the row whose id equals the broadcast's
                    // id is marked done. Each broadcast completes at most one entry.
                    DownloadManager.Query query = new DownloadManager.Query().SetFilterById(downloadIds);
                    ICursor cursor = this.downloadManager.InvokeQuery(query);

                    if (cursor.MoveToFirst())
                    {
                        do
                        {
                            // Rows that are not successful are skipped, so a failed download never
                            // marks its entry done and the batch never completes.
                            if ((int)DownloadStatus.Successful == cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)))
                            {
                                for (int i = 0; i < this.DownloadIds.Count; i++)
                                {
                                    if (this.DownloadIds[i].Key == downloadId &&
                                        cursor.GetLong(cursor.GetColumnIndex(DownloadManager.ColumnId)) == downloadId)
                                    {
                                        this.DownloadIds[i] = new KeyValuePair<long, bool>(
                                            this.DownloadIds[i].Key, true);

                                        string downloadedFilePath =
                                            cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnLocalUri));

                                        if (downloadedFilePath.Contains("file:///"))
                                        {
                                            downloadedFilePath = downloadedFilePath.Split("file://")[1];
                                        }

                                        // The first path recorded for an id is kept, so a repeated
                                        // broadcast for the same id leaves it unchanged.
                                        if (!this.downloadUris.ContainsKey(this.DownloadIds[i].Key))
                                        {
                                            this.downloadUris.Add(this.DownloadIds[i].Key, downloadedFilePath);
                                        }
                                    }
                                }
                            }
                        } while (cursor.MoveToNext());
                    }

                    // The batch counts as done only when every entry's flag is true. One pending
                    // download holds everything back.
                    bool areAllDownloaded = true;
                    foreach (KeyValuePair<long, bool> item in this.DownloadIds)
                    {
                        if (!item.Value)
                            areAllDownloaded = false;
                    }

                    if (areAllDownloaded)
                    {
                        NotificationManager?.CancelAll();

                        if(SessionContext.WorkoutDetails != null)
                        {
                            try
                            {
                                File vidFile = null;
                                File prevFile = null;
                                File thumbFile = null;

                                // Ids with no recorded path are added with a null value, so the
                                // indexer reads and writes below find a key instead of throwing.
                                if (this.downloadUris.ContainsKey(this.DownloadIds[0].Key))
                                {
                                    vidFile = new File(this.downloadUris[this.DownloadIds[0].Key]);
                                }
                                else
                                {
                                    this.downloadUris.Add(this.DownloadIds[0].Key, null);
                                }

                                if (this.downloadUris.ContainsKey(this.DownloadIds[1].Key))
                                {
                                    prevFile = new File(this.downloadUris[this.DownloadIds[1].Key]);
                                }
                                else
                                {
                                    this.downloadUris.Add(this.DownloadIds[1].Key, null);
                                }

                                if (this.downloadUris.ContainsKey(this.DownloadIds[2].Key))
                                {
                                    thumbFile = new File(this.downloadUris[this.DownloadIds[2].Key]);
                                }
                                else
                                {
                                    this.downloadUris.Add(this.DownloadIds[2].Key, null);
                                }

                                // Each present file is copied into internal storage and its source
                                // is deleted. Null files stay null and are stored as null paths.
                                var movedVidFile = MoveFileToInternalStorage(vidFile);
                                var movedPrevFile = MoveFileToInternalStorage(prevFile);
                                var movedThumbFile = MoveFileToInternalStorage(thumbFile);
                                this.downloadUris[this.DownloadIds[0].Key] = movedVidFile?.AbsolutePath;
                                this.downloadUris[this.DownloadIds[1].Key] = movedPrevFile?.AbsolutePath;
                                this.downloadUris[this.DownloadIds[2].Key] = movedThumbFile?.AbsolutePath;
                            }
                            catch (Exception ex)
                            {
                            }
                            finally
                            {
                                // The finish callback runs before the store is posted to the UI
                                // thread, and it gets null for both sender and arguments.
                                this.onDownloadFinishCallback?.Invoke(null, null);

                                // Arguments go in the order preview, content, thumbnail, as in
                                // the other store calls. If the moves threw,
                                // each path is whatever the receiver recorded before, or null.
                                this.context.RunOnUiThread(() => SessionContext.WorkoutDetails.StoreInternally(
                                    this.downloadUris[this.DownloadIds[1].Key], this.downloadUris[this.DownloadIds[0].Key],
                                    this.downloadUris[this.DownloadIds[2].Key]));
                            }
                        }

                        // Clearing the shared id list and unregistering mean that this receiver
                        // handles only one completed batch.
                        DownloadSupport.DownloadIds = null;
                        context.UnregisterReceiver(this);
                    }
                }
            }

            /// <summary>
            /// Copies the file to the same name under SessionContext.DownloadedContentBasePath with
            /// one channel transfer and then deletes the source. A file already at that path is
            /// overwritten.
            /// </summary>
            private File MoveFileToInternalStorage(File file)
            {
                if (file == null)
                    return null;

                File destinationFile = new File(SessionContext.DownloadedContentBasePath, file.Name);
                FileChannel outputChannel = null;
                FileChannel inputChannel = null;

                try
                {
                    outputChannel = new FileOutputStream(destinationFile).Channel;
                    inputChannel = new FileInputStream(file).Channel;
                    // A single TransferTo call with the source's full size as the byte count.
                    inputChannel.TransferTo(0, inputChannel.Size(), outputChannel);
                    inputChannel.Close();
                    file.Delete();
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    if (inputChannel != null)
                        inputChannel.Close();
                    
                    if (outputChannel != null)
                        outputChannel.Close();
                }

                // The destination is returned even when the copy threw, so the caller stores that
                // path whether or not the file was written.
                return destinationFile;
            }
        }
    }
}
