// Stand-in for AndroidX.Core.Text.HtmlCompat: HTML turned into styled text; here the text without its tags.
using System.Net;
using System.Text.RegularExpressions;

namespace AndroidX.Core.Text
{
    public static class HtmlCompat
    {
        public const int FromHtmlModeLegacy = 0;

        public static Java.Lang.ICharSequence FromHtml(string source, int flags) =>
            new Android.Text.SpannableString(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n"), "<[^>]+>", "")));
    }
}
