using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using BrileDor.Settings;
using BrileDor.Utility;

namespace BrileDor.Base
{
    /// <summary>
    /// State of the main scanner (results, category relations, scan options, the scan worker and
    /// the callbacks behind its events), the registry key paths it scans, the path tests its
    /// sections use, and the registry sections that have no part of their own (virtual devices,
    /// deep scan, file extensions, uninstall entries).
    /// </summary>
    public partial class MainScanner : cCleanerBase
    {
        #region Registry key paths

        private const string SC_FONT_KEYPATH = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";
        /// <summary>
        /// Carries the hive text: ScanRegistry scans it as written and again with
        /// "HKEY_LOCAL_MACHINE\" removed.
        /// </summary>
        private const string SC_HELP_KEYPATH = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\Help";
        private const string SC_SHAREDDLL_KEYPATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs";
        private const string SC_VDM_KEYPATH = @"SYSTEM\CurrentControlSet\Control\VirtualDeviceDrivers";
        private const string SC_STARTUP_KEYPATH = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string SC_RUN_KEYPATH = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        private const string SC_RUN1_KEYPATH = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run";
        private const string SC_RUN4_KEYPATH = @"Software\Microsoft\Windows\CurrentVersion\RunServices";
        private const string SC_UNINSTALL_KEYPATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string SC_UNINSTALLWOW6432_KEYPATH = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string SC_ALLFILESYSTEMOBJECTS_KEYPATH = @"AllFilesystemObjects\shell";
        private const string SC_DIRECTORY_KEYPATH = @"Directory\shell";
        private const string SC_APPLICATIONS_KEYPATH = @"SOFTWARE\Classes\Applications";
        private const string SC_FILEEXTS_KEYPATH = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts";
        private const string SC_MACHINECLASSES_KEYPATH = @"SOFTWARE\Classes";

        /// <summary>
        /// The values of an uninstall entry that name a file or folder of the program.
        /// </summary>
        private static readonly string[] UNINSTALL_PATH_VALUES = new string[] { "UninstallString", "DisplayIcon", "InstallLocation" };

        #endregion

        #region Results and options

        /// <summary>
        /// Everything the last scan found, all sections together.
        /// </summary>
        public List<ScanResult> Data { get; set; }

        /// <summary>
        /// The scan categories (super, main and sub section, result type) and whether each is selected.
        /// </summary>
        public List<Scan_Type_Results> LsCatagory_Relations { get; set; }

        /// <summary>
        /// The exclusion list read at the start of a scan.
        /// </summary>
        public List<ExclusionItem> LsExclusionList { get; set; }

        /// <summary>
        /// Time taken by each section of the last scan.
        /// </summary>
        public BrileDor.Base.Scanner.cScanStatUtils oScanStatUtils { get; set; }

        public BrileDor.Base.SecScanner.cMalwareScanner oMalwareScanner;
        public BrileDor.Base.SecCleaner.cMalwareCleaner oMalwareCleaner;

        /// <summary>
        /// 1 once the scan was asked to stop, 0 otherwise.
        /// </summary>
        public int Stop { get; set; }

        public bool ScanControl { get; set; }
        public bool ScanUser { get; set; }
        public bool ScanFile { get; set; }
        public bool ScanFont { get; set; }
        public bool ScanHelp { get; set; }
        public bool ScanSharedDll { get; set; }
        public bool ScanStartupEntries { get; set; }
        public bool ScanUninstallStrings { get; set; }
        public bool ScanVDM { get; set; }
        public bool ScanHistory { get; set; }
        public bool ScanDeep { get; set; }
        public bool ScanMru { get; set; }
        public bool ScanStartManager { get; set; }
        public bool ScanSound { get; set; }
        /// <summary>
        /// Report keys that hold nothing at all.
        /// </summary>
        public bool ScanEmptyKey { get; set; }
        /// <summary>
        /// Report values that hold no data.
        /// </summary>
        public bool ScanEmptyValue { get; set; }

