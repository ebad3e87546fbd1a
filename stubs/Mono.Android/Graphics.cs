// Stands in for Android.Graphics (Mono.Android): decoding an image (PNG, JPEG...) into a bitmap,
// scaling it and reading its pixels, done with SkiaSharp.
using System;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : IDisposable
    {
        readonly SKBitmap pixels;

        internal Bitmap(SKBitmap pixels) => this.pixels = pixels;

        public int Width => pixels.Width;
        public int Height => pixels.Height;

        // The colour as ARGB, 8 bits each, alpha in the top byte.
        public int GetPixel(int x, int y) => (int)(uint)pixels.GetPixel(x, y);

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.pixels.Resize(new SKImageInfo(dstWidth, dstHeight),
                new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest))
                ?? throw new ArgumentException("width and height must be > 0"));

        public void Dispose() => pixels.Dispose();
    }

    public static class BitmapFactory
    {
        // Null when the bytes are no image it can decode.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            SKBitmap pixels = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return pixels == null ? null : new Bitmap(pixels);
        }
    }
}
