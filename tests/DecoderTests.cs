/*
 * Each test draws a code with ZXing at an offset inside a larger, non-square white image, then
 * asserts what one decoder returns. DecodeDM returns null where its rectangle holds no code. The
 * other decoders return an empty string. The Image helper is static and internal so that
 * ServerTests can reuse it.
 */
using System.Linq;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace CFunctionInterface.Tests
{
    /// <summary>
    /// Each decoder on a code that ZXing writes into a larger, non-square image, away from the
    /// origin.
    /// </summary>
    public class DecoderTests
    {
        private readonly CFunction function = new CFunction();

        /// <summary>
        /// A white width x height image as base64 of packed BGR bytes, holding the code that ZXing
        /// writes for text with its top-left corner at (x, y).
        /// </summary>
        internal static string Image(int width, int height, BarcodeFormat format, string text, int x, int y, int codeWidth, int codeHeight)
        {
            // White background: every B, G and R byte is 255.
            byte[] bgr = Enumerable.Repeat((byte)255, width * height * 3).ToArray();
            // Margin 2 adds a quiet zone around the code. The loops below use the rendered
            // code.Width and code.Height rather than the requested size.
            var writer = new BarcodeWriterPixelData { Format = format, Options = new EncodingOptions { Width = codeWidth, Height = codeHeight, Margin = 2 } };
            PixelData code = writer.Write(text);
            for (int row = 0; row < code.Height; row++)
            {
                for (int col = 0; col < code.Width; col++)
                {
                    for (int channel = 0; channel < 3; channel++)
                    {
                        // PixelData holds 4 bytes per pixel, so only the first three are copied
                        // and the fourth is dropped. For example, the code's top-left pixel at x
                        // 190, y 70 in a 320-wide image lands at byte (70 * 320 + 190) * 3 =
                        // 67770. The index is not checked, so callers choose offsets that keep the
                        // code inside the image.
                        bgr[((y + row) * width + x + col) * 3 + channel] = code.Pixels[(row * code.Width + col) * 4 + channel];
                    }
                }
            }
            // The method is static, so it uses a fresh CFunction rather than the test's field.
            return new CFunction().GetBase64(bgr);
        }

        [Fact]
        public void DecodeDMReadsTheCodeInsideTheRectangle()
        {
            string image = Image(320, 200, BarcodeFormat.DATA_MATRIX, "DM-2026", 190, 70, 80, 80);

            // The rectangle spans x 170 to 300 and y 50 to 180, which encloses the code at x 190
            // to 270 and y 70 to 150.
            Assert.Equal("DM-2026", function.DecodeDM(image, 320, 200, 170, 50, 130, 130, 0, 0));
        }

        [Fact]
        public void DecodeDMGivesNullWhereTheRectangleHoldsNoCode()
        {
            string image = Image(320, 200, BarcodeFormat.DATA_MATRIX, "DM-2026", 190, 70, 80, 80);

            // This rectangle ends at x 170, before the code starts at x 190.
            Assert.Null(function.DecodeDM(image, 320, 200, 0, 0, 170, 200, 0, 0));
        }

        [Fact]
        public void DecodeBarcodeByZbarReadsTheWholeImage()
        {
            string image = Image(515, 288, BarcodeFormat.CODE_128, "ZBAR-515", 90, 150, 400, 90);

            Assert.Equal("ZBAR-515", function.DecodeBarcodeByZbar(image, 515, 288));
        }

        [Fact]
        public void DecodeBarcodeByZbarGivesEmptyOnAnImageWithNoCode()
        {
            string image = function.GetBase64(Enumerable.Repeat((byte)255, 515 * 288 * 3).ToArray());

            // An all-white image gives an empty string, not null as DecodeDM does.
            Assert.Equal("", function.DecodeBarcodeByZbar(image, 515, 288));
        }

        [Fact]
        public void DecodeBarcodeByZbar3ReadsOnlyInsideTheRegion()
        {
            string image = Image(560, 320, BarcodeFormat.CODE_128, "REGION-3", 270, 200, 260, 80);

            // The region spans x 250 to 550 and y 180 to 300, which holds the code at x 270 to 530
            // and y 200 to 280. The last two arguments are the image's height, 320, then its
            // width, 560.
            Assert.Equal("REGION-3", function.DecodeBarcodeByZbar3(image, 250, 180, 300, 120, 320, 560));
            // This region ends at x 250, just left of the code at x 270.
            Assert.Equal("", function.DecodeBarcodeByZbar3(image, 0, 0, 250, 320, 320, 560));
        }

        [Fact]
        public void DecodeBarCodeByWeChatReadsTheQrCodeInsideTheRegion()
        {
            string image = Image(420, 260, BarcodeFormat.QR_CODE, "QR in a region", 240, 110, 130, 130);

            // The region spans x 220 to 400 and y 90 to 260, which encloses the QR code at x 240
            // to 370 and y 110 to 240.
            Assert.Equal("QR in a region", function.DecodeBarCodeByWeChat(image, 220, 90, 180, 170, 260, 420));
        }
    }
}