        #endregion

        #region Variables

        /// <summary>
        /// The scan worker; the junk and driver scanners get it by reference to see its cancellation.
        /// </summary>
        private BackgroundWorker _oProcessAsyncBackgroundWorker;

        private bool _PauseClean;
        private bool _StopClean;
        private bool _IsDriverUpdateFailed;

        /// <summary>
        /// The super sections queued for the running scan.
        /// </summary>
        private List<eSuperSections> lsQueuedSections;

        private Regex rgxFilter;
        private Regex rgxLinkName;
        private Regex rgxDirectory;

        /// <summary>
        /// Key paths (lower case, with hive text) that the Current User and the Deep scan leave to
        /// other sections.
        /// </summary>
        private List<string> _CurrentUserSectionExclusion = new List<string>();
        private List<string> _DeepScanSectionExclusion = new List<string>();

        /// <summary>
        /// Root folders of the ready logical drives.
        /// </summary>
        private string[] sLogicalDrives = new string[0];

        /// <summary>
        /// System folder, program menu folder and the Windows folder and drive derived from them
        /// (upper case), filled by GetOSsystemRootDrive.
        /// </summary>
        private string sSystemFolder = string.Empty;
        private string sProgramsFolder = string.Empty;
        private string sWindowsFolder = string.Empty;
        private string sWindowsFolderWithSlash = string.Empty;
        private string sSystemDrive = string.Empty;

        /// <summary>
        /// File extensions that end the path part of a command line (upper case, in the order they
        /// are tried).
        /// </summary>
        private string[] sCompoundExtensions = new string[] { ".EXE", ".DLL", ".OCX", ".SYS", ".CPL", ".SCR", ".DRV", ".AX", ".TLB", ".OLB", ".HLP", ".CHM", ".ICO", ".BAT", ".CMD", ".MSI", ".LNK" };

        /// <summary>
        /// A drive-qualified file path with an extension inside a longer text, such as a command
        /// line or an icon reference.
        /// </summary>
        private Regex rgxFilePath = new Regex(@"[A-Za-z]:\\[^""<>|*?\r\n]+?\.[A-Za-z0-9]{2,4}(?=$|[\s"",])", RegexOptions.Compiled);

