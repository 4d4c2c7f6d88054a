using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace BrileDor.ZipUtils.ZipLib
{
    /// <summary>
    /// Reads a zip archive (stored or deflated entries) and unpacks its entries to disk; used by
    /// cZipUtils to unpack downloaded update and driver archives. Failures are thrown to the
    /// caller, which logs them per entry.
    /// </summary>
    public class InflateZipFile
    {
        #region Fields

        private ZipArchive oArchive = null;

        #endregion

        #region Properties

        /// <summary>
        /// Entries of the open archive, in central directory order.
        /// </summary>
        public List<FileHeader> ZipDir { get; private set; } = new List<FileHeader>();

        #endregion

        #region Open / Close

        /// <summary>
        /// Opens the archive for reading and fills ZipDir; an archive opened before is closed.
        /// </summary>
        public void OpenZipFile(string sZipFileName)
        {
            CloseZipFile();
            oArchive = ZipFile.OpenRead(sZipFileName);
            ZipDir = oArchive.Entries.Select(oEntry => new FileHeader { FileName = oEntry.FullName, oEntry = oEntry }).ToList();
        }

        /// <summary>
        /// Releases the archive file. Nothing happens when no archive is open.
        /// </summary>
        public void CloseZipFile()
        {
            if (oArchive != null)
            {
                oArchive.Dispose();
                oArchive = null;
            }
            ZipDir = new List<FileHeader>();
        }

        #endregion

        #region Decompress

        /// <summary>
        /// Writes the entry to sRootPathName\sNewFileName. A folder entry only creates its folder.
        /// bCreatePath creates the missing folders of the target file; without it they must exist.
        /// An existing file is replaced only when bOverWrite is true, otherwise it is left as it is.
        /// </summary>
        public void DecompressZipFile(FileHeader oHeader, string sRootPathName, string sNewFileName, bool bCreatePath, bool bOverWrite = true)
        {
            string sFullPath = Path.Combine(sRootPathName, sNewFileName);
            if (oHeader.FileName.EndsWith("/"))
            {
                Directory.CreateDirectory(sFullPath);
                return;
            }

            if (bCreatePath)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(sFullPath));
            }

            if (!bOverWrite && File.Exists(sFullPath))
            {
                return;
            }

            using (Stream oInput = oHeader.oEntry.Open())
            using (FileStream oOutput = File.Create(sFullPath))
            {
                oInput.CopyTo(oOutput);
            }
        }

        /// <summary>
        /// Opens sZipFileName and unpacks every entry under sRootPathName with its folders. The
        /// archive stays open until CloseZipFile.
        /// </summary>
        public void ExtractAll(string sZipFileName, string sRootPathName, bool bOverWrite)
        {
            OpenZipFile(sZipFileName);
            foreach (FileHeader oHeader in ZipDir)
            {
                DecompressZipFile(oHeader, sRootPathName, oHeader.FileName, true, bOverWrite);
            }
        }

        #endregion
    }
}
