// Stand-in for Mono.Android's Android.Net.Uri: a parsed URI (scheme, host, path, query).
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public abstract string Scheme { get; }

        public abstract string Host { get; }

        public abstract string Path { get; }

        public abstract string Query { get; }

        public IList<string> PathSegments => (Path ?? string.Empty).Split('/').Where(s => s.Length > 0).ToList();

        public static Uri Parse(string uriString) => new StringUri(uriString);

        public static Uri FromFile(Java.IO.File file) => new StringUri("file://" + file.AbsolutePath);

        public string GetQueryParameter(string key)
        {
            foreach (var part in (Query ?? string.Empty).Split('&'))
            {
                var pair = part.Split('=', 2);
                if (System.Uri.UnescapeDataString(pair[0]) == key)
                    return pair.Length > 1 ? System.Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : string.Empty;
            }
            return null;
        }

        sealed class StringUri : Uri
        {
            readonly string text;

            public StringUri(string text)
            {
                this.text = text;
                int colon = text.IndexOf(':');
                Scheme = colon > 0 && text.IndexOfAny(new[] { '/', '?', '#' }) is var first && (first < 0 || colon < first) ? text.Substring(0, colon) : null;
                string rest = Scheme == null ? text : text.Substring(colon + 1);
                int hash = rest.IndexOf('#');
                if (hash >= 0)
                    rest = rest.Substring(0, hash);
                int question = rest.IndexOf('?');
                if (question >= 0)
                {
                    Query = rest.Substring(question + 1);
                    rest = rest.Substring(0, question);
                }
                if (rest.StartsWith("//"))
                {
                    int slash = rest.IndexOf('/', 2);
                    Host = slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2);
                    rest = slash < 0 ? string.Empty : rest.Substring(slash);
                }
                // With no "//" after the scheme, as in "mailto:a@b", the rest becomes Path, where
                // Android gives null for such URIs.
                Path = System.Uri.UnescapeDataString(rest);
            }

            public override string Scheme { get; }

            public override string Host { get; }

            public override string Path { get; }

            public override string Query { get; }

            public override string ToString() => text;
        }
    }
}
