using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using log4net;

namespace Common.Utils
{
    /// <summary>
    /// Writes an image (PNG, JPG...) as a .ico file holding one PNG-compressed image of at most 256x256.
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
                    byte[] png;
                    using (var bitmap = new Bitmap(source, width, height))
                    using (var pngStream = new MemoryStream())
                    {
                        bitmap.Save(pngStream, ImageFormat.Png);
                        png = pngStream.ToArray();
                    }

                    var writer = new BinaryWriter(output);
                    writer.Write((short)0);               // reserved
                    writer.Write((short)1);               // type: icon
                    writer.Write((short)1);               // one image
                    writer.Write((byte)(width % 256));    // 0 means 256
                    writer.Write((byte)(height % 256));
                    writer.Write((byte)0);                // no palette
                    writer.Write((byte)0);                // reserved
                    writer.Write((short)1);               // color planes
                    writer.Write((short)32);              // bits per pixel
                    writer.Write(png.Length);
                    writer.Write(6 + 16);                 // offset of the image data
                    writer.Write(png);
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
