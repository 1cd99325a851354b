/*
 * Wraps one HttpClient around a CustomHttpClientHandler with its own CookieContainer, so each
 * instance keeps its cookies separate. The constructor sets the base address, a 180-second timeout
 * and a JSON Accept header, and can seed an auth cookie. The static helpers rewrite video URLs
 * without needing an instance.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace FenveTro.MVVM.Services
{
    public sealed class ServicesClient: IDisposable
    {      
        private readonly CookieContainer cookies = new CookieContainer();
        private readonly CustomHttpClientHandler handler;
        

        public HttpClient Client {get;}

        public ServicesClient() : this(null)
        {
           
        }

        public ServicesClient(Cookie authCookie)
        {
            cookies.MaxCookieSize = int.MaxValue;

            handler = new CustomHttpClientHandler {CookieContainer = cookies}; // current (global) cookies
           
            // Passing true gives the handler to the client, so Client.Dispose also disposes the
            // handler.
            Client = new HttpClient(handler, true) {BaseAddress = new Uri(ServicesConfiguration.ServiceUrlBase)};

            Client.Timeout = TimeSpan.FromSeconds(180);
            Client.DefaultRequestHeaders.Accept.Clear();
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (authCookie != null)
            {
                Client.DefaultRequestHeaders.Add("X-CookieName", ServicesConfiguration.CookieName);
                cookies.Add(Client.BaseAddress, authCookie); // explicit cookies
            }
        }

        

        public Cookie GetAuthCookie(string requestUrl, HttpResponseMessage response)
        {
            // requestUrl is appended as text to the base address, so it must be relative with no
            // leading slash: ".../svc/" plus "api/x" gives ".../svc/api/x".
            var uri = new Uri(Client.BaseAddress + requestUrl);
            var cookies0 = this.cookies.GetCookies(uri).Cast<Cookie>();

            var cookie = cookies0.FirstOrDefault(c => c.Name == ServicesConfiguration.CookieName);
            if (cookie == null)
                return null;

            cookie.Path = "/";

            return cookie;
        }

        public void AddETag(string value)
        {
            // Default headers apply to every later request on this client, and each call adds one
            // more tag, wrapped in the quotes an entity tag requires.
            Client.DefaultRequestHeaders.IfNoneMatch.Add(new EntityTagHeaderValue("\"" + value + "\""));
        }
        public string GetEtagFromHttpResponseMessage(HttpResponseMessage httpResponseMessage)
        {
            // Strips the quotes so that AddETag can add them back; a null response, header or tag
            // gives null. A weak tag comes back as W/abc.
            return httpResponseMessage?.Headers?.ETag?.ToString()?.Replace("\"", "");
        }

        public void Dispose()
        {
            Client?.Dispose();
        }

        /// <summary>
        /// Returns empty input as an empty string and URLs without the player host unchanged. For
        /// player URLs it blocks on a GET that reads headers only, and on a non-success status it
        /// falls back to CreateCDNVideoURL.
        /// </summary>
        public static string VimeoURLCheck(string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;

            if (!url.Contains("player.vimeo.com"))
                return url;

            using (var request = new HttpClient())
            {
                using (var response = request.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
                {
                    try
                    {
                        response.EnsureSuccessStatusCode();

                    }
                    catch (HttpRequestException)
                    {
                        return CreateCDNVideoURL(url);
                    }
                }

                return url;
            }
        }
        
        public static string CreateCDNVideoURL(string url)
        {
            var stArr = url.Split(new string[] { "external/" }, StringSplitOptions.None);
            if (stArr.Length > 1)
            {
                if (url.Contains(".hd.mp4") || url.Contains(".sd.mp4") || url.Contains(".mobile.mp4"))
                {
                    // UrlEncode also encodes slashes and query characters, so the tail becomes one
                    // segment: external/456.hd.mp4?s=x gives CDNBaseUrl + 456.hd.mp4%3fs%3dx.
                    url = System.Web.HttpUtility.UrlEncode(stArr[1]);
                    return ServicesConfiguration.CDNBaseUrl + url;
                }
                else
                {
                    var mobileUrl = System.Web.HttpUtility.UrlEncode(stArr[1]);
                    // Everything from the first ".m3u8" on is dropped and the extension added
                    // again: external/123.m3u8?s=abc gives CDNBaseUrl + 123.m3u8.
                    var mobUrlArr = mobileUrl.Split(new string[] { ".m3u8" }, StringSplitOptions.None);
                    var mobileLink = ServicesConfiguration.CDNBaseUrl + mobUrlArr[0] + ".m3u8";
                    return mobileLink;
                }
            }

            else
                return url;
        }

    }
}
