// Stand-in for the IWshRuntimeLibrary COM interop (Windows Script Host Object Model, wshom.ocx): the members this
// program calls. WshShell.CreateShortcut loads an existing .lnk file by reading the Shell Link binary format
// ([MS-SHLLINK]: header, LinkTargetIDList, LinkInfo) so that TargetPath gives the stored local target.
// Like the COM object, it throws to its caller on a file it cannot read.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    #region IWshShortcut

    /// <summary>
    /// A shortcut (.lnk) as Windows Script Host shows it.
    /// </summary>
    public interface IWshShortcut
    {
        string TargetPath { get; }
    }

    #endregion

    #region WshShell

    /// <summary>
    /// The Windows Script Host shell object; here it only opens shortcuts.
    /// </summary>
    public class WshShell
    {
        /// <summary>
        /// Opens the shortcut at sPathLink. An existing file is read; a path with no file gives an empty
        /// shortcut, as Windows Script Host does before Save.
        /// </summary>
        public object CreateShortcut(string sPathLink)
        {
            return new WshShortcut(sPathLink);
        }
    }

    #endregion

    #region WshShortcut

    /// <summary>
    /// A shortcut read from a Shell Link (.lnk) file.
    /// </summary>
    public class WshShortcut : IWshShortcut
    {
        #region Constants

        private const int LINK_HEADER_SIZE = 0x4C;
        private const int HAS_LINK_TARGET_ID_LIST = 0x1;
        private const int HAS_LINK_INFO = 0x2;
        private const int VOLUME_ID_AND_LOCAL_BASE_PATH = 0x1;

        #endregion

        private readonly string _sTargetPath = string.Empty;

        public WshShortcut(string sPathLink)
        {
            if (File.Exists(sPathLink))
            {
                _sTargetPath = ReadTargetPath(File.ReadAllBytes(sPathLink));
            }
        }

        public string TargetPath
        {
            get { return _sTargetPath; }
        }

        #region Shell Link reading

        /// <summary>
        /// Returns LocalBasePath + CommonPathSuffix from the LinkInfo structure (the Unicode fields when the
        /// LinkInfo header carries them), or an empty string for a link without a local target.
        /// </summary>
        private static string ReadTargetPath(byte[] bytLink)
        {
            if (bytLink.Length < LINK_HEADER_SIZE || BitConverter.ToInt32(bytLink, 0) != LINK_HEADER_SIZE)
            {
                throw new InvalidDataException("Not a shell link file.");
            }
            int iLinkFlags = BitConverter.ToInt32(bytLink, 20);
            int iPos = LINK_HEADER_SIZE;
            if ((iLinkFlags & HAS_LINK_TARGET_ID_LIST) != 0)
            {
                // IDListSize (2 bytes) followed by the item ID list, which is skipped.
                iPos += 2 + BitConverter.ToUInt16(bytLink, iPos);
            }
            if ((iLinkFlags & HAS_LINK_INFO) == 0)
            {
                return string.Empty;
            }
            int iLinkInfo = iPos;
            int iHeaderSize = BitConverter.ToInt32(bytLink, iLinkInfo + 4);
            int iLinkInfoFlags = BitConverter.ToInt32(bytLink, iLinkInfo + 8);
            if ((iLinkInfoFlags & VOLUME_ID_AND_LOCAL_BASE_PATH) == 0)
            {
                return string.Empty;
            }
            if (iHeaderSize >= 0x24)
            {
                int iBasePathUnicode = BitConverter.ToInt32(bytLink, iLinkInfo + 28);
                int iSuffixUnicode = BitConverter.ToInt32(bytLink, iLinkInfo + 32);
                return ReadUnicodeZ(bytLink, iLinkInfo + iBasePathUnicode) + ReadUnicodeZ(bytLink, iLinkInfo + iSuffixUnicode);
            }
            int iBasePath = BitConverter.ToInt32(bytLink, iLinkInfo + 16);
            int iSuffix = BitConverter.ToInt32(bytLink, iLinkInfo + 24);
            return ReadAnsiZ(bytLink, iLinkInfo + iBasePath) + ReadAnsiZ(bytLink, iLinkInfo + iSuffix);
        }

        private static string ReadAnsiZ(byte[] bytData, int iStart)
        {
            int iEnd = Array.IndexOf(bytData, (byte)0, iStart);
            return Encoding.Default.GetString(bytData, iStart, iEnd - iStart);
        }

        private static string ReadUnicodeZ(byte[] bytData, int iStart)
        {
            int iEnd = iStart;
            while (bytData[iEnd] != 0 || bytData[iEnd + 1] != 0)
            {
                iEnd += 2;
            }
            return Encoding.Unicode.GetString(bytData, iStart, iEnd - iStart);
        }

        #endregion
    }

    #endregion
}
