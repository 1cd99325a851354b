using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM.Helpers;
using MvvmCross;
using MvvmCross.Base;

namespace FenveTro.MVVM.Services
{
    /// <summary>
    /// Sends one request to the service with the signed-in user's cookie; BaseViewModel.CallService,
    /// BaseViewModel.NutritionRequest and TrackerCalls.Send go through it.
    /// </summary>
    internal static class ServiceCalls
    {
        /// <summary>
        /// Sends the body (if any) as UTF-8 JSON and reads the answer with read. SessionContext.StatusCode
        /// ends as the HTTP status, or -1 when sending or reading threw: the exception is then logged
        /// and its message returned as Error, with Status -1.
        /// </summary>
        public static async Task<(int Status, T Answer, string Error)> SendAsync<T>(HttpMethod method, string url, object body, Func<HttpResponseMessage, Task<T>> read)
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                using (var request = new HttpRequestMessage(method, url))
                {
                    if (body != null)
                        request.Content = new StringContent(Mvx.IoCProvider.Resolve<IMvxJsonConverter>().SerializeObject(body), Encoding.UTF8, "application/json");
                    var message = await client.Client.SendAsync(request).ConfigureAwait(false);
                    SessionContext.StatusCode = (int)message.StatusCode;
                    return ((int)message.StatusCode, await read(message).ConfigureAwait(false), null);
                }
            }
            catch (Exception ex)
            {
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return (-1, default, ex.Message);
            }
        }
    }
}
