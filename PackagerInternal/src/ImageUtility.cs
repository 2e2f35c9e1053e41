using System;
using System.Drawing;
using System.IO;

namespace PackagerInternal
{
    class ImageUtility
    {
        /// <summary>
        /// True when the file opens as an image. A folder, a missing file or any other content
        /// gives false.
        /// </summary>
        public static bool IsImageFile(string path)
        {
            try
            {
                using (Stream stream = File.OpenRead(path))
                using (Image.FromStream(stream, false, false))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The width of the image in pixels. The file is read through a stream, so the path may use
        /// either separator.
        /// </summary>
        public static int GetImageWidth(string path)
        {
            using (Stream stream = File.OpenRead(path))
            using (Image image = Image.FromStream(stream))
            {
                return image.Width;
            }
        }
    }
}
