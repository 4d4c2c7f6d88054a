/*
 * Converts images between WPF BitmapImage objects, byte arrays, GDI+ Bitmaps and base64 text, and
 * compares two images. imageToByteArray encodes to JPEG, and IsEqualImage reuses it to compare two
 * images by their encoded bytes. byteArrayToImage and Base64StringToImage decode bytes into a
 * BitmapImage that is fully loaded at EndInit. Most methods catch exceptions, log them through
 * GlobalObjects.AppLogger and return null or false. Base64StringToImage and BufferFromImage have
 * no such handling. The class holds no state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Media.Imaging;
using System.Drawing;
using BrileDor.Base;
using System.Windows;
using System.Windows.Media;
using System.Drawing.Imaging;
using System.Text;

    public class ImageConverterwpf
    {
        //***************************************************************************

        public ImageConverterwpf()
        {

        }
        //***************************************************************************

        public byte[] imageToByteArray(BitmapImage imageIn)
        {
            MemoryStream ms = null;
            try
            {                
                // Encodes the image as a single JPEG frame, so the bytes are a fresh lossy
                // encoding of the decoded pixels, not the image's original file data.
                var encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(imageIn));
                ms = new MemoryStream();
                encoder.Save(ms);
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into a null result, so callers must check for
                // null.
                GlobalObjects.AppLogger.LogException(Base64Util.Decode("2MOyNW3CiRQUMcE/4ViyHQ"), ex);
                return null;
            }
            finally
            {
                ms = null;
            }
        }
        //***************************************************************************

        public BitmapImage byteArrayToImage(byte[] byteArrayIn)
        {
            MemoryStream ms = null;
            BitmapImage returnImage = null;
            try
            {
                // Null or empty input returns null without logging, unlike a decoding failure,
                // which is logged below.
                if (byteArrayIn == null || byteArrayIn.Length == 0)
                    return null;
                returnImage = new BitmapImage();
                using (ms = new MemoryStream(byteArrayIn))
                {
                    ms.Position = 0;
                    returnImage.BeginInit();
                    // PreservePixelFormat keeps the pixel format stored in the data. OnLoad makes
                    // EndInit read and decode the whole stream at once, which is why the stream
                    // can be disposed when the using block ends.
                    returnImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    returnImage.CacheOption = BitmapCacheOption.OnLoad;
                    returnImage.UriSource = null;
                    returnImage.StreamSource = ms;
                    returnImage.EndInit();
                }
                // Freezing makes the image read-only, so it can be used from threads other than
                // the one that created it.
                returnImage.Freeze();
                return returnImage;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Base64Util.Decode("aWxrzZhOCTHyllW7xKzBLA"), ex);
                return null;
            }
            finally
            {
                ms = null;
                returnImage = null;
            }
        }
        //***************************************************************************

        public bool IsEqualImage(BitmapImage objImage1, BitmapImage objImage2)
        {
            byte[] bytImage1 = null;
            byte[] bytImage2 = null;
            try
            {
                // The images are compared through their JPEG encodings, so the result is true only
                // when both encodings match byte for byte. If either encoding fails, its null
                // result makes the Length access throw, and the catch turns that into false.
                bytImage1 = imageToByteArray(objImage1);
                bytImage2 = imageToByteArray(objImage2);
                if (bytImage1.Length != bytImage2.Length)
                    return false;
                for (long i = 0; i < bytImage1.Length; i++)
                {
                    if (bytImage1[i] != bytImage2[i])
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Base64Util.Decode("4NGrjbldCoPUKP9k/eB75Q"), ex);
                return false;
            }

        }
        //***************************************************************************
        public BitmapImage GetImage(bool p)
        {
            try
            {
                // The returned BitmapImage has had no BeginInit/EndInit and has no source, so it
                // holds no pixels.
                return new BitmapImage();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Base64Util.Decode("75qGqilW3UqDLJfXagRJYw"), ex);
                return null;
            }
        }
        //***************************************************************************

        public byte[] BufferFromImage(BitmapImage imageSource)
        {
            // StreamSource is set only when the image was loaded from a stream, so images from a
            // URI give a null buffer, as do images whose source stream is already closed.
            Stream stream = imageSource.StreamSource;
            Byte[] buffer = null;
            if (stream != null && stream.CanSeek && stream.Length > 0)
            {
                // The BinaryReader leaves the image's source stream open on exit. Reading starts
                // at the beginning of the stream, whatever was read from it before.
                stream.Position = 0;
                using (BinaryReader br = new BinaryReader(stream, Encoding.UTF8, true))
                {
                    // ReadBytes returns fewer bytes than asked for if the stream ends early.
                    buffer = br.ReadBytes((Int32)stream.Length);
                }
            }

            return buffer;
        }
        //***************************************************************************

        public BitmapImage ConvertBitMapToBitmapImage(System.Drawing.Bitmap objBitmap)
        {
            MemoryStream memory = new MemoryStream();
            BitmapImage bitmapImage = new BitmapImage();
            try
            {
                // The Bitmap is written as PNG and its bytes are copied into a second
                // MemoryStream. That stream stays set as StreamSource and is not disposed, so
                // BufferFromImage can read it back later.
                objBitmap.Save(memory, ImageFormat.Png);
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(memory.ToArray());
                bitmapImage.EndInit();
            }
            catch (Exception ex)
            {
                // On failure the exception is logged and the BitmapImage created above is still
                // returned, possibly without a source, so the result is never null.
                GlobalObjects.AppLogger.LogException(Base64Util.Decode("/0TbvK/EHIG/IPeckCF+/Q"), ex);
            }
            return bitmapImage;
        }
        //***************************************************************************

        public BitmapImage Base64StringToImage(string base64EncodedImage)
        {

            // When the input starts with the first marked prefix, every occurrence of the second
            // marked text is removed and then the last character is dropped before decoding. If
            // the string is empty at that point, Remove throws.
            if (base64EncodedImage.StartsWith(Base64Util.Decode("bF0kabSQPAjqpZPm+DUvHw")))
            {
                base64EncodedImage = base64EncodedImage.Replace(Base64Util.Decode("PI1tl7KAZtZAC8GVJpdlvg"), "");
                base64EncodedImage = base64EncodedImage.Remove(base64EncodedImage.Length - 1);

            }
            // Exceptions are not handled here: null input, invalid base64 (FormatException from
            // Convert.FromBase64String) or undecodable image data reach the caller. OnLoad lets
            // the stream be disposed after EndInit, but unlike byteArrayToImage the result is not
            // frozen.
            byte[] byteString = Convert.FromBase64String(base64EncodedImage);
            BitmapImage bmpImage = new BitmapImage();
            using (MemoryStream ms = new MemoryStream(byteString))
            {

                bmpImage.BeginInit();
                bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                bmpImage.StreamSource = ms;
                bmpImage.EndInit();
            }

            return bmpImage;
        }



    }
