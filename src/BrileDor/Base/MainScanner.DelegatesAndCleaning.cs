/*
 * Holds the clean phase of MainScanner along with its notification delegate types and helpers for
 * paths and drives. ScanAll takes the scan results in Data and splits them into four lists:
 * security, junk and privacy, registry, and drivers. It runs the malware, junk, registry and
 * driver cleaners in that fixed order for the sections whose flags are set, and it waits on
 * PauseClean and honours StopClean between steps. CleanRegItems deletes registry values or keys,
 * or shortcut files, according to each result's type, and marks each item's Cleaned flag.
 * CleanDriversItems hands the selected driver IDs to the driver scanner. ClickCancelButton stops
 * running loops by setting the shared StopClean flags, and FixBlackListKeys depends on the folder
 * fields that GetOSsystemRootDrive fills.
 */
using System;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BrileDor.Utility;
using BrileDor.DriverEngine;


namespace BrileDor.Base
{
	public partial class MainScanner : cCleanerBase
    {
       
        #region "Delegates"
        /// <summary>
        /// Delegate types for scan and clean notifications. In this file every callback field is
        /// checked for null before it is invoked, so a callback with no subscriber is skipped
        /// instead of throwing.
        /// </summary>
        public delegate void MainScanInitiatedDelegate();
        public delegate void ScanCountDelegate(int count);
        public delegate void KeyCountDelegate();
        public delegate void RegScanInitiatedDelegate();
        public delegate void RegScanCompleteDelegate();
        public delegate void ScanCompleteDelegate();
        public delegate void StatusChangeDelegate(eSubTypes id);
        /// <summary>
        /// Reports one registry match by root, subkey, value name, data and result type, which are
        /// the same fields that CleanRegItems later reads from each ScanResult as Root, Key, Value,
        /// Data and Id.
        /// </summary>
        public delegate void MatchItemDelegate(cRegMainLight.ROOT_KEY root, string subkey, string value, string data, REG_RESULT_TYPE id);
        public delegate void CurrentPathDelegate(string hive, string path);
        public delegate void ProcessChangeDelegate();
        public delegate void SubScanCompleteDelegate(string id);
        public delegate void LabelChangeDelegate(string phase, string label, eSubTypes id, REG_RESULT_TYPE resType);
        /// <summary>
        /// Clean-phase callbacks: the init delegates take an item total, the progress delegate
        /// takes a running count and the item just handled, and the completion delegates take a
        /// success flag.
        /// </summary>
        public delegate void delInitCleanErrors(int nTotalItemCount);
        public delegate void delInitRegCleanErrors(int nRegItemCount);
        /// <summary>
        /// The count is the running count of the current step. CleanRegItems restarts it at 0, so
        /// it is not a total across the whole clean.
        /// </summary>
        public delegate void delCleanErrorsProgress(int count, ScanResult oFoundItem);
        public delegate void delRegCompleteCleanErrors(bool bSucess);
        public delegate void delCompleteCleanErrors(bool bSucess);
        /// <summary>
        /// Has the same parameters as the handler for BackgroundWorker's RunWorkerCompleted event.
        /// </summary>
        public delegate void ProcessCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e);
        #endregion


