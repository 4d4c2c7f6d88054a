/*
 * Copies a driver's INF file and the files it names into an install folder. PopulateDirectories
 * copies the INF itself and the files listed in its SourceDisksFiles section, which it looks up in
 * the DriverStore file repository. It then builds a list of source folders from SourceDisksNames
 * and passes that list to FindFiles for the install section and its architecture variants.
 * FindFiles can call PopulateDirectories again through CopyAllFiles to handle nested INF files.
 * Every copy goes through CopyFile and SetFileAccesRights, and many failures set the shared
 * isConfigSetupError flag and log instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using System.Security.Principal;
using System.Security;
using System.Security.Permissions;
using System.IO;
using System.ServiceProcess;
using System.Collections;
using System.Security.AccessControl;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Threading;
using System.Xml.Serialization;
using FileSystem = Microsoft.VisualBasic.FileSystem;
using static BrileDor.Base.CommonLibrary;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Processes one INF file. When installLocation is null or empty, only the INF and its
        /// SourceDisksFiles entries are copied. Any exception, such as a non-numeric directory id
        /// reaching Convert.ToInt32, is logged by the catch below and ends this pass.
        /// </summary>
        private void PopulateDirectories(string sourceFile, string installLocation, string installPath, bool populateFilesOnly = true)
        {
            GlobalObjects.AppLogger.WriteLogVerbose($"Getting files from: {sourceFile} -- {installLocation}");
            try
            {
                if (!File.Exists(sourceFile))
                {
                    isConfigSetupError = true;
                    GlobalObjects.AppLogger.WriteLogVerbose($" Files does not exist. Path: {sourceFile}");
                    return;
                }

                // The INF is copied before parsing, so the install folder holds it even if a later
                // step throws.
                CopyFile(sourceFile, Path.Combine(installPath, Path.GetFileName(sourceFile)));

                InfFile _InfFile = InfFileParser.ParseInfFile(sourceFile);

                // The parser gives section names in brackets and lower case, so each lookup
                // below asks for that form. A file without this section, such as a nested one,
                // gets an empty section, so the later steps still run.
                InfSection _CopyFileSection = _InfFile.InfSections.FirstOrDefault(x => x.Name.ToLower() == "[sourcedisksfiles]") ?? new InfSection();
                // Only single-value entries are treated as repository file names; entries with
                // several values are left out.
                IEnumerable<InfEntry> _CopyFileEntries = _CopyFileSection.InfEntries.Where(x => x.Values.Count == 1);

                if (_CopyFileEntries.Count() > 0)
                {
                    foreach (InfEntry _CopyFileEntry in _CopyFileEntries)
                    {
                        string _fileName = Path.Combine(Path.Combine(objCloneDriverHelper.GetDirectoryPath(11), "DriverStore\\FileRepository"), _CopyFileEntry.Values[0]);
                        // On Vista and later, a file not found directly under FileRepository is
                        // searched for in its subfolders, where each driver package keeps its own
                        // folder.
                        if (Environment.OSVersion.Version.Major >= 6 && !File.Exists(_fileName))
                            GetDriverPath(Path.Combine(objCloneDriverHelper.GetDirectoryPath(11), @"DriverStore\FileRepository"),
                                _CopyFileEntry.Values[0], ref _fileName);
                        if (File.Exists(_fileName))
                        {
                            CopyFile(_fileName, Path.Combine(installPath, Path.GetFileName(_fileName)));
                        }
                    }
                }

                // The entry named "1" holds a full path, which is copied as it stands, with no
                // repository lookup.
                InfEntry _sdFileEntry = _CopyFileSection.InfEntries.FirstOrDefault(x => x.Name.Equals("1"));

                if (_sdFileEntry != null)
                {
                    CopyFile(_sdFileEntry.Values[0], Path.Combine(installPath, Path.GetFileName(_sdFileEntry.Values[0])));
                }

                string _sdFileDir = null;
                Dictionary<string, string> _DirFileEntries = null;
                List<string> _Dirkeys = new List<string>();

                InfSection _sdDirSection = _InfFile.InfSections.FirstOrDefault(x => x.Name.Equals("[sourcedisksnames]"));

                if (_sdDirSection != null)
                {
                    _Dirkeys = new List<string>();

                    if (_sdDirSection.InfEntries.FirstOrDefault(x => x.Name.Equals("1")) != null)
                    {
                        // The value is split into an id and an optional subfolder. For example,
                        // "11,drivers" becomes the path for id 11 joined with "drivers".
                        string[] _values = _sdDirSection.InfEntries.First(x => x.Name.Equals("1")).Values[0].Split(',').Select(x => x.Trim()).ToArray();
                        _values[0] = objCloneDriverHelper.GetDirectoryPath(Convert.ToInt32(_values[0]));

                        _sdFileDir = _values.Count() == 1 ? _values[0] : Path.Combine(_values[0], _values[1].TrimStart('\\'));

                        GlobalObjects.AppLogger.WriteLogVerbose($"Common C++ Driver Dir: {_sdFileDir}");
                        _Dirkeys.Add(_sdFileDir);
                    }

                    // Every entry with a numeric name qualifies, including "1", so its folder can
                    // appear twice in _Dirkeys. Order there only matters for FindInstallFile's
                    // first-match search.
                    IEnumerable<InfEntry> _dirEntires = _sdDirSection.InfEntries.Where(x => int.TryParse(x.Name, out int y));
                    if (_dirEntires.Count() > 0)
                    {
                        _DirFileEntries = new Dictionary<string, string>();
                        foreach (InfEntry _sdDirEntry in _dirEntires)
                        {
                            string[] _values = _sdDirEntry.Values[0].Split(splitChar).Select(x => x.Trim()).ToArray();
                            _values[0] = objCloneDriverHelper.GetDirectoryPath(Convert.ToInt32(_values[0]));

                            // Keys follow the SourceDisksNames.<n>.amd64 form. When a number
                            // repeats, the first entry wins.
                            string dirKey = "SourceDisksNames." + _sdDirEntry.Name.ToLowerInvariant() + ".amd64";

                            if (!_DirFileEntries.ContainsKey(dirKey))
                            {
                                if (_values.Count() > 1)
                                    GlobalObjects.AppLogger.WriteLogVerbose($"Additional Dir(s) Key: {dirKey} Value: {_values[0]} -- {_values[1]}");
                                else
                                    GlobalObjects.AppLogger.WriteLogVerbose($"Additional Dir(s) Key: {dirKey} Value: {_values[0]}");

                                _DirFileEntries.Add(dirKey, _values.Count() > 1 ?
                                                            Path.Combine(_values[0], _values[1].TrimStart('\\')) :
                                                            _values[0]);
                            }
                        }

                        // Distinct folder values are appended after the entry "1" folder, which
                        // FindInstallFile searches first.
                        _Dirkeys.AddRange(_DirFileEntries.Select(x => x.Value).Distinct());
                    }
                }

                if (!string.IsNullOrEmpty(installLocation))
                {
                    // The name is lowercased here, as the parser gives section names; FindFiles
                    // adds the brackets.
                    installLocation = installLocation.Trim().ToLowerInvariant();

                    bool hasDirFile = FindFiles(_InfFile, installLocation, installPath, _sdFileDir, _DirFileEntries, _Dirkeys);
                    // Because of ||, the 6.2.w10 variant is tried only when the 10.0 variant finds
                    // no section. The CopyFiles section fallback below runs only for top-level
                    // calls (populateFilesOnly) and only when none of the three lookups succeed.
                    bool hasOSArchFile = FindFiles(_InfFile, installLocation + ".ntamd64.10.0" + objCloneDriverHelper.ProcessorArchitecture, installPath, _sdFileDir, _DirFileEntries, _Dirkeys) ||
                        FindFiles(_InfFile, installLocation + ".ntamd64.6.2.w10", installPath, _sdFileDir, _DirFileEntries, _Dirkeys);

                    //Get file from CopyFiles
                    if (populateFilesOnly && !hasDirFile && !hasOSArchFile)
                        FindAllCopyFiles(_InfFile, _Dirkeys, installPath);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in PopulateDirectories", ex);
            }
        }

        /// <summary>
        /// Returns false when the "&lt;location&gt;.ntamd64.10.0.Settings" section is missing or
        /// names no INF sources. Otherwise it copies the referenced files and returns true, even if
        /// individual copies fail.
        /// </summary>
        private bool FindFiles(InfFile infFile, string installLocation, string installPath, string srcPath,
                                    Dictionary<string, string> srcPaths, List<string> infFilePaths)
        {
            string _targetSectionName = installLocation + ".ntamd64.10.0.Settings";
            string _sourceSectionName = "SourceDisksNames." + installLocation + ".amd64";

            InfSection _targetInstallSection = infFile.InfSections.FirstOrDefault(x => x.Name == "[" + _targetSectionName.ToLowerInvariant() + "]");
            InfSection _srcInstallSection = infFile.InfSections.FirstOrDefault(x => x.Name == "[" + _sourceSectionName.ToLowerInvariant() + "]");

            if (_targetInstallSection == null) return false;

            // Each value is a nested INF name relative to the id 17 folder.
            IEnumerable<string> _Files = _targetInstallSection.InfEntries.Where(x => new string[] { "CopyFiles", "CopyFilesBasic", "Files" }.Contains(x.Name)).SelectMany(x => x.Values);

            // These values become the install locations for the nested INF. If none exist,
            // CopyAllFiles handles the nested INF with no install location.
            string[] _defValues = _targetInstallSection.InfEntries.Where(x => new string[] { "1", "1.ntamd64.10.0", "ExtraFiles" }.Contains(x.Name)).SelectMany(x => x.Values).Select(x => x.Trim()).ToArray();

            foreach (string file in _Files)
            {
                string _srcFile = Path.Combine(objCloneDriverHelper.GetDirectoryPath(17), file);

                CopyAllFiles(_srcFile, _defValues, installPath);
            }

            IEnumerable<string> _INFFile = _targetInstallSection.InfEntries.Where(x => x.Name == "DefaultInstall").SelectMany(x => x.Values);
            if (_srcInstallSection != null)
                _INFFile = _INFFile.Union(_srcInstallSection.InfEntries.SelectMany(x => x.Values));

            // With no DefaultInstall values and no matching source section, nothing more can be
            // located.
            if (_INFFile.Count() == 0) return false;

            // Values mentioning .inf are split and each name is looked up in the source folders,
            // keeping its own name.
            IEnumerable<string> _SRCFile = _INFFile.Where(x => x.ToLowerInvariant().Contains(".inf")).SelectMany(x => x.Split(splitChar)).Select(x => x.Trim());

            if (_SRCFile.Count() > 0)
            {
                foreach (string file in _SRCFile)
                {
                    FindInstallFile(infFilePaths, file, installPath, file);
                }
            }


            // Values mentioning .cat are used as section names; only sections whose parsed name
            // matches one exactly are processed.
            IEnumerable<string> _SRCFileDir = _INFFile.Where(x => x.ToLowerInvariant().Contains(".cat")).SelectMany(x => x.Split(splitChar)).Select(x => x.Trim());

            List<InfSection> _infSections = infFile.InfSections.Where(x => _SRCFileDir.Contains(x.Name)).ToList();

            if (_infSections.Count() > 0)
            {
                foreach (InfSection _infSection in _infSections)
                {
                    InfEntry _copyEntry = _infSection.InfEntries.FirstOrDefault(x => x.Values.Count > 0);

                    if (_copyEntry != null)
                    {
                        // This uses the folder mapped for the section name, falling back to the
                        // entry "1" folder when srcPaths has no such key.
                        string _sourceDir = srcPaths != null && srcPaths.ContainsKey(_infSection.Name) ? srcPaths[_infSection.Name] : srcPath;

                        foreach (string entry in _copyEntry.Values)
                        {
                            string[] _values = entry.Split(splitChar);

                            if (_sourceDir != null)
                            {
                                string _targetDir = Path.Combine(_sourceDir, _values[0]);
                                // A value like "a.sys,b.sys" is copied from sourceDir\a.sys to
                                // installPath\b.sys and then, below, also as installPath\a.sys. A
                                // single name is copied once.
                                string _targetFile = Path.Combine(installPath, _values.Length > 1 && _values[1].Trim().Length > 0 ? _values[1] : _values[0]);

                                CopyFile(_targetDir, _targetFile);

                                if (_values.Length > 1 && _values[1].Trim().Length > 0)
                                    CopyFile(_targetDir, Path.Combine(installPath, _values[0]));
                            }
                            else
                            {
                                // With no known folder, the same two copies come from the first
                                // source folder that holds the file.
                                if (_values.Length > 1 && _values[1].Trim().Length > 0)
                                    FindInstallFile(infFilePaths, _values[0], installPath, _values[1]);

                                FindInstallFile(infFilePaths, _values[0], installPath, _values[0]);
                            }
                        }
                    }
                }
            }


            // True only means the section existed and listed sources, not that every file was
            // copied.
            return true;
        }

        /// <summary>
        /// Calls back into PopulateDirectories with populateFilesOnly false, so nested INFs never
        /// fall back to FindAllCopyFiles.
        /// </summary>
        private void CopyAllFiles(string srcFile, string[] destinations, string destDir)
        {
            if (destinations == null || destinations.Length == 0)
            {
                PopulateDirectories(srcFile, null, destDir, false);
                return;
            }

            foreach (string str in destinations)
            {
                PopulateDirectories(srcFile, str, destDir, false);
            }
        }

        /// <summary>
        /// Here entry names, not values, are treated as file names, each copied under its own name.
        /// </summary>
        private void FindAllCopyFiles(InfFile _InfFile, List<string> infFilePaths, string destDir)
        {
            InfSection _copyFileSection = _InfFile.InfSections.FirstOrDefault(x => x.Name.Equals("[copyfiles]"));
            // if the inf have copy section
            if (_copyFileSection != null)
            {
                foreach (string file in _copyFileSection.InfEntries.Select(x => x.Name))
                {
                    FindInstallFile(infFilePaths, file, destDir, file);
                }
            }
        }

        /// <summary>
        /// Copies the file from the first folder in list order that holds it. When no folder does,
        /// it only logs and leaves isConfigSetupError unchanged.
        /// </summary>
        private void FindInstallFile(List<string> infFilePaths, string srcFile, string destDir, string destFileName)
        {
            string _SourceFile = null;
            foreach (string path in infFilePaths)
            {
                if (File.Exists(Path.Combine(path, srcFile)))
                {
                    _SourceFile = Path.Combine(path, srcFile);
                    break;
                }
            }

            if (_SourceFile != null)
            {
                CopyFile(_SourceFile, Path.Combine(destDir, destFileName));
            }
            else
            {
                GlobalObjects.AppLogger.WriteLogVerbose($"File does not exist: {srcFile}");
            }
        }

        /// <summary>
        /// If the source is missing, or copying fails with an access or directory error,
        /// isConfigSetupError is set. Other exceptions propagate to the caller.
        /// </summary>
        private void CopyFile(string sourceFile, string destFile)
        {
            if (File.Exists(sourceFile))
            {
                try
                {
                    // After copying, the destination's attributes are reset to Normal so that a
                    // later overwrite is not blocked by a read-only flag.
                    SetFileAccesRights(sourceFile, destFile);
                    File.SetAttributes(destFile, FileAttributes.Normal);
                    GlobalObjects.AppLogger.WriteLogVerbose($"File Exists (UnauthorizedAccessException): {sourceFile}");
                }
                catch (UnauthorizedAccessException)
                {
                    // An existing read-only destination makes the overwrite throw. Its attributes
                    // are cleared first, and the copy is retried once.
                    try
                    {
                        File.SetAttributes(destFile, FileAttributes.Normal);
                        SetFileAccesRights(sourceFile, destFile);
                        File.SetAttributes(destFile, FileAttributes.Normal);
                        GlobalObjects.AppLogger.WriteLogVerbose($"File Exists (UnauthorizedAccessException): {sourceFile}");
                    }
                    catch (UnauthorizedAccessException access)
                    {
                        isConfigSetupError = true;
                        GlobalObjects.AppLogger.WriteLogVerbose($"File Exists (UnauthorizedAccessException): {sourceFile}\n{access.Message}");
                    }
                }
                catch (DirectoryNotFoundException directory)
                {
                    isConfigSetupError = true;
                    GlobalObjects.AppLogger.WriteLogVerbose($"File Exists (DirectoryNotFoundException): {sourceFile}\n{directory.Message}");
                }
            }
            else
            {
                isConfigSetupError = true;
                GlobalObjects.AppLogger.WriteLogVerbose($"File does not exist: {sourceFile}");
            }
        }

        /// <summary>
        /// Runs a depth-first search below dirPath and stops at the first folder that holds
        /// fileName. On failure, driverPath is left as the last path tried, not the original value.
        /// Errors from Directory.GetDirectories are not caught here.
        /// </summary>
        private bool GetDriverPath(string dirPath, string fileName, ref string driverPath)
        {
            driverPath = Path.Combine(dirPath, fileName);

            try
            {
                if (File.Exists(driverPath))
                    return true;
            }
            catch (Exception)
            {
            }

            foreach (string directory in Directory.GetDirectories(dirPath))
            {
                if (GetDriverPath(directory, fileName, ref driverPath)) return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors the .sys files under filePath into a FileRepository subfolder named by fileExt,
        /// keeping their relative folders. It then copies the .sys, .cat and .dll files under
        /// filePath flat into the id 17 folder.
        /// </summary>
        private void CreateInstallationDirectory(string fileExt, string filePath)
        {
            string _installationDir = Path.Combine(Path.Combine(objCloneDriverHelper.GetDirectoryPath(11), "DriverStore\\FileRepository"), fileExt);

            if (!Directory.Exists(_installationDir))
            {
                Directory.CreateDirectory(_installationDir);
            }

            string[] _sysDirs = Directory.GetFiles(filePath, "*.sys", SearchOption.AllDirectories);
            // The +1 skips the separator after filePath. For example, with "C:\drv" and
            // "C:\drv\x64\a.sys", the relative path is "x64\a.sys".
            int pathLength = filePath.Length + 1;

            string filter = "*.sys;*.cat;*.dll";
            // This is a case-sensitive substring test on the filter text, so ".SYS" does not
            // match, while a file with no extension does, because the empty string is always
            // contained.
            IEnumerable<string> _instFiles = Directory.GetFiles(_installationDir, "*.*", SearchOption.AllDirectories).Where(y => filter.Contains(Path.GetExtension(y)));

            // Copying happens when the repository folder has no matching files or a different
            // count than the source's .sys files. Existing destinations are skipped either way.
            if (_instFiles.Count() == 0 || _instFiles.Count() != _sysDirs.Length)
            {
                // Copy all sys files in the current inf dir to the DriverStore
                foreach (string file in _sysDirs)
                {
                    string _dirName = _installationDir;
                    string _searchDir = file.Substring(pathLength);
                    // "x64\a.sys" keeps "x64", while a file directly under filePath gives null and
                    // goes straight into the installation folder.
                    _searchDir = _searchDir.LastIndexOf('\\') != -1 ? _searchDir.Remove(_searchDir.LastIndexOf('\\')) : null;
                    string _destFileName = Path.Combine(_installationDir, Path.GetFileName(file));

                    if (!string.IsNullOrEmpty(_searchDir))
                    {
                        _dirName = Path.Combine(_installationDir, _searchDir);
                        if (!Directory.Exists(_dirName))
                        {
                            Directory.CreateDirectory(_dirName);
                        }

                        _destFileName = Path.Combine(_dirName, Path.GetFileName(file));
                    }

                    if (!File.Exists(_destFileName))
                    {
                        //Copy sys file
                        SetFileAccesRights(file, _destFileName);
                    }
                }
            }

            // Unlike the check above, this one lowercases the extension and requires an exact
            // match with "*.sys", "*.cat" or "*.dll".
            string[] _RepoDir = Directory.GetFiles(filePath, "*.*", SearchOption.AllDirectories).Where(y => filter.Split(';').Contains("*" + Path.GetExtension(y).ToLowerInvariant())).ToArray();

            foreach (string file in _RepoDir)
            {
                string filepath = Path.GetFileName(file);
                filepath = Path.Combine(objCloneDriverHelper.GetDirectoryPath(17), filepath);

                // Files already present in the id 17 folder are left as they are and never
                // overwritten.
                if (!File.Exists(filepath))
                {
                    SetFileAccesRights(file, filepath);
                }
            }
        }

        /// <summary>
        /// Copies the file with overwrite and gives the copy the source's security descriptor, with
        /// inheritance from its new parent turned on.
        /// </summary>
        private void SetFileAccesRights(string sourcePath, string destinationPath)
        {
            FileInfo _FileInfo = new FileInfo(sourcePath);
            // The access rules are read before the copy, so they reflect the source file, not a
            // destination being overwritten.
            FileSecurity _FileSecurity = _FileInfo.GetAccessControl();
            // Passing false for isProtected lets the copy also inherit rules from its new parent
            // folder. The second argument only matters when protection is turned on.
            _FileSecurity.SetAccessRuleProtection(false, true);
            _FileInfo.CopyTo(destinationPath, true);
            FileInfo infile = new FileInfo(destinationPath);
            infile.SetAccessControl(_FileSecurity);
        }
    }
}
