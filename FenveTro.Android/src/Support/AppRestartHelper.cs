/*
 * Restarts the app from an activity: it cancels all of the app's notifications, finishes every
 * activity in the task affinity, then starts the package's launch intent as a new task.
 */
using Android.App;
using Android.Content;

namespace FenveTro.Android.Support
{
	public class AppRestartHelper
	{
		public static void RestartApp(Activity activity)
		{
			NotificationManager notificationManager = (NotificationManager)activity.GetSystemService(Context.NotificationService);
			notificationManager.CancelAll();

			activity.FinishAffinity();
			Intent intent = activity.BaseContext.PackageManager.GetLaunchIntentForPackage(activity.BaseContext.PackageName);  
			intent.AddFlags(ActivityFlags.ClearTop);  
			intent.AddFlags(ActivityFlags.NewTask);  
			activity.StartActivity(intent);  
		}
	}
}
