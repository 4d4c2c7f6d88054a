/*
 * Packs one file or a whole directory tree into a single gzip stream using its own record layout,
 * and unpacks such a stream back into a directory. Each record is a 4-byte character count, the
 * relative path at 2 bytes per char, a 4-byte file length and then the file bytes, all in
 * BitConverter's machine byte order. CompressFileToStream writes one record and
 * DecompressFileFromStream reads one, so the two must change together. DecompressToDirectory loops
 * until no further record header can be read.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;

namespace BrileDor.Utility
{
    public class cGzipCompression
    {
        /// <summary>
        /// Receives each relative path as it is packed or unpacked.
        /// </summary>
        public delegate void ProgressDelegate(string sMessage);

        /// <summary>
        /// The output file is created inside sDir, and sRelativePath is also resolved against sDir.
        /// </summary>
        public static void CompressSingleFile(string sDir, string sRelativePath, string soutFile)
        {

            using (FileStream fs = new FileStream(Path.Combine(sDir, soutFile), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (GZipStream str = new GZipStream(fs, CompressionMode.Compress))
                {
                    CompressFileToStream(sDir, sRelativePath, str);
                }
            }
        }

        /// <summary>
        /// Example: path a.txt with 10 bytes of content gives 4 + 10 + 4 + 10 = 28 bytes before
        /// compression.
        /// </summary>
        private static void CompressFileToStream(string sDir, string sRelativeFilePath, GZipStream gzStream)
        {

            // BitConverter returns a byte array.
            // Unicode characters requires more than 1 byte per character.

            char[] filenameCharArray = sRelativeFilePath.ToCharArray();
            // Write out a 4 byte filename size header
            gzStream.Write(BitConverter.GetBytes(filenameCharArray.Length), 0, 4);
            // Write out the string one char at a time.
            foreach (char c in filenameCharArray)
            {
                gzStream.Write(BitConverter.GetBytes(c), 0, 2);
            }

            // The whole file is read into memory, and its length must fit the 4-byte int header.
            byte[] bytes = File.ReadAllBytes(Path.Combine(sDir, sRelativeFilePath));
            // Write out a 4 byte file size header
            gzStream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            // Write out the file
            gzStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Returns false when fewer than 4 bytes are available for the next header, which is how
        /// the end of the archive is detected.
        /// </summary>
        private static bool DecompressFileFromStream(string dir, GZipStream gzStream, ProgressDelegate progress)
        {

            //  Read the 4 byte string length header
            byte[] byteBuffer = new byte[4];
            int count;
            count = gzStream.Read(byteBuffer, 0, 4);
            if (count < 4)
            {
                // Read failed so file must be finished
                return false;
            }
            // This is a character count, not a byte count; each char is read as 2 bytes below.
            int filenameNumChars = BitConverter.ToInt32(byteBuffer, 0);

            byteBuffer = new byte[2];
            StringBuilder filenameBuilder = new StringBuilder();
            // Read each character out of the file
            for (int i = 0; i < filenameNumChars; i++)
            {
                gzStream.Read(byteBuffer, 0, 2);
                char c = BitConverter.ToChar(byteBuffer, 0);
                filenameBuilder.Append(c);
            }
            string sRelativePath = filenameBuilder.ToString();
            if (progress != null)
                progress(sRelativePath);


            byteBuffer = new byte[4];
            // Read out file size header
            gzStream.Read(byteBuffer, 0, 4);
            int fileSize = BitConverter.ToInt32(byteBuffer, 0);
            // Read out the whole file
            byteBuffer = new byte[fileSize];
            int offset = 0;
            // GZipStream.Read can return fewer bytes than asked, so reads repeat until fileSize
            // bytes arrive or the stream returns 0.
            while (offset < fileSize && (count = gzStream.Read(byteBuffer, offset, fileSize - offset)) > 0)
                offset += count;

            // Write the file out to disk
            string actualPath = GetExtractionPath(dir, sRelativePath);
            // Create directory if it doesn't exist
            // Full path including directories minu the filename is the directory
            string directory = Path.GetDirectoryName(actualPath);
            // Creates any nested folders named in the entry path before the file is written.
            if (Directory.Exists(directory) == false)
            {
                Directory.CreateDirectory(directory);
            }
            using (FileStream fs = new FileStream(actualPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Write out the whole file
                fs.Write(byteBuffer, 0, fileSize);
            }

            return true;
        }

        /// <summary>
        /// Resolves the entry against the base directory and rejects results outside it. For
        /// example, base C:\out with entry ..\x.txt resolves to C:\x.txt, which does not start with
        /// C:\out\, so InvalidDataException is thrown and extraction stops.
        /// </summary>
        private static string GetExtractionPath(string dir, string sRelativePath)
        {
            // A null or empty dir falls back to the current directory.
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir);
            // The trailing separator keeps a sibling such as C:\out2 from passing the prefix test
            // for C:\out.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, sRelativePath));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Archive entry path is outside the target directory: " + sRelativePath);
            return fullPath;
        }


        public static void CompressDirectory(string sInDir, string sOutFile, ProgressDelegate progress)
        {
            // Covers files in every subfolder; empty folders produce no record.
            string[] filenames = Directory.GetFiles(sInDir, "*.*", SearchOption.AllDirectories);

            // The index where the relative part starts. For C:\data (length 7) it is 8, so
            // C:\data\a\b.txt yields a\b.txt; a trailing separator on sInDir is allowed for.
            int dirRefineIndex = sInDir[sInDir.Length - 1] == System.IO.Path.DirectorySeparatorChar ? sInDir.Length : sInDir.Length + 1;

            using (FileStream outFile = new FileStream(sOutFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (GZipStream str = new GZipStream(outFile, CompressionMode.Compress))
                {
                    foreach (string file in filenames)
                    {
                        string sRelativeFilePath = file.Substring(dirRefineIndex);

                        if (progress != null)
                            progress(sRelativeFilePath);

                        CompressFileToStream(sInDir, sRelativeFilePath, str);
                    }
                }
            }
        }

        public static void DecompressToDirectory(string sCompressedFile, string sDir, ProgressDelegate progress)
        {
            using (FileStream infile = new FileStream(sCompressedFile, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                // leaveOpen is true, so infile is closed by its own using block.
                using (GZipStream str = new GZipStream(infile, CompressionMode.Decompress, true))
                {
                    // Decompress each file until we reach the end of the stream
                    while (DecompressFileFromStream(sDir, str, progress))
                    {
                    }
                }
            }
        }
    }
}
