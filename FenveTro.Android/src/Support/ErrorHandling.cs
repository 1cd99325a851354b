/*
 * Builds and shows alert dialogs for network and server errors, choosing the message, button
 * labels and click actions from the shared SessionContext.StatusCode. Both ShowErrorMessage
 * overloads branch the same way: 408 and 500 offer a retry that raises the static Refresh event,
 * 404 and 400 offer to open the Play Store page, and any other code offers a logout. Message text
 * is read through CrossCurrentActivity's current activity, while the dialog itself and any
 * launched intent use the activity the caller passes in. Each call hands
 * PopupHelper.ShowAlertDialog a fixed argument layout: title, message, three label and handler
 * pairs, and a trailing -1.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;
using FenveTro.Android.Views;
using FenveTro.MVVM;
using Plugin.CurrentActivity;
using AlertDialog = Android.App.AlertDialog;
using Uri = Android.Net.Uri;

namespace FenveTro.Android.Support
{
    public static class ErrorHandling
    {
        /// <summary>
        /// Play Store page used by the 404 and 400 branches; each ShowErrorMessage call parses it
        /// into a Uri again.
        /// </summary>
        private const string playStoreAppLink = "https://play.google.com/store/apps/details?id=com.fenvetro.android";

        /// <summary>
        /// Shows a single "OK" button with no handler. The message comes from the current
        /// activity's resources, but the dialog is attached to the activity passed in, so the two
        /// can differ.
        /// </summary>
        public static void ShowNoNetworkMessage(Activity activity)
        {
            PopupHelper.ShowAlertDialog(activity, "Network Error", CrossCurrentActivity.Current.Activity.GetString(Resource.String.networkConnectionError),"OK",null,"",null,"",null,-1);
        }

        /// <summary>
        /// Raised with (null, true) by the Retry paths. It starts with a no-op handler, so invoking
        /// it with no subscribers does nothing; the ?. at each call site only matters if that
        /// handler is removed.
        /// </summary>
        public static event Action<object, bool> Refresh = (a, c) => { };

        /// <summary>
        /// The message is built from string resources chosen by status code. When
        /// isPositiveButtonActive is false, the label in the first button slot is replaced with
        /// null, whether it is "Cancel" or "Logout".
        /// </summary>
        public static void ShowErrorMessage(string sectionName, Activity activity, bool isPositiveButtonActive = true)
        {
            string alertMessage = null;
            string negativeBtnText = null;
            string positiveBtnText = null;
            EventHandler<DialogClickEventArgs> positiveClick = null;
            EventHandler<DialogClickEventArgs> negativeClick = null;


            // Parsed before the switch so the 404 and 400 lambdas can capture it.
            Uri uri = Uri.Parse(playStoreAppLink);
            switch (SessionContext.StatusCode)
            {
                // 408 and 500 are handled the same way. For example, with StatusCode 500 and
                // sectionName "Plans", the generalAppError format receives 500 and "Plans". The
                // Refresh handler is stored in negativeClick, which the final call passes right
                // after the "Retry" label.
                case 408:
                    alertMessage = string.Format(CrossCurrentActivity.Current.Activity.GetString(Resource.String.generalAppError), SessionContext.StatusCode, sectionName);
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Retry";
                    negativeClick = (se, de) =>
                    {
                        Refresh?.Invoke(null, true);
                    };
                    break;
                case 500:
                    alertMessage = string.Format(CrossCurrentActivity.Current.Activity.GetString(Resource.String.generalAppError), SessionContext.StatusCode, sectionName);
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Retry";
                    negativeClick = (se, de) =>
                    {
                        Refresh?.Invoke(null, true);
                    };
                    break;
                // Only the status code is formatted into newerAppAvailable; sectionName is not
                // used here.
                case 404:
                    alertMessage = string.Format(CrossCurrentActivity.Current.Activity.GetString(Resource.String.newerAppAvailable), SessionContext.StatusCode);
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Check for Update";
                    negativeClick = (se, de) =>
                    {
                        try
                        {
                            var intent = new Intent(Intent.ActionView, uri);
                            activity?.StartActivity(intent);
                        }
                        catch (Exception)
                        {
                            // StartActivity throws when no app can handle ActionView for the Uri;
                            // the toast replaces that crash.
                            Toast.MakeText(activity, "You don't have any browser to open web page", ToastLength.Long).Show();
                        }
                    };
                    break;
                // Same button layout and Play Store action as 404, but with the badRequest
                // message.
                case 400:
                    alertMessage = string.Format(CrossCurrentActivity.Current.Activity.GetString(Resource.String.badRequest), SessionContext.StatusCode);
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Check for Update";
                    negativeClick = (se, de) =>
                    {
                        try
                        {
                            var intent = new Intent(Intent.ActionView, uri);
                            activity?.StartActivity(intent);
                        }
                        catch (Exception)
                        {
                            Toast.MakeText(activity, "You don't have any browser to open web page", ToastLength.Long).Show();
                        }
                    };
                    break;
                // Any unlisted code, including 0 or an unset value, lands here. The logout handler
                // is in positiveClick and does nothing unless the activity is a BaseOActivity.
                default:
                    alertMessage = CrossCurrentActivity.Current.Activity.GetString(Resource.String.generalAlertMessage);
                    negativeBtnText = "Logout";
                    positiveBtnText = "Cancel";
                    positiveClick = (se, de) =>
                    {
                        if (!(activity is BaseOActivity selectedActi)) return;
                        selectedActi.TriggerLogout();
                    };
                    break;
            }
            // The argument order is: negativeBtnText, positiveClick, positiveBtnText,
            // negativeClick, then an empty third label with a null handler.
            PopupHelper.ShowAlertDialog(activity, "", alertMessage, isPositiveButtonActive ? negativeBtnText : null, positiveClick, positiveBtnText, negativeClick, "",null,-1);
        }

        /// <summary>
        /// The caller supplies the message and title, and only the buttons depend on StatusCode.
        /// Unlike the other overload, this one has no switch to drop the first button.
        /// </summary>
        public static void ShowErrorMessage(string sectionName, Activity activity, string errorMessage, string title)
        {
            string negativeBtnText = null;
            string positiveBtnText = null;
            EventHandler<DialogClickEventArgs> positiveClick = null;
            EventHandler<DialogClickEventArgs> negativeClick = null;


            Uri uri = Uri.Parse(playStoreAppLink);
            switch (SessionContext.StatusCode)
            {
                case 408:
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Retry";
                    negativeClick = (se, de) =>
                    {
                        Refresh?.Invoke(null, true);
                    };
                    break;
                case 500:
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Retry";
                    negativeClick = (se, de) =>
                    {
                        Refresh?.Invoke(null, true);
                    };
                    break;
                case 404:
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Check for Update";
                    negativeClick = (se, de) =>
                    {
                        try
                        {
                            var intent = new Intent(Intent.ActionView, uri);
                            activity?.StartActivity(intent);
                        }
                        catch (Exception)
                        {
                            Toast.MakeText(activity, "You don't have any browser to open web page", ToastLength.Long).Show();
                        }
                    };
                    break;
                case 400:
                    negativeBtnText = "Cancel";
                    positiveBtnText = "Check for Update";
                    negativeClick = (se, de) =>
                    {
                        try
                        {
                            var intent = new Intent(Intent.ActionView, uri);
                            activity?.StartActivity(intent);
                        }
                        catch (Exception)
                        {
                            Toast.MakeText(activity, "You don't have any browser to open web page", ToastLength.Long).Show();
                        }
                    };
                    break;
                default:
                    negativeBtnText = "Logout";
                    positiveBtnText = "Cancel";
                    positiveClick = (se, de) =>
                    {
                        if (!(activity is BaseOActivity selectedActi)) return;
                        selectedActi.TriggerLogout();
                    };
                    break;
            }
            // Both labels are passed unconditionally, in the same slot order as the first
            // overload.
            PopupHelper.ShowAlertDialog(activity, title, errorMessage, negativeBtnText, positiveClick, positiveBtnText, negativeClick, "", null, -1);
        }
    }
}
