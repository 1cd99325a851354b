/*
 * Shows and dismisses dialogs, loading spinners and toasts for an activity, keeping each open
 * popup in a static field so a later call can find and close it. The public methods do their view
 * work on the UI thread through RunOnUiThread, directly or through ShowAlertDialog, and swallow
 * any exception inside, so a failure leaves the screen as it was and never reaches the caller. The
 * show methods for the alert, loading, HRM loading and list dialogs first call their matching
 * dismiss method, so only one of each kind is held at a time. The dismiss methods null the fields
 * after closing. DismissAll and Flush close the alert, marketing-email and loading dialogs
 * together.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FFImageLoading;

namespace FenveTro.Android.Support
{
    public static class PopupHelper
    {
        /// <summary>
        /// Shared by ShowAlertDialog and ShowCustomDialog: whichever ran last owns these two, and
        /// DismissAlertDialog closes that one.
        /// </summary>
        static AlertDialog.Builder alertDialogBuilder = null;
        static Dialog dialog = null;

        /// <summary>
        /// Marketing-email dialog pair; in this class it is only dismissed and cleared, by
        /// DismissMarketingEmailDialog, DismissAll and Flush.
        /// </summary>
        static AlertDialog.Builder alertDialogBuilderMarketingEmail = null;
        static AlertDialog alertDialogMarketingEmail = null;

        /// <summary>
        /// Each loading dialog keeps its AnimationDrawable alongside it so the dismiss methods can
        /// stop the spinner before closing the dialog.
        /// </summary>
        static Dialog dialogLoading = null;
        static AnimationDrawable adLoading = null;
        static Dialog dialogLoadingHrm = null;
        static AnimationDrawable adLoadingHrm = null;
        /// <summary>
        /// Delete-confirmation dialog; none of the dismiss methods here reset it, and its own Yes
        /// and No buttons close it.
        /// </summary>
        static Dialog dialogDeleteMessage = null;

        /// <summary>
        /// Builder and dialog for the plain list and the full-screen calendar list, each pair reset
        /// by its own dismiss method.
        /// </summary>
        static AlertDialog.Builder alertDialogBuilderListDialog;
        static AlertDialog.Builder alertDialogBuilderCalendarListDialog;
        static AlertDialog alertDialogListDialog;
        static AlertDialog alertDialogCalendarListDialog;
        /// <summary>
        /// Builds a non-cancelable alert with up to three buttons and an optional inflated view,
        /// replacing any alert already held. It returns the dialog field as it stands when the
        /// method returns. Called on the UI thread, RunOnUiThread runs the lambda at once and this
        /// is the new dialog. Called from another thread, the lambda is only queued, so the value
        /// may be the previous dialog or null.
        /// </summary>
        public static Dialog ShowAlertDialog(Activity activity, string title = "", string message = "",
            string positiveButtonText = "OK", EventHandler<DialogClickEventArgs> positiveButtonCallback = null,
            string negativeButtonText = "", EventHandler<DialogClickEventArgs> negativeButtonCallback = null,
            string neutralButtonText = "", EventHandler<DialogClickEventArgs> neutralButtonCallback = null,
            int viewResourceId = -1)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    // The dismiss runs synchronously here because this is already the UI thread,
                    // so the old alert is closed before the new builder overwrites the fields.
                    DismissAlertDialog(activity);

                    // Default handler for any button given text but no callback; besides closing
                    // the dialog it clears the shared fields.
                    EventHandler<DialogClickEventArgs> dismissCallback = (sender, de) =>
                    {
                        DismissAlertDialog(activity);
                    };

                    alertDialogBuilder = new AlertDialog.Builder(activity, Resource.Style.CustomAlertDialog);
                    // Back presses and outside taps cannot close it; only a button or a dismiss
                    // call can.
                    alertDialogBuilder.SetCancelable(false);
                    alertDialogBuilder.SetTitle(title);
                    alertDialogBuilder.SetMessage(message);

                    // Blank or whitespace text omits the button, so with the default empty texts
                    // only the positive OK button appears.
                    if (!string.IsNullOrWhiteSpace(positiveButtonText))
                    {
                        alertDialogBuilder.SetPositiveButton(positiveButtonText, positiveButtonCallback ?? dismissCallback);
                    }

                    if (!string.IsNullOrWhiteSpace(negativeButtonText))
                    {
                        alertDialogBuilder.SetNegativeButton(negativeButtonText, negativeButtonCallback ?? dismissCallback);
                    }

                    if (!string.IsNullOrWhiteSpace(neutralButtonText))
                    {
                        alertDialogBuilder.SetNeutralButton(neutralButtonText, neutralButtonCallback ?? dismissCallback);
                    }

                    // The default of -1 means no custom view; zero is skipped as well.
                    if (viewResourceId > 0)
                    {
                        var inflater = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);
                        alertDialogBuilder.SetView(inflater.Inflate(viewResourceId, null));
                    }

                    dialog = alertDialogBuilder.Create();
                    dialog.Show();

                    // The platform's own title view is looked up by name in the android package
                    // after Show, once the dialog's views exist; if it is not found, the title
                    // keeps its default alignment.
                    var textView = dialog.FindViewById<TextView>(activity.Resources.GetIdentifier("alertTitle", "id", "android"));
                    if (textView != null)
                    {
                        textView.Gravity = GravityFlags.Center;
                    }
                }
                catch (Exception ex) { }
            });

            return dialog;
        }

        /// <summary>
        /// Shows an inflated layout in a plain AlertDialog without first dismissing what the shared
        /// fields held, then overwrites them. isCancelable defaults to true, so Back can close it.
        /// The returned value follows the same threading rule as ShowAlertDialog.
        /// </summary>
        public static Dialog ShowCustomDialog(Activity activity, int viewResourceId, bool isCancelable = true)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    alertDialogBuilder = new AlertDialog.Builder(activity);
                    // The activity's content frame is passed only as the layout parent so the
                    // root's layout params resolve; attachToRoot false keeps the view out of that
                    // frame.
                    ViewGroup customView = (ViewGroup)activity.FindViewById(global::Android.Resource.Id.Content);
                    alertDialogBuilder.SetView(LayoutInflater.From(activity).Inflate(viewResourceId, customView, false));
                    dialog = alertDialogBuilder.Create();
                    dialog.SetCancelable(isCancelable);
                    dialog.Show();
                }
                catch (Exception ex) { }
            });

            return dialog;
        }

        /// <summary>
        /// Closes and disposes the alert or custom dialog and its builder, then nulls both so the
        /// next Show starts fresh. With nothing shown it does nothing, because each step is
        /// null-conditional.
        /// </summary>
        public static void DismissAlertDialog(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    dialog?.Dismiss();
                    dialog?.Dispose();
                    alertDialogBuilder?.Dispose();

                    dialog = null;
                    alertDialogBuilder = null;
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Shows a non-cancelable spinner on a transparent background with the given message,
        /// replacing any loading dialog already held.
        /// </summary>
        public static void ShowLoadingDialog(Activity activity, string message = "Loading")
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    DismissLoadingDialog(activity);
                    dialogLoading = new Dialog(activity, Resource.Style.CustomProgressDialog);
                    View contextView = activity.LayoutInflater.Inflate(Resource.Layout.progress_dialog, null);
                    dialogLoading.SetContentView(contextView);
                    dialogLoading.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
                    dialogLoading.SetCanceledOnTouchOutside(false);
                    dialogLoading.SetCancelable(false);

                    TextView tvLoading = contextView.FindViewById<TextView>(Resource.Id.tv_loading);
                    ImageView ivLoading = contextView.FindViewById<ImageView>(Resource.Id.iv_loading);
                    // The frame animation is set as the image background and read back as an
                    // AnimationDrawable, so it can be started after Show and stopped by
                    // DismissLoadingDialog.
                    ivLoading.SetBackgroundResource(Resource.Animation.loading_animation);
                    adLoading = (AnimationDrawable)ivLoading.Background;

                    tvLoading.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    tvLoading.Text = message;

                    dialogLoading.Show();
                    adLoading.Start();
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Stops the spinner before dismissing, then nulls both fields; with no loading dialog
        /// shown it does nothing.
        /// </summary>
        public static void DismissLoadingDialog(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    adLoading?.Stop();
                    dialogLoading?.Dismiss();

                    adLoading = null;
                    dialogLoading = null;
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Works like ShowLoadingDialog but uses the HRM layout and a different font. It adds a
        /// Cancel button that only invokes cancelHrmAction, so the dialog stays open until
        /// DismissLoadingDialogHrm is called.
        /// </summary>
        public static void ShowLoadingDialogHrm(Activity activity, string message = "Loading", Action cancelHrmAction = null)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    DismissLoadingDialogHrm(activity);

                    dialogLoadingHrm = new Dialog(activity, Resource.Style.CustomProgressDialog);
                    View contextView = activity.LayoutInflater.Inflate(Resource.Layout.progress_dialog_hrm, null);
                    dialogLoadingHrm.SetContentView(contextView);
                    dialogLoadingHrm.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
                    dialogLoadingHrm.SetCanceledOnTouchOutside(false);
                    dialogLoadingHrm.SetCancelable(false);

                    TextView tvLoading = contextView.FindViewById<TextView>(Resource.Id.tv_loading_hrm);
                    ImageView ivLoading = contextView.FindViewById<ImageView>(Resource.Id.iv_loading_hrm);
                    Button btnCancel = contextView.FindViewById<Button>(Resource.Id.btn_cancel);
                    // The button does not dismiss anything; with a null action it does nothing.
                    btnCancel.Click += (sender, e) =>
                    {
                        cancelHrmAction?.Invoke();
                    };
                    ivLoading.SetBackgroundResource(Resource.Animation.loading_animation);
                    adLoadingHrm = (AnimationDrawable)ivLoading.Background;

                    tvLoading.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
                    tvLoading.Text = message;

                    dialogLoadingHrm.Show();
                    adLoadingHrm.Start();
                }
                catch (Exception ex) { }
            });
        }

        public static void DismissLoadingDialogHrm(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    adLoadingHrm?.Stop();
                    dialogLoadingHrm?.Dismiss();
                    adLoadingHrm = null;
                    dialogLoadingHrm = null;
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Does nothing unless SessionContext reports an update. Otherwise it sets
        /// IsVersionAlreadyChecked and shows an Update/Later alert. Later uses
        /// negativeButtonCallback, or the default dismiss handler if that is null.
        /// </summary>
        public static void ShowRecommendVersionDialog(Activity activity, EventHandler<DialogClickEventArgs> negativeButtonCallback = null)
        {
            if (SessionContext.IsVersionUpdateAvailable == false) return;
            SessionContext.IsVersionAlreadyChecked = true;
            ShowAlertDialog(activity,
                "New Version",
                "There is a new version of DORVEFEN YOGA NOW available. Please upgrade for a better user experience.",
                "Update",
                (sender, de) =>
                {
                    string package = "com.fenvetro.android";
                    string url;
                    try
                    {
                        url = $"market://details?id={package}";
                        activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
                    }
                    catch (ActivityNotFoundException)
                    {
                        url = $"https://play.google.com/store/apps/details?id={package}";
                        activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
                    }
                },
                "Later",
                negativeButtonCallback);
        }
        /// <summary>
        /// Dismisses, disposes and clears the marketing-email dialog and builder; with neither set
        /// it does nothing.
        /// </summary>
        public static void DismissMarketingEmailDialog(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    alertDialogMarketingEmail?.Dismiss();
                    alertDialogMarketingEmail?.Dispose();
                    alertDialogBuilderMarketingEmail?.Dispose();

                    alertDialogMarketingEmail = null;
                    alertDialogBuilderMarketingEmail = null;
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Shows a fixed delete-confirmation prompt sized 320 by 130 dp. It does not close a delete
        /// dialog already held; the field is simply overwritten.
        /// </summary>
        public static void ShowDeleteMessageDialog(Activity activity, EventHandler BtnYes_Click, EventHandler BtnNo_Click)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    dialogDeleteMessage = new Dialog(activity, Resource.Style.CustomProgressDialog);

                    var contextView = activity.LayoutInflater.Inflate(Resource.Layout.delete_message, null);
                    TextView messageText = contextView.FindViewById<TextView>(Resource.Id.message_text);
                    ImageButton btnYes = contextView.FindViewById<ImageButton>(Resource.Id.btn_yes);
                    ImageButton btnNo = contextView.FindViewById<ImageButton>(Resource.Id.btn_no);
                    messageText.Text = "ARE YOU SURE YOU WANT\nTO DELETE THIS MESSAGE?";
                    messageText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                    // Each button dismisses the dialog first, then invokes its handler; with a
                    // null handler it only closes.
                    btnYes.Click += (sender, e) =>
                    {
                        dialogDeleteMessage.Dismiss();
                        BtnYes_Click?.Invoke(sender, e);
                    };
                    btnNo.Click += (sender, e) =>
                    {
                        dialogDeleteMessage.Dismiss();
                        BtnNo_Click?.Invoke(sender, e);
                    };

                    RelativeLayout rootLayout = contextView.FindViewById<RelativeLayout>(Resource.Id.rootLayout);
                    // InScaled false and InSampleSize 1 decode the drawable at its stored pixel
                    // size, with no density scaling or downsampling, before it becomes the root
                    // background.
                    BitmapFactory.Options options = new BitmapFactory.Options();
                    options.InSampleSize = 1;
                    options.InScaled = false;
                    using (var bitmap = BitmapFactory.DecodeResource(activity.Resources, Resource.Drawable.base__7, options))
                    {
                        using (var drawable = new BitmapDrawable(activity.Resources, bitmap))
                        {
                            rootLayout.Background = drawable;
                        }
                    }


                    // Converts 320 x 130 dp to pixels: at density 2.0 the content is 640 x 260 px,
                    // truncated to whole pixels.
                    ViewGroup.LayoutParams plp = new ViewGroup.LayoutParams((int)(320 * activity.Resources.DisplayMetrics.Density),
                        (int)(activity.Resources.DisplayMetrics.Density * 130));

                    dialogDeleteMessage.SetContentView(contextView, plp);
                    dialogDeleteMessage.Window.SetBackgroundDrawableResource(Resource.Color.boarder);
                    dialogDeleteMessage.Show();
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Shows a titled list, replacing any plain list dialog already held. Tapping an item
        /// passes its index to itemClickCallback, then closes the list. A null items array shows
        /// only the title.
        /// </summary>
        public static void ShowListDialog(Activity activity, string title, string[] items, Action<int> itemClickCallback)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    DismissListDialog(activity);
                    alertDialogBuilderListDialog = new AlertDialog.Builder(activity, Resource.Style.CustomAlertDialog);
                    alertDialogBuilderListDialog.SetTitle(title);

                    // While a loading dialog is up, its background is switched from transparent to
                    // black; a later ShowLoadingDialog builds a new transparent one.
                    if (dialogLoading != null)
                    {
                        dialogLoading.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Black);
                        dialogLoading.SetCanceledOnTouchOutside(false);
                    }

                    if (items != null)
                    {
                        alertDialogBuilderListDialog.SetItems(items, (sender, e) =>
                        {
                            // e.Which is the zero-based position in items, and the callback runs
                            // before the list is dismissed.
                            itemClickCallback?.Invoke(e.Which);
                            DismissListDialog(activity);
                        });
                    }

                    alertDialogListDialog = alertDialogBuilderListDialog.Create();
                    alertDialogListDialog.Show();
                }
                catch (Exception ex) { }
            });
        }

        public static void DismissListDialog(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    alertDialogListDialog?.Dismiss();
                    alertDialogListDialog?.Dispose();
                    alertDialogBuilderListDialog?.Dispose();
                    alertDialogListDialog = null;
                    alertDialogBuilderListDialog = null;
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Calendar variant of ShowListDialog using the full-screen style. It is not cancelable, so
        /// it closes only when an item is chosen or DismissListDialogCalendar is called, and it
        /// leaves any loading dialog untouched.
        /// </summary>
        public static void ShowListDialogCalendar(Activity activity, string title, string[] items, Action<int> itemClickCallback)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    DismissListDialogCalendar(activity);
                    alertDialogBuilderCalendarListDialog = new AlertDialog.Builder(activity, Resource.Style.AppCompatAlertDialogFullScreenStyle);
                    alertDialogBuilderCalendarListDialog.SetTitle(title);

                    if (items != null)
                    {
                        alertDialogBuilderCalendarListDialog.SetItems(items, (sender, e) =>
                        {
                            itemClickCallback?.Invoke(e.Which);
                            DismissListDialogCalendar(activity);
                        });
                    }

                    alertDialogCalendarListDialog = alertDialogBuilderCalendarListDialog.Create();
                    alertDialogCalendarListDialog.SetCancelable(false);
                    alertDialogCalendarListDialog.Show();
                }
                catch (Exception ex) { }
            });
        }

        public static void DismissListDialogCalendar(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    alertDialogCalendarListDialog?.Dismiss();
                    alertDialogCalendarListDialog?.Dispose();
                    alertDialogBuilderCalendarListDialog?.Dispose();
                    alertDialogCalendarListDialog = null;
                    alertDialogBuilderCalendarListDialog = null;
                }
                catch (Exception ex) { }
            });
        }




        /// <summary>
        /// Shows a warning alert with the current battery level, which is read on the caller's
        /// thread before the alert is queued; pressing Ok invokes callbackAction. The level comes
        /// after a percent sign, so a level of 12 reads %12.
        /// </summary>
        public static void ShowBatteryLowDialog(Activity activity, Action callbackAction)
        {
            ShowAlertDialog(activity,
               "Warning",
               "Your phone battery level is too low to start workout. Make sure you fully charge your phone before workout.\n\nPhone Battery Level: %" + DeviceStatusHelper.Battery.GetCurrentBatteryLevel(activity).ToString(),
               "Ok",
               (sender, args) =>
               {
                   callbackAction?.Invoke();
               });
        }





        /// <summary>
        /// Shows a standard toast on the UI thread, long by default.
        /// </summary>
        public static void ShowToast(Activity activity, string message, ToastLength toastLength = ToastLength.Long)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    Toast.MakeText(activity, message, toastLength).Show();
                }
                catch (Exception ex) { }
            });
        }
        /// <summary>
        /// Shows a custom points toast at the top of the screen; a null activity is replaced by the
        /// CurrentActivity plugin's activity before use.
        /// </summary>
        public static void ShowPointsToast(Activity activity, string points, string message)
        {
            if (activity is null) activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            activity.RunOnUiThread(() =>
            {
                try
                {
                    Toast toast = new Toast(activity);
                    View toastView = activity.LayoutInflater.Inflate(Resource.Layout.custom_toast, null);
                    TextView textViewEarnedPoints = toastView.FindViewById<TextView>(Resource.Id.earned_points);
                    TextView textViewBonusPointsText = toastView.FindViewById<TextView>(Resource.Id.bonus_points_text);
                    TextView textViewLabelRecordedText = toastView.FindViewById<TextView>(Resource.Id.label_recorded_text);
                    ImageView imageViewHexagonIcon = toastView.FindViewById<ImageView>(Resource.Id.hexagonIcon);

                    textViewEarnedPoints.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    textViewBonusPointsText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    textViewLabelRecordedText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                    // FillHorizontal with Top stretches the toast across the screen width at the
                    // top edge, with no offset.
                    toast.SetGravity(GravityFlags.FillHorizontal | GravityFlags.Top, 0, 0);
                    toast.Duration = ToastLength.Long;
                    toast.View = toastView;
                    textViewLabelRecordedText.Text = message;
                    // The points string is shown as given with a plus sign prefixed, so 25 becomes
                    // +25.
                    textViewEarnedPoints.Text = "+" + points;

                    // Only the exact string 0 hides the message, bonus text and icon, leaving just
                    // +0; values such as 00 still show them.
                    if (points == "0")
                    {
                        textViewLabelRecordedText.Visibility = textViewBonusPointsText.Visibility
                        = imageViewHexagonIcon.Visibility = ViewStates.Gone;
                    }

                    Task.Delay(1500);
                    toast.Show();
                }
                catch (Exception ex) { }
            });
        }
        /// <summary>
        /// Prize-wheel variant: points goes into earned_points and bonusPoints into
        /// earned_points_text, each with a plus sign. The bonus_points, label and new-points views
        /// only get the font.
        /// </summary>
        public static void ShowPrizeWheelPointsToast(Activity activity, string points, string bonusPoints)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    Toast toast = new Toast(activity);
                    View toastView = activity.LayoutInflater.Inflate(Resource.Layout.custom_toast_prize_wheel, null);
                    TextView textViewNewPoints = toastView.FindViewById<TextView>(Resource.Id.earned_points);
                    TextView textViewEarnedPoints = toastView.FindViewById<TextView>(Resource.Id.earned_points_text);
                    TextView textViewBonusPointsText = toastView.FindViewById<TextView>(Resource.Id.bonus_points_text);
                    TextView textViewBonusPoints = toastView.FindViewById<TextView>(Resource.Id.bonus_points);
                    TextView textViewLabelRecordedText = toastView.FindViewById<TextView>(Resource.Id.label_recorded_text);
                    TextView textViewPrizeWheelNewPointsText = toastView.FindViewById<TextView>(Resource.Id.new_points_text_prize_wheel);

                    textViewNewPoints.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    textViewEarnedPoints.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    textViewBonusPointsText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    textViewBonusPoints.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    textViewLabelRecordedText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    textViewPrizeWheelNewPointsText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                    toast.SetGravity(GravityFlags.FillHorizontal | GravityFlags.Top, 0, 0);
                    toast.Duration = ToastLength.Long;
                    toast.View = toastView;
                    textViewNewPoints.Text = "+" + points;
                    textViewEarnedPoints.Text = "+" + bonusPoints;
                    Task.Delay(1500);
                    // This already runs on the UI thread, so the nested call shows the toast at
                    // once.
                    activity.RunOnUiThread(() => toast.Show());
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Stops the main spinner and dismisses the alert, marketing-email and loading dialogs,
        /// then nulls their fields without disposing them. The HRM loading, delete and list dialogs
        /// are left as they are.
        /// </summary>
        public static void DismissAll(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    adLoading?.Stop();
                    dialog?.Dismiss();
                    alertDialogMarketingEmail?.Dismiss();
                    dialogLoading?.Dismiss();
                    dialog = null;
                    alertDialogBuilder = null;
                    alertDialogMarketingEmail = null;
                    alertDialogBuilderMarketingEmail = null;
                    dialogLoading = null;
                    adLoading = null;
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Closes the same dialogs as DismissAll and nulls their fields, but also disposes the
        /// dialogs, the alert builder and the spinner drawable once they are dismissed.
        /// </summary>
        public static void Flush(Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    dialog?.Dismiss();
                    alertDialogMarketingEmail?.Dismiss();
                    dialogLoading?.Dismiss();
                    dialog?.Dispose();
                    alertDialogBuilder?.Dispose();
                    alertDialogMarketingEmail?.Dispose();
                    dialogLoading?.Dispose();
                    adLoading?.Dispose();
                    dialog = null;
                    alertDialogBuilder = null;
                    alertDialogMarketingEmail = null;
                    alertDialogBuilderMarketingEmail = null;
                    dialogLoading = null;
                    adLoading = null;
                }
                catch (Exception ex) { }
            });
        }


    }
}