        /// <summary>
        /// The App Paths entries of the 32-bit view, picked from the keys under HKLM\SOFTWARE.
        /// </summary>
        private Regex oRegEx = new Regex(@"^SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\App Paths\\[^\\]+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Folder (with separator) that bare font file names are looked up in; set by InitFileTypeConstants.
        /// </summary>
        private string SoftwarePath = string.Empty;

        /// <summary>
        /// Name of the default (unnamed) value.
        /// </summary>
        private string sRegNoValueKey = string.Empty;

        /// <summary>
        /// Data reported for a value that holds nothing.
        /// </summary>
        private string NullString = string.Empty;

        /// <summary>
        /// Value name shown for a finding without one ("not given" text, set at scan start).
        /// </summary>
        private static string sNotGiven = string.Empty;

        /// <summary>
        /// Data shown for a finding that stands for a whole key (set at scan start).
        /// </summary>
        private static string sDefaultKeyData = string.Empty;

        /// <summary>
        /// Value name and data of an empty key: empty.
        /// </summary>
        private static string sEmptyKeyValue = string.Empty;

        #endregion

        #region Callbacks and events

        private MainScanInitiatedDelegate _MainScanInitiated;
        private RegScanInitiatedDelegate _RegScanInitiated;
        private KeyCountDelegate _KeyCount;
        private LabelChangeDelegate _LabelChange;
        private MatchItemDelegate _MatchItem;
        private ProcessChangeDelegate _ProcessChange;
        private CurrentPathDelegate _CurrentPath;
        private StatusChangeDelegate _StatusChange;
        private RegScanCompleteDelegate _RegScanComplete;
        private SubScanCompleteDelegate _SubScanComplete;
        private ScanCountDelegate _ScanCount;
        private ScanCompleteDelegate _ScanComplete;
        private delInitCleanErrors _StartClean;
        private delInitRegCleanErrors _StartRegClean;
        private delCleanErrorsProgress _CleanInProgress;
        private delRegCompleteCleanErrors _RegCleanComplete;
        private delCompleteCleanErrors _CompleteCleanAll;
        private ProcessCompletedEventHandler _ProcessCompleted;

        /// <summary>
        /// The scan has started.
        /// </summary>
        public event MainScanInitiatedDelegate MainScanInitiated { add { _MainScanInitiated += value; } remove { _MainScanInitiated -= value; } }

        /// <summary>
        /// The registry part of the scan has started.
        /// </summary>
        public event RegScanInitiatedDelegate RegScanInitiated { add { _RegScanInitiated += value; } remove { _RegScanInitiated -= value; } }

        /// <summary>
        /// One more key was scanned.
        /// </summary>
        public event KeyCountDelegate KeyCount { add { _KeyCount += value; } remove { _KeyCount -= value; } }

        /// <summary>
        /// A registry phase starts (phase label, status text, sub section, result type).
        /// </summary>
        public event LabelChangeDelegate LabelChange { add { _LabelChange += value; } remove { _LabelChange -= value; } }

        /// <summary>
        /// A registry finding was added to Data.
        /// </summary>
        public event MatchItemDelegate MatchItem { add { _MatchItem += value; } remove { _MatchItem -= value; } }

        /// <summary>
        /// One step of the registry scan is done.
        /// </summary>
        public event ProcessChangeDelegate ProcessChange { add { _ProcessChange += value; } remove { _ProcessChange -= value; } }

        /// <summary>
        /// The key being scanned (hive, path).
        /// </summary>
        public event CurrentPathDelegate CurrentPath { add { _CurrentPath += value; } remove { _CurrentPath -= value; } }

        /// <summary>
        /// The registry sub section being scanned.
        /// </summary>
        public event StatusChangeDelegate StatusChange { add { _StatusChange += value; } remove { _StatusChange -= value; } }

        /// <summary>
        /// The registry part of the scan is done.
        /// </summary>
        public event RegScanCompleteDelegate RegScanComplete { add { _RegScanComplete += value; } remove { _RegScanComplete -= value; } }

        /// <summary>
        /// A registry sub section is done (its label).
        /// </summary>
        public event SubScanCompleteDelegate SubScanComplete { add { _SubScanComplete += value; } remove { _SubScanComplete -= value; } }

        /// <summary>
        /// Weight of the selected registry sub sections, reported before the scan.
        /// </summary>
        public event ScanCountDelegate ScanCount { add { _ScanCount += value; } remove { _ScanCount -= value; } }

        /// <summary>
        /// The whole scan is done.
        /// </summary>
        public event ScanCompleteDelegate ScanComplete { add { _ScanComplete += value; } remove { _ScanComplete -= value; } }

        /// <summary>
        /// Cleaning starts (number of items found).
        /// </summary>
        public event delInitCleanErrors StartClean { add { _StartClean += value; } remove { _StartClean -= value; } }

        #endregion

        #region Windows calls

        [DllImport("kernel32.dll", EntryPoint = "GetFileAttributesW", CharSet = CharSet.Unicode)]
        private static extern int GetFileAttributes(string lpFileName);

        [DllImport("kernel32.dll", EntryPoint = "ExpandEnvironmentStringsW", CharSet = CharSet.Unicode)]
        private static extern int ExpandEnvironmentStrings(string lpSrc, StringBuilder lpDst, int nSize);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWow64Process(IntPtr hProcess, [MarshalAs(UnmanagedType.Bool)] out bool wow64Process);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        #endregion

        #region Findings

        /// <summary>
        /// Adds a registry finding: value name first, then its data. (AddItems takes the data
        /// before the value name.)
        /// </summary>
        private void AddFinding(cRegMainLight.ROOT_KEY eRoot, string sKey, string sValueName, string sValueData, REG_RESULT_TYPE eResultType)
        {
            AddItems(eRoot, sKey, sValueData, sValueName, eResultType);
        }

        /// <summary>
        /// What cleaning does with a finding of this result type, as an eActionToPerform number:
        /// the key types lose their key, a virtual device list is rewritten, all others lose their value.
        /// </summary>
        private int GetResultType(int nResultType)
        {
            cEnumsAll.eActionToPerform eAction = cEnumsAll.eActionToPerform.DeleteValue;
            switch ((REG_RESULT_TYPE)nResultType)
            {
                case REG_RESULT_TYPE.ControlTypeHelp:
                case REG_RESULT_TYPE.ControlClassSubExt:
                case REG_RESULT_TYPE.HistoryLink:
                case REG_RESULT_TYPE.AppPaths:
                case REG_RESULT_TYPE.FullClsidEmptyRemoveKey:
                    eAction = cEnumsAll.eActionToPerform.DeleteKey;
                    break;
                case REG_RESULT_TYPE.Vdf:
                    eAction = cEnumsAll.eActionToPerform.UpdateValue;
                    break;
            }
            return (int)eAction;
        }

        /// <summary>
        /// The name of the recommended action shown with a finding of this result type.
        /// </summary>
        private string MapRecommendedActionForDefaultShown(int nResultType)
        {
            return ((cEnumsAll.eActionToPerform)GetResultType(nResultType)).ToString();
        }

        /// <summary>
        /// The registry keys of the exclusion list (lower case), which the scan ignores.
        /// </summary>
        private ArrayList GetExcludedRegKeys()
        {
            ArrayList alNames = new ArrayList();
            try
            {
                foreach (ExclusionItem oItem in GlobalObjects.oRegExclusion.GetExclusionList())
                {
                    if (!oItem.IsFolder && !string.IsNullOrEmpty(oItem.RegKey))
                    {
                        alNames.Add(oItem.RegKey.ToLower());
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.fRYtBLNe3J8", ex);
            }
            return alNames;
        }

        /// <summary>
        /// Sets the folder that bare font file names are found in.
        /// </summary>
        private void InitFileTypeConstants()
        {
            try
            {
                SoftwarePath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts) + "\\";
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.InitFileTypeConstants", ex);
            }
        }

        #endregion

        #region Path tests

        /// <summary>
        /// True when the text holds a drive-qualified path (":\").
        /// </summary>
        private bool PathContainsWords(string sText)
        {
            return !string.IsNullOrEmpty(sText) && sText.Contains(@":\");
        }

        /// <summary>
        /// True for a drive-qualified or UNC path of a file ("C:\X\A.DLL", "\\SERVER\SHARE\A.DLL")
        /// without characters a path may not hold and with a file name after the last separator.
        /// A folder path ending in a separator is not one. The test is on the text, as registry
        /// data holds Windows paths.
        /// </summary>
        private bool IsValidPath(string sPath)
        {
            bool bValid = false;
            try
            {
                bValid = !string.IsNullOrEmpty(sPath)
                         && sPath.IndexOfAny(Path.GetInvalidPathChars()) < 0
                         && (Regex.IsMatch(sPath, @"^[A-Za-z]:\\") || sPath.StartsWith(@"\\"))
                         && !sPath.EndsWith(@"\");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.IsValidPath", ex);
            }
            return bValid;
        }

        /// <summary>
        /// True when the file, or the folder it should be in, does not exist.
        /// </summary>
        private bool FileOrDestinationFolderIsMissing(string sPath)
        {
            bool bMissing = true;
            try
            {
                string sFolder = Path.GetDirectoryName(sPath);
                bMissing = string.IsNullOrEmpty(sFolder) || !Directory.Exists(sFolder) || !File.Exists(sPath);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.FileOrDestinationFolderIsMissing", ex);
            }
            return bMissing;
        }

        /// <summary>
        /// True when the text after the last "\" holds a file name with an extension, such as
        /// "APP.EXE" or "APP.EXE /MIN"; a bare command such as "ctfmon" is not one.
        /// </summary>
        private bool FileNameContainsWords(string sPath)
        {
            bool bHasName = false;
            try
            {
                string sName = sPath.Substring(sPath.LastIndexOf('\\') + 1);
                bHasName = sName.IndexOf('.') > 0;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.FileNameContainsWords", ex);
            }
            return bHasName;
        }

        /// <summary>
        /// Removes a leading rundll32 call from a command, so "rundll32.exe C:\X\A.DLL,Entry"
        /// gives "C:\X\A.DLL,Entry". Other commands are returned unchanged.
        /// </summary>
        private string RemoveRundll32(string sCommand)
        {
            string sResult = sCommand;
            try
            {
                int nIndex = sCommand.IndexOf("rundll32", StringComparison.OrdinalIgnoreCase);
                if (nIndex >= 0)
                {
                    int nSpace = sCommand.IndexOf(' ', nIndex);
                    sResult = nSpace < 0 ? string.Empty : sCommand.Substring(nSpace + 1).Trim();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.RemoveRundll32", ex);
            }
            return sResult;
        }

        /// <summary>
        /// True when the (upper case) extension is one of the executable extensions.
        /// </summary>
        private bool IsExecutableExtension(string sExtension)
        {
            return sCompoundExtensions.Any(sExt => sExtension.Contains(sExt));
        }

        #endregion

        #region Registry sections

        /// <summary>
        /// Virtual device drivers: each value of the key whose file is missing.
        /// </summary>
        private void VDMScan(cRegMainLight.ROOT_KEY eRoot, string sSubKey)
        {
            try
            {
                _LabelChange("Virtual Devices", "Checking ...", eSubTypes.VirtualDev, REG_RESULT_TYPE.Vdf);
                _CurrentPath(eRoot.ToString(), sSubKey);
                _KeyCount();

                ScanKeyValues(eRoot, sSubKey, REG_RESULT_TYPE.Vdf, true, false, false, false, eSubTypes.VirtualDev);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.VDMScan", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Deep scan of the classes: every value under the class keys of HKEY_CLASSES_ROOT that
        /// names a missing file. Extensions and the keys other sections check are left out.
        /// </summary>
        private void DeepScan()
        {
            try
            {
                _LabelChange("Deep Scan", "Checking ...", eSubTypes.DeepScan, REG_RESULT_TYPE.DeepMs);
                ScanClassesDeep(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, string.Empty, @"HKEY_CLASSES_ROOT\", REG_RESULT_TYPE.DeepMs);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.DeepScan", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Deep scan of the machine's classes (HKLM\SOFTWARE\Classes), like DeepScan.
        /// </summary>
        private void DeepScanMulcpi()
        {
            try
            {
                _LabelChange("Deep Scan", "Checking ...", eSubTypes.DeepScan, REG_RESULT_TYPE.DeepSft);
                ScanClassesDeep(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, SC_MACHINECLASSES_KEYPATH, @"HKEY_LOCAL_MACHINE\", REG_RESULT_TYPE.DeepSft);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.DeepScanMulcpi", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Walks every class key below sClassesKey (extensions excluded) and checks the paths held
        /// by its values and by those of all its subkeys. sHiveText is put in front of the key path
        /// for the other-section exclusion test.
        /// </summary>
        private void ScanClassesDeep(cRegMainLight.ROOT_KEY eRoot, string sClassesKey, string sHiveText, REG_RESULT_TYPE eResultType)
        {
            string sPrefix = sClassesKey.Length == 0 ? string.Empty : sClassesKey + @"\";

            foreach (string sClassName in _cLightning.EnumKeys(eRoot, sClassesKey))
            {
                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    return;
                }

                string sClassKey = sPrefix + sClassName;
                if (sClassName.StartsWith(".") || SkipOtherSectionScanPath(eSubTypes.DeepScan, eRoot, sHiveText + sClassKey))
                {
                    continue;
                }

                foreach (string sKey in GetSubKeysRecursive(eRoot, sClassKey, eSubTypes.DeepScan, true))
                {
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }
                    ScanKeyValues(eRoot, sKey, eResultType, true, true, false, false, eSubTypes.DeepScan);
                }

                _CurrentPath(eRoot.ToString(), sClassKey);
                _KeyCount();
            }
        }

        /// <summary>
        /// The current user's file extension settings: each value under FileExts that names a
        /// missing file.
        /// </summary>
        private void FileScan()
        {
            try
            {
                _LabelChange("File Extensions", "Checking ...", eSubTypes.CurrentUser, REG_RESULT_TYPE.User);

                foreach (string sKey in GetSubKeysRecursive(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, SC_FILEEXTS_KEYPATH, eSubTypes.CurrentUser, true))
                {
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }

                    ScanKeyValues(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, sKey, REG_RESULT_TYPE.User, true, false, false, false, eSubTypes.CurrentUser);
                    _CurrentPath(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER.ToString(), sKey);
                    _KeyCount();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.FileScan", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Uninstall entries: for each program under the key, its uninstall command, icon and
        /// install folder are checked, and a value naming a missing file or folder is reported.
        /// With bCheckExclusions an excluded program entry is skipped.
        /// </summary>
        private void UninstallsScan(cRegMainLight.ROOT_KEY eRoot, string sSubKey, bool bCheckExclusions)
        {
            try
            {
                _LabelChange("Uninstall Entries", "Checking ...", eSubTypes.Uninstall, REG_RESULT_TYPE.Uninstall);

                foreach (string sProgram in _cLightning.EnumKeys(eRoot, sSubKey))
                {
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }

                    string sProgramKey = sSubKey + @"\" + sProgram;
                    if (bCheckExclusions && GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.Uninstall, eExclusionType.KeyExact, eRoot, sProgramKey, "", ""))
                    {
                        continue;
                    }

                    foreach (string sValueName in UNINSTALL_PATH_VALUES)
                    {
                        if (_cLightning.ValueExists(eRoot, sProgramKey, sValueName))
                        {
                            CheckValuePath(_cLightning.ReadString(eRoot, sProgramKey, sValueName), eRoot, sProgramKey, sValueName,
                                REG_RESULT_TYPE.Uninstall, true, false, eSubTypes.Uninstall);
                        }
                    }

                    _CurrentPath(eRoot.ToString(), sProgramKey);
                    _KeyCount();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.UninstallsScan", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Shell commands other programs registered (for all files, folders, applications): every
        /// "command" key below the key whose command names a missing file.
        /// </summary>
        private void OtherAppsUninstallScan(cRegMainLight.ROOT_KEY eRoot, string sSubKey)
        {
            try
            {
                _LabelChange("Uninstall Entries", "Checking ...", eSubTypes.Uninstall, REG_RESULT_TYPE.Uninstall);

                foreach (string sKey in GetSubKeysRecursive(eRoot, sSubKey, eSubTypes.Uninstall, true))
                {
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }

                    if (sKey.EndsWith(@"\command", StringComparison.OrdinalIgnoreCase))
                    {
                        CheckValuePath(_cLightning.ReadString(eRoot, sKey, sRegNoValueKey), eRoot, sKey, sRegNoValueKey,
                            REG_RESULT_TYPE.Uninstall, true, false, eSubTypes.Uninstall);
                        _CurrentPath(eRoot.ToString(), sKey);
                        _KeyCount();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.OtherAppsUninstallScan", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        #endregion
    }
}
