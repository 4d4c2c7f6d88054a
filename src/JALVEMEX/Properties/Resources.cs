using System;
using System.Drawing;
using System.IO;

namespace JALVEMEX.Properties
{
    /// <summary>
    /// Resources of the UI: tray and menu icons, the startup item picture and the menu font are
    /// blank placeholders made in code (no binary files ship); the last-scan texts of the PPI nag.
    /// </summary>
    public static class Resources
    {
        #region Icons and images

        /// <summary>Application icon (tray icon and menu).</summary>
        public static Icon application { get { return CreateBlankIcon(); } }

        /// <summary>Tray icon, state 1.</summary>
        public static Icon _1 { get { return CreateBlankIcon(); } }

        /// <summary>Tray icon, state 2.</summary>
        public static Icon _2 { get { return CreateBlankIcon(); } }

        /// <summary>Tray icon, state 3.</summary>
        public static Icon _3 { get { return CreateBlankIcon(); } }

        /// <summary>Picture of a startup item without an icon of its own.</summary>
        public static Bitmap startup_default { get { return new Bitmap(16, 16); } }

        /// <summary>Menu font data; no font ships, so it is empty.</summary>
        public static byte[] TSC { get { return new byte[0]; } }

        #endregion

        #region Texts

        /// <summary>Last scan status: {0} items, {1} kind of items.</summary>
        public const string LAST_SCAN_STATUS_TEXT = "{0} {1} found in the last scan";
        public const string LAST_SCAN_STATUS_TEXT_COLOR = "Black";
        public const string LAST_SCAN_ITEMS_COUNT_STATUS_BRUSH = "Red";

        #endregion

        #region Helpers

        /// <summary>
        /// A fully transparent 16x16 32-bit icon, built as an .ico stream: ICONDIR, one
        /// ICONDIRENTRY, then the BITMAPINFOHEADER, the colour pixels and the AND mask.
        /// </summary>
        private static Icon CreateBlankIcon()
        {
            const int nSize = 16;
            const int nPixelBytes = nSize * nSize * 4;
            const int nMaskBytes = nSize * 4;
            const int nImageBytes = 40 + nPixelBytes + nMaskBytes;

            using (MemoryStream oStream = new MemoryStream())
            using (BinaryWriter oWriter = new BinaryWriter(oStream))
            {
                // ICONDIR: reserved, type 1 (icon), one image.
                oWriter.Write((short)0);
                oWriter.Write((short)1);
                oWriter.Write((short)1);

                // ICONDIRENTRY: width, height, colours, reserved, planes, bit count, size, offset.
                oWriter.Write((byte)nSize);
                oWriter.Write((byte)nSize);
                oWriter.Write((byte)0);
                oWriter.Write((byte)0);
                oWriter.Write((short)1);
                oWriter.Write((short)32);
                oWriter.Write(nImageBytes);
                oWriter.Write(6 + 16);

                // BITMAPINFOHEADER; the height counts the colour and mask halves.
                oWriter.Write(40);
                oWriter.Write(nSize);
                oWriter.Write(nSize * 2);
                oWriter.Write((short)1);
                oWriter.Write((short)32);
                oWriter.Write(0);
                oWriter.Write(nPixelBytes + nMaskBytes);
                oWriter.Write(0);
                oWriter.Write(0);
                oWriter.Write(0);
                oWriter.Write(0);

                // Transparent pixels, then an AND mask with every pixel masked out.
                oWriter.Write(new byte[nPixelBytes]);
                byte[] arrMask = new byte[nMaskBytes];
                for (int i = 0; i < arrMask.Length; i++)
                {
                    arrMask[i] = 0xFF;
                }
                oWriter.Write(arrMask);
                oWriter.Flush();

                oStream.Position = 0;
                return new Icon(oStream);
            }
        }

        #endregion
    }
}
