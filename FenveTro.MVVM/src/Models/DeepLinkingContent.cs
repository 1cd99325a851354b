namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// A link the app was opened with (host fenvetronow, path /section[/x[/y]]), as
    /// BaseOActivity.CheckDeepLinkingContent reads it into SessionContext.DeepLinkingMessageContent.
    /// </summary>
    public class DeepLinkingContent
    {
        public string Section { get; set; }
        public string Subsection { get; set; }
        public string ContentType { get; set; }
        public string ContentDetail { get; set; }
        public int ContentId { get; set; }
    }
}
