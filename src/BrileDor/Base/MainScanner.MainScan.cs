/*
 * Runs a full scan by queuing up to four sections: security, disk speedup, registry "system
 * speedup" and drivers. The queued sections run in parallel, each adds its findings to the shared
 * Data list and writes its time into oScanStatUtils. StartMainScan first checks that the required
 * callbacks are set, loads exclusions and recent-scan data, weighs the selected registry
 * subsections and clears stop and pause flags. It queues a section only when that section has
 * selected work and no cancellation is pending. The registry section walks its enabled subsections
 * in a fixed order, and AddItems runs each registry finding through exclusion checks before
 * storing it and raising _MatchItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security.Permissions;
using System.Windows;
using System.Threading;
using BrileDor.Utility;

using BrileDor.Settings;
using Delimon.Win32.IO;
using static BrileDor.Base.cRegMainLight;

namespace BrileDor.Base
{
    public partial class MainScanner : cCleanerBase
    {
        /// <summary>
        /// Clears the stop and pause flags on this scanner and on the security, junk and driver
        /// scanners, and swaps in a fresh stats object so that timings from an earlier run do not
        /// carry over; failures are logged and not rethrown.
        /// </summary>
        internal void ResetScanOptions()
        {
            try
            {
                Stop = 0;
                StopClean = PauseClean = false;
                IsDriverUpdateFailed = false;

                oSecurityScanner.StopClean = oSecurityScanner.PauseClean = false;
                JunkScanner.StopClean = false;
                oDriverScanner.Pause = false;

                // Each section writes its own time field into this object once it finishes, so it
                // must be replaced before any section starts.
                oScanStatUtils = new Scanner.cScanStatUtils();
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sResetScanOptions"), e); }
        }

        /// <summary>
        /// Returns false only when a required callback is missing. Once past that check it returns
        /// true, even if no section was queued or an exception was caught and logged. In that last
        /// case _ScanComplete is not raised.
        /// </summary>
        public bool StartMainScan()
        {
            try
            {

                // Rebuilt on each call, so sections queued by an earlier scan are not run again.
                lsQueuedSections = new List<eSuperSections>();
                DateTime dt = DateTime.Now;
                // Several of these delegates, such as _ScanComplete, _StatusChange,
                // _ProcessChange, _SubScanComplete and _MatchItem, are later invoked without a
                // null check, so the scan refuses to start unless all of them are set.
                if (_LabelChange == null || _CurrentPath == null || _KeyCount == null || _MatchItem == null || _StatusChange == null ||
                    _ProcessChange == null || _ScanCount == null || _ScanComplete == null || _SubScanComplete == null)
                {
                    return false;
                }

                // Unlike the delegates above, this notification is optional and is skipped when
                // unset.
                if (_MainScanInitiated != null) _MainScanInitiated();

                // Loaded before any section runs, because the sections filter their findings
                // against this list.
                LsExclusionList = GlobalObjects.oRegExclusion.GetExclusionList();

                InitBaseForRecentScan();
                CreateListForOtherSectionExclusion();
                InitBaseForRecentScan();

                InitFileTypeConstants();

                // The count is the weight of the selected registry subsections. It is also
                // reported through _ScanCount, and zero keeps SystemSpeedup out of the run.
                int sCounter = ScanCounter();
                sDefaultKeyData = StringLoader.GetString("s_DefaultKeyForSoftwarePath");
                // AddItems puts this text in place of empty value data, so it must be loaded
                // before the registry section adds anything.
                sNotGiven = StringLoader.GetString("s_NotGiven");
                ResetScanOptions();

                // Each check reads CancellationPending at that moment, so a cancel that arrives
                // partway through queuing keeps the sections already added but leaves out the
                // rest.
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && oSecurityScanner.GetScanSectionCount() > 0) lsQueuedSections.Add(eSuperSections.Security);
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && JunkScanner.GetScanSectionCount() > 0) lsQueuedSections.Add(eSuperSections.DiskSpeedup);
                if (sCounter > 0 && !_oProcessAsyncBackgroundWorker.CancellationPending) lsQueuedSections.Add(eSuperSections.SystemSpeedup);
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && oDriverScanner.GetScanSectionCount() > 0) lsQueuedSections.Add(eSuperSections.DriverScan);

                if (lsQueuedSections.Count() > 0)
                {
                    // Parallel.ForEach runs the queued sections at the same time and returns only
                    // when all have finished, so the total time measured below follows the slowest
                    // section rather than the sum. For example, a 30 s malware scan and a 50 s
                    // driver scan give about 50 s. Each Scan method catches its own exceptions, so
                    // one failing section does not stop the others.
                    Parallel.ForEach(lsQueuedSections, p =>
                    {
                        switch (p)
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
                    });
                }
                // Convert.ToInt64 on a double rounds to the nearest whole number, with halves
                // going to the even one: 12.5 s is stored as 12 and 13.5 s as 14.
                oScanStatUtils.ScanTakenTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);

                // The same header string is logged before and after the per-section times, framing
                // that block in the log.
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_EntireScanner_TimeRequired"));
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_Total"), oScanStatUtils.ScanTakenTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_DriverScan"), oScanStatUtils.DriverScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_SecurityScan"), oScanStatUtils.MalwareScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_DiskSpeedupScan"), oScanStatUtils.DiskSpeeupScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_Systemboost"), oScanStatUtils.SystemBoostScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_EntireScanner_TimeRequired"));

                // Raised even when the sections stopped early because of a cancellation, since
                // nothing above skips it on CancellationPending.
                _ScanComplete();
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.GetString("sDoBackgroundWorkOnClick"), e);
            }
            return true;
        }


        /// <summary>
        /// Runs the malware section and copies its LsFoundData into the shared Data list. The
        /// elapsed whole seconds go into MalwareScanTime, and any exception is logged so the other
        /// parallel sections go on.
        /// </summary>
        private void ScanMalware()
        {
            try
            {
                var dt = DateTime.Now;

                oMalwareScanner.StartMalwareSection();
               Data.AddRange(oMalwareScanner.LsFoundData);
                oScanStatUtils.MalwareScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanMalware"), e); }
        }
        /// <summary>
        /// Waits two seconds and then runs the junk and privacy scan, passing the shared background
        /// worker by reference. Junk findings are added to Data before privacy findings.
        /// </summary>
        private void ScanDiskSpeedup()
        {
            try
            {
                var dt = DateTime.Now;
                // This pause falls inside the timed span, so DiskSpeeupScanTime is always at least
                // 2 s once the scan returns normally.
                Thread.Sleep(2000);

                JunkScanner.StartPrivacyAndJunkScan(ref _oProcessAsyncBackgroundWorker);

                Data.AddRange(JunkScanner.LsJunkFoundItems);
                Data.AddRange(JunkScanner.LsPrivFoundItems);

                oScanStatUtils.DiskSpeeupScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanDiskSpeedup"), e); }
        }

        /// <summary>
        /// Runs each enabled registry subsection in a fixed order. A subsection already running is
        /// not interrupted by a cancellation; the check happens only before a subsection starts and
        /// again before its completion callbacks.
        /// </summary>
        private void ScanRegistry()
        {
            try
            {
                var dt = DateTime.Now;
                // This pause also counts toward SystemBoostScanTime.
                Thread.Sleep(2000);

                // Optional notification, skipped when unset.
                if (_RegScanInitiated != null) _RegScanInitiated();

                #region Control paths
                // Each block below follows the same steps: check its flag and cancellation, raise
                // _StatusChange, scan, then raise _ProcessChange and _SubScanComplete only if no
                // cancellation arrived meanwhile.
                if (ScanControl && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _StatusChange(eSubTypes.Control);
                    ControlScan();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_ControlScan"));
                    }
                }
                #endregion
                #region Font
                if (ScanFont && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //Fonts
                    _StatusChange(eSubTypes.Font);
                    Font(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_FONT_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_FontScan"));
                    }
                }
                #endregion
                #region help
                if (ScanHelp && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //Help Files
                    _StatusChange(eSubTypes.Help);
                    // Help has a weight of 2 in ScanCounter, and its block raises _ProcessChange
                    // twice, once for each Help call.
                    Help(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_HELP_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        // The second pass uses the same path with any "HKEY_LOCAL_MACHINE\" prefix
                        // removed, still under the HKLM root.
                        Help(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_HELP_KEYPATH.Replace(@"HKEY_LOCAL_MACHINE\", string.Empty));

                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_HelpAndSupportScan"));
                    }
                }
                #endregion
                #region shared dlls
                if (ScanSharedDll && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //SharedDLLs
                    _StatusChange(eSubTypes.Shared);
                    Shared(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_SHAREDDLL_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_SharedDLLScan"));
                    }
                }
                #endregion

                #region vdm
                if (ScanVDM && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //Virtual Device::
                    _StatusChange(eSubTypes.VirtualDev);
                    VDMScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_VDM_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_VirtualDevScan"));
                    }
                }
                #endregion
                #region deep scan
                if (ScanDeep && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    // DeepScanMulcpi follows DeepScan with no cancellation check in between, so
                    // once this block starts both run.
                    _StatusChange(eSubTypes.DeepScan);
                    DeepScan();

                    DeepScanMulcpi();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_DeepScan"));
                    }
                }
                #endregion
                #region recent


                if (ScanUser && !_oProcessAsyncBackgroundWorker.CancellationPending)
                { //Recent
                    _StatusChange(eSubTypes.CurrentUser);
                    UserScan();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_CurrentUserScan"));
                    }
                }

                if (ScanFile && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    // The file scan reports the same CurrentUser status as the user scan above, so
                    // a status listener cannot tell the two apart.
                    _StatusChange(eSubTypes.CurrentUser);
                    FileScan();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_FileScan"));
                    }
                }
                #endregion
                #region history
                // The ScanHistory flag controls the file-type and software-path scan.
                if (ScanHistory && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //History
                    _StatusChange(eSubTypes.FileType_SoftwarePath);
                    FileTypes_SoftwarePath();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_FileTypeSoftwarePathScan"));
                    }
                }
                #endregion
                #region startup
                // Four startup key paths are each scanned under HKLM and then HKCU, for eight
                // Startup calls. None of the calls checks for cancellation before it starts, so
                // all eight run once the block begins; only _ProcessChange is skipped after a
                // pending cancel. _SubScanComplete is raised once, after the last call.
                if (ScanStartupEntries && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //startup
                    _StatusChange(eSubTypes.Startup);
                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_STARTUP_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_STARTUP_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                    }

                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_RUN4_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_RUN4_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                    }

                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_RUN_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_RUN_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                    }

                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_RUN1_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_RUN1_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_StartingUpAndRunningScan"));
                    }
                }
                #endregion
                #region uninstall
                // Scans the main uninstall key, then three other-application keys. _StatusChange
                // is raised again before each call, and there are no cancellation checks between
                // the calls, so the block always runs to its end and raises a single
                // _ProcessChange at the end.
                if (ScanUninstallStrings && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //uninstall
                    _StatusChange(eSubTypes.Uninstall);
                    UninstallsScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_UNINSTALL_KEYPATH, true);

                    // The WOW6432 uninstall path is scanned only when the platform reports an
                    // AMD64 processor.
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                    {
                        _StatusChange(eSubTypes.Uninstall);
                        UninstallsScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_UNINSTALLWOW6432_KEYPATH, true);
                    }

                    _StatusChange(eSubTypes.Uninstall);
                    OtherAppsUninstallScan(ROOT_KEY.HKEY_CLASSES_ROOT, SC_ALLFILESYSTEMOBJECTS_KEYPATH);
                    _StatusChange(eSubTypes.Uninstall);
                    OtherAppsUninstallScan(ROOT_KEY.HKEY_CLASSES_ROOT, SC_DIRECTORY_KEYPATH);
                    _StatusChange(eSubTypes.Uninstall);
                    OtherAppsUninstallScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_APPLICATIONS_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_UninstallAndOtherAppsScan"));
                    }
                }
                #endregion Uninstall
                #region Sounds
                if (ScanSound && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    _StatusChange(eSubTypes.SoundStart);
                    ScanSoundSchemes();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        _ProcessChange();
                        _SubScanComplete(StringLoader.GetString("s_SoundEventSound"));
                    }
                }
                #endregion
                // _RegScanComplete is called only when the registry part ends without a pending
                // cancellation.
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && _RegScanComplete != null) _RegScanComplete();

                // Stored even after a cancellation, so a partial run still reports its time.
                oScanStatUtils.SystemBoostScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanMainScannerRegistry"), e); }
        }

        /// <summary>
        /// Waits two seconds, then scans drivers with the shared worker passed by reference and
        /// adds the driver findings to Data. The elapsed whole seconds go into DriverScanTime,
        /// including the pause.
        /// </summary>
        internal void ScanDriver()
        {
            try
            {
                var dt = DateTime.Now;

                Thread.Sleep(2000);

                oDriverScanner.ScanDrivers(ref _oProcessAsyncBackgroundWorker);
                Data.AddRange(oDriverScanner.LsDriversFoundItems);

                oScanStatUtils.DriverScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanDriver"), e); }
        }

        /// <summary>
        /// Adds up weights for the selected registry subsections: Help counts 2, startup entries
        /// count 3, and every other flag counts 1. For example, Control, Help and startup entries
        /// selected gives 1 + 2 + 3 = 6, and all fourteen flags give 17. The value is returned even
        /// if no listener is set.
        /// </summary>
        public int ScanCounter()
        {
            int counter = 0;
            try
            {
                if (ScanControl) counter++;
                if (ScanUser) counter++;
                if (ScanFile) counter++;
                if (ScanFont) counter++;
                if (ScanHelp) counter = counter + 2;
                if (ScanSharedDll) counter++;
                if (ScanStartupEntries) counter = counter + 3;
                if (ScanUninstallStrings) counter++;
                if (ScanVDM) counter++;
                if (ScanHistory) counter++;
                if (ScanDeep) counter++;
                if (ScanMru) counter++;
                if (ScanStartManager) counter++;
                if (ScanSound) counter++;

                if (_ScanCount != null) _ScanCount(counter);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanCounter"), e); }

            return counter;
        }

        /// <summary>
        /// A finding is stored only if it passes every filter. HKCR keys that fail the open check
        /// are dropped, then the recent-scan filter runs, then a key-contains exclusion. When a
        /// value name is given, three value-data exclusions follow. A true result from any
        /// exclusion call ends the method without storing anything.
        /// </summary>
        private void AddItems(cRegMainLight.ROOT_KEY rootKey, string keyPath, string valueName, string strValueData, REG_RESULT_TYPE FilterType)
        {
            try
            {
                // For the classes root the key is first test-opened. IsKeyExistInCRoot returns
                // false only when opening throws, so a key that opens to null still passes.
                if (rootKey == ROOT_KEY.HKEY_CLASSES_ROOT && !IsKeyExistInCRoot(rootKey, keyPath)) return;
                if (IgnoreAddingIfRecentScan()) return;
                
                if (GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.None, eExclusionType.KeyContains, rootKey, keyPath))
                    return;

                var iFilterType = (int)FilterType;
                // Empty value data is replaced before the exclusion checks, so value-data
                // exclusions compare against the placeholder text. A null strValueData throws here
                // instead; the catch logs it and nothing is stored.
                if (strValueData.Length == 0) strValueData = sNotGiven;
                // Finds the category relation whose Scan_Id equals the numeric filter type. Its
                // SubCatagory drives the exclusion checks and is stored with the result.
                var outerType = LsCatagory_Relations.FirstOrDefault(item => (item.Scan_Id == iFilterType));

                // Value-based exclusions apply only to named values. They are tried in the order
                // exact, only-exact, only-contains, and the first match stops the item.
                if (!string.IsNullOrEmpty(valueName))
                {
                    if(GlobalObjects.oRegExclusion.AddToExcllist(outerType.SubCatagory, eExclusionType.ValueDataExact, rootKey, keyPath, strValueData, valueName))
                        return;
                    else if (GlobalObjects.oRegExclusion.AddToExcllist(outerType.SubCatagory, eExclusionType.OnlyValueDataExtact, rootKey, keyPath, strValueData, valueName))
                        return;
                    else if (GlobalObjects.oRegExclusion.AddToExcllist(outerType.SubCatagory, eExclusionType.OnlyValueDataContains, rootKey, keyPath, strValueData, valueName))
                        return;
                }

                // The recommended action and result type both come from the integer form of
                // FilterType.
                Data.Add(new ScanResult(rootKey, keyPath, strValueData, valueName, "", MapRecommendedActionForDefaultShown((int)FilterType), GetResultType((int)FilterType), (int)FilterType, outerType.SubCatagory, ""));

                // The item is stored before _MatchItem is notified, so the listener can already
                // find it in Data.
                _MatchItem(rootKey, keyPath, strValueData, valueName, FilterType);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sAddItems"), e); }
        }

        /// <summary>
        /// Opens the key with write access and closes it when it opened. It returns true both when
        /// the key opens and when OpenSubKey returns null. It returns false only when opening
        /// throws, for example when write access is refused.
        /// </summary>
        private bool IsKeyExistInCRoot(ROOT_KEY rKey, string cPath)
        {
            bool bAns = true;
            RegistryKey registry_key = null;
            try
            {
                registry_key = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(rKey).OpenSubKey(cPath, true);
                if (registry_key != null)
                    registry_key.Close();
                return bAns;
            }
            catch (Exception e)
            {
                bAns = false;
                // The failure goes to Trace rather than to the application logger, so it does not
                // show in the app's own log.
                Trace.WriteLine(e);
                return bAns;
            }
            finally { registry_key = null; }
        }
    }
}
