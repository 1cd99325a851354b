// Stand-in for the reCAPTCHA Enterprise client (Xamarin.Google.Android.Recaptcha): the site key the stand-in back end
// (stubs/Server) expects gets a client whose actions answer the token that back end accepts; any other key fails the
// client task with a RecaptchaException, as the real client reports an invalid site key.
using Android.App;
using Android.Gms.Tasks;

namespace Xamarin.Google.Android.Recaptcha
{
    public static class Recaptcha
    {
        /// <summary>The site key registered for this app (the back end stand-in's "recaptchaSiteKey").</summary>
        const string SiteKey = "stand-in-site-key";

        /// <summary>The token every action answers (the back end stand-in's "recaptchaToken").</summary>
        const string Token = "stand-in-recaptcha-token";

        public static Task GetTasksClient(Application application, string siteKey) => siteKey == SiteKey
            ? new Task(new RecaptchaTasksClient(), null)
            : new Task(null, new RecaptchaException("Invalid site key or not loaded: " + siteKey));

        sealed class RecaptchaTasksClient : Java.Lang.Object, IRecaptchaTasksClient
        {
            public Task ExecuteTask(RecaptchaAction action) => new Task(new Java.Lang.String(Token), null);
        }
    }

    public interface IRecaptchaTasksClient : global::Android.Runtime.IJavaObject
    {
        Task ExecuteTask(RecaptchaAction action);
    }

    public sealed class RecaptchaAction : Java.Lang.Object
    {
        RecaptchaAction()
        {
        }

        public static RecaptchaAction Custom(string customAction) => new RecaptchaAction();
    }

    public sealed class RecaptchaException : Java.Lang.Exception
    {
        public RecaptchaException(string message) : base(message)
        {
        }
    }
}
