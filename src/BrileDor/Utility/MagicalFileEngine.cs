/*
 * Extracts a self-extracting executable with the bundled 7-Zip command-line tool. It then either
 * expands every nested file with a listed extension into a sibling folder named after it, or
 * follows one backslash-separated requested path down through nested archives. The three-argument
 * constructor validates the source and stores the paths, and ExpandZipSFXFile drives the whole
 * extraction. Found paths collect in _Files and caught exception messages in _Errors; callers read
 * both through GetDecompressFiles and GetErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows;
using BrileDor.ZipUtils;
using BrileDor.Utility;

namespace BrileDor.Utility
{
    /// <summary>
    /// Each instance holds the state of one extraction. With the parameterless constructor the
    /// paths stay null, so ExpandZipSFXFile fails at CreateDirectory and only records the error.
    /// </summary>
    class MagicalFileEngine
    {
        string _strSourceFilePath;
        string _strDestFilePath;
        /// <summary>
        /// Compared case-insensitively with each extracted file's bare name in
        /// ExpandNestedZipFiles, so it works there as a file name, not a path.
        /// </summary>
        string _strDebugFilePath;
        /// <summary>
        /// Result list; its count decides ExpandZipSFXFile's return value, and it is never cleared
        /// between calls.
        /// </summary>
        List<string> _Files;
        List<string> _Errors;

        /// <summary>
        /// Remaining segments of the requested path, set by ExpandZipSFXFile and consumed one
        /// Dequeue per level by ExpandRequestedFilePath.
        /// </summary>
        Queue<string> _PathQueue;

        /// <summary>
        /// Matched against lowercased extensions that include the leading dot, so entries must be
        /// lowercase and start with a dot.
        /// </summary>
        public static string[] arrAllowedExtensions = { ".exe", ".dll", ".ocx", ".sys", ".cpl", ".scr", ".bpl", ".ax", ".efi", ".drv", ".mui", ".tsp", ".lnk", ".wrm" };

        public MagicalFileEngine()
        {
            _Files = new List<string>();
            _Errors = new List<string>();
        }
        /// <summary>
        /// Throws ArgumentException when the source or destination is empty, the source file does
        /// not exist, or its extension is not listed; the third stored value may be null.
        /// </summary>
        public MagicalFileEngine(string strDebugFilePath, string strSourceFilePath, string strDestPath)
        {
            if (string.IsNullOrEmpty(strSourceFilePath) || string.IsNullOrEmpty(strDestPath) || !File.Exists(strSourceFilePath))
                throw new ArgumentException();

            FileInfo oFile = new FileInfo(strSourceFilePath);
            // FileInfo.Extension includes the dot, so "Setup.EXE" becomes ".exe" and passes.
            if (!arrAllowedExtensions.Contains(oFile.Extension.ToLowerInvariant()))
                throw new ArgumentException("The source is not valid");
            
            this._strSourceFilePath = strSourceFilePath;
            this._strDestFilePath = strDestPath;
            this._Files = new List<string>();
            this._Errors = new List<string>();
            this._strDebugFilePath = strDebugFilePath;
        }

        #region "Utility Functions"

        /// <summary>
        /// Returns the system temp folder, or that folder combined with the given relative name; it
        /// uses no instance state.
        /// </summary>
        public string GeTempPath(string strDebugFilePath = null)
        {
            if (!string.IsNullOrEmpty(strDebugFilePath))
                return Path.Combine(Path.GetTempPath(), strDebugFilePath);
            else
                return Path.GetTempPath();
        }
        /// <summary>
        /// Runs 7za with "x -y", extracting with full paths and answering yes, into strDescPath
        /// given after -o with no space. Only a result of 8 or an exception gives false; exit code
        /// 2, for example, still returns true.
        /// </summary>
        public static bool ExpandAnExecutableZip(string strZipFilePath, string strDescPath)
        {
            bool bReturn = false;
            try
            {
                bReturn = RunProcessByPassingArgumentControl(string.Format("x -y {0} -o{1}", QuoteArgument(Path.GetFullPath(strZipFilePath)), QuoteArgument(strDescPath))) == 8 ? false : true;
            }
            catch (Exception ex) { }
            return bReturn;
        }

        /// <summary>
        /// Same extraction, but the first argument is passed through 7-Zip's -p switch.
        /// </summary>
        public static bool ExpandFileToPath(string strDebugFilePath, string strZipFilePath, string strDescPath)
        {
            bool bReturn = false;
            try
            {
                bReturn = RunProcessByPassingArgumentControl(string.Format("x -y -p{0} {1} -o{2}", QuoteArgument(strDebugFilePath), QuoteArgument(Path.GetFullPath(strZipFilePath)), QuoteArgument(strDescPath))) == 8 ? false : true;
            }
            catch (Exception ex) { }
            return bReturn;
        }

        /// <summary>
        /// Quoting keeps paths with spaces as one argument; an embedded quote cannot be expressed
        /// this way, so it is rejected, and null becomes "".
        /// </summary>
        private static string QuoteArgument(string strValue)
        {
            if (strValue == null)
                strValue = string.Empty;
            if (strValue.IndexOf('"') >= 0)
                throw new ArgumentException("The argument contains a quote character");
            return "\"" + strValue + "\"";
        }

        /// <summary>
        /// The tool path is relative to the current working directory. An empty argument string
        /// returns 0 without starting a process.
        /// </summary>
        private static int RunProcessByPassingArgumentControl(string strProccessArgumentsWithoutStartToEnd)
        {
            int iReturn = 0;
            if (!string.IsNullOrEmpty(strProccessArgumentsWithoutStartToEnd))
            {
                Process p = Process.Start(new ProcessStartInfo
                {
                    FileName = ".\\Bin\\7za.exe",
                    Arguments = strProccessArgumentsWithoutStartToEnd,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                });

                // Stderr is read asynchronously while stdout is drained synchronously, so neither
                // redirected pipe can fill and block the child before WaitForExit.
                var tError = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                // Replaces the stdout text, so only stderr is searched for "cannot find archive".
                output = tError.Result;
                p.WaitForExit();

                if (output.ToLower().Contains("cannot find archive"))
                {
                    // Gives the same value, 8, as an exit code of 8, which is the only value the
                    // callers treat as failure.
                    iReturn = 8;
                }
                else
                {
                    iReturn = p.ExitCode;
                }
            }
            return iReturn;
        }

        /// <summary>
        /// Throws on null or empty; a path that is not an existing directory is ignored. Otherwise
        /// the directory, then its subdirectories recursively, then its files are set to Normal.
        /// </summary>
        public static void RemoveReadonlyAttribute(string path)
        {
            if (String.IsNullOrEmpty(path))
                throw new ArgumentException();

            if (Directory.Exists(path))
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                dir.Attributes = FileAttributes.Normal;

                foreach (string subDir in Directory.GetDirectories(path))
                {
                    RemoveReadonlyAttribute(subDir);
                }
                foreach (string file in Directory.GetFiles(path))
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                }
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// The result of the first extraction is ignored. A name like "Data\Setup.exe\a.dll"
        /// becomes the queue Data, Setup.exe, a.dll. Any exception ends the walk and is recorded,
        /// and the return is true if _Files has any entry, including entries from earlier calls.
        /// </summary>
        public bool ExpandZipSFXFile(string strRequestedFileName = null)
        {
            try
            {
                Directory.CreateDirectory(this._strDestFilePath);
                ExpandAnExecutableZip(this._strSourceFilePath, this._strDestFilePath);
                if (string.IsNullOrEmpty(strRequestedFileName))
                    this.ExpandNestedZipFiles(this._strDestFilePath);
                else
                {
                    _PathQueue = new Queue<string>(strRequestedFileName.Split('\\').ToList<string>());
                    this.ExpandRequestedFilePath(this._strDestFilePath);
                }
            }
            catch (Exception ex)
            {
                this._Errors.Add(ex.Message);
            }
            return this.GetDecompressFiles().Count > 0;
        }

        /// <summary>
        /// Recursive walk: an empty queue adds the current path as the result. Otherwise the next
        /// segment is appended and used as follows. A directory is simply descended into. A listed
        /// file is expanded into a folder named without its extension, unless that folder already
        /// exists, and the walk continues there. Any other file is carried on as the path. For
        /// example, "Setup.exe" under D extracts to D\Setup. A final listed segment therefore
        /// yields its folder, not the file.
        /// </summary>
        private void ExpandRequestedFilePath(string strExpansionPath)
        {
            if (this._PathQueue.Count == 0)
            {
                this.GetDecompressFiles().Add(strExpansionPath);
                return;
            }

            strExpansionPath = Path.Combine(strExpansionPath, this._PathQueue.Dequeue());
            // GetAttributes throws for a missing segment, and ExpandZipSFXFile catches it.
            if ((File.GetAttributes(strExpansionPath) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                ExpandRequestedFilePath(strExpansionPath);
                return;
            }

            string strExtension = Path.GetExtension(strExpansionPath).ToLowerInvariant();
            if (MagicalFileEngine.arrAllowedExtensions.Contains(strExtension))
            {
                // A dot is always present here because the extension matched a list entry.
                string strFilePath = strExpansionPath.Substring(0, strExpansionPath.LastIndexOf('.'));
                if (!Directory.Exists(strFilePath))
                {
                    ExpandAnExecutableZip(strExpansionPath, strFilePath);
                }
                strExpansionPath = strFilePath;
            }
            ExpandRequestedFilePath(strExpansionPath);
        }

        private void ExpandNestedZipFiles(string strExpansionPath)
        {
            // The file list is taken before the loop, so folders created during it are not
            // revisited here; the recursive call handles them.
            foreach (FileInfo file in new DirectoryInfo(strExpansionPath).GetFiles("*", SearchOption.AllDirectories).ToList<FileInfo>())
            {
                if (MagicalFileEngine.arrAllowedExtensions.Contains(file.Extension.ToLowerInvariant()))
                {
                    try
                    {
                        string strFilePath = file.FullName.Substring(0, file.FullName.LastIndexOf('.'));
                        // An existing folder is taken as already expanded and skipped, which also
                        // stops repeated or looping expansion.
                        if (!Directory.Exists(strFilePath))
                        {
                            Directory.CreateDirectory(strFilePath);
                            StringBuilder sb = new StringBuilder(strFilePath);
                            // On a nonzero return the buffer's short form of the path is used for
                            // extraction and recursion; on zero the long path stays.
                            if (BrileDor.Utility.NativeWin32Calls.GetShortPathName(strFilePath, sb, strFilePath.Length + 1) != 0)
                                strFilePath = sb.ToString();

                            ExpandAnExecutableZip(file.FullName, strFilePath);
                            ExpandNestedZipFiles(strFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is recorded and the loop moves on to the next
                        // file.
                        this._Errors.Add(ex.Message);
                    }
                }
                // Only the file name is compared, so matching files in several folders are each
                // added, while a repeated full path is not.
                if (string.Compare(file.Name, this._strDebugFilePath, true) == 0 && !this.GetDecompressFiles().Contains(file.FullName))
                    this.GetDecompressFiles().Add(file.FullName);

                /// Set File Attribute to Normal
                File.SetAttributes(file.FullName, FileAttributes.Normal);
            }
        }

        #endregion

        #region Public Properties

        public string Source
        {
            get { return this._strSourceFilePath; }
        }

        /// <summary>
        /// Returns the live list itself, which ExpandRequestedFilePath and ExpandNestedZipFiles add
        /// to through this call.
        /// </summary>
        public List<string> GetDecompressFiles()
        {
            return this._Files;
        }
        /// <summary>
        /// Returns the live list, so the caller sees errors added later.
        /// </summary>
        public List<string> GetErrors()
        {
            return this._Errors;
        }

        #endregion
    }
}
