/*
 * Converts between image data and Base64 text: one method reads a whole file into a Base64 string,
 * and the other decodes such a string into a WPF BitmapImage.
 */
using System;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing.Imaging;

namespace JALVEMEX.ViewModel.Utils
{
    public static class ImageHelper
    {
        public static BitmapImage Base64StringToBitmapImage(String base64String)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // Text that is not valid Base64 throws a FormatException here, before the image is
            // initialised.
            image.StreamSource = new MemoryStream(Convert.FromBase64String(base64String));
            image.EndInit();

            return image;
        }
        public static string FileToBase64String(string filename)
        {
            byte[] file;
            using (FileStream stream = File.Open(
                @filename,
                FileMode.Open))
            {
                using (BinaryReader reader = new BinaryReader(
                    stream))
                {
                    // Reads the whole file in one call, and the int cast limits this to files
                    // smaller than 2 GB.
                    file = reader.ReadBytes((int)stream.Length);
                }
            }

            string base64String = Convert.ToBase64String(file);

            return base64String;
        }
    }
}
