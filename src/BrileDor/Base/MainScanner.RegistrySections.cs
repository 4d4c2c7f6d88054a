/*
 * Scans several registry areas (file types and software paths, fonts, help files, shared DLLs and
 * startup entries) for entries that point to missing files, folders, classes or CLSIDs, and
 * reports each one through AddFinding with a result type for its area. It also builds two
 * lowercase exclusion lists that SkipOtherSectionScanPath checks by substring, so
 * CreateListForOtherSectionExclusion must run before that check can skip anything. Each scan
 * method reads keys and values through _cLightning and checks _oProcessAsyncBackgroundWorker for
 * cancellation before each item. Progress goes out through _LabelChange, _CurrentPath and
 * _KeyCount, and every exception is logged instead of being rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using BrileDor.Settings;
using BrileDor.Utility;

namespace BrileDor.Base
{
    public partial class MainScanner : cCleanerBase
    {
        /// <summary>
        /// Fills the two exclusion lists that SkipOtherSectionScanPath consults. Each list is
        /// cleared first, so calling this again rebuilds the lists rather than appending duplicates
        /// of the whole set.
        /// </summary>
        public void CreateListForOtherSectionExclusion()
        {
            // Any exception is logged and swallowed. A failure part way through can leave a list
            // cleared or filled but not yet lowercased.
            try
            {
                // Paths under the current user's hive, used when the category is CurrentUser.
                // Entries are written in mixed case and lowered below.
                _CurrentUserSectionExclusion.Clear();
                _CurrentUserSectionExclusion.AddRange(new string[] {
                    @"HKEY_CURRENT_USER\Software\Classes\VirtualStore",
                    @"HKEY_CURRENT_USER\Software\Classes",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Group Policy Objects",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Group Policy\State",
                    @"HKEY_CURRENT_USER\Control Panel\Desktop",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Command Processor",
                    @"HKEY_CURRENT_USER\Software\Microsoft\WAB\bad_paths",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSSelectTTS_enUS_MALE",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSTTSLocenUS_ZIRAD",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSTTSLocenUS_DAVIDD",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\SampleTTSVoice",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSReader_V11_enUS_LoriePhone",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSTTSLocenUS_ANNA",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSTTSLocenUS_ZIRAK",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSTTSLocenUS_ZIRAD",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSSelectTTS_enUS_FEMALE",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSTTSLocenUSRobot_HARRY",
                    @"HKEY_CURRENT_USER\Software\Microsoft\Speech\Voices\Tokens\MSReader_V11_enUS_CosmoPhone",
                    @"HKEY_CURRENT_USER\AppEvents\Schemes\Apps\.Default\MailBeep\.Current",
                    @"HKEY_CURRENT_USER\AppEvents\Schemes\Names",
                    @"HKEY_CURRENT_USER\AppEvents\Schemes\Apps\.Default\Default\.Current",
                });
                // The field is replaced with a new lowercase list. SkipOtherSectionScanPath
                // lowercases its input, so without this step mixed-case entries such as "Software"
                // would never match.
                _CurrentUserSectionExclusion = _CurrentUserSectionExclusion.Select(x => x.ToLower()).ToList<string>();

                // Paths under HKEY_CLASSES_ROOT and HKEY_LOCAL_MACHINE\Software\Classes, used when
                // the category is DeepScan.
                _DeepScanSectionExclusion.Clear();
                _DeepScanSectionExclusion.AddRange(new string[] {
                    @"HKEY_CLASSES_ROOT\AppID",
                    @"HKEY_CLASSES_ROOT\CLSID",
                    @"HKEY_CLASSES_ROOT\Interface",
                    @"HKEY_CLASSES_ROOT\Record",
                    @"HKEY_CLASSES_ROOT\TypeLib",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\AppID",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\Interface",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\Record",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\TypeLib",
                    @"HKEY_CLASSES_ROOT\FontFile",
                    @"HKEY_CLASSES_ROOT\Media Center Extender",
                    @"HKEY_CLASSES_ROOT\TrueType",
                    @"HKEY_CLASSES_ROOT\Windows Image Acquisition (WIA) Device",
                    @"HKEY_CLASSES_ROOT\Local Settings\MUICache",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\Local Settings\MUICache",
                    @"HKEY_CLASSES_ROOT\Styles",
                    @"HKEY_CLASSES_ROOT\Local Settings",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\Local Settings",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\Styles",
                    @"HKEY_LOCAL_MACHINE\Software\Classes\CLSID",
                });

                // Lowered for the same reason as the current-user list, so that the
                // case-insensitive substring test works.
                _DeepScanSectionExclusion = _DeepScanSectionExclusion.Select<string, string>(x => x.ToLower()).ToList<string>();
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.CreateListForOtherSectionExclusion", ex);
            }
        }

        /// <summary>
        /// Returns true when subKey falls inside an excluded section for the given category. Only
        /// DeepScan and CurrentUser have lists; every other category returns false. The test is a
        /// substring match on the lowercased subKey, so subKey must carry the full hive-qualified
        /// text to match. For example, "HKEY_CURRENT_USER\Software\Classes\Foo" becomes
        /// "hkey_current_user\software\classes\foo", which contains
        /// "hkey_current_user\software\classes", so the result is true.
        /// </summary>
        public bool SkipOtherSectionScanPath(eSubTypes oCategory, cRegMainLight.ROOT_KEY key, string subKey)
        {
            string sPath = subKey;
            // Stays false when the category has no list or when an exception is caught, so a
            // failure means the path is scanned rather than skipped.
            bool bSkipScanPath = false;
            try
            {
                // A null subKey throws here; the catch logs it and the method returns false.
                sPath = sPath.ToLower();

                switch (oCategory)
                {
                    case eSubTypes.DeepScan:

                        // A path is skipped if any entry occurs anywhere in it, not only at its
                        // start. The list's entries must therefore be full prefixes, or they would
                        // match unrelated keys.
                        bSkipScanPath = _DeepScanSectionExclusion.Count(path => sPath.Contains(path)) > 0;

                        break;
                    case eSubTypes.CurrentUser:

                        bSkipScanPath = _CurrentUserSectionExclusion.Count(path => sPath.Contains(path)) > 0;

                        break;
                    case eSubTypes.None:
                        
                        break;
                    case eSubTypes.Control:
                        
                        break;
                    case eSubTypes.Font:
                        
                        break;
                    case eSubTypes.Help:
                        
                        break;
                    case eSubTypes.Shared:
                        
                        break;
                    case eSubTypes.VirtualDev:
                        
                        break;
                    case eSubTypes.FileType_SoftwarePath:
                        
                        break;
                    case eSubTypes.Startup:
                        
                        break;
                    case eSubTypes.StartMenu_Shortcuts:
                        
                        break;
                    case eSubTypes.Uninstall:
                        
                        break;
                    case eSubTypes.MRU:
                        
                        break;
                    case eSubTypes.SoundStart:
                        
                        break;
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.SkipOtherSectionScanPath", ex);
            }

            return bSkipScanPath;
        }

        /// <summary>
        /// Runs three passes. The first goes over each top-level HKEY_CLASSES_ROOT key: for
        /// extension keys it checks the class name each one points to, for other keys it checks the
        /// CLSID subkey, and for all keys it checks the DefaultIcon path. The second pass runs
        /// ScanKeyValues on each App Paths entry. The third pass walks HKEY_LOCAL_MACHINE\SOFTWARE
        /// recursively and scans only the key names that match oRegEx.
        /// </summary>
        private void FileTypes_SoftwarePath()
        {
            try
            {
                _LabelChange("FileTypes / Software Paths", "Checking ...", eSubTypes.FileType_SoftwarePath, REG_RESULT_TYPE.ControlClassSubExt);

                // Only the first level of HKEY_CLASSES_ROOT is listed here, so nested keys are
                // reached only through the explicit CLSID and DefaultIcon lookups below.
                ArrayList oSubKeys = _cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, "");
                string sTemp = "";

                foreach (string oKeyName in oSubKeys)
                {
                    // On cancellation, CancelAsync is called and the method returns at once. The
                    // finally block still runs FlushMemory.
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        // Keys that begin with a dot are file extensions, such as ".txt". Their
                        // default value names a class key in the same root.
                        if (oKeyName.StartsWith("."))
                        {
                            // An extension key with nothing in it is reported right away. The
                            // continue also skips the DefaultIcon check and the progress update
                            // for this key.
                            if (_cLightning.KeyIsEmpty(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName))
                            {
                                AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName, sRegNoValueKey, "", REG_RESULT_TYPE.ControlClassSubExt);
                                continue;
                            }

                            // An extension that has either of these two value names is left alone
                            // before its class reference is read.
                            if (_cLightning.ValueExists(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName, "PercievedType") ||
                                _cLightning.ValueExists(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName, "PreceivedType"))
                                continue;

                            sTemp = _cLightning.ReadString(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName, "");
                            // An empty default value is not reported. Only a named class that has
                            // no key of its own in HKEY_CLASSES_ROOT is reported; for example
                            // ".abc" with default "AbcFile" is reported when
                            // HKEY_CLASSES_ROOT\AbcFile is absent.
                            if (sTemp.Length > 0 && !_cLightning.KeyExists(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sTemp))
                            {
                                // When AddToExcllist returns true, the key is skipped for the rest
                                // of this iteration, including its DefaultIcon check and progress
                                // update.
                                if (GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.FileType_SoftwarePath, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName, "", ""))
                                    continue;

                                AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName, sRegNoValueKey, sTemp, REG_RESULT_TYPE.FullClassName);
                            }
                        }
                        else if (_cLightning.KeyExists(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\CLSID"))
                        {
                            sTemp = _cLightning.ReadString(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\CLSID", "");
                            if (sTemp.Length > 0)
                            {
                                // Only values shaped like a GUID in braces are looked up. Other
                                // non-empty text is neither checked nor reported.
                                if (sTemp.StartsWith("{"))
                                {
                                    if (GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.FileType_SoftwarePath, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\CLSID", "", ""))
                                        continue;

                                    // The lookup joins "CLSID\" with the braced value, so "{...}"
                                    // is checked at HKEY_CLASSES_ROOT\CLSID\{...}.
                                    if (!_cLightning.KeyExists(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, @"CLSID\" + sTemp))
                                    {
                                        AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\CLSID", sRegNoValueKey, sTemp, REG_RESULT_TYPE.FullClsid);
                                    }
                                }
                            }
                            else if (!_cLightning.KeyHasSubKeys(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\CLSID") && ScanEmptyValue)
                            {
                                AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\CLSID", sRegNoValueKey, sTemp, REG_RESULT_TYPE.FullClsidEmptyRemoveKey);
                            }
                        }
                        // This check runs for every key that was not skipped by a continue,
                        // whether it is an extension or not.
                        if (_cLightning.KeyExists(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\DefaultIcon"))
                        {
                            sTemp = _cLightning.ReadString(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\DefaultIcon", "");

                            // IsValidPath is checked on the raw value first, so an invalid value
                            // with text in it falls through to the empty-key branch and is then
                            // ignored there, because its length is not zero.
                            if (sTemp.Length > 0 && IsValidPath(sTemp))
                            {
                                // CleanPath turns the icon value into a file path before the
                                // existence tests; the cleaned path is what gets reported.
                                sTemp = CleanPath(sTemp, 0);
                                if (FileOrDestinationFolderIsMissing(sTemp) && !FileExists(CleanPath(sTemp, 0)) && IsValidPath(sTemp))
                                {
                                    if (GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.FileType_SoftwarePath, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\DefaultIcon", "", ""))
                                        continue;

                                    AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\DefaultIcon", sRegNoValueKey, sTemp, REG_RESULT_TYPE.FullIcon);
                                }
                            }
                            else if (this.ScanEmptyKey && sTemp.Length == 0)
                            {
                                if (GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.FileType_SoftwarePath, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\DefaultIcon", "", ""))
                                    continue;

                                AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, oKeyName + @"\DefaultIcon", sRegNoValueKey, NullString, REG_RESULT_TYPE.FullIcon);
                            }
                        }

                        // The progress path and the counter are updated once for each top-level
                        // key that reaches this point.
                        _CurrentPath(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT.ToString(), oKeyName);
                        _KeyCount();
                    }
                    else
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }
                }

                //Deep Key scan of AppPaths
                foreach (string oKeyName in _cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths"))
                {
                    // The same cancellation handling as in the first pass applies to each App
                    // Paths entry.
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }

                    // Each App Paths entry is scanned as a key of its own, with the result type
                    // AppPaths and the category FileType_SoftwarePath for exclusions.
                    ScanKeyValues(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + oKeyName, REG_RESULT_TYPE.AppPaths, true, false, true, true, eSubTypes.FileType_SoftwarePath, eExclusionType.KeyExact);
                }

                // GetSubKeysRecursive returns the key names of the whole SOFTWARE tree. The names
                // are used below as subkey paths under HKEY_LOCAL_MACHINE.
                foreach (string oKeyName in GetSubKeysRecursive(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, @"SOFTWARE", eSubTypes.None, false))
                {
                    if (_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        return;
                    }

                    // Only names that oRegEx matches are scanned, and only those update the
                    // progress. Keys that do not match pass silently.
                    if(oRegEx.IsMatch(oKeyName))
                    {
                        // These matches are scanned under the category None, unlike the App Paths
                        // pass, and still use the AppPaths result type.
                        ScanKeyValues(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, oKeyName, REG_RESULT_TYPE.AppPaths, true, false, true, false, eSubTypes.None, eExclusionType.KeyExact);

                        _CurrentPath(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString(), oKeyName);
                        _KeyCount();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.FileTypes_SoftwarePath", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Checks each value under Key\SubKey as a font entry. Data that PathContainsWords accepts
        /// is cleaned and tested as a path. Other data is treated as a name relative to
        /// SoftwarePath. Every finding is recorded against the fixed HKEY_LOCAL_MACHINE Fonts key,
        /// whatever Key and SubKey were passed in.
        /// </summary>
        private void Font(cRegMainLight.ROOT_KEY Key, string SubKey)
        {
            try
            {
                _LabelChange("Font Core", "Checking ...", eSubTypes.Font, REG_RESULT_TYPE.Font);
                ArrayList oSubKeys = _cLightning.EnumValues(Key, SubKey);
                string sPath = "";

                // Progress is reported once before the loop rather than per value.
                _CurrentPath("Current folder", @"\Fonts");
                _KeyCount();

                foreach (string oKeyName in oSubKeys)
                {
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        if (oKeyName.Length > 0)
                        {
                            // The value's data holds the font file, while oKeyName is only the
                            // value name.
                            string sKeyValue = _cLightning.ReadString(Key, SubKey, oKeyName);
                            if (PathContainsWords(sKeyValue))
                            {
                                // For this branch the cleaned path is stored as the finding's
                                // data.
                                sPath = CleanPath(sKeyValue, 0);
                                if (FileOrDestinationFolderIsMissing(sPath) && !FileExists(sPath) && IsValidPath(sPath))
                                {
                                    AddFinding(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", oKeyName, sPath, REG_RESULT_TYPE.Font);
                                }
                            }
                            else
                            {
                                // The relative name is joined to SoftwarePath. For example, with
                                // SoftwarePath "C:\Windows\Fonts\" and data "arial.ttf", the test
                                // is on "C:\Windows\Fonts\arial.ttf".
                                sPath = SoftwarePath + CleanPath(sKeyValue, 0);
                                if (!FileExists(sPath) && FileNameContainsWords(sPath))
                                {
                                    // The raw value data is reported here, not the joined path
                                    // that was tested.
                                    AddFinding(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", oKeyName, sKeyValue, REG_RESULT_TYPE.Font);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On cancellation, the loop ends; the finally block still flushes memory.
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.Font", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Checks help-file values, where each value name is a file name and its data is the folder
        /// that holds it. The two are joined and the result is tested. Findings are recorded under
        /// HKEY_LOCAL_MACHINE with SubKey, whatever Key was passed in.
        /// </summary>
        private void Help(cRegMainLight.ROOT_KEY Key, string SubKey)
        {
            try
            {
                _LabelChange("Help Files", "Checking ...", eSubTypes.Help, REG_RESULT_TYPE.Help);
                ArrayList oSubKeys = _cLightning.EnumValues(Key, SubKey);
                string sPath = "";
                _CurrentPath("Current Key", SubKey);
                _KeyCount();
                foreach (string oKeyName in oSubKeys)
                {
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        // Values with an empty name, such as the default value, are skipped.
                        if (oKeyName.Length > 0)
                        {
                            sPath = _cLightning.ReadString(Key, SubKey, oKeyName);
                            if (sPath.Length > 0)
                            {
                                // A separator is added only when it is not already there. The value
                                // name is then appended to the folder.
                                if (!sPath.EndsWith("\\")) sPath += "\\";
                                sPath += oKeyName;
                                // The joined path must pass every test here. For example,
                                // "C:\Help" plus "app.hlp" gives "C:\Help\app.hlp", which is
                                // reported only when it is missing and valid.
                                if (PathContainsWords(sPath) && FileOrDestinationFolderIsMissing(sPath) && !FileExists(sPath) && IsValidPath(sPath))
                                {
                                    AddFinding(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, SubKey, oKeyName, sPath, REG_RESULT_TYPE.Help);
                                }
                            }
                            else if (string.IsNullOrEmpty(sPath))
                            {
                                AddFinding(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, SubKey, oKeyName, sPath, REG_RESULT_TYPE.Help);
                            }
                        }
                    }
                    else
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.Help", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Checks shared-DLL entries, where each value name is itself the file path and the data is
        /// not read. A missing, valid path that is not excluded is reported against the fixed
        /// SharedDLLs key.
        /// </summary>
        private void Shared(cRegMainLight.ROOT_KEY Key, string SubKey)
        {
            try
            {
                _LabelChange("Shared Dll's", "Checking ...", eSubTypes.Shared, REG_RESULT_TYPE.Shared);
                ArrayList oSubKeys = _cLightning.EnumValues(Key, SubKey);
                _CurrentPath("Current Key", SubKey);
                _KeyCount();
                foreach (string oKeyName in oSubKeys)
                {
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        // The exclusion call comes last in the && chain, so it runs only for
                        // entries that already failed the file checks. Exclusions are matched on
                        // the value name.
                        if (PathContainsWords(oKeyName) && FileOrDestinationFolderIsMissing(oKeyName) && !FileExists(oKeyName) && IsValidPath(oKeyName)
                            && !GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.Shared, eExclusionType.ValueNameContains, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", oKeyName, ""))
                        {
                            // sRegNoValueKey is passed as the data because only the value name
                            // matters for this entry.
                            AddFinding(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", oKeyName, sRegNoValueKey, REG_RESULT_TYPE.Shared);

                        }
                    }
                    else
                    {
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.Shared", ex);
            }
            finally
            {
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Checks startup values under Key\SubKey. Empty data is reported with NullString. Other
        /// data has a rundll32 prefix stripped and is cleaned before the existence tests. Findings
        /// are recorded under the same Key and SubKey that were scanned.
        /// </summary>
        private void Startup(cRegMainLight.ROOT_KEY Key, string SubKey)
        {
            try
            {
                _LabelChange("Startup", "Checking ...", eSubTypes.Startup, REG_RESULT_TYPE.Startup);
                ArrayList oSubKeys = _cLightning.EnumValues(Key, SubKey);
                string sPath = "";
                _CurrentPath("Current Key", SubKey);
                _KeyCount();
                foreach (string oKeyName in oSubKeys)
                {
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        // Each value's data is read as text, and a value whose data is empty goes
                        // to the first branch.
                        sPath = _cLightning.ReadString(Key, SubKey, oKeyName);
                        if (sPath.Length == 0)
                        {
                            AddFinding(Key, SubKey, oKeyName, NullString, REG_RESULT_TYPE.Startup);
                        }
                        else
                        {
                            // RemoveRundll32 runs before CleanPath, so that the file tested is the
                            // one rundll32 would load, not rundll32 itself.
                            sPath = RemoveRundll32(sPath);
                            sPath = CleanPath(sPath, 0);
                            // A missing file is reported only when FileNameContainsWords also
                            // accepts the cleaned path.
                            if (FileOrDestinationFolderIsMissing(sPath) && !FileExists(CleanPath(sPath, 0)) && FileNameContainsWords(sPath))
                            {
                                AddFinding(Key, SubKey, oKeyName, sPath, REG_RESULT_TYPE.Startup);
                            }
                        }
                    }
                    else
                    {
                        // On cancellation, the loop ends and the method returns.
                        _oProcessAsyncBackgroundWorker.CancelAsync();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged like in the other scans.
                GlobalObjects.AppLogger.LogException("MainScanner.Startup", ex);
            }
        }
    }
}
