// Stand-in for Mono.Android's Android.Graphics.Bitmap and BitmapFactory: images. Pixels are not decoded: a bitmap
// keeps the encoded bytes it came from (written back by Compress) and the size read from a PNG or JPEG header.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, byte[] bytes = null)
        {
            Width = width;
            Height = height;
            Bytes = bytes;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>The encoded image this bitmap was read from (null for a made bitmap).</summary>
        public byte[] Bytes { get; }

        public bool IsRecycled { get; private set; }

        public void Recycle() => IsRecycled = true;

        public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Width, Height, Bytes);

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) => new Bitmap(width, height, source.Bytes);

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.Bytes);

        /// <summary>Writes the image's bytes (an empty PNG signature for a made bitmap).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var bytes = Bytes ?? new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            stream.Write(bytes, 0, bytes.Length);
            return true;
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream) => Task.FromResult(Compress(format, quality, stream));

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Jpeg { get; } = new CompressFormat();

            public static CompressFormat Png { get; } = new CompressFormat();
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();

            public static Config Rgb565 { get; } = new Config();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>A resource drawable: the placeholders are blank, so a 1x1 image.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts = null) => Decode(null, opts);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts = null) =>
            Decode(data.AsSpan(offset, length).ToArray(), opts);

        public static Bitmap DecodeStream(Stream stream, Android.Graphics.Rect outPadding = null, Options opts = null)
        {
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return Decode(memory.ToArray(), opts);
        }

        static Bitmap Decode(byte[] data, Options opts)
        {
            var (width, height) = Size(data);
            if (opts != null)
            {
                opts.OutWidth = width;
                opts.OutHeight = height;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            return new Bitmap(Math.Max(1, width / sample), Math.Max(1, height / sample), data);
        }

        /// <summary>The size in a PNG (IHDR) or JPEG (SOFn) header; 1x1 when unknown.</summary>
        static (int, int) Size(byte[] d)
        {
            if (d != null && d.Length > 24 && d[0] == 0x89 && d[1] == 0x50)
                return ((d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19], (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23]);
            for (int i = 2; d != null && d.Length > 2 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length;)
            {
                if (d[i] != 0xFF)
                    break;
                int marker = d[i + 1], length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                    return ((d[i + 7] << 8) | d[i + 8], (d[i + 5] << 8) | d[i + 6]);
                i += 2 + length;
            }
            return (1, 1);
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public bool InScaled { get; set; }

            public Bitmap.Config InPreferredConfig { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }
    }
}
