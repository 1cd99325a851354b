using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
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
            // Sent from a pool thread, so a caller on the UI thread does not wait on its own queue.
            var (status, answer, failure) = Task.Run(() => ServiceCalls.SendAsync(body == null ? HttpMethod.Get : HttpMethod.Post, url, body, async message =>
            {
                var text = await message.Content.ReadAsStringAsync().ConfigureAwait(false);
                return message.StatusCode == HttpStatusCode.OK
                    ? (Result: Mvx.IoCProvider.Resolve<IMvxJsonConverter>().DeserializeObject<T>(text), Text: (string)null)
                    : (Result: default(T), Text: text);
            })).Result;
            result = answer.Result;
            error = failure ?? answer.Text;
            return status == (int)HttpStatusCode.OK;
        }
    }
}
