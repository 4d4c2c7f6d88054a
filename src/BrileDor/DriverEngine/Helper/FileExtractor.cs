/*
 * Unpacks an archive into a destination folder by running an external program through
 * ExecuteCommand, then walks the unpacked tree, collecting matching paths in Files and exception
 * messages in Errors. The constructor checks the source and stores the inf file name. Extract is
 * the entry point: it creates the destination, unpacks, and then either searches the whole tree
 * for that inf name, unpacking nested archives on the way, or follows a backslash-separated
 * relative path one segment at a time. The static DeleteDirectory and attribute helpers remove a
 * folder tree, first through the Delimon library and then through System.IO.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.IO;
using JOVeF9ieGdOoZdieyk5M;
using System.Linq;
using System.Text;
using BrileDor;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using BrileDor.Utility;

namespace BrileDor.DriverEngine.Helper
{
    public class FileExtractor
    {
        private string source;
        private string destinition;

        public string Source
        {
            get
            {
                return this.source;
            }
        }

        /// <summary>
        /// Archive extensions, matched against extensions that keep their leading dot and are
        /// lower-cased first, so case in file names does not matter.
        /// </summary>
        public static string[] ArchiveFileExtentions = new string[]
        {
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056663662), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1946981726 ^ -1947175712), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1548248760 ^ 1548450038), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 47013711), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1353977678 << 4 ^ 189000324), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1598144312 ^ 1598202190), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517724498), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1302670713 ^ 1302737911), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(899669098 ^ 899465968), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-631119090 ^ 631046743), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056663780), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1452895093 << 1 ^ -1389246380), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked (-(418424767)) ^ -418625909), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2065905046 >> 2 ^ -516674482), 
            nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1278280065 >> 3 ^ -159727313)
        };
        private List<string> files;
        private List<string> errors;
        /// <summary>
        /// Segments still to be resolved by ExtractRelativePath, which consumes them from the
        /// front; null until Extract is given a relative path.
        /// </summary>
        private List<string> relativePaths;

        public List<string> Files
        {
            get
            {
                return this.files;
            }
        }

        public List<string> Errors
        {
            get
            {
                return this.errors;
            }
        }

        /// <summary>
        /// Compared case-insensitively with bare file names, not full paths.
        /// </summary>
        private string infFileName;

        /// <summary>
        /// Throws ArgumentException when either path is null or empty, when the source file does
        /// not exist, or when its lower-cased extension is not in ArchiveFileExtentions; the
        /// destination is only stored, and Extract creates it.
        /// </summary>
        public FileExtractor(string infFile, string source, string destination)
        {
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(destination) || !File.Exists(source))
                throw new ArgumentException();
            FileInfo sourceInformation = new FileInfo(source);
            if (!FileExtractor.ArchiveFileExtentions.Contains<string>(sourceInformation.Extension.ToLowerInvariant()))
                throw new ArgumentException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1229978804 ^ 1229775340));
            this.source = source;
            this.destinition = destination;
            this.files = new List<string>();
            this.errors = new List<string>();
            this.infFileName = infFile;
        }

        /// <summary>
        /// Returns the system temp folder, or path combined under it when path is given; nothing is
        /// created on disk.
        /// </summary>
        public string TempPath(string path = null)
        {
            if (!string.IsNullOrEmpty(path))
                return Path.Combine(Path.GetTempPath(), path);
            return Path.GetTempPath();
        }

        /// <summary>
        /// Places source and destination into a format string and runs the result; every exception
        /// is swallowed and the exit code is never read, so a failed unpack only shows up later as
        /// files that are not found.
        /// </summary>
        public void ExtractFile(string source, string destination)
        {
            try
            {
                string command = string.Format(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1697895540 ^ -1698015922), source, destination);
                this.ExecuteCommand(command);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the program hidden, without a shell and with its output redirected, then blocks
        /// until it exits; an empty command throws ArgumentException before anything starts.
        /// </summary>
        public void ExecuteCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
                throw new ArgumentException();
            Process process = Process.Start(new ProcessStartInfo()
            {
                FileName = nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-348419418 ^ -348261344),
                Arguments = command,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            });
            // Both streams are drained before waiting so the child cannot block on a full pipe
            // buffer; stderr is drained in the background while stdout is read to its end.
            process.BeginErrorReadLine();
            // Standard output is read only to keep the pipe drained and is then discarded.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
        }

        /// <summary>
        /// Never throws to the caller: a null or empty path, a missing folder, or both failed
        /// deletes end in the outer catch and are logged. Attributes are set to Normal before each
        /// recursive delete, so read-only entries do not stop it. The System.IO pass runs only when
        /// the Delimon pass throws.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                    throw new ArgumentException();
                if (!global::System.IO.Directory.Exists(path))
                    throw new global::System.IO.DirectoryNotFoundException();
                try
                {
                    FileExtractor.ClearDirectoryAttributesUsingDelmon(path);
                    global::Delimon.Win32.IO.Directory.Delete(path, true);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-526936033 ^ -527308971), ex);
                    FileExtractor.ClearDirectoryAttributes(path);
                    global::System.IO.Directory.Delete(path, true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1436263669 << 4 ^ 1505505418), ex);
            }
        }

        /// <summary>
        /// Sets Normal on the folder, recurses into subfolders, then sets Normal on each file at
        /// this level; a missing folder returns quietly, while an empty path throws.
        /// </summary>
        public static void ClearDirectoryAttributes(string currentDirectory)
        {
            if (string.IsNullOrEmpty(currentDirectory))
                throw new ArgumentException();
            if (!global::System.IO.Directory.Exists(currentDirectory))
                return;
            new DirectoryInfo(currentDirectory).Attributes = global::System.IO.FileAttributes.Normal;
            foreach (string directory in global::System.IO.Directory.GetDirectories(currentDirectory))
                FileExtractor.ClearDirectoryAttributes(directory);
            foreach (string path in global::System.IO.Directory.GetFiles(currentDirectory))
                global::System.IO.File.SetAttributes(path, global::System.IO.FileAttributes.Normal);
        }

        /// <summary>
        /// Same walk as ClearDirectoryAttributes but through Delimon types; DeleteDirectory tries
        /// it first.
        /// </summary>
        public static void ClearDirectoryAttributesUsingDelmon(string currentDirectory)
        {
            if (string.IsNullOrEmpty(currentDirectory))
                throw new ArgumentException();
            if (!Delimon.Win32.IO.Directory.Exists(currentDirectory))
                return;
            new Delimon.Win32.IO.DirectoryInfo(currentDirectory).Attributes = Delimon.Win32.IO.FileAttributes.Normal;
            foreach (string directory in Delimon.Win32.IO.Directory.GetDirectories(currentDirectory))
                FileExtractor.ClearDirectoryAttributesUsingDelmon(directory);
            foreach (string path in Delimon.Win32.IO.Directory.GetFiles(currentDirectory))
                Delimon.Win32.IO.File.SetAttributes(path, global::Delimon.Win32.IO.FileAttributes.Normal);
        }

        /// <summary>
        /// Exceptions raised here or by the helpers are added to Errors as messages. The result
        /// depends only on Files having entries, and Files is never cleared, so a partial walk or
        /// an earlier call can still give true.
        /// </summary>
        public bool Extract(string relativePathToExtract = null)
        {
            try
            {
                global::System.IO.Directory.CreateDirectory(this.destinition);
                this.ExtractFile(this.source, this.destinition);
                if (string.IsNullOrEmpty(relativePathToExtract))
                {
                    this.ExtractInfFile(this.destinition);
                }
                else
                {
                    // For example "pkg\\sub\\d.inf" becomes the three segments pkg, sub and d.inf.
                    this.relativePaths = relativePathToExtract.Split('\\').ToList<string>();
                    this.ExtractRelativePath(this.destinition);
                }
            }
            catch (Exception ex)
            {
                this.errors.Add(ex.Message);
            }
            return this.Files.Count > 0;
        }

        /// <summary>
        /// Each call appends the next segment. A folder is entered; a file with an archive
        /// extension is unpacked into a sibling folder named without that extension, and the walk
        /// continues there. When no segments remain, the current path, file or folder, is added to
        /// Files. With segments [a.X, sub, d.inf], where .X is listed, dest\\a.X is unpacked to
        /// dest\\a, which leads to dest\\a\\sub and then to dest\\a\\sub\\d.inf being added.
        /// </summary>
        private void ExtractRelativePath(string currentDirectory)
        {
            if (this.relativePaths.Count == 0)
            {
                this.files.Add(currentDirectory);
                return;
            }
            currentDirectory = Path.Combine(currentDirectory, this.relativePaths[0]);
            this.relativePaths.RemoveAt(0);
            // GetAttributes throws for a path that does not exist, so a missing segment ends the
            // walk with a message in Errors through Extract's catch.
            if ((global::System.IO.File.GetAttributes(currentDirectory) & global::System.IO.FileAttributes.Directory) == global::System.IO.FileAttributes.Directory)
            {
                this.ExtractRelativePath(currentDirectory);
            }
            else
            {
                string extension = Delimon.Win32.IO.Path.GetExtension(currentDirectory).ToLowerInvariant();
                if (FileExtractor.ArchiveFileExtentions.Contains<string>(extension))
                {
                    // Everything before the last dot of the full path, e.g. dest\\a.X gives
                    // dest\\a.
                    string destinition = currentDirectory.Substring(0, currentDirectory.LastIndexOf('.'));
                    // If that folder already exists it is not re-extracted, and the next segment
                    // is resolved inside it all the same.
                    if (!Delimon.Win32.IO.Directory.Exists(destinition))
                    {
                        this.ExtractFile(currentDirectory, destinition);
                    }
                    currentDirectory = destinition;
                }
                this.ExtractRelativePath(currentDirectory);
            }
        }

        /// <summary>
        /// Depth-first search. Files in this folder are checked first: matching names are added
        /// once, with the Contains check preventing duplicates, and archives are unpacked beside
        /// themselves. Subfolders are listed only after that loop, so folders just unpacked at this
        /// level are searched too, along with any archives inside them.
        /// </summary>
        private void ExtractInfFile(string currentDirectory)
        {
            foreach (Delimon.Win32.IO.FileInfo file in new Delimon.Win32.IO.DirectoryInfo(currentDirectory).GetFiles())
            {
                if (string.Compare(file.Name, this.infFileName, true) == 0 && !this.files.Contains(file.FullName))
                    this.files.Add(file.FullName);
                string extension = string.Empty;
                // An extension is taken only for names containing the tested substring, and it
                // runs from the last dot of the full path.
                if (file.Name.Contains(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625259220)))
                    extension = file.FullName.Substring(file.FullName.LastIndexOf('.'));
                if (!string.IsNullOrEmpty(extension) && FileExtractor.ArchiveFileExtentions.Contains<string>(extension.ToLowerInvariant()))
                {
                    string destinition = file.FullName.Substring(0, file.FullName.LastIndexOf('.'));
                    // An existing folder is not unpacked again, but the subfolder loop still
                    // searches it.
                    if (!Delimon.Win32.IO.Directory.Exists(destinition))
                        this.ExtractFile(file.FullName, destinition);
                }
            }
            foreach (Delimon.Win32.IO.DirectoryInfo directory in new Delimon.Win32.IO.DirectoryInfo(currentDirectory).GetDirectories())
                this.ExtractInfFile(directory.FullName);
        }

        /// <summary>
        /// System.IO version of the tree search. It takes a snapshot of all matching files in every
        /// subfolder, so anything unpacked later is reached only by the recursive call. For each
        /// archive whose folder does not exist yet, it creates the folder, unpacks into it and
        /// recurses into it. A failure on one archive is recorded in Errors and the loop moves on.
        /// </summary>
        private void watchFileTemp(string currentDirectory)
        {
            foreach (FileInfo file in new DirectoryInfo(currentDirectory).GetFiles(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked (2091185427 - 1245675710) ^ 845572731), SearchOption.AllDirectories).ToList<FileInfo>())
            {
                if (FileExtractor.ArchiveFileExtentions.Contains<string>(file.Extension.ToLowerInvariant()))
                {
                    try
                    {
                        string destinition = file.FullName.Substring(0, file.FullName.LastIndexOf('.'));
                        if (!Directory.Exists(destinition))
                        {
                            Directory.CreateDirectory(destinition);
                            StringBuilder sb = new StringBuilder(destinition);
                            // A short path is never longer than the long one, so Length + 1 leaves
                            // room for the terminator; a zero return keeps the long path.
                            if (NativeWin32Calls.GetShortPathName(destinition, sb, destinition.Length + 1) != 0)
                                destinition = sb.ToString();
                            this.ExtractFile(file.FullName, destinition);
                            this.watchFileTemp(destinition);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.errors.Add(ex.Message);
                    }
                }
                if (string.Compare(file.Name, this.infFileName, true) == 0 && !this.files.Contains(file.FullName))
                    this.files.Add(file.FullName);
                // Runs for every file in the snapshot, archives included, so none is left
                // read-only.
                File.SetAttributes(file.FullName, FileAttributes.Normal);
            }
        }
    }
}
