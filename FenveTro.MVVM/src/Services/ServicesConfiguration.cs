/*
 * Static, settable service endpoints and cookie name. ServicesClient reads ServiceUrlBase in its
 * constructor, so a change affects only clients created afterwards.
 */
namespace FenveTro.MVVM.Services
{
    public static class ServicesConfiguration
    {
        public static string RootUrl { get; set; } = "https://app.fitstream.example/";
        public static string ServiceUrlBase { get; set; } = "https://app.fitstream.example/svc/";
        /// <summary>
        /// This name is looked up in the cookie containers and sent in the X-CookieName header.
        /// </summary>
        public static string CookieName { get; set; } = ".MOBILEAUTH";

        public static string VideoImagesBaseUrl { get; set; } = "https://app.fitstream.example/admin";

        public static string SignupBaseUrl { get; set; } = "https://app.fitstream.example/account";

        public static string CDNBaseUrl { get; set; } = "https://cdn.fitstream.example/prod-cdn/";

    }
}
