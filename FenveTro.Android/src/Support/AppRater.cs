/*
 * Runs a two-step rating prompt: the first dialog asks whether the user enjoys the app and opens
 * either a rate dialog or a feedback dialog. Each second dialog logs the click, may open the Play
 * Store or support page, and records the choice on the dashboard view model as an AppRateTypes
 * value. Only ShowLoveDialog is public, so every flow starts there.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Support
{
    public static class AppRater
    {
        /// <summary>
        /// This is the entry point, and the context must be an Activity because it is cast to one
        /// below before the dialog is shown.
        /// </summary>
        public static void ShowLoveDialog(Context context, DashboardViewModel dashboardViewModel, IAnalyticsService analyticsService)
        {
            var builder = new AlertDialog.Builder(context, Resource.Style.AlertDialogSkin);
            builder.SetTitle("Do You Love Our App?");
            builder.SetMessage("Thanks for using what we built - we're super proud of it! Are you enjoying it so far?");

            // Neither button here records anything itself; the answer is recorded only by the
            // follow-up dialog it opens.
            builder.SetPositiveButton("Yeah, I love it!", (sender, a) => { ShowRateDialog(context, dashboardViewModel, analyticsService); });
            builder.SetNegativeButton("It could be better", (sender, a) => { ShowFeedbackDialog(context, dashboardViewModel, analyticsService); });

            // The dialog is skipped while the activity is finishing, and any exception from Show
            // is only written to the console, so in those cases the prompt simply does not appear.
            if (((Activity)context).IsFinishing == false)
            {
                try
                {
                    builder.Show();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        static void ShowRateDialog(Context context, DashboardViewModel dashboardViewModel, IAnalyticsService analyticsService)
        {
            var rateDialogBuilder = new AlertDialog.Builder(context, Resource.Style.AlertDialogSkin);
            rateDialogBuilder.SetTitle("Rate Us");
            rateDialogBuilder.SetMessage("★★★★★\nWould you be willing to support our app by rating us 5 stars?");
            rateDialogBuilder.SetPositiveButton("Absolutely!", (sender, a) =>
            {
                try
                {
                    analyticsService.LogClick("RateButton", "Yeah, I love it!, rated");
                    // The store page opens through a view intent; if this or the logging call
                    // throws, the toast below is shown instead.
                    context.StartActivity(new Intent(Intent.ActionView, Session.GetGooglePlayStoreUri(context)));
                }
                catch (Exception)
                {
                    Toast.MakeText(context, "You don't have any browser to open web page", ToastLength.Long).Show();
                }
                finally
                {
                    // Because this runs in finally, RATE_BUTTON_PRESSED is recorded whether or not
                    // the store page opened.
                    dashboardViewModel.UpdateRateSelectionInfo(AppRateTypes.RATE_BUTTON_PRESSED);
                }
            });

            rateDialogBuilder.SetNeutralButton("Not Right Now", (sender, a) =>
            {
                analyticsService.LogClick("RateButton", "Yeah, I love it!, not rated");
                // Declining here records LOW_TIER, which differs from the LOW_TIER_NO_INPUT value
                // used when the feedback dialog is dismissed.
                dashboardViewModel.UpdateRateSelectionInfo(AppRateTypes.LOW_TIER);
            });
            rateDialogBuilder.Show();
        }

        static void ShowFeedbackDialog(Context context, DashboardViewModel dashboardViewModel, IAnalyticsService analyticsService)
        {
            var feedbackDialogBuilder = new AlertDialog.Builder(context, Resource.Style.AlertDialogSkin);
            feedbackDialogBuilder.SetTitle("Leave Feedback");
            feedbackDialogBuilder.SetMessage("Help us improve FENVETRO NOW by telling us what we could do better");

            feedbackDialogBuilder.SetPositiveButton("Send Feedback", (sender, a) =>
            {
                try
                {
                    analyticsService.LogClick("RateButton", "It could be better, sent feedback");
                    context.StartActivity(new Intent(Intent.ActionView, Session.GetSupportUri(context)));
                }
                catch (Exception)
                {
                    Toast.MakeText(context, "You don't have any browser to open web page", ToastLength.Long).Show();
                }
                finally
                {
                    // As with rating, FEEDBACK_BUTTON_PRESSED is recorded even when the support
                    // page could not be opened.
                    dashboardViewModel.UpdateRateSelectionInfo(AppRateTypes.FEEDBACK_BUTTON_PRESSED);
                }
            });
            feedbackDialogBuilder.SetNeutralButton("Not Right Now", (sender, a) =>
            {
                analyticsService.LogClick("RateButton", "It could be better, no feedback");
                dashboardViewModel.UpdateRateSelectionInfo(AppRateTypes.LOW_TIER_NO_INPUT);
            });
            feedbackDialogBuilder.Show();
        }
    }
}
