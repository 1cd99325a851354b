namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/guide/getguide: the page of the user guide.</summary>
    public class GuideModel
    {
        public string GuideUrl { get; set; }
    }
}
