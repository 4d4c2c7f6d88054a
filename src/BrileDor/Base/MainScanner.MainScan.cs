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
        /// Clears every stop and pause flag, including those of the sub-scanners, so a stop from an
        /// earlier run cannot cut short a new one.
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

                // A fresh stats object per run keeps timings from an earlier scan from being
                // reported again.
                oScanStatUtils = new Scanner.cScanStatUtils();
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sResetScanOptions"), e); }
        }

        /// <summary>
        /// Returns false only when a required delegate is unassigned and nothing has been scanned.
        /// Any later exception is logged, and the method still returns true.
        /// </summary>
        public bool StartMainScan()
        {
            try
            {

                cb4t3vlrkQO = new List<eSuperSections>();
                DateTime dt = DateTime.Now;
                // All nine delegates must be set before anything else is touched, because the
                // section scans and the final callback call them without null checks.
                if (bUmtoXTHYca == null || EqNtolMRlYb == null || bpEto7xGBiU == null || W9MtoR28rjI == null || FwItox3FHId == null ||
                    epOtonJrCJG == null || qRmtoqHtHvM == null || l7etogCVFQK == null || a9MtoZmwwt9 == null)
                {
                    return false;
                }

                if (QbvtoP3sWGU != null) QbvtoP3sWGU();

                LsExclusionList = GlobalObjects.oRegExclusion.GetExclusionList();

                // InitBaseForRecentScan runs both before and after the exclusion list for the
                // other sections is built. Keep this order if either call changes.
                InitBaseForRecentScan();
                CreateListForOtherSectionExclusion();
                InitBaseForRecentScan();

                InitFileTypeConstants();

                // The count is the weight of the selected registry subsections. It is also
                // reported through qRmtoqHtHvM, and zero keeps SystemSpeedup out of the run.
                int sCounter = ScanCounter();
                O4MtoyqfOVr = StringLoader.GetString("s_DefaultKeyForSoftwarePath");
                lkbtow71MRH = StringLoader.GetString("s_NotGiven");
                // This must come after ScanCounter and before any section starts, because it
                // replaces oScanStatUtils and the sections write their times into the new object.
                ResetScanOptions();

                // A section is queued only if it has at least one selected item and no
                // cancellation is pending. List order does not fix run order, since the sections
                // run in parallel.
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && oSecurityScanner.GetScanSectionCount() > 0) cb4t3vlrkQO.Add(eSuperSections.Security);
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && JunkScanner.GetScanSectionCount() > 0) cb4t3vlrkQO.Add(eSuperSections.DiskSpeedup);
                if (sCounter > 0 && !_oProcessAsyncBackgroundWorker.CancellationPending) cb4t3vlrkQO.Add(eSuperSections.SystemSpeedup);
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && oDriverScanner.GetScanSectionCount() > 0) cb4t3vlrkQO.Add(eSuperSections.DriverScan);

                if (cb4t3vlrkQO.Count() > 0)
                {
                    // Parallel.ForEach blocks until every queued section has returned, so the
                    // total time below is at least as long as the slowest section.
                    Parallel.ForEach(cb4t3vlrkQO, p =>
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
                // Times are whole seconds, and Convert.ToInt64 rounds half to even: 12.5 s is
                // stored as 12 and 13.5 s as 14.
                oScanStatUtils.ScanTakenTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);

                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_EntireScanner_TimeRequired"));
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_Total"), oScanStatUtils.ScanTakenTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_DriverScan"), oScanStatUtils.DriverScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_SecurityScan"), oScanStatUtils.MalwareScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_DiskSpeedupScan"), oScanStatUtils.DiskSpeeupScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_TimeTakenInSeconds_Systemboost"), oScanStatUtils.SystemBoostScanTime);
                GlobalObjects.AppLogger.WriteLogVerbose(StringLoader.GetString("sLog_MainScanner_EntireScanner_TimeRequired"));

                // The completion callback runs only if the scan itself did not throw.
                l7etogCVFQK();
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(StringLoader.GetString("sDoBackgroundWorkOnClick"), e);
            }
            return true;
        }


        private void ScanMalware()
        {
            try
            {
                var dt = DateTime.Now;

                oMalwareScanner.StartMalwareSection();
               // The malware findings join the shared result list only after the whole malware
               // section has finished.
               Data.AddRange(oMalwareScanner.LsFoundData);
                oScanStatUtils.MalwareScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanMalware"), e); }
        }
        /// <summary>
        /// The measured time includes the fixed two-second sleep, so this section never reports
        /// less than 2 seconds. The same applies to the registry and driver sections.
        /// </summary>
        private void ScanDiskSpeedup()
        {
            try
            {
                var dt = DateTime.Now;
                Thread.Sleep(2000);

                // The worker is passed in so the junk scanner can observe the same cancellation
                // request.
                JunkScanner.StartPrivacyAndJunkScan(ref _oProcessAsyncBackgroundWorker);

                Data.AddRange(JunkScanner.LsJunkFoundItems);
                Data.AddRange(JunkScanner.LsPrivFoundItems);

                oScanStatUtils.DiskSpeeupScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanDiskSpeedup"), e); }
        }

        /// <summary>
        /// Each block below follows the same rule. It runs only if its flag is set and no
        /// cancellation is pending. It announces its subtype, scans, and only if still not
        /// cancelled reports progress and its section label.
        /// </summary>
        private void ScanRegistry()
        {
            try
            {
                var dt = DateTime.Now;
                Thread.Sleep(2000);

                if (V9lto5L4rM7 != null) V9lto5L4rM7();

                #region Control paths
                if (ScanControl && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    FwItox3FHId(eSubTypes.Control);
                    ControlScan();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_ControlScan"));
                    }
                }
                #endregion
                #region Font
                if (ScanFont && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //Fonts
                    FwItox3FHId(eSubTypes.Font);
                    Font(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_FONT_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_FontScan"));
                    }
                }
                #endregion
                #region help
                if (ScanHelp && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //Help Files
                    FwItox3FHId(eSubTypes.Help);
                    Help(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_HELP_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        // The second help pass uses the same path with the "HKEY_LOCAL_MACHINE\"
                        // prefix removed, so both the full and the relative form are scanned. This
                        // is why help counts as 2 in ScanCounter.
                        Help(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_HELP_KEYPATH.Replace(@"HKEY_LOCAL_MACHINE\", string.Empty));

                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_HelpAndSupportScan"));
                    }
                }
                #endregion
                #region shared dlls
                if (ScanSharedDll && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //SharedDLLs
                    FwItox3FHId(eSubTypes.Shared);
                    Shared(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_SHAREDDLL_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_SharedDLLScan"));
                    }
                }
                #endregion

                #region vdm
                if (ScanVDM && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //Virtual Device::
                    FwItox3FHId(eSubTypes.VirtualDev);
                    VDMScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_VDM_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_VirtualDevScan"));
                    }
                }
                #endregion
                #region deep scan
                if (ScanDeep && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    // DeepScan and DeepScanMulcpi run back to back with no cancellation check
                    // between them.
                    FwItox3FHId(eSubTypes.DeepScan);
                    DeepScan();

                    DeepScanMulcpi();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_DeepScan"));
                    }
                }
                #endregion
                #region recent


                if (ScanUser && !_oProcessAsyncBackgroundWorker.CancellationPending)
                { //Recent
                    FwItox3FHId(eSubTypes.CurrentUser);
                    UserScan();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_CurrentUserScan"));
                    }
                }

                if (ScanFile && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    // The file scan reports under the CurrentUser subtype, the same as the user
                    // scan.
                    FwItox3FHId(eSubTypes.CurrentUser);
                    FileScan();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_FileScan"));
                    }
                }
                #endregion
                #region history
                if (ScanHistory && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //History
                    FwItox3FHId(eSubTypes.FileType_SoftwarePath);
                    FileTypes_SoftwarePath();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_FileTypeSoftwarePathScan"));
                    }
                }
                #endregion
                #region startup
                if (ScanStartupEntries && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //startup
                    FwItox3FHId(eSubTypes.Startup);
                    // The startup locations are scanned under both the machine and the user hive.
                    // Progress is reported after each one while not cancelled, but the label only
                    // after the last.
                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_STARTUP_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_STARTUP_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                    }

                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_RUN4_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_RUN4_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                    }

                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_RUN_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_RUN_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                    }

                    Startup(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_RUN1_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                    }

                    Startup(ROOT_KEY.HKEY_CURRENT_USER, SC_RUN1_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_StartingUpAndRunningScan"));
                    }
                }
                #endregion
                #region uninstall
                if (ScanUninstallStrings && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    //uninstall
                    FwItox3FHId(eSubTypes.Uninstall);
                    UninstallsScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_UNINSTALL_KEYPATH, true);

                    // The WOW6432 uninstall key is scanned only on 64-bit platforms.
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                    {
                        FwItox3FHId(eSubTypes.Uninstall);
                        UninstallsScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_UNINSTALLWOW6432_KEYPATH, true);
                    }

                    // There is no cancellation check between these three scans, so once the
                    // uninstall block starts all of them run.
                    FwItox3FHId(eSubTypes.Uninstall);
                    OtherAppsUninstallScan(ROOT_KEY.HKEY_CLASSES_ROOT, SC_ALLFILESYSTEMOBJECTS_KEYPATH);
                    FwItox3FHId(eSubTypes.Uninstall);
                    OtherAppsUninstallScan(ROOT_KEY.HKEY_CLASSES_ROOT, SC_DIRECTORY_KEYPATH);
                    FwItox3FHId(eSubTypes.Uninstall);
                    OtherAppsUninstallScan(ROOT_KEY.HKEY_LOCAL_MACHINE, SC_APPLICATIONS_KEYPATH);
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_UninstallAndOtherAppsScan"));
                    }
                }
                #endregion Uninstall
                #region Sounds
                if (ScanSound && !_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    FwItox3FHId(eSubTypes.SoundStart);
                    ScanSoundSchemes();
                    if (!_oProcessAsyncBackgroundWorker.CancellationPending)
                    {
                        epOtonJrCJG();
                        a9MtoZmwwt9(StringLoader.GetString("s_SoundEventSound"));
                    }
                }
                #endregion
                // qnCtoN0Afwx is called only when the registry part ends without a pending
                // cancellation.
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && qnCtoN0Afwx != null) qnCtoN0Afwx();

                // The registry time is recorded even when the run was cancelled part way.
                oScanStatUtils.SystemBoostScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanMainScannerRegistry"), e); }
        }

        internal void ScanDriver()
        {
            try
            {
                var dt = DateTime.Now;

                Thread.Sleep(2000);

                // The worker is passed by reference so the driver scanner sees the same
                // cancellation state.
                oDriverScanner.ScanDrivers(ref _oProcessAsyncBackgroundWorker);
                Data.AddRange(oDriverScanner.LsDriversFoundItems);

                oScanStatUtils.DriverScanTime = Convert.ToInt64((DateTime.Now - dt).TotalSeconds);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanDriver"), e); }
        }

        /// <summary>
        /// Weights: help counts 2 and startup counts 3, and every other selected option counts 1.
        /// With nothing selected the result is 0, and so is the result when an exception is caught.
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

                if (qRmtoqHtHvM != null) qRmtoqHtHvM(counter);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sScanCounter"), e); }

            return counter;
        }

        /// <summary>
        /// Adds one registry finding unless a rule filters it out. Filters are checked cheapest
        /// first, and any exception drops the item after logging it.
        /// </summary>
        private void AddItems(cRegMainLight.ROOT_KEY rootKey, string keyPath, string valueName, string strValueData, REG_RESULT_TYPE FilterType)
        {
            try
            {
                // Classes-root entries are kept only when IsKeyExistInCRoot returns true.
                if (rootKey == ROOT_KEY.HKEY_CLASSES_ROOT && !IsKeyExistInCRoot(rootKey, keyPath)) return;
                if (IgnoreAddingIfRecentScan()) return;
                
                if (GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.None, eExclusionType.KeyContains, rootKey, keyPath))
                    return;

                var iFilterType = (int)FilterType;
                // Empty value data is replaced by the "not given" text before the exclusion
                // checks, so exclusions match that text rather than an empty string.
                if (strValueData.Length == 0) strValueData = lkbtow71MRH;
                // The category is looked up by the numeric scan id. When several match, the first
                // one wins.
                var outerType = LsCatagory_Relations.FirstOrDefault(item => (item.Scan_Id == iFilterType));

                // The key-level exclusion above always applies. The three value-level exclusions
                // apply only when a value name is present, and any one of them is enough to skip
                // the item.
                if (!string.IsNullOrEmpty(valueName))
                {
                    if(GlobalObjects.oRegExclusion.AddToExcllist(outerType.SubCatagory, eExclusionType.ValueDataExact, rootKey, keyPath, strValueData, valueName))
                        return;
                    else if (GlobalObjects.oRegExclusion.AddToExcllist(outerType.SubCatagory, eExclusionType.OnlyValueDataExtact, rootKey, keyPath, strValueData, valueName))
                        return;
                    else if (GlobalObjects.oRegExclusion.AddToExcllist(outerType.SubCatagory, eExclusionType.OnlyValueDataContains, rootKey, keyPath, strValueData, valueName))
                        return;
                }

                Data.Add(new ScanResult(rootKey, keyPath, strValueData, valueName, "", MapRecommendedActionForDefaultShown((int)FilterType), GetResultType((int)FilterType), (int)FilterType, outerType.SubCatagory, ""));

                // The item is stored before W9MtoR28rjI is notified, so the listener can already
                // find it in Data.
                W9MtoR28rjI(rootKey, keyPath, strValueData, valueName, FilterType);
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(StringLoader.GetString("sAddItems"), e); }
        }

        /// <summary>
        /// Opens the key with write access and treats any exception as "does not exist". A key that
        /// opens, or comes back as null without an exception, counts as existing.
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
                Trace.WriteLine(e);
                return bAns;
            }
            finally { registry_key = null; }
        }
    }
}
