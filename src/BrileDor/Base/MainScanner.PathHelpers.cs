/*
 * Scans registry values for paths that point to files that no longer exist and reports each one
 * through AddFinding. ScanSoundSchemes walks the current user's sound schemes; ScanKeyValues and
 * CheckValuePath check any single key for its callers. Raw registry strings go through CleanPath
 * first, which strips arguments, quotes and trailing text and expands variables. Only then do the
 * known-drive, file and directory checks run. The methods share the _cLightning registry reader,
 * the background worker whose CancellationPending flag stops loops, and the sLogicalDrives,
 * sCompoundExtensions and rgxFilePath fields. Each method catches and logs its own exceptions, so
 * a failure in one lookup does not end the caller's scan.
 */
using BrileDor.Settings;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BrileDor.Base
{
    /// <summary>
    /// Registry scanning and path helpers of the main scanner.
    /// </summary>
    public partial class MainScanner : cCleanerBase
    {
        /// <summary>
        /// Scans the sound scheme entries of the current user for values that point to missing files.
        /// Stops when the background worker is cancelled.
        /// </summary>
        private void ScanSoundSchemes()
        {
            try
            {
                _LabelChange("Sound Schemes", "Scanning sound schemes", eSubTypes.SoundStart, REG_RESULT_TYPE.SoundStart);
                _cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, @"Control Panel\Sound\Beep");
                string s = "";
                string s2;
                string k;

                // Walks three key levels below Schemes: the scheme name (k2), each subkey of it
                // (k3), and each child of that (s3). Values are read only at the third level.
                foreach (string k2 in _cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, @"Control Panel\Sound\Schemes"))
                {
                    // Cancellation is checked once per scheme here and again for every value
                    // below.
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)// check whether process should be cancelled
                    {
                        s2 = @"Control Panel\Sound\Schemes\" + k2;
                        foreach (string k3 in _cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, s2))
                        {
                            k3.ToLower().Contains(@"applies");
                            k = s2 + @"\" + k3;
                            foreach (string s3 in _cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, k))
                            {
                                foreach (string value in _cLightning.EnumValues(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, k + @"\" + s3))
                                {
                                    string value2 = _cLightning.ReadString(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, k + @"\" + s3, value);

                                    // On cancellation, break leaves only the value loop. The
                                    // remaining third-level keys of this scheme are still
                                    // enumerated, each stopping at its first value, and the scheme
                                    // loop stops at its next check.
                                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                                    {
                                        // Only non-empty values holding a colon are treated as
                                        // paths, such as "C:\Media\ding.wav". Values like
                                        // ".Default" or "" are passed over.
                                        if (value2.Length > 0 && ContainsColon(value2)) // is it a real file path?
                                        {
                                            s = CleanPath(value2, 0);

                                            // The && order means FileExists runs only for paths on
                                            // a known drive. IsPathCandidate also requires "temp"
                                            // in the path, so only missing files under such a path
                                            // are reported here.
                                            if (IsOnKnownDrive(s) && !FileExists(CleanPath(s, 0)) && IsPathCandidate(s))
                                            {

                                                // The cleaned path s is reported here, not the raw
                                                // value2 that was read from the registry.
                                                AddFinding(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, k + @"\" + s3, value, s, REG_RESULT_TYPE.SoundStart);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        _oProcessAsyncBackgroundWorker.CancelAsync();
                                        break;
                                    }
                                }
                                // Progress is reported once per third-level key, labelled with the
                                // scheme name.
                                _CurrentPath("Sound Scheme", k2);
                                _KeyCount();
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
            catch (System.Exception exception)
            {
                // An exception ends the whole sound scheme scan; findings already added are kept.
                GlobalObjects.AppLogger.LogException("sound schemes", exception);
            }
        }



        /// <summary>
        /// Checks every value of one key by passing each to CheckValuePath, after filtering by the
        /// flags. When the key has no values and checkEmptyValue is set, it reports the key itself
        /// instead. The exclusion type given here is only used for the empty-key case, because
        /// CheckValuePath is called without it and falls back to KeyExact.
        /// </summary>
        internal void ScanKeyValues(cRegMainLight.ROOT_KEY hKey, string subKey, REG_RESULT_TYPE resultType,
            bool bCheckPath = true, bool skipPathNames = false, bool defaultValueOnly = false,
            bool checkEmptyValue = false, eSubTypes eSubType = eSubTypes.None,
            BrileDor.Settings.eExclusionType exclType = BrileDor.Settings.eExclusionType.KeyExact)
        {
            try
            {
                string sValue = "";
                ArrayList oValueNames = _cLightning.EnumValues(hKey, subKey);
                // An empty key is reported as one finding named sEmptyKeyValue with data
                // sDefaultKeyData. When AddToExcllist returns true for the sub type, nothing is
                // reported.
                if (oValueNames.Count == 0 && checkEmptyValue)
                {
                    if (eSubType != eSubTypes.None && GlobalObjects.oRegExclusion.AddToExcllist(eSubType, exclType, hKey, subKey, "", ""))
                    {
                        return;
                    }
                    AddFinding(hKey, subKey, sEmptyKeyValue, sDefaultKeyData, resultType);
                }
                // Once cancellation is pending, the remaining values are skipped one by one rather
                // than leaving the loop.
                foreach (string sKeyName in oValueNames)
                {
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        // With defaultValueOnly, only the unnamed default value (empty name) is
                        // checked.
                        if (defaultValueOnly && !string.IsNullOrEmpty(sKeyName))
                        {
                            continue;
                        }

                        // With skipPathNames, values whose name is itself a path, such as
                        // "C:\Apps\tool.exe", are skipped.
                        if (skipPathNames && sKeyName.Length > 0 && ContainsColon(sKeyName))
                        {
                            continue;
                        }

                        sValue = _cLightning.ReadString(hKey, subKey, sKeyName);
                        CheckValuePath(sValue, hKey, subKey, sKeyName, resultType, bCheckPath, checkEmptyValue, eSubType);
                    }
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("kEachFileInKey", exception);
            }
        }

        /// <summary>
        /// Checks the path held by a registry value and reports the value when the file it names is missing.
        /// </summary>
        internal void CheckValuePath(string sValue, cRegMainLight.ROOT_KEY hKey, string subKey, string sValueName,
            REG_RESULT_TYPE resultType, bool bCheckPath = true, bool checkEmptyValue = false,
            eSubTypes eSubType = eSubTypes.None,
            BrileDor.Settings.eExclusionType exclType = BrileDor.Settings.eExclusionType.KeyExact)
        {
            try
            {
                // The raw string is kept so the finding shows what the registry actually holds,
                // not the cleaned form.
                string sOriginalValue = sValue;
                if (sValue.Length != 0)
                {
                    sValue = CleanPath(sValue, 0);
                    // Paths whose root is not a known drive are never reported. This covers
                    // relative names, unexpanded "%VAR%\..." and strings starting with a quote.
                    if (IsOnKnownDrive(sValue))
                    {
                        // Paths with a compound extension are checked for the file only. This
                        // branch ignores bCheckPath and does not accept a directory as present,
                        // and it uses the caller's exclType.
                        if (HasCompoundExtension(sValue))
                        {
                            if (!FileExists(sValue))
                            {
                                if (eSubType != eSubTypes.None && GlobalObjects.oRegExclusion.AddToExcllist(eSubType, exclType, hKey, subKey, "", ""))
                                {
                                    return;
                                }
                                AddFinding(hKey, subKey, sValueName, sOriginalValue, resultType);
                            }
                        }
                        else if (bCheckPath && !FileExists(sValue) && !Directory.Exists(sValue))
                        {
                            // In this branch an existing directory counts as present. The
                            // exclusion lookup always uses KeyExact, whatever exclType was passed.
                            if (eSubType != eSubTypes.None && GlobalObjects.oRegExclusion.AddToExcllist(eSubType,
                                Settings.eExclusionType.KeyExact, hKey, subKey, "", ""))
                            {
                                return;
                            }
                            // A path with two or more colons, such as "C:\A\B:C", is dropped, but
                            // only after the exclusion lookup has run.
                            if (HasMultipleColons(sValue))
                            {
                                return;
                            }
                            AddFinding(hKey, subKey, sValueName, sOriginalValue, resultType);
                        }
                    }
                }
                else if (checkEmptyValue && ScanEmptyValue)
                {
                    // An empty value is reported only when both the caller's checkEmptyValue and
                    // the ScanEmptyValue setting are set.
                    AddFinding(hKey, subKey, sValueName, sOriginalValue, resultType);
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("CheckValuePath", exception);
            }
        }



        /// <summary>
        /// Recursively collects subkey paths under a key, applying user exclusion filters.
        /// </summary>
        /// <param name="hKey">The root registry hive.</param>
        /// <param name="subKey">The parent subkey to enumerate children of.</param>
        /// <param name="lstKeys">Collection that accumulates subkey paths.</param>
        /// <param name="eSubType">Exclusion category.</param>
        /// <param name="bCheckExclusions">When <see langword="true"/> the sub type is compared against the exclusion list.</param>
        private void CollectSubKeys(cRegMainLight.ROOT_KEY hKey, string subKey, ref ArrayList lstKeys,
            eSubTypes eSubType = eSubTypes.None, bool bCheckExclusions = false)
        {
            try
            {
                // Children are read before the exclusion test, but if the parent is excluded none
                // of them is added.
                ArrayList lstNextKeys = _cLightning.EnumKeys(hKey, subKey);

                if (bCheckExclusions && eSubType != eSubTypes.None)
                {
                    subKey.ToLower().Contains(@"ctl80init.ctlextra".ToLower());
                    if (GlobalObjects.oRegExclusion.AddToExcllist(eSubType, Settings.eExclusionType.KeyExact, hKey, subKey, "", ""))
                    {
                        return;
                    }
                }

                // Keys are added depth-first in pre-order: each child comes just before its own
                // subkeys. For example, A\B is followed by A\B\C and only then by A\D.
                foreach (string sNextKey in lstNextKeys)
                {
                    subKey.ToLower().Contains(@"FileExts\.htm\OpenWithList".ToLower());

                    // A child is added when exclusions are off, when no sub type is given, or when
                    // AddToExcllist returns false for its full path.
                    if (!bCheckExclusions || eSubType == eSubTypes.None || !GlobalObjects.oRegExclusion.AddToExcllist(eSubType,
                        Settings.eExclusionType.KeyExact, hKey, subKey + @"\" + sNextKey, "", ""))
                    {
                        lstKeys.Add(subKey + @"\" + sNextKey);
                        // A child whose name contains "BOHOMEPAGE" (case-sensitive) is listed, but
                        // its subkeys are not walked.
                        if (sNextKey.Length > 0 && !sNextKey.Contains(@"BOHOMEPAGE"))
                        {
                            CollectSubKeys(hKey, subKey + @"\" + sNextKey, ref lstKeys, eSubType, bCheckExclusions);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // An exception ends only this level. Paths already added stay in the shared list,
                // and the calling level goes on with its next child.
                GlobalObjects.AppLogger.LogException("CollectSubKeys", exception);
            }
        }

        /// <summary>
        /// Returns true when the path has more than one colon, and writes such paths to the trace
        /// output. For example, "C:\A\B:S" has two colons, so the result is true.
        /// </summary>
        private bool HasMultipleColons(string strPath)
        {
            bool bMatched = false;
            try
            {
                if (Utility.ControlExtensions.CountChar(strPath, ':') > 1)
                {
                    System.Diagnostics.Trace.WriteLine(strPath);
                    bMatched = true;
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("HasMultipleColons", exception);
            }
            return bMatched;
        }

       
        /// <summary>
        /// Strips command-line parameters from a raw path value and returns the path part.
        /// </summary>
        public string CleanPath(string Path, int nCounter = 0)
        {
            // newPath starts as the input, so on an exception the input, or whatever had been
            // built so far, is returned.
            string newPath = Path;
            try
            {
                // UNC paths and "\??\"-prefixed paths are returned unchanged, without the regex or
                // any existence check.
                if (Path.StartsWith(@"\\"))
                {
                    return Path;
                }

                if (Path.StartsWith(@"\??\"))
                {
                    return Path;
                }

                // A regex match is used only when the matched text names an existing file.
                // Otherwise TryKeepOnly takes over, and its result is upper-cased.
                Match match = rgxFilePath.Match(Path);
                if (match.Success && FileExists(match.Groups[0].Value))
                {
                    newPath = match.Groups[0].Value;
                }
                else
                {
                    newPath = TryKeepOnly(Path);
                }

                // While the result still holds a NUL character, it is cleaned again, up to three
                // more passes (nCounter 0 to 1 to 2 to 3).
                if (newPath.IndexOf('\0') > -1 && nCounter < 3)
                {
                    newPath = CleanPath(newPath, ++nCounter);
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("CleanPath", exception);
            }
            return newPath;
        }

        private bool DirectoryExists(string strPath)
        {
            return Directory.Exists(strPath);
        }

        /// <summary>
        /// Cuts a raw path string down to the file path it holds.
        /// </summary>
        /// <param name="strPath">Raw path token that may have extra command-line text.</param>
        /// <returns>The upper-case path, trimmed where possible.</returns>
        private string TryKeepOnly(string strPath)
        {
            // The path is upper-cased before any step. All later searches therefore work on
            // upper-case text, and the result is upper-case even when nothing else changes.
            string newPath = strPath.ToUpper();
            try
            {
                // Only paths that do not exist and pass IsPathCandidate (colon plus "temp") are
                // cut down. Others are returned upper-cased as they are.
                if (!FileExists(newPath) && IsPathCandidate(newPath))
                {
                    // When the drive letter is not at the start, text before it is dropped. For
                    // example, "\"C:\TEMP\A.EXE\" /S" becomes "C:\TEMP\A.EXE\" /S".
                    if (newPath.Substring(1, 1) != @":")
                    {
                        newPath = newPath.Substring(newPath.IndexOf(@":") - 1);
                    }

                    // A colon after index 3 marks a second path, and the string is cut to start
                    // there. For example, "C:\TEMP\RUN.EXE D:\TEMP\X.DLL" becomes "D:\TEMP\X.DLL".
                    if (newPath.Substring(3).Contains(@":"))
                    {
                        newPath = newPath.Substring(newPath.IndexOf(@":", 3) - 1);
                    }

                    // A trailing quote is removed. If the file then exists, it is returned at once
                    // without the later steps.
                    if (newPath.EndsWith(@""""))
                    {
                        newPath = newPath.Remove(newPath.Length - 1);
                        if (FileExists(newPath))
                        {
                            return newPath;
                        }
                    }

                    // The path is cut right after the first sCompoundExtensions entry found, in
                    // list order, which drops any text behind it. The order of that list decides
                    // which entry wins.
                    foreach (string compoundExtention in sCompoundExtensions)
                    {
                        if (newPath.Contains(compoundExtention))
                        {
                            newPath = newPath.Substring(0, newPath.IndexOf(compoundExtention) + compoundExtention.Length);
                            break;
                        }
                    }

                    // Variables are expanded last, after upper-casing. This still resolves,
                    // because Windows environment variable names ignore case.
                    if (newPath.Contains(@"%"))
                    {
                        newPath = ExpandEnvironmentVariables(newPath);
                    }
                }
            }
            catch (System.Exception exception)
            {
                // An input too short for the Substring calls, or with a colon at index 0, throws
                // here. The value is then returned as far as it had been changed.
                GlobalObjects.AppLogger.LogException("TryKeepOnly", exception);
            }
            return newPath;
        }

        public string TryCleanMore(string Path)
        {
            try
            {
                return string.Empty;
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("cleanPathPattern", exception);
            }
            return "";
        }

        /// <summary>
        /// Runs the same steps as TryKeepOnly, except that it has no trailing-quote removal and no
        /// early return after that step.
        /// </summary>
        private string TryKeepOnlyUnquoted(string strPath)
        {
            string newPath = strPath.ToUpper();
            try
            {
                if (!FileExists(newPath) && IsPathCandidate(newPath))
                {
                    if (newPath.Substring(1, 1) != @":")
                    {
                        newPath = newPath.Substring(newPath.IndexOf(@":") - 1);
                    }

                    if (newPath.Substring(3).Contains(@":"))
                    {
                        newPath = newPath.Substring(newPath.IndexOf(@":", 3) - 1);
                    }

                    foreach (string compoundExtention in sCompoundExtensions)
                    {
                        if (newPath.Contains(compoundExtention))
                        {
                            newPath = newPath.Substring(0, newPath.IndexOf(compoundExtention) + compoundExtention.Length);
                            break;
                        }
                    }

                    if (newPath.Contains(@"%"))
                    {
                        newPath = ExpandEnvironmentVariables(newPath);
                    }
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("TryKeepOnlyUnquoted", exception);
            }
            return newPath;
        }

        /// <summary>
        /// Matches text against the executable extension regex to locate the matching file pattern.
        /// </summary>
        /// <param name="input">String to search in.</param>
        /// <returns>The matched pattern portion, or an empty string when no match exists.</returns>
        public string MatchFindMatchedPattern(string input)
        {
            string strMatchPath = string.Empty;
            try
            {
                // The pattern is upper-cased, and the match is case-sensitive, so only "EXE" in
                // upper case matches. The leading .{1,} is greedy, so the match runs to the last
                // ".EXE". For example, "C:\A.EXE /B D.EXE" matches as a whole.
                Regex findMatchedRegex = new Regex(@".{1,}[.]exe{1,}".ToUpper(), RegexOptions.Compiled);
                Match match = findMatchedRegex.Match(input);
                if (match.Success)
                {
                    strMatchPath = match.Groups[0].Value;
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("IsMatchedPattern", exception);
            }
            return strMatchPath;
        }


        /// <summary>
        /// Checks whether the file exists; network paths are never checked.
        /// </summary>
        /// <param name="File">Relative or absolute file path.</param>
        /// <returns><see langword="true"/> when the file is found.</returns>
        public bool FileExists(string File)
        {
            bool bExists = false;
            try
            {
                // Network paths are reported as missing without touching the network.
                if (BrileDor.Utility.NativeWin32Calls.PathIsNetworkPath(File))
                {
                    return false;
                }

                // GetFileAttributes returns -1 when nothing is found at the path. Directories also
                // have attributes, so an existing directory counts as present here.
                bExists = !(GetFileAttributes(File) == -1);
                // For paths on a known drive, ".dll" is appended and checked again. For example,
                // "C:\WINDOWS\SYSTEM32\SHELL32" is found when "SHELL32.DLL" exists there.
                if (!bExists && IsOnKnownDrive(File))
                {
                    File += @".dll";
                    bExists = !(GetFileAttributes(File) == -1);
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("FileExists", exception);
            }
            return bExists;
        }


        /// <summary>
        /// Returns the file extensions found under HKCR, in upper case.
        /// </summary>
        /// <returns>List of extension strings.</returns>
        private ArrayList GetRegisteredExtensions()
        {
            ArrayList savedExtensionList = new ArrayList();
            try
            {
                // Two sources are read: the value names under HKCR\ExeFile\Shell and the top-level
                // key names of HKCR. Only names starting with "." are kept, in upper case.
                ArrayList lstValues = _cLightning.EnumValues(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, "ExeFile\\Shell");
                ArrayList lstKeys = _cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, "");

                foreach (string sValueKey in lstValues)
                {
                    if (sValueKey.StartsWith("."))
                    {
                        savedExtensionList.Add(sValueKey.ToUpper());
                    }
                }

                foreach (string sKey in lstKeys)
                {
                    if (sKey.StartsWith(".") && !savedExtensionList.Contains(sKey))
                    {
                        savedExtensionList.Add(sKey.ToUpper());
                    }
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("GetRegisteredExtensions", exception);
            }
            return savedExtensionList;
        }

        private string ExpandEnvironmentVariables(string strPath)
        {
            // The buffer and the size passed to ExpandEnvironmentStrings are both 255 characters.
            StringBuilder strResult = new StringBuilder(255);
            try
            {
                ExpandEnvironmentStrings(strPath, strResult, 255);
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("ExpandEnvironmentVariables", exception);
            }
            return strResult.ToString();
        }

        /// <summary>
        /// Determines whether a path contains one of the compound extensions.
        /// </summary>
        /// <param name="strPath">Path to evaluate.</param>
        /// <returns><see langword="true"/> when the path contains any compound extension.</returns>
        private bool HasCompoundExtension(string strPath)
        {
            // The loop checks every entry without stopping early; the result is true if any entry
            // occurs anywhere in the path.
            bool bMatched = false;
            try
            {
                foreach (string extentionStr in sCompoundExtensions)
                {
                    if (strPath.Contains(extentionStr))
                    {
                        bMatched = true;
                    }
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("HasCompoundExtension", exception);
            }
            return bMatched;
        }

        /// <summary>
        /// Maps a number from 1 to 28 to a folder name. Both 10 and 21 give "SystemPath", and 27 or
        /// any number outside the table gives "UserProfile".
        /// </summary>
        private string GetShellFolderName(int nShellFolderNo)
        {
            switch (nShellFolderNo)
            {
                case 1: return @"CommonDesktopDirectory";
                case 2: return @"CommonPrograms";
                case 3: return @"DesktopDirectory";
                case 4: return @"FavoritesDirectory";
                case 5: return @"Desktop";
                case 6: return @"CommonProgramFilesPath";
                case 7: return @"PersonalPath";
                case 8: return @"CommonAppPath";
                case 9: return @"CommonStartup";
                case 10: return @"SystemPath";
                case 11: return @"SystemRoot";
                case 12: return @"WindowsPath";
                case 13: return @"RecentHistoryDirectory";
                case 14: return @"QuickLaunchDirectory";
                case 15: return @"CommonDocumentsDirectory";
                case 16: return @"ApplicationDataDirectory";
                case 17: return @"UserDirectory";
                case 18: return @"CommonVideoDirectory";
                case 19: return @"CommonPictureDirectory";
                case 20: return @"CommonMusicDirectory";
                case 21: return @"SystemPath";
                case 22: return @"InternetCacheDirectory";
                case 23: return @"CookiesDirectory";
                case 24: return @"HistoryDirectory";
                case 25: return @"CommonSource";
                case 26: return @"CommonDocuments";
                case 28: return @"MyPictures";
                default: return @"UserProfile";
            }
        }

        /// <summary>
        /// Uses the same numbers as GetShellFolderName and returns the level for each. For example,
        /// 16 ("ApplicationDataDirectory") gives 4, and 27 or any unlisted number gives 6.
        /// </summary>
        private int GetShellFolderLevel(int nShellFolderNo)
        {
            switch (nShellFolderNo)
            {
                case 1: return 10;
                case 2: return 10;
                case 3: return 9;
                case 4: return 9;
                case 5: return 6;
                case 6: return 6;
                case 7: return 6;
                case 8: return 10;
                case 9: return 10;
                case 10: return 6;
                case 11: return 9;
                case 12: return 9;
                case 13: return 10;
                case 14: return 7;
                case 15: return 7;
                case 16: return 4;
                case 17: return 10;
                case 18: return 8;
                case 19: return 5;
                case 20: return 4;
                case 21: return 8;
                case 22: return 8;
                case 23: return 5;
                case 24: return 5;
                case 25: return 7;
                case 26: return 8;
                case 28: return 10;
                default: return 6;
            }
        }

        /// <summary>
        /// Determines whether the path contains a colon and "temp".
        /// </summary>
        /// <param name="strPath">Path to evaluate.</param>
        /// <returns><see langword="true"/> when both parts are present.</returns>
        private bool IsPathCandidate(string strPath)
        {
            // A null path throws inside the try block, and the result is false.
            bool bMatched = false;
            try
            {
                // The "temp" test ignores case, so upper-cased paths also match.
                if (strPath.Contains(@":") && strPath.ToLower().Contains(@"temp"))
                {
                    bMatched = true;
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("IsPathCandidate", exception);
            }
            return bMatched;
        }

        private bool ContainsColon(string strPath)
        {
            // A null path throws inside the try block, and the result is false.
            bool bMatched = false;
            try
            {
                bMatched = strPath.Contains(":");
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("ContainsColon", exception);
            }
            return bMatched;
        }

        /// <summary>
        /// Determines whether the path starts with the root of one of the known drives.
        /// </summary>
        /// <param name="strPath">Path to evaluate.</param>
        /// <returns><see langword="true"/> when the drive root of the path is a known drive.</returns>
        private bool IsOnKnownDrive(string strPath)
        {
            bool bMatched = false;
            try
            {
                string strRoot = "";
                // The root is the text up to and including the first backslash. For example,
                // "C:\Windows\x.dll" gives "C:\". A path without both a colon and a backslash is
                // never on a known drive.
                if (strPath.IndexOf(":") > -1 && strPath.IndexOf(@"\") > -1)
                {
                    strRoot = strPath.Substring(0, strPath.IndexOf(@"\") + 1);
                    foreach (string strDrive in sLogicalDrives)
                    {
                        // Each drive string is searched for the root, ignoring case, so "c:\"
                        // matches the drive "C:\". A quoted root such as "\"C:\" matches none.
                        if (strDrive.ToLower().IndexOf(strRoot.ToLower()) > -1)
                        {
                            bMatched = true;
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("IsOnKnownDrive", exception);
            }
            return bMatched;
        }

        /// <summary>
        /// Builds a flat list of subkey paths by recursively enumerating under the given root.
        /// </summary>
        /// <param name="hKey">Registry root hive.</param>
        /// <param name="subKey">Parent key path to enumerate.</param>
        /// <param name="eSubType">Exclusion sub type.</param>
        /// <param name="bCheckExclusions">Whether to evaluate exclusion list before adding.</param>
        /// <returns>All subkey paths found at the root, including the parent itself.</returns>
        private ArrayList GetSubKeysRecursive(cRegMainLight.ROOT_KEY hKey, string subKey, 
            eSubTypes eSubType = eSubTypes.None, bool bCheckExclusions = false)
        {
            // The starting key is listed first, followed by all its subkeys in the order
            // CollectSubKeys finds them. When exclusions apply, the starting key is listed even if
            // CollectSubKeys excludes it.
            ArrayList lstKeys = new ArrayList();
            try
            {
                lstKeys.Add(subKey);
                CollectSubKeys(hKey, subKey, ref lstKeys, eSubType, bCheckExclusions);
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("GetSubKeysRecursive", exception);
            }
            return lstKeys;
        }

        /// <summary>
        /// Upper-cases the extension, asks IsExecutableExtension first, then tests a fixed set of
        /// substrings. Because Contains is used, any text holding one of them matches. For example,
        /// ".ASPX" is caught by the ".ASP" test and ".DLL.BAK" by the ".DLL" test.
        /// </summary>
        private bool IsRiskyExtension(string strExt)
        {
            string EXT = strExt.ToUpper();
            if (IsExecutableExtension(EXT))
            {
                return true;
            }
            if (EXT.Contains(@".ASP"))
            {
                return true;
            }
            if (EXT.Contains(@".ASPX"))
            {
                return true;
            }
            if (EXT.Contains(@".CGI"))
            {
                return true;
            }
            if (EXT.Contains(@".SYS"))
            {
                return true;
            }
            if (EXT.Contains(@".CMD"))
            {
                return true;
            }
            if (EXT.Contains(@".SMI"))
            {
                return true;
            }
            if (EXT.Contains(@".DLL"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the system is 64-bit: true for a 64-bit process, otherwise true when running under WOW64.
        /// </summary>
        /// <returns><see langword="true"/> on a 64-bit system; otherwise <see langword="false"/>.</returns>
        private bool IsWow64()
        {
            bool bIsWow64 = false;
            bool bRes = false;
            try
            {
                // A pointer size of 8 bytes means a 64-bit process, which is treated as a 64-bit
                // system without calling the API.
                if (IntPtr.Size == 8)
                {
                    bIsWow64 = true;
                }
                else
                {
                    // The && means IsWow64Process is called only when kernel32.dll exports it. If
                    // it is not called, bRes stays false and so does the result.
                    bIsWow64 = (DynamicApiFound("kernel32.dll", "IsWow64Process") && IsWow64Process(GetCurrentProcess(), out bRes)) & bRes;
                }
            }
            catch (System.Exception exception)
            {
                GlobalObjects.AppLogger.LogException("IsWow64", exception);
            }
            return bIsWow64;
        }

    }
}
