using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using log4net;

namespace Common.Utils
{
    /// <summary>
    /// Writes an image (PNG, JPG...) as a .ico file holding one 32-bit image of at most 256x256.
    /// </summary>
    public static class PngIconConverter
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static bool ConvertToIcon(Stream input, Stream output)
        {
            try
            {
                using (var source = Image.FromStream(input))
                {
                    int width = Math.Min(source.Width, 256), height = Math.Min(source.Height, 256);
                    var writer = new BinaryWriter(output);
                    int maskStride = (width + 31) / 32 * 4;
                    int imageSize = 40 + width * height * 4 + maskStride * height;
                    writer.Write((short)0);               // reserved
                    writer.Write((short)1);               // type: icon
                    writer.Write((short)1);               // one image
                    writer.Write((byte)(width % 256));    // 0 means 256
                    writer.Write((byte)(height % 256));
                    writer.Write((short)0);               // no palette, reserved
                    writer.Write((short)1);               // color planes
                    writer.Write((short)32);              // bits per pixel
                    writer.Write(imageSize);
                    writer.Write(6 + 16);                 // offset of the image
                    writer.Write(40);                     // BITMAPINFOHEADER: size, width, height of XOR + AND
                    writer.Write(width);
                    writer.Write(height * 2);
                    writer.Write((short)1);
                    writer.Write((short)32);
                    writer.Write(new byte[24]);           // no compression, sizes and colors left 0
                    using (var bitmap = new Bitmap(source, width, height))
                    {
                        for (int y = height - 1; y >= 0; y--)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                writer.Write(bitmap.GetPixel(x, y).ToArgb());   // BGRA in file order
                            }
                        }
                    }
                    writer.Write(new byte[maskStride * height]);   // AND mask: alpha decides
                    writer.Flush();
                }
                return true;
            }
            catch (Exception e)
            {
                log.Error("Can't convert the image to an icon.", e);
                return false;
            }
        }
    }
}
