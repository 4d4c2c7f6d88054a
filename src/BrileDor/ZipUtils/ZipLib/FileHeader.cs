using System.IO.Compression;

namespace BrileDor.ZipUtils.ZipLib
{
    /// <summary>
    /// One entry of the central directory of a zip archive opened by InflateZipFile.
    /// </summary>
    public class FileHeader
    {
        #region Properties

        /// <summary>
        /// Name of the entry with its folder path inside the archive, e.g. "Drivers/net.inf"; a
        /// folder entry ends with "/".
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The archive entry the data is read from.
        /// </summary>
        internal ZipArchiveEntry oEntry { get; set; }

        #endregion
    }
}
