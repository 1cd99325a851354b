namespace FenveTro.MVVM.Models
{
    /// <summary>Whether sign-up needs a reCAPTCHA token, and the site key to get it with.</summary>
    public class RecaptchaInfoModel
    {
        public bool IsEnabled { get; set; }
        public string SiteKey { get; set; }
    }
}
