/*
 * Checks and requests Android runtime permissions for storage, location and calendar, and keeps
 * each outcome in a SessionContext flag. Each Check method calls CheckIfPermissionsGranted and
 * stores the result. When allowed to ask, it shows a dialog whose button calls RequestPermissions
 * with one of the request code constants. The activity's result callback then passes that code and
 * the grant results to HandlePermissionRequestResult, which maps the code back to the same flag
 * and shows a toast. Permission arrays depend on API level: the storage array is fixed at class
 * load, and the Bluetooth array is built on each call.
 */
using System;
using System.Linq;
using Android;
using Android.Annotation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using FenveTro.MVVM;
using Android.Provider;

namespace FenveTro.Android.Support
{
    public static class PermissionHelper
    {
        /// <summary>
        /// Evaluated once when the class loads: on API 33 (Tiramisu) and later it holds the media
        /// read permissions, and on earlier versions it holds legacy external storage read and
        /// write.
        /// </summary>
        public static readonly string[] externalStoragePermissions = Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu ?
            new[] { Manifest.Permission.ReadMediaImages, Manifest.Permission.ReadMediaVideo } :
            new[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };
        
        public static readonly string[] locationPermissions = { Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation };
        public static readonly string[] bluetoothPermissions = { 
            Manifest.Permission.BluetoothScan, 
            Manifest.Permission.BluetoothConnect, 
            Manifest.Permission.BluetoothAdvertise 
        };
        public static readonly string[] notificationPermissions = { Manifest.Permission.PostNotifications };

        /// <summary>
        /// Always includes both location permissions; on API 31 (S) and later the three Bluetooth
        /// permissions are appended, giving five. Below S the returned array is the
        /// locationPermissions instance itself, so writing into it changes that shared field.
        /// </summary>
        public static string[] GetBluetoothPermissions()
        {
            string[] bluetoothPermissionCollection = locationPermissions;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                bluetoothPermissionCollection = locationPermissions.Concat(bluetoothPermissions).ToArray();
            }
            return bluetoothPermissionCollection;
        }

