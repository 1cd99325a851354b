// Stand-in for Google Play services' base (Android.Gms.Common, Android.Gms.Security, Android.Gms.Tasks): the services
// are available and up to date, so ProviderInstaller has nothing to install; a Task is one already finished, whose
// listeners run as they are added.
using Android.App;
using Android.Content;

namespace Android.Gms.Common
{
    public sealed class GoogleApiAvailability : Java.Lang.Object
    {
        GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>The dialog that resolves a Play services error; the services work here, so none.</summary>
        public Dialog GetErrorDialog(Activity activity, int errorCode, int requestCode) => null;
    }

    public sealed class GooglePlayServicesRepairableException : Java.Lang.Exception
    {
        public GooglePlayServicesRepairableException(int connectionStatusCode, string message) : base(message)
        {
            ConnectionStatusCode = connectionStatusCode;
        }

        public int ConnectionStatusCode { get; }
    }

    public sealed class GooglePlayServicesNotAvailableException : Java.Lang.Exception
    {
        public GooglePlayServicesNotAvailableException(int errorCode) : base("Google Play services not available: " + errorCode)
        {
        }
    }
}

namespace Android.Gms.Security
{
    public static class ProviderInstaller
    {
        /// <summary>The security provider is current here: nothing to install.</summary>
        public static void InstallIfNeeded(Context context)
        {
        }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener : Android.Runtime.IJavaObject
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener : Android.Runtime.IJavaObject
    {
        void OnFailure(Java.Lang.Exception e);
    }

    /// <summary>A finished task: it holds a result or the exception it failed with.</summary>
    public sealed class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public bool IsSuccessful => Exception == null;

        public Java.Lang.Object Result { get; }

        public Java.Lang.Exception Exception { get; }

        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            if (IsSuccessful)
                listener.OnSuccess(Result);
            return this;
        }

        public Task AddOnFailureListener(IOnFailureListener listener)
        {
            if (!IsSuccessful)
                listener.OnFailure(Exception);
            return this;
        }
    }
}
