using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM.Helpers;
using MvvmCross;
using MvvmCross.Base;

namespace FenveTro.MVVM.Services
{
    /// <summary>
    /// One blocking call to a tracker endpoint with the signed-in user's cookie: a GET when there
    /// is no body, else a POST of the body as JSON. SessionContext.StatusCode ends as the HTTP
    /// status, or -1 when the call threw.
    /// </summary>
    internal static class TrackerCalls
    {
        /// <summary>
        /// True on 200 with the answer read as T (default for an empty answer); otherwise false,
        /// with error set to the answer's text or the exception's message.
        /// </summary>
        public static bool Send<T>(string url, object body, out T result, out string error)
        {
            result = default;
            error = null;
            try
            {
                var json = Mvx.IoCProvider.Resolve<IMvxJsonConverter>();
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    // Sent from a pool thread, so a caller on the UI thread does not wait on its own queue.
                    var message = Task.Run(() => body == null
                        ? client.Client.GetAsync(url)
                        : client.Client.PostAsync(url, new StringContent(json.SerializeObject(body), Encoding.UTF8, "application/json"))).Result;
                    var text = message.Content.ReadAsStringAsync().Result;
                    SessionContext.StatusCode = (int)message.StatusCode;
                    if (message.StatusCode != HttpStatusCode.OK)
                    {
                        error = text;
                        return false;
                    }
                    result = json.DeserializeObject<T>(text);
                    return true;
                }
            }
            catch (Exception ex)
            {
                SessionContext.StatusCode = -1;
                error = ex.Message;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return false;
            }
        }
    }
}
