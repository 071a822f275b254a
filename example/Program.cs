/*
 * Reads an image file into packed BGR bytes, encodes them to base64 with one CFunction, and asks
 * that CFunction for a second one through GetCFunctionInterface, given the program's folder. Each
 * decoder then runs on the whole image through that second object, and its result is printed. With
 * three arguments, SOURCE is also converted to TARGET and the progress value is printed.
 * CloseInterface is then called with the first object's GuidString.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using CFunctionInterface;

namespace Example
{
    /// <summary>
    /// The library's example: Example IMAGE [SOURCE TARGET]. Decodes the codes in a PNG or BMP image
    /// through the server process and, given SOURCE and TARGET, converts a slide file there too.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            // Any other argument count prints the usage line and exits with code 1 before any
            // image is opened.
            if (args.Length != 1 && args.Length != 3)
            {
                Console.Error.WriteLine("Usage: Example IMAGE [SOURCE TARGET]");
                return 1;
            }

            // The decoders take 24-bit BGR, rows packed with no padding.
            int width, height;
            byte[] bgr;
            using (Bitmap bitmap = new Bitmap(args[0]))
            {
                width = bitmap.Width;
                height = bitmap.Height;
                // Format24bppRgb makes the locked buffer 3 bytes per pixel, stored in B, G, R
                // order, whatever the file's own format.
                BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                bgr = new byte[width * height * 3];
                for (int row = 0; row < height; row++)
                {
                    // Stride can be larger than width * 3, so rows are copied one at a time to
                    // drop the row padding. For example, a width of 5 gives 15 bytes of pixels per
                    // row but a stride of 16.
                    Marshal.Copy(bits.Scan0 + row * bits.Stride, bgr, row * width * 3, width * 3);
                }
                bitmap.UnlockBits(bits);
            }

            CFunction caller = new CFunction();
            string image = caller.GetBase64(bgr);
            CFunction function = caller.GetCFunctionInterface(AppDomain.CurrentDomain.BaseDirectory);
            // The rectangle 0, 0, width, height covers the whole image.
            Console.WriteLine("DecodeDM: " + function.DecodeDM(image, width, height, 0, 0, width, height, 0, 0));
            Console.WriteLine("DecodeBarcodeByZbar: " + function.DecodeBarcodeByZbar(image, width, height));
            // This call takes the region's x, y, width and height, then the image's height before
            // its width.
            Console.WriteLine("DecodeBarcodeByZbar3: " + function.DecodeBarcodeByZbar3(image, 0, 0, width, height, height, width));
            Console.WriteLine("DecodeBarCodeByWeChat: " + function.DecodeBarCodeByWeChat(image, 0, 0, width, height, height, width));
            if (args.Length == 3)
            {
                // Each array holds three zeros.
                SqImageEncodeClass.SqColorParam param = new SqImageEncodeClass.SqColorParam { Gamma = new float[3], RGB = new short[3], HsvRate = new float[3] };
                Console.WriteLine("SqSdpc2Svs: " + function.SqSdpc2Svs(args[1], args[2], 90, false, false, param));
                Console.WriteLine("SqReturnProPer: " + function.SqReturnProPer());
            }
            // The GUID comes from caller, not from the object returned by GetCFunctionInterface.
            CFunction.CloseInterface(caller.GuidString);
            return 0;
        }
    }
}
