// Stand-in for the Delimon.Win32.IO library (long-path file API): the members this program calls, over System.IO.
// .NET Framework 4.8's System.IO accepts long and \\?\ paths itself, so each member forwards to it.
// Like the library, the members throw to their callers (the callers catch and log).
using System.Linq;

namespace Delimon.Win32.IO
{
    #region FileAttributes

    /// <summary>
    /// File attributes; the values are those of System.IO.FileAttributes.
    /// </summary>
    public enum FileAttributes
    {
        Normal = 0x80
    }

    #endregion

    #region File

    /// <summary>
    /// File operations by path.
    /// </summary>
    public static class File
    {
        public static void Delete(string sPath)
        {
            System.IO.File.Delete(sPath);
        }

        public static void SetAttributes(string sPath, FileAttributes oAttributes)
        {
            System.IO.File.SetAttributes(sPath, (System.IO.FileAttributes)oAttributes);
        }
    }

    #endregion

    #region Directory

    /// <summary>
    /// Folder operations by path.
    /// </summary>
    public static class Directory
    {
        public static bool Exists(string sPath)
        {
            return System.IO.Directory.Exists(sPath);
        }

        public static void Delete(string sPath, bool bRecursive)
        {
            System.IO.Directory.Delete(sPath, bRecursive);
        }

        public static string[] GetFiles(string sPath)
        {
            return System.IO.Directory.GetFiles(sPath);
        }

        public static string[] GetDirectories(string sPath)
        {
            return System.IO.Directory.GetDirectories(sPath);
        }
    }

    #endregion

    #region Path

    /// <summary>
    /// Path string helpers.
    /// </summary>
    public static class Path
    {
        public static string GetExtension(string sPath)
        {
            return System.IO.Path.GetExtension(sPath);
        }

        public static string Combine(string sPath1, string sPath2)
        {
            return System.IO.Path.Combine(sPath1, sPath2);
        }
    }

    #endregion

    #region FileInfo

    /// <summary>
    /// One file: its name and full path.
    /// </summary>
    public class FileInfo
    {
        private readonly System.IO.FileInfo _oInfo;

        public FileInfo(string sFileName)
        {
            _oInfo = new System.IO.FileInfo(sFileName);
        }

        public string Name
        {
            get { return _oInfo.Name; }
        }

        public string FullName
        {
            get { return _oInfo.FullName; }
        }
    }

    #endregion

    #region DirectoryInfo

    /// <summary>
    /// One folder: its full path, its attributes, and the files and folders directly in it.
    /// </summary>
    public class DirectoryInfo
    {
        private readonly System.IO.DirectoryInfo _oInfo;

        public DirectoryInfo(string sPath)
        {
            _oInfo = new System.IO.DirectoryInfo(sPath);
        }

        public string FullName
        {
            get { return _oInfo.FullName; }
        }

        public FileAttributes Attributes
        {
            get { return (FileAttributes)_oInfo.Attributes; }
            set { _oInfo.Attributes = (System.IO.FileAttributes)value; }
        }

        public FileInfo[] GetFiles()
        {
            return _oInfo.GetFiles().Select(oFile => new FileInfo(oFile.FullName)).ToArray();
        }

        public DirectoryInfo[] GetDirectories()
        {
            return _oInfo.GetDirectories().Select(oDir => new DirectoryInfo(oDir.FullName)).ToArray();
        }
    }

    #endregion
}