        #region "Variables"
        /// <summary>
        /// Resolved once through the language lookup when the type is first initialized, so an
        /// exception there surfaces as a TypeInitializationException. CleanRegItems compares value
        /// names to it case-insensitively by lowering both sides.
        /// </summary>
        private static string defaultPortableAppReg = Enflawer.Language._("MainScanner.defaultPortableAppReg");
        /// <summary>
        /// Also resolved through the language lookup when the type is initialized.
        /// </summary>
        private static string secondaryMarker = Enflawer.Language._("MainScanner.secondaryMarker");
        private static string tertiaryMarker = Enflawer.Language._("MainScanner.tertiaryMarker");
        /// <summary>
        /// IgnoreCase together with CultureInvariant keeps case-insensitive matching independent of
        /// the current culture. IgnorePatternWhitespace makes unescaped whitespace in the looked-up
        /// pattern ignored and lets # start a comment. Compiled makes construction slower in
        /// exchange for faster matching.
        /// </summary>
        private static Regex firstPattern = new Regex(Enflawer.Language._("MainScanner.firstPattern"), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
        /// <summary>
        /// Built with the same options as firstPattern.
        /// </summary>
        private static Regex secondPattern = new Regex(Enflawer.Language._("MainScanner.secondPattern"), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
        #endregion

        
        /// <summary>
        /// Tells whether a named export can be resolved. The result is true only when
        /// GetProcAddress on the module handle returns a non-zero address, and any exception is
        /// logged and gives false.
        /// </summary>
        private bool DynamicApiFound(string module, string method)
        {
            bool returnValue = false;
            try
            {
                var getModuleHandle = GetModuleHandle(module);
                if (getModuleHandle == IntPtr.Zero)
                {
                    returnValue = false;
                }
                returnValue = GetProcAddress(getModuleHandle, method) != IntPtr.Zero;
            
            }
            catch(Exception ex)
            { 
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.DynamicApiFound()"), ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Accepts only strings that parse as a 16-bit signed integer, -32768 to 32767, under the
        /// default integer style. "123" and "-5" give true, while "40000" and "1.5" give false.
        /// Null gives false because TryParse does not throw on it.
        /// </summary>
        private bool IsNumeric(string val)
        {
            bool returnValue = false;
            try
            {
                short ld = 0;
                returnValue = short.TryParse(val,out ld);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.IsNumeric()"), ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Fills the path fields in order, each one derived from the one before it. sWindowsFolder
        /// is the part of the uppercased system path before the first occurrence of a looked-up
        /// marker. sSystemDrive is the part of sWindowsFolder before another marker, with a
        /// backslash added.
        /// </summary>
        private void GetOSsystemRootDrive()
        {
            try
            {
                // Uppercased to line up with FixBlackListKeys, which uppercases keys before
                // substituting these folders into them.
                sSystemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System).ToUpper() + Enflawer.Language._("MainScanner.GetOSsystemRootDrive()");
                sProgramsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Programs).ToUpper() + Enflawer.Language._("MainScanner.GetOSsystemRootDrive(1)");
                // If the marker is absent, IndexOf returns -1 and Substring throws. The catch logs
                // it, and the fields assigned from here on keep whatever values they had before.
                sWindowsFolder = sSystemFolder.Substring(0, sSystemFolder.IndexOf(Enflawer.Language._("MainScanner.GetOSsystemRootDrive()2")));
                sWindowsFolderWithSlash = sWindowsFolder + "\\";
                sSystemDrive = sWindowsFolder.Substring(0, sWindowsFolder.IndexOf(Enflawer.Language._("MainScanner.GetOSsystemRootDrive(2)")))+ "\\";
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.GetOSsystemRootDrive(3)"), ex);
            }
        }

        /// <summary>
        /// Rebuilds sLogicalDrives from the logical drive roots and keeps only the roots for which
        /// Directory.Exists returns true. Exceptions are logged, and the array may then be partly
        /// filled.
        /// </summary>
        private void GetLogicalDrives()
        {
            try
            {
                string[] strDrives = Directory.GetLogicalDrives();
                int i = 0;
                // Starts with one slot, which the first kept drive fills. If no root passes the
                // check, the array stays as a single null entry.
                sLogicalDrives = new string[1];
                foreach (string driveName in strDrives)
                {
                    if (System.IO.Directory.Exists(driveName))
                    {
                        i++;
                        // Array.Resize copies into a new array each time, so n kept drives cause n
                        // reallocations. When i is 1 the size stays 1 and only slot 0 is written.
                        Array.Resize(ref sLogicalDrives, i);
                        sLogicalDrives[i - 1] = driveName;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.GetLogicalDrives()"), ex);
            }
        }

        /// <summary>
        /// Uppercases the key. When the key contains the outer marker, the first of three
        /// placeholders it holds is replaced with sSystemDrive, sSystemFolder or sWindowsFolder.
        /// Only one kind of placeholder is replaced per call, and the result is uppercased even
        /// when nothing matches.
        /// </summary>
        private string FixBlackListKeys(string ukey)
        {
            // Runs before the try, so a null key throws a NullReferenceException to the caller
            // instead of being logged.
            var up = ukey.ToUpper();
            try
            {
                // Relies on GetOSsystemRootDrive having filled the folder fields. If a field is
                // still null, string.Replace removes the placeholder text instead of substituting
                // it.
                if (up.Contains(Enflawer.Language._("MainScanner.FixBlackListKeys("))) {
                    if (up.Contains(Enflawer.Language._("MainScanner.FixBlackListKeys( 1")))
                    {
                        up = up.Replace(Enflawer.Language._("MainScanner.FixBlackListKeys( 1 1"), sSystemDrive);
                    }
                    else if (up.Contains(Enflawer.Language._("MainScanner.FixBlackListKeys( 2")))
                    {
                        up = up.Replace(Enflawer.Language._("MainScanner.FixBlackListKeys( 2 1"), sSystemFolder);
                    }
                    else if (up.Contains(Enflawer.Language._("MainScanner.FixBlackListKeys( 3")))
                    {
                        up = up.Replace(Enflawer.Language._("MainScanner.FixBlackListKeys( 3 1"), sWindowsFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.FixBlackListKeys( 4"), ex);
            }
            return up;
        }



        /// <summary>
        /// Runs the full clean over Data for the sections flagged in fCleanSections. It reports the
        /// start with the item total and reports completion exactly once from the finally block.
        /// </summary>
        internal void ScanAll(cEnumsAll.eFreeCleanSection fCleanSections)
        {
            // bResult is passed by ref to CleanRegItems and CleanDriversItems, and it is the value
            // the finally block reports.
            var bResult = false;
            var count = 0;
            List<ScanResult> listScan = null;
            List<ScanResult> listSecurity = null;
            List<ScanResult> listDiskSpeed = null;
            List<ScanResult> listSystem = null;
            List<ScanResult> listDriver = null;
            try
            {
                // listScan refers to Data itself, not a copy. The four lists below are new lists,
                // but the ScanResult objects they hold are shared, so Cleaned flags set during
                // cleaning show up in Data.
                listScan = Data;
                if (_StartClean != null)
                {
                    // If Data is null this reports 0, but the Where calls below then throw. The
                    // catch logs it and the finally reports false.
                    _StartClean(Data != null ? listScan.Count : 0);
                }
                // Security and SystemSpeedup items are chosen by mapping each SubCategory to its
                // super section.
                listSecurity = new List<ScanResult>(listScan.Where(x => GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.Security));
                // The disk speedup list takes junk and privacy items that carry no driver item,
                // instead of filtering by super section like the security and system lists.
                listDiskSpeed = new List<ScanResult>(listScan.Where(x => x.DriverFoundItem == null && (x.JunkFoundItem != null || x.PrivacyFoundItem != null)));
                listSystem = new List<ScanResult>(listScan.Where(x => GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.SystemSpeedup));
                // Drivers are selected by their own flags: not yet cleaned (Cleaned == 0) and
                // outdated.
                listDriver = new List<ScanResult>(listScan.Where(x => x.DriverFoundItem != null && x.Cleaned == 0 && x.DriverFoundItem.IsOutdated));
                // Each wait polls every 250 ms while paused. Pause is checked before stop, so a
                // cancel made during a pause takes effect only after the pause is lifted.
                while (PauseClean) { System.Threading.Thread.Sleep(250); }
                // Returning here still runs the finally, which reports bResult. After the registry
                // step has finished, bResult can already be true because CleanRegItems sets it.
                if (StopClean) { return; }
                // Each step runs only when its flag is set and its list is not empty. The shared
                // count is passed by ref into each step.
                if (  EnumExtensions.HasFlag(fCleanSections, cEnumsAll.eFreeCleanSection.Security) && listSecurity.Count > 0)
                {

                    // Security
                    oMalwareCleaner.CleanMalware(listSecurity, ref count);
                    while (PauseClean) { System.Threading.Thread.Sleep(250); }
                    if (StopClean) { return; }
                }
                if ( EnumExtensions.HasFlag(fCleanSections, cEnumsAll.eFreeCleanSection.DiskSpeedup) && listDiskSpeed.Count > 0)
                {
                    // Diskspeed
                    JunkScanner.RemoveJunkPrivTraces(listDiskSpeed, ref count);
                    while (PauseClean) { System.Threading.Thread.Sleep(250); }
                    if (StopClean) { return; }
                }
                if ( EnumExtensions.HasFlag(fCleanSections, cEnumsAll.eFreeCleanSection.SystemSpeedup) && listSystem.Count > 0)
                {
                    // Registry
                    CleanRegItems(ref listSystem, ref count, ref bResult);
                    while (PauseClean) { System.Threading.Thread.Sleep(250); }
                    if (StopClean) { return; }
                }

                // The Where is lazy, and All with a lambda that always returns true forces it to
                // visit every match. This sets IsOutdateItemChecked on each non-ignored outdated
                // driver so that CleanDriversItems will select it.
                if ( EnumExtensions.HasFlag(fCleanSections, cEnumsAll.eFreeCleanSection.DriverUpdater) && listDriver.Count > 0)
                {
                    // Driver
                    listDriver.Where(y => y.DriverFoundItem != null && !y.DriverFoundItem.IsIgnored && y.DriverFoundItem.IsOutdated).All(y =>
                    {
                        y.DriverFoundItem.IsOutdateItemChecked = true;
                        return true;
                    });
                    // listDriver is passed by ref, and inside the call it is replaced with a
                    // filtered copy.
                    CleanDriversItems(ref listDriver, ref count, ref bResult);
                    while (PauseClean) { System.Threading.Thread.Sleep(250); }
                    if (StopClean) { return; }
                }
                // Reached only when no step was cancelled and nothing escaped to the catch below.
                // CleanRegItems and CleanDriversItems catch and log their own exceptions, so their
                // failures never arrive here.
                bResult = true;

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.ScanAll()"), ex);
                bResult = false;
            }
            finally
            {
                // Runs on every exit path, including the early returns after a stop, so
                // subscribers get one completion call per ScanAll.
                if (_CompleteCleanAll != null)
                {
                    _CompleteCleanAll(bResult);
                }
            }
        }



        /// <summary>
        /// Only sets stop flags, on this scanner and on the security, malware and junk scanners.
        /// Running loops notice it at their next check, nothing is aborted here, and no flag is set
        /// on the driver scanner.
        /// </summary>
        internal void ClickCancelButton()
        {
            try
            {
                StopClean = true;
                oSecurityScanner.StopClean = true;
                oMalwareCleaner.StopClean = true;
                JunkScanner.StopClean = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.ClickCancelButton()"), ex);
            }
        }


        /// <summary>
        /// Cleans registry items in list order and chooses the delete strategy from each item's Id
        /// cast to REG_RESULT_TYPE. It reports the start with the list size, resets the shared
        /// count to 0, and marks every reached item's Cleaned as 1 or 0.
        /// </summary>
        private void CleanRegItems(ref List<ScanResult> scanResults, ref int count, ref bool resultVal)
        {
            try
            {
                // completeCounter counts every item reached, including skipped ones. count counts
                // only items whose result type is handled.
                var completeCounter = 0;
                bool retVal = false;
                if (this._StartRegClean != null)
                {
                    // A null list reports 0 here, but the foreach below then throws. The outer
                    // catch logs it and _RegCleanComplete is not raised.
                    this._StartRegClean( scanResults != null ? scanResults.Count : 0 );
                }
                count = 0;
                // A single engine instance is reused for all items.
                cRegMainLight regEngine = new cRegMainLight();
                foreach ( ScanResult regItem in scanResults)
                {
                    try
                    {
                        completeCounter++;
                        // Reset for each item so the finally never carries a previous item's
                        // success over to this one.
                        retVal = false;
                        // The Id is cast straight to REG_RESULT_TYPE. An Id that is not one of the
                        // listed cases goes to the default branch.
                        REG_RESULT_TYPE nResType = (REG_RESULT_TYPE)regItem.Id;
                        while (PauseClean) { System.Threading.Thread.Sleep(250); }
                        // break leaves the loop but still runs this item's finally, which marks it
                        // 0. After the loop, _RegCleanComplete is still raised.
                        if (StopClean) { break; }
                        // Pauses 9 ms per item, so 1,000 items add at least 9 seconds.
                        System.Threading.Thread.Sleep(9);
                        // Flushes on the 100th, 200th and each later hundredth item reached,
                        // skipped items included.
                        if (completeCounter % 100 == 0)
                        {
                            MemoryManagement.Flush();
                        }

                        switch (nResType)
                        {
                            // These types delete a single value under the key and try further
                            // routes until one of them reports success.
                            case REG_RESULT_TYPE.ControlAppID :
                                    case REG_RESULT_TYPE.ControlProcServer :
                                        case REG_RESULT_TYPE.ControlTypeLib :
                                            case REG_RESULT_TYPE.ControlInterfaceType :
                                                case REG_RESULT_TYPE.ControlInterfaceProxy :
                                                    case REG_RESULT_TYPE.ControlTypeWin32 :
                                                        case REG_RESULT_TYPE.ControlClassSubOpen :
                                                            case REG_RESULT_TYPE.ControlClassSubEdit :
                                                                case REG_RESULT_TYPE.User :
                                                                    case REG_RESULT_TYPE.FullClassName :
                                                                        case REG_RESULT_TYPE.FullClsid :
                                                                            case REG_RESULT_TYPE.FullIcon :
                                                                                case REG_RESULT_TYPE.Font :
                                                                                    case REG_RESULT_TYPE.Help :
                                                                                        case REG_RESULT_TYPE.Shared :
                                                                                            case REG_RESULT_TYPE.Startup :
                                                                                                case REG_RESULT_TYPE.Uninstall :
                                                                                                    case REG_RESULT_TYPE.HistoryExplorer :
                                                                                                        case REG_RESULT_TYPE.HistoryStart :
                                                                                                            case REG_RESULT_TYPE.HistoryMenu :
                                                                                                                case REG_RESULT_TYPE.DeepMs :
                                                                                                                    case REG_RESULT_TYPE.DeepSft :
                                                                                                                        case REG_RESULT_TYPE.Mru : 
                                                                                                                        case REG_RESULT_TYPE.SoundStart :
                                                                                                                            case REG_RESULT_TYPE.StartManager :
                                                retVal = false;
                                                GlobalObjects.AppLogger.WriteLogVerbose(Enflawer.Language._("Cleaning"),
                                                        new object[]{
                                                                    regItem .Root.ToString(), 
                                                                    regItem .Key,
                                                                    regItem.Value,
                                                                    regItem.Data, 
                                                                    nResType 
                                                                    }
                                                    );
                                                // A value name equal to defaultPortableAppReg,
                                                // compared case-insensitively, is changed to the
                                                // empty name. The whole key is deleted only when
                                                // that value reads as null or empty and KeyIsEmpty
                                                // returns true.
                                                if (regItem.Value.ToLower() == defaultPortableAppReg.ToLower() ) { 
                                                    regItem.Value = "";
                                                    GlobalObjects.AppLogger.WriteLogVerbose(Enflawer.Language._("MainScanner.CleanRegItems(8418633813587746828>>2^4074616488379551104)"),
                                                        new object[]{
                                                                    regItem .Root.ToString(), 
                                                                    regItem .Key,
                                                                    regItem.Value,
                                                                    regItem.Data ,
                                                                   regEngine. KeyIsEmpty( regItem .Root, regItem .Key)
                                                                    }
                                                    );
                                                    if (string.IsNullOrEmpty(regEngine.ReadString(regItem.Root, regItem.Key, regItem.Value)) && regEngine.KeyIsEmpty(regItem.Root, regItem.Key))
                                                    {
                                                        retVal = regEngine.DeleteKey(regItem.Root, regItem.Key);
                                                    }
                                                }
                                                // Runs whenever the key was not deleted above,
                                                // including for a value name changed to the empty
                                                // name.
                                                if (retVal == false)
                                                {
                                                    retVal = regEngine.DeleteValue (regItem.Root, regItem.Key, regItem.Value);
                                                    if (retVal == false)
                                                    {
                                                        // The same DeleteValue call is repeated once more
                                                        // after a failure.
                                                        retVal = regEngine.DeleteValue(regItem.Root, regItem.Key, regItem.Value);
                                                        if (retVal == false)
                                                        {
                                                            // Last route, through Microsoft.Win32: open the key
                                                            // writable and delete the value there. If the value
                                                            // does not exist, RegistryKey.DeleteValue(string)
                                                            // throws, and the exception is logged below.
                                                            RegistryKey rKey = null;
                                                            try
                                                            {
                                                                rKey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT( regItem.Root).OpenSubKey(regItem.Key, true);
                                                                if (rKey != null)
                                                                {
                                                                    rKey.DeleteValue(regItem.Value);
                                                                    rKey.Close();
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.CleanRegItems(5428017831029057048>>2^1644836115721642008)"), ex);
                                                            }
                                                            finally
                                                            {
                                                                rKey = null;
                                                            }

                                                        }
                                                    }

                                                }
                                                // count rises even when every delete failed, so
                                                // progress counts attempts rather than successes.
                                                count++;
                                                regItem.Cleaned = retVal ? 1 : 0; // set check
                                                if (this._CleanInProgress != null)
                                                {
                                                    this._CleanInProgress(count, regItem);
                                                }
                                                break;
                            // These types remove the whole key. DeleteKey is tried first, then
                            // deleting the key's subtree through Microsoft.Win32, and finally
                            // deleting just the value.
                            case  REG_RESULT_TYPE.ControlTypeHelp : 
                                                case  REG_RESULT_TYPE.ControlClassSubExt : 
                                                    case REG_RESULT_TYPE.HistoryLink : 
                                                        case REG_RESULT_TYPE.AppPaths : 
                                                            case REG_RESULT_TYPE.FullClsidEmptyRemoveKey : 
                                                retVal = false;
                                            GlobalObjects.AppLogger.WriteLogVerbose(Enflawer.Language._("MainScanner.CleanRegItems()"),
                                                    new object[]{
                                                                regItem .Root.ToString(), 
                                                                regItem .Key,
                                                                regItem.Value,
                                                                regItem.Data, 
                                                                nResType 
                                                                }
                                                );
                                                retVal =   regEngine.DeleteKey(regItem.Root, regItem.Key);
                                                if (retVal == false)
                                                {
                                                    RegistryKey rKey = null;
                                                    try
                                                    {
                                                        rKey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT( regItem.Root).OpenSubKey(regItem.Key, true);
                                                        if (rKey != null)
                                                        {
                                                            // Success is taken once DeleteSubKeyTree returns
                                                            // without throwing. Any exception leaves retVal
                                                            // false and falls through to DeleteValue.
                                                            rKey.DeleteSubKeyTree("");
                                                            rKey.Close();
                                                            retVal = true;
                                                            
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.CleanRegItems(1)"), ex);
                                                    }
                                                    finally
                                                    {
                                                        rKey = null;
                                                    }

                                                }

                                                if (retVal == false)
                                                {
                                                    // Final route for this group: delete only the named
                                                    // value.
                                                    retVal = regEngine.DeleteValue(regItem.Root, regItem.Key, regItem.Value);
                                                }
                                            count++;
                                            regItem.Cleaned = retVal ? 1 : 0; // set check
                                            if (this._CleanInProgress != null)
                                            {
                                                this._CleanInProgress(count, regItem);
                                            }
                                            break;


                            // Deletes the value, then writes an empty multi-string to a value
                            // whose name comes from the language lookup. Only the DeleteValue
                            // result decides Cleaned; the outcome of the write is not used.
                            case REG_RESULT_TYPE.Vdf :
                                                retVal= regEngine.DeleteValue(regItem.Root, regItem.Key, regItem.Value);
                                            regEngine.WriteMulti(regItem.Root, regItem.Key, Enflawer.Language._("MainScanner.CleanRegItems(3)"),"" );
                                            count++;
                                            regItem.Cleaned = retVal ? 1 : 0; // set check
                                            if (this._CleanInProgress != null)
                                            {
                                                this._CleanInProgress(count, regItem);
                                            }
                                            break;

                            // Here Key holds a file path, not a registry key. It is split into
                            // directory and file name, so "C:\A\b.lnk" gives "C:\A" and "b.lnk".
                            // count rises before the delete is tried.
                            case REG_RESULT_TYPE.FileSystemShortcuts :
                                            count++;
                                            string filePath = regItem.Key;
                                            retVal = oSecurityScanner.TryDeleteFile(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));
                                            regItem.Cleaned = retVal ? 1 : 0; // set check
                                            if (this._CleanInProgress != null)
                                            {
                                                this._CleanInProgress(count, regItem);
                                            }

                                            break;
                            // Result types not listed above are only traced. They are not counted
                            // and raise no progress callback, and the finally block sets Cleaned
                            // to 0.
                            default :
                                            Trace.WriteLine(Enflawer.Language._("MainScanner.CleanRegItems(4)"));
                                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.CleanRegItems(5"), ex);
                    }
                    finally
                    {
                        // This runs even when the item threw, was skipped by the default branch,
                        // or the loop was cancelled. Every item that was reached ends marked 1
                        // only when its delete succeeded, and 0 otherwise.
                        regItem.Cleaned = retVal ? 1 : 0; 
                    }

                }
                // Receives resultVal as it came in, before it is set to true below, so the value
                // passed is the caller's.
                if (this._RegCleanComplete != null)
                {
                    _RegCleanComplete(resultVal);
                }

                // Set to true once the loop ends, even after a cancel. It stays unchanged only
                // when an exception escapes to the outer catch.
                resultVal = true;

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.CleanRegItems(6"), ex);
            }
        }

        /// <summary>
        /// Replaces the caller's list with only the entries that have a driver item. It collects
        /// the DriverIds of entries that are checked, not ignored and outdated, and passes them to
        /// UpdateDrivers with IntPtr.Zero and a new BackgroundWorker. count and resultVal are not
        /// changed here.
        /// </summary>
        private void CleanDriversItems(ref List<ScanResult> Data1, ref int count, ref bool resultVal)
        {
            List<ScanResult> drvList = null;
            List<int> driversToUpdateIds = null;
            try
            {
                // Reset to false at the start of each driver clean.
                IsDriverUpdateFailed = false;
                driversToUpdateIds = new List<int>();
                // Copying first makes the filtered list assigned to Data1 a new list, so the
                // caller's original list object is not modified.
                drvList  = new  List<ScanResult>(Data1);
                Data1 = drvList.Where(x => x.DriverFoundItem != null).ToList();

                // Select is lazy, and All(x => x) over its always-true results forces one pass
                // that adds each matching DriverId in list order. A DriverId that appears twice is
                // added twice.
                Data1.Where(x => x.DriverFoundItem != null && x.DriverFoundItem.IsOutdateItemChecked &&  !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated).Select(x =>
                {
                    driversToUpdateIds.Add(x.DriverFoundItem.DriverId);
                    return true;
                }).All(x => x);


                // The worker is created here and passed by ref, so UpdateDrivers can replace it.
                // It is not read again after the call.
                System.ComponentModel.BackgroundWorker backWorker = new System.ComponentModel.BackgroundWorker();
                // Runs with whatever IDs were collected, and an empty list is passed as it is.
                oDriverScanner.UpdateDrivers(IntPtr.Zero, driversToUpdateIds, ref backWorker);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Enflawer.Language._("MainScanner.CleanDriversItems()"), ex);

            }
            finally {
                // Clearing these locals does not affect the list the caller now holds through
                // Data1.
                drvList = null;
                driversToUpdateIds = null;
            }
        }

        /// <summary>
        /// Maps a super section to its scan: Security to ScanMalware, DiskSpeedup to
        /// ScanDiskSpeedup, SystemSpeedup to ScanRegistry and DriverScan to ScanDriver. Any other
        /// value does nothing.
        /// </summary>
        private void HandleSuperSection(eSuperSections section)
        {
            switch (section)
            {
                case eSuperSections.Security:
                    ScanMalware();
                    break;
                case eSuperSections.DiskSpeedup:
                    ScanDiskSpeedup();
                    break;
                case eSuperSections.SystemSpeedup:
                    ScanRegistry();
                    break;
                case eSuperSections.DriverScan:
                    ScanDriver();
                    break;
            }
        }

        /// <summary>
        /// Private exception type with only a parameterless constructor, so it carries the default
        /// message and no inner exception.
        /// </summary>
        private class CleanException : Exception
        {
            public CleanException()
            {
            }
        }
    }
}