        /// <summary>
        /// Returns true only if every listed permission passes, so a single failure makes it false
        /// and an empty array gives true. The loop does not stop early, so later permissions are
        /// still checked after a failure.
        /// </summary>
        public static bool CheckIfPermissionsGranted(Context context, string[] permissions)
        {
            bool permissionGranted = true;
            PackageInfo info = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.Permissions);
            foreach (string permission in permissions)
            {
                // From API 23 (M) permissions are granted at runtime, so the current grant state
                // is checked for each one.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    ///
                    /// permissions queried via CheckSelfPermission are dependent upon user authorization and contrasted to permissions asked for within the manifest file.
                    /// Behavior varies depending upon: Android OS version, targetSdkVersion, CompileUsingSdkVersion
                    /// See https://stackoverflow.com/questions/46190628/runtime-permissions-always-return-granted-with-checkselfpermission
                    /// 
                    if (context.CheckSelfPermission(permission) != Permission.Granted){permissionGranted = false;}
                }
                else
                {
                    // Before API 23 permissions are granted at install, so a permission counts as
                    // held when the manifest requests it. If the package info or its requested
                    // list is null, every permission fails.
                    if (info?.RequestedPermissions == null || !info.RequestedPermissions.Contains(permission) )
                    {
                        permissionGranted = false;
                    }
                }
            }
            return permissionGranted;
        }

        /// <summary>
        /// With askForPermission false, the flag is refreshed without any dialog. A grant is stored
        /// at once. A denial is stored before asking, and the flag becomes true later only through
        /// HandlePermissionRequestResult if the user accepts.
        /// </summary>
        public static void CheckStoragePermissions(Activity activity, bool askForPermission = true)
        {
            if (!CheckIfPermissionsGranted(activity, externalStoragePermissions))
            {
                SessionContext.StoragePermissionGranted = false;
                if (!askForPermission) return;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    PopupHelper.ShowAlertDialog(activity, "This app needs storage access",
                        "Please grant storage access so this app can take pictures and download pdfs.", "Ok",
                        delegate(object sender, DialogClickEventArgs de)
                        {
                            // REQUESTCODE_PERMISSION_STORAGE lets the result callback send the
                            // answer to the storage flag.
                            activity.RequestPermissions(externalStoragePermissions, REQUESTCODE_PERMISSION_STORAGE);
                        });
                }
                else
                {
                    // Below API 23 there is no runtime request to make, so an error dialog is
                    // shown instead.
                    PopupHelper.ShowAlertDialog(activity, "Error", "No permission info found in manifest.", "OK");
                }
            }
            else
            {
                SessionContext.StoragePermissionGranted = true;
            }
        }

        /// <summary>
        /// Works like CheckStoragePermissions, using a local copy of the two location permissions.
        /// The dialog text comes from string resources looked up on the activity that
        /// CrossCurrentActivity reports as current, not on the activity passed in.
        /// </summary>
        public static void CheckLocationPermissions(Activity activity, bool askForPermission = true)
        {
            string[] permissions = { Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation };
            
            if (!CheckIfPermissionsGranted(activity, permissions))
            {
                SessionContext.LocationPermissionGranted = false;
                if (!askForPermission) return;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    PopupHelper.ShowAlertDialog(activity, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.PermissionsLocationAccessTitle),
                        Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.PermissionsLocationAccessBullet1), "Ok",
                        delegate (object sender, DialogClickEventArgs de)
                        {
                            activity.RequestPermissions(permissions, REQUESTCODE_PERMISSION_LOCATION);
                        });
                }
                else
                {
                    PopupHelper.ShowAlertDialog(activity, "Error", "No permission info found in manifest.", "OK");
                }
            }
            else
            {
                SessionContext.LocationPermissionGranted = true;
            }
        }

        /// <summary>
        /// Follows the same pattern for read and write calendar access, stored in
        /// CalendarPermissionGranted and requested with REQUESTCODE_PERMISSION_CALENDAR.
        /// </summary>
        public static void CheckCalendarPermissions(Activity activity, bool askForPermission = true)
        {
            string[] permissions = {Manifest.Permission.ReadCalendar, Manifest.Permission.WriteCalendar };

            if (!CheckIfPermissionsGranted(activity, permissions))
            {
                SessionContext.CalendarPermissionGranted = false;
                if (!askForPermission) return;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    PopupHelper.ShowAlertDialog(activity, "This app needs calendar access",
                        "Manage your calendar permissions in device Settings >  Apps > OBBETIX Now > Permissions.", 
                        "Ok", delegate (object sender, DialogClickEventArgs de)
                        {
                            activity.RequestPermissions(permissions, REQUESTCODE_PERMISSION_CALENDAR);
                        });
                }
                else
                {
                    PopupHelper.ShowAlertDialog(activity, "Error", "No permission info found in manifest.", "OK");
                }
            }
            else
            {
                SessionContext.CalendarPermissionGranted = true;
            }
        }

        // Request codes - You can use any integer values here.
        public const int REQUESTCODE_PERMISSION_STORAGE = 174;
        public const int REQUESTCODE_PERMISSION_LOCATION = 175;
        public const int REQUESTCODE_PERMISSION_CALENDAR = 176;
        /// <summary>
        /// No case in HandlePermissionRequestResult matches this code, so a result carrying it
        /// reaches the default case and returns false without a toast.
        /// </summary>
        public const int REQUESTCODE_PERMISSION_NOTIFICATION = 177;


        /// <summary>
        /// Call this from the permission result callback. It marks the request granted only if
        /// every result is granted, so an empty results array counts as not granted.
        /// </summary>
        public static bool HandlePermissionRequestResult(Activity context, int requestCode, Permission[] grantResults)
        {
            // Starts true only when at least one result exists; any non-granted entry then clears
            // it, so [Granted, Denied] gives false.
            bool allGranted = grantResults != null && grantResults.Length > 0;
            string toastMessage = "";
            foreach (Permission result in grantResults)
            {
                if (result != Permission.Granted)
                {
                    allGranted = false;
                }
            }
            // Each known code writes its SessionContext flag and picks a message; the flag is
            // written whether or not the request was granted.
            switch (requestCode)
            {
                case REQUESTCODE_PERMISSION_STORAGE:
                    SessionContext.StoragePermissionGranted = allGranted;
                    if (allGranted) { toastMessage = "Storage access permission granted."; } else { toastMessage = "Storage services for DORVEFEN YOGA NOW must be active to take pictures and download pdfs."; }
                    break;
                case REQUESTCODE_PERMISSION_LOCATION:
                    SessionContext.LocationPermissionGranted = allGranted;
                    if (allGranted) { toastMessage = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.ToastMessagePermissionGranted); } else { toastMessage = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.ToastMessagePermissionDenied); }
                    break;
                case REQUESTCODE_PERMISSION_CALENDAR:
                    SessionContext.CalendarPermissionGranted = allGranted;
                    if (allGranted) { toastMessage = "Calendar permission granted."; } else { toastMessage = "Calendar services for DORVEFEN YOGA NOW must be active to sync your workout program to your calendar app."; }
                    break;

                default:
                    break;
            }
            // A non-empty message comes only from a known code, so the method returns true only
            // for a known code with all results granted. For example, code 177 with [Granted]
            // returns false.
            if (!string.IsNullOrWhiteSpace(toastMessage))
            {
                Toast.MakeText(context, toastMessage, ToastLength.Long).Show();
                return allGranted;
            }
            else
            {
                return false;
            }
        }
    }
}
