// Stand-in for MuPDF's Android binding (Com.Artifex.Mupdf.Fitz, .Fitz.Android): a PDF is opened from a file or bytes
// and its pages counted (the "/Type /Page" objects); pages have the document's first MediaBox size (US Letter if it
// names none), and drawing a page gives a blank bitmap of the page's size under the matrix.
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Android.Graphics;

namespace Com.Artifex.Mupdf.Fitz
{
    public sealed class Document : Java.Lang.Object
    {
        readonly int pageCount;
        readonly float pageWidth = 612, pageHeight = 792;

        Document(byte[] buffer)
        {
            var text = Encoding.Latin1.GetString(buffer);
            if (!text.StartsWith("%PDF"))
                throw new Java.Lang.RuntimeException("cannot recognize document");
            pageCount = Regex.Matches(text, @"/Type\s*/Page(?![A-Za-z])").Count;
            var box = Regex.Match(text, @"/MediaBox\s*\[\s*(\S+)\s+(\S+)\s+(\S+)\s+(\S+?)\s*\]");
            if (box.Success)
            {
                float Value(int group) => float.Parse(box.Groups[group].Value, CultureInfo.InvariantCulture);
                pageWidth = Value(3) - Value(1);
                pageHeight = Value(4) - Value(2);
            }
        }

        public static Document OpenDocument(string filename) =>
            File.Exists(filename) ? new Document(File.ReadAllBytes(filename)) : throw new Java.Lang.RuntimeException("cannot open " + filename);

        public static Document OpenDocument(byte[] buffer, string magic) => new Document(buffer);

        public int CountPages() => pageCount;

        public Page LoadPage(int number) => new Page(pageWidth, pageHeight);
    }

    public sealed class Page : Java.Lang.Object
    {
        internal Page(float width, float height)
        {
            Width = width;
            Height = height;
        }

        internal float Width { get; }

        internal float Height { get; }
    }

    /// <summary>A scale from page points to pixels.</summary>
    public sealed class Matrix : Java.Lang.Object
    {
        internal Matrix(float scaleX, float scaleY)
        {
            A = scaleX;
            D = scaleY;
        }

        public float A { get; }

        public float D { get; }
    }
}

namespace Com.Artifex.Mupdf.Fitz.Android
{
    public static class AndroidDrawDevice
    {
        /// <summary>The largest scale at which the whole page fits the given size.</summary>
        public static Matrix FitPage(Page page, int fitWidth, int fitHeight)
        {
            var scale = System.Math.Min(fitWidth / page.Width, fitHeight / page.Height);
            return new Matrix(scale, scale);
        }

        public static Bitmap DrawPage(Page page, Matrix matrix) =>
            Bitmap.CreateBitmap((int)(page.Width * matrix.A), (int)(page.Height * matrix.D), Bitmap.Config.Argb8888);
    }
}
