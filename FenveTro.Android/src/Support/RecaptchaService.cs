/*
 * Fetches a reCAPTCHA token for the SIGNUP action as an async string. GetToken asks the recaptcha
 * library for a tasks client bound to the site key. TaskClientListener receives that client and
 * runs the action, and RecaptchaClientListener completes the shared completion source with the
 * token. A failure at either stage completes it with an empty string rather than an exception, so
 * callers must treat an empty result as no token.
 */
using System;
using System.Threading.Tasks;
using Android.Gms.Tasks;
using Android.Runtime;
using Xamarin.Google.Android.Recaptcha;

namespace FenveTro.Android.Support;
public class RecaptchaService
{
    /// <summary>
    /// Handed to the nested listeners, which complete it; each service has its own.
    /// </summary>
    private TaskCompletionSource<string> callbackSignal;
    private TaskClientListener taskClientListener;
    private string siteKey;

    public RecaptchaService(string siteKey)
    {
        callbackSignal = new TaskCompletionSource<string>();
        taskClientListener = new TaskClientListener(callbackSignal);
        this.siteKey = siteKey;
    }

    public async Task<string> GetToken()
    {
        // The client is created against the Application of the CurrentActivity plugin's activity,
        // and one listener handles both outcomes of this first stage.
        Recaptcha.GetTasksClient(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Application, siteKey)
            .AddOnSuccessListener(taskClientListener)
            .AddOnFailureListener(taskClientListener);
        // Resumes only after one of the four listener callbacks sets the result.
        return await callbackSignal.Task;
    }

    internal class TaskClientListener : Java.Lang.Object, IOnSuccessListener, IOnFailureListener
    {
        RecaptchaClientListener recaptchaClientListener;
        TaskCompletionSource<string> callbackSignal;

        public TaskClientListener(TaskCompletionSource<string> callbackSignal) : base()
        {
            this.callbackSignal = callbackSignal;
            recaptchaClientListener = new RecaptchaClientListener(callbackSignal);
        }

        public void OnFailure(Java.Lang.Exception e)
        {
            callbackSignal?.SetResult("");
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            // The result arrives as a plain Java object and needs JavaCast to reach the client
            // interface.
            IRecaptchaTasksClient tasksClient = result.JavaCast<IRecaptchaTasksClient>();
            tasksClient.ExecuteTask(RecaptchaAction.Custom("SIGNUP"))
                .AddOnSuccessListener(recaptchaClientListener)
                .AddOnFailureListener(recaptchaClientListener);
        }
    }

    internal class RecaptchaClientListener : Java.Lang.Object, IOnSuccessListener, IOnFailureListener
    {
        TaskCompletionSource<string> callbackSignal;

        public RecaptchaClientListener(TaskCompletionSource<string> callbackSignal)
        {
            this.callbackSignal = callbackSignal;
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            // The token is taken from the result's string form.
            callbackSignal?.SetResult(result.ToString());
        }

        public void OnFailure(Java.Lang.Exception e)
        {
            callbackSignal?.SetResult("");
        }
    }
}
