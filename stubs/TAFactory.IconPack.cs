// Stand-in for the TAFactory.IconPack library (icon extraction; src/TAFactory/IconPack/IconPack.cs only declares
// the namespace): the member this program calls. ExtractAllIcons reads the icon images of an .ico file, or of the
// icon resources (RT_GROUP_ICON / RT_ICON) of a PE file (.exe, .dll), by parsing the file itself.
// Like the library, it throws to its caller on a file it cannot read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace TAFactory.IconPack
{
    /// <summary>
    /// Extracts icons from files: one Icon per image, so each has a single size.
    /// </summary>
    public static class IconHelper
    {
        #region Constants

        private const int RT_ICON = 3;
        private const int RT_GROUP_ICON = 14;
        private const int ICON_DIR_SIZE = 6;
        private const int ICON_DIR_ENTRY_SIZE = 16;
        private const int GROUP_ICON_DIR_ENTRY_SIZE = 14;

        #endregion

        /// <summary>
        /// Returns every icon image in sFileName (an .ico file or a PE file) but the PNG-compressed ones; an
        /// empty list when it has none.
        /// </summary>
        public static List<Icon> ExtractAllIcons(string sFileName)
        {
            byte[] bytFile = File.ReadAllBytes(sFileName);
            List<Icon> lsIcons = new List<Icon>();
            if (bytFile.Length >= ICON_DIR_SIZE && BitConverter.ToUInt16(bytFile, 0) == 0 && BitConverter.ToUInt16(bytFile, 2) == 1)
            {
                // ICONDIR: each 16-byte entry gives the image size and its offset in the file.
                int iCount = BitConverter.ToUInt16(bytFile, 4);
                for (int i = 0; i < iCount; i++)
                {
                    int iEntry = ICON_DIR_SIZE + i * ICON_DIR_ENTRY_SIZE;
                    int iSize = BitConverter.ToInt32(bytFile, iEntry + 8);
                    int iOffset = BitConverter.ToInt32(bytFile, iEntry + 12);
                    if (!IsPng(bytFile, iOffset))
                    {
                        lsIcons.Add(MakeIcon(bytFile, iEntry, bytFile, iOffset, iSize));
                    }
                }
                return lsIcons;
            }

            PeResources oResources = new PeResources(bytFile);
            Dictionary<int, Tuple<int, int>> dicImages = new Dictionary<int, Tuple<int, int>>();
            foreach (Tuple<int, int, int> oImage in oResources.GetResources(RT_ICON))
            {
                dicImages[oImage.Item1] = Tuple.Create(oImage.Item2, oImage.Item3);
            }
            foreach (Tuple<int, int, int> oGroup in oResources.GetResources(RT_GROUP_ICON))
            {
                // GRPICONDIR: like ICONDIR, but each 14-byte entry ends with the RT_ICON id instead of an offset.
                int iGroup = oGroup.Item2;
                int iCount = BitConverter.ToUInt16(bytFile, iGroup + 4);
                for (int i = 0; i < iCount; i++)
                {
                    int iEntry = iGroup + ICON_DIR_SIZE + i * GROUP_ICON_DIR_ENTRY_SIZE;
                    int iId = BitConverter.ToUInt16(bytFile, iEntry + 12);
                    if (dicImages.ContainsKey(iId) && !IsPng(bytFile, dicImages[iId].Item1))
                    {
                        lsIcons.Add(MakeIcon(bytFile, iEntry, bytFile, dicImages[iId].Item1, dicImages[iId].Item2));
                    }
                }
            }
            return lsIcons;
        }

        /// <summary>
        /// PNG-compressed images (the 256-pixel icons since Vista) are left out: System.Drawing.Icon reads the
        /// BMP form only.
        /// </summary>
        private static bool IsPng(byte[] bytFile, int iOffset)
        {
            return BitConverter.ToUInt32(bytFile, iOffset) == 0x474E5089;
        }

        /// <summary>
        /// Builds a one-image .ico in memory from a directory entry (its first 8 bytes: width, height, colours,
        /// reserved, planes, bit count) and the image data.
        /// </summary>
        private static Icon MakeIcon(byte[] bytEntry, int iEntry, byte[] bytImage, int iOffset, int iSize)
        {
            byte[] bytIco = new byte[ICON_DIR_SIZE + ICON_DIR_ENTRY_SIZE + iSize];
            bytIco[2] = 1;
            bytIco[4] = 1;
            Array.Copy(bytEntry, iEntry, bytIco, ICON_DIR_SIZE, 8);
            BitConverter.GetBytes(iSize).CopyTo(bytIco, ICON_DIR_SIZE + 8);
            BitConverter.GetBytes(ICON_DIR_SIZE + ICON_DIR_ENTRY_SIZE).CopyTo(bytIco, ICON_DIR_SIZE + 12);
            Array.Copy(bytImage, iOffset, bytIco, ICON_DIR_SIZE + ICON_DIR_ENTRY_SIZE, iSize);
            return new Icon(new MemoryStream(bytIco));
        }

        #region PE resources

        /// <summary>
        /// The resource tree (.rsrc) of a PE file: type, then name or id, then language.
        /// </summary>
        private class PeResources
        {
            private readonly byte[] _bytFile;
            private readonly int _iSectionTable;
            private readonly int _iSectionCount;
            private readonly int _iRoot = -1;

            public PeResources(byte[] bytFile)
            {
                _bytFile = bytFile;
                int iPe = BitConverter.ToInt32(bytFile, 0x3C);
                if (BitConverter.ToUInt32(bytFile, iPe) != 0x00004550)
                {
                    throw new InvalidDataException("Not an icon or PE file.");
                }
                int iCoff = iPe + 4;
                _iSectionCount = BitConverter.ToUInt16(bytFile, iCoff + 2);
                int iOptional = iCoff + 20;
                _iSectionTable = iOptional + BitConverter.ToUInt16(bytFile, iCoff + 16);
                // The data directories start at 96 (PE32) or 112 (PE32+); the resource table is entry 2.
                int iDirectories = iOptional + (BitConverter.ToUInt16(bytFile, iOptional) == 0x20B ? 112 : 96);
                int iResourceRva = BitConverter.ToInt32(bytFile, iDirectories + 2 * 8);
                if (iResourceRva != 0)
                {
                    _iRoot = RvaToOffset(iResourceRva);
                }
            }

            /// <summary>
            /// The resources of one type as (id, file offset, size), the first language of each; named resources
            /// have id -1.
            /// </summary>
            public List<Tuple<int, int, int>> GetResources(int iType)
            {
                List<Tuple<int, int, int>> lsResult = new List<Tuple<int, int, int>>();
                if (_iRoot < 0)
                {
                    return lsResult;
                }
                foreach (KeyValuePair<int, int> oType in ReadDirectory(_iRoot))
                {
                    if (oType.Key != iType)
                    {
                        continue;
                    }
                    foreach (KeyValuePair<int, int> oName in ReadDirectory(_iRoot + (oType.Value & 0x7FFFFFFF)))
                    {
                        foreach (KeyValuePair<int, int> oLanguage in ReadDirectory(_iRoot + (oName.Value & 0x7FFFFFFF)))
                        {
                            // IMAGE_RESOURCE_DATA_ENTRY: data RVA, size.
                            int iDataEntry = _iRoot + oLanguage.Value;
                            int iOffset = RvaToOffset(BitConverter.ToInt32(_bytFile, iDataEntry));
                            lsResult.Add(Tuple.Create(oName.Key, iOffset, BitConverter.ToInt32(_bytFile, iDataEntry + 4)));
                            break;
                        }
                    }
                }
                return lsResult;
            }

            /// <summary>
            /// The entries of an IMAGE_RESOURCE_DIRECTORY as (id, offset) pairs; named entries get id -1.
            /// </summary>
            private List<KeyValuePair<int, int>> ReadDirectory(int iDirectory)
            {
                List<KeyValuePair<int, int>> lsEntries = new List<KeyValuePair<int, int>>();
                int iCount = BitConverter.ToUInt16(_bytFile, iDirectory + 12) + BitConverter.ToUInt16(_bytFile, iDirectory + 14);
                for (int i = 0; i < iCount; i++)
                {
                    int iEntry = iDirectory + 16 + i * 8;
                    int iName = BitConverter.ToInt32(_bytFile, iEntry);
                    lsEntries.Add(new KeyValuePair<int, int>(iName < 0 ? -1 : iName, BitConverter.ToInt32(_bytFile, iEntry + 4)));
                }
                return lsEntries;
            }

            private int RvaToOffset(int iRva)
            {
                for (int i = 0; i < _iSectionCount; i++)
                {
                    int iSection = _iSectionTable + i * 40;
                    int iVirtualAddress = BitConverter.ToInt32(_bytFile, iSection + 12);
                    int iVirtualSize = Math.Max(BitConverter.ToInt32(_bytFile, iSection + 8), BitConverter.ToInt32(_bytFile, iSection + 16));
                    if (iRva >= iVirtualAddress && iRva < iVirtualAddress + iVirtualSize)
                    {
                        return iRva - iVirtualAddress + BitConverter.ToInt32(_bytFile, iSection + 20);
                    }
                }
                throw new InvalidDataException("Resource address outside every section.");
            }
        }

        #endregion
    }
}
