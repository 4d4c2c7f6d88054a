// Stand-in for the Shell32 COM interop (Microsoft Shell Controls and Automation): the members this program calls
// to read the Recycle Bin. The COM shell namespace is replaced by reading the current user's Recycle Bin folders
// (<drive>:\$Recycle.Bin\<user SID>) on the fixed drives: each $I file gives the original path, the size and the
// deletion time of one entry, and the $R file (or folder) of the same name holds its data.
// Like the COM objects, the members throw to their caller.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text;

namespace Shell32
{
    #region ShellClass

    /// <summary>
    /// The shell application object; opens special folders by their ShellSpecialFolderConstants number.
    /// </summary>
    public class ShellClass
    {
        /// <summary>ssfBITBUCKET: the Recycle Bin.</summary>
        private const int SSF_BITBUCKET = 10;

        /// <summary>
        /// Returns the folder for iDir, or null when it is not one this stand-in knows (only the Recycle Bin).
        /// </summary>
        public Folder NameSpace(int iDir)
        {
            return iDir == SSF_BITBUCKET ? new Folder() : null;
        }
    }

    #endregion

    #region Folder

    /// <summary>
    /// The Recycle Bin folder of the current user over all fixed drives.
    /// </summary>
    public class Folder
    {
        private const string RECYCLE_BIN_FOLDER = "$Recycle.Bin";

        /// <summary>
        /// Lists the entries in the bin now: one item per $I file whose $R data is still there.
        /// </summary>
        public FolderItems Items()
        {
            List<FolderItem2> lsItems = new List<FolderItem2>();
            string sUserSid = WindowsIdentity.GetCurrent().User.Value;
            foreach (DriveInfo oDrive in DriveInfo.GetDrives())
            {
                if (oDrive.DriveType != DriveType.Fixed)
                {
                    continue;
                }
                string sBinPath = Path.Combine(oDrive.RootDirectory.FullName, RECYCLE_BIN_FOLDER, sUserSid);
                if (!Directory.Exists(sBinPath))
                {
                    continue;
                }
                foreach (string sInfoFile in Directory.GetFiles(sBinPath, "$I*"))
                {
                    string sDataPath = Path.Combine(sBinPath, "$R" + Path.GetFileName(sInfoFile).Substring(2));
                    if (File.Exists(sDataPath) || Directory.Exists(sDataPath))
                    {
                        lsItems.Add(new FolderItem2(sInfoFile, sDataPath));
                    }
                }
            }
            return new FolderItems(lsItems);
        }
    }

    #endregion

    #region FolderItems

    /// <summary>
    /// The entries of a folder, by index.
    /// </summary>
    public class FolderItems
    {
        private readonly List<FolderItem2> _lsItems;

        public FolderItems(List<FolderItem2> lsItems)
        {
            _lsItems = lsItems;
        }

        public int Count
        {
            get { return _lsItems.Count; }
        }

        public FolderItem2 Item(int iIndex)
        {
            return _lsItems[iIndex];
        }
    }

    #endregion

    #region FolderItem2

    /// <summary>
    /// One Recycle Bin entry, read from its $I file: the original name and folder, the size, the deletion
    /// time; Path is the $R file or folder in the bin that holds the data.
    /// </summary>
    public class FolderItem2
    {
        #region Constants

        /// <summary>FMTID_Displaced, the property set of the Recycle Bin columns (PID 2 = deleted from, PID 3 = date deleted).</summary>
        private const string FMTID_DISPLACED = "{9B174B33-40FF-11D2-A27E-00C04FC30871}";

        #endregion

        private readonly string _sOriginalPath;
        private readonly string _sDataPath;
        private readonly long _lSize;
        private readonly DateTime _dtDeleted;

        /// <summary>
        /// Reads the $I file. Version 1 (Vista to 8): version, size, FILETIME, then the path in 260 UTF-16
        /// characters. Version 2 (10 and later): version, size, FILETIME, the path length in characters, then
        /// the path.
        /// </summary>
        public FolderItem2(string sInfoFile, string sDataPath)
        {
            byte[] bytInfo = File.ReadAllBytes(sInfoFile);
            long lVersion = BitConverter.ToInt64(bytInfo, 0);
            _lSize = BitConverter.ToInt64(bytInfo, 8);
            _dtDeleted = DateTime.FromFileTime(BitConverter.ToInt64(bytInfo, 16));
            int iPathStart = lVersion >= 2 ? 28 : 24;
            int iPathBytes = lVersion >= 2 ? BitConverter.ToInt32(bytInfo, 24) * 2 : 520;
            _sOriginalPath = Encoding.Unicode.GetString(bytInfo, iPathStart, Math.Min(iPathBytes, bytInfo.Length - iPathStart)).Split('\0')[0];
            _sDataPath = sDataPath;
        }

        /// <summary>The original file or folder name.</summary>
        public string Name
        {
            get { return System.IO.Path.GetFileName(_sOriginalPath); }
        }

        /// <summary>The $R file or folder in the bin.</summary>
        public string Path
        {
            get { return _sDataPath; }
        }

        public bool IsFolder
        {
            get { return Directory.Exists(_sDataPath); }
        }

        /// <summary>The size in bytes recorded when the entry was deleted.</summary>
        public long Size
        {
            get { return _lSize; }
        }

        /// <summary>
        /// The Recycle Bin columns by canonical name or by "FMTID PID": the folder the entry was deleted from,
        /// the deletion time and the size. Any other property gives null, as an empty value does in the shell.
        /// </summary>
        public object ExtendedProperty(string sPropertyName)
        {
            switch (sPropertyName.Trim().ToUpperInvariant())
            {
                case "SYSTEM.RECYCLE.DELETEDFROM":
                case FMTID_DISPLACED + " 2":
                    return System.IO.Path.GetDirectoryName(_sOriginalPath);
                case "SYSTEM.RECYCLE.DATEDELETED":
                case FMTID_DISPLACED + " 3":
                    return _dtDeleted;
                case "SYSTEM.SIZE":
                    return _lSize;
                default:
                    return null;
            }
        }
    }

    #endregion
}
