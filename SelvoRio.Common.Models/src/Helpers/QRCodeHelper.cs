using QRCoder;

namespace SelvoRio.Common.Helpers
{
    /// <summary>QR codes as PNG images (QRCoder).</summary>
    public static class QRCodeHelper
    {
        /// <summary>The QR code of the text as a base64 PNG, e.g. for an image linked into a mail.</summary>
        public static string GenerateQRCodeToBase64(string text)
        {
            using var generator = new QRCodeGenerator();
            using var data = generator.CreateQrCode(text ?? string.Empty, QRCodeGenerator.ECCLevel.Q);
            return Convert.ToBase64String(new PngByteQRCode(data).GetGraphic(10));
        }
    }
}
