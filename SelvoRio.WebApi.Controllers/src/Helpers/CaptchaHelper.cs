using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using SkiaSharp;

namespace SelvoRio.Common.Helpers
{
    public class CaptchaResult
    {
        public string CaptchaCode { get; set; }
        public byte[] CaptchaByteData { get; set; }
    }

    /// <summary>
    ///     The captcha of the sign-up and forgot-password forms: a code of digits kept in the session and a PNG
    ///     of it. The digits are drawn as slanted seven-segment strokes over noise, so no font is needed.
    /// </summary>
    public static class CaptchaHelper
    {
        public const string SessionKey = "CaptchaCode";

        // Segments a (top), b (upper right), c (lower right), d (bottom), e (lower left), f (upper left), g (middle) of each digit.
        private static readonly string[] Segments = { "abcdef", "bc", "abged", "abgcd", "fgbc", "afgcd", "afgedc", "abc", "abcdefg", "abcdfg" };

        public static string GenerateCaptchaCode() =>
            string.Concat(Enumerable.Range(0, 4).Select(_ => RandomNumberGenerator.GetInt32(10).ToString()));

        /// <summary>True when the code typed is the one kept in the session; the kept code is used up either way.</summary>
        public static bool ValidateCaptchaCode(string userInputCaptcha, HttpContext context)
        {
            var expected = context.Session.GetString(SessionKey);
            context.Session.Remove(SessionKey);
            return !string.IsNullOrEmpty(expected) && string.Equals(userInputCaptcha?.Trim(), expected, StringComparison.Ordinal);
        }

        public static CaptchaResult GenerateCaptchaImage(int width, int height, string captchaCode)
        {
            int Random(int max) => RandomNumberGenerator.GetInt32(max);
            SKColor Dark() => new((byte)Random(120), (byte)Random(120), (byte)Random(120));
            using var surface = SKSurface.Create(new SKImageInfo(width, height));
            var canvas = surface.Canvas;
            canvas.Clear(new SKColor((byte)(215 + Random(40)), (byte)(215 + Random(40)), (byte)(215 + Random(40))));
            using var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeCap = SKStrokeCap.Round };

            paint.StrokeWidth = 1;
            for (var i = 0; i < 6; i++)
            {
                paint.Color = Dark().WithAlpha(110);
                canvas.DrawLine(Random(width), Random(height), Random(width), Random(height), paint);
            }

            var cell = (float)width / captchaCode.Length;
            float digitWidth = cell * 0.5f, digitHeight = height * 0.62f;
            paint.StrokeWidth = Math.Max(2, height / 16f);
            for (var i = 0; i < captchaCode.Length; i++)
            {
                float left = i * cell + (cell - digitWidth) / 2 + Random(5) - 2, top = (height - digitHeight) / 2 + Random(7) - 3;
                var slant = (Random(31) - 15) / 100f;
                SKPoint Point(float x, float y) => new(left + x * digitWidth + (1 - y) * slant * digitHeight, top + y * digitHeight);
                var ends = new Dictionary<char, (SKPoint, SKPoint)>
                {
                    ['a'] = (Point(0, 0), Point(1, 0)), ['b'] = (Point(1, 0), Point(1, 0.5f)), ['c'] = (Point(1, 0.5f), Point(1, 1)),
                    ['d'] = (Point(0, 1), Point(1, 1)), ['e'] = (Point(0, 0.5f), Point(0, 1)), ['f'] = (Point(0, 0), Point(0, 0.5f)),
                    ['g'] = (Point(0, 0.5f), Point(1, 0.5f))
                };
                paint.Color = Dark();
                foreach (var segment in Segments[captchaCode[i] - '0'])
                    canvas.DrawLine(ends[segment].Item1, ends[segment].Item2, paint);
            }

            paint.Style = SKPaintStyle.Fill;
            for (var i = 0; i < width * height / 40; i++)
            {
                paint.Color = Dark().WithAlpha(140);
                canvas.DrawCircle(Random(width), Random(height), 0.8f, paint);
            }

            using var image = surface.Snapshot();
            using var data = image.Encode(SKEncodedImageFormat.Png, 100);
            return new CaptchaResult { CaptchaCode = captchaCode, CaptchaByteData = data.ToArray() };
        }
    }
}
