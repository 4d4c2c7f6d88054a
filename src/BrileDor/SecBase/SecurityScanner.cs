/*
 * Scans a Windows machine for entries from lists loaded through cDataLoader and later removes the
 * results a caller passes back. The lists cover files and folders under search directories,
 * services, registry keys and values, startup entries, Firefox and Chrome profile items and
 * Internet Explorer URL values. StartSecurityScan runs each enabled section in a fixed order on a
 * caller's BackgroundWorker, checking CancellationPending between sections and inside every loop.
 * Each section expands its list into concrete paths or registry locations and hands hits to
 * AddFoundItem or AddFoundResult, which fill LsFoundData and raise ItemFound. CleanFoundMalwares
 * then sends each result, by scan type, to a file, folder, service, registry or startup delete
 * routine, honouring PauseClean and StopClean; every bool-returning scanner here returns false, so
 * findings arrive only through LsFoundData and the events.
 */
using Microsoft.Win32;
using BrileDor;
using BrileDor.Base;
using BrileDor.Base.AppEstmApi;
using BrileDor.SecScanner;
using BrileDor.Settings;
using BrileDor.StartupManager;
using BrileDor.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace BrileDor.SecBase
{
    /// <summary>
    /// Derives from cCleanerBase, whose InitBaseForRecentScan and IgnoreAddingIfRecentScan are
    /// called around every recorded finding; the section switches below choose which scans
    /// StartSecurityScan runs and how many sections GetScanSectionCount reports.
    /// </summary>
    public class SecurityScanner : cCleanerBase
    {
        /// <summary>
        /// Section switches read by GetScanSectionCount and StartSecurityScan; the constructor
        /// turns on only the registry key/value, CLSID, startup and product sections, while the IE,
        /// Firefox and Chrome switches start false as field defaults.
        /// </summary>
        private bool scanFiles;
        private bool scanFolders;
        private bool scanServices;
        private bool scanSoftwares;
        private bool scanProducts;
        private bool scanRegistryKeyVal;
        private bool scanRegistryCLSID;
        private bool scanStartuptasks;
        private bool scanIE;
        private bool scanFFFiles;
        private bool scanFFExt;
        private bool scanGCFiles;
        private bool scanGCExt;
        /// <summary>
        /// Polled by CleanFoundMalwares before each item: pauseClean holds the loop in 250 ms
        /// sleeps, and stopClean ends the loop before the next item is touched.
        /// </summary>
        private bool pauseClean;
        private bool stopClean;
        /// <summary>
        /// Per-section entry lists, each filled by oDataLoader.FilldataFromDB when its section
        /// starts; lsFolders is also read by StartupFolderScanner, and lsFFExtensions and lsFFFiles
        /// are set back to null in the finally blocks of the browser scans.
        /// </summary>
        internal List<string> lsFiles;
        internal List<string> lsServices;
        internal List<string> lsFolders;
        internal List<string> lsSoftwares;
        internal List<string> lsProducts;
        internal List<string> lsRegKeyVals;
        internal List<string> lsRegistryValues;
        internal List<string> lsRegCLSIDs;
        /// <summary>
        /// Filled by FillStartupTaskData with lowercased names; AllStartItemsScanner compares
        /// startup item names against it.
        /// </summary>
        internal List<string> lsStartupTasks;
        internal List<string> lsFFExtensions;
        internal List<string> lsFFFiles;
        internal List<string> lsGCExtensions;
        internal List<string> lsGCFiles;
        internal List<string> lsIEUrls;
        /// <summary>
        /// Created by StartSecurityScan; the section scanners call it without a null check, so they
        /// need StartSecurityScan to have run, and otherwise the exception is caught and logged by
        /// the section.
        /// </summary>
        private cDataLoader oDataLoader;
        /// <summary>
        /// Results of the current scan, replaced with an empty list at the start of
        /// StartSecurityScan and appended to only by AddFoundItem and AddFoundResult.
        /// </summary>
        public List<ScanResult> LsFoundData;
        /// <summary>
        /// Used by CheckRegistryExists for key and value checks in the default view; checks in the
        /// 32-bit view open the registry directly instead.
        /// </summary>
        private cRegMainLight oRegMain;
        /// <summary>
        /// Allow-list set through SetAppEsteemApiData; while it is null, IsVerifiedByAppEsteem
        /// reports no startup item as verified.
        /// </summary>
        private cAppEsteemJsonResults oAppEsteemResults;
        public cLastScanSettings oLastScanResults;
        /// <summary>
        /// The caller's BackgroundWorker stored by StartSecurityScan; every scan loop reads its
        /// CancellationPending and skips the remaining work once it is set.
        /// </summary>
        private BackgroundWorker oWorker;
        /// <summary>
        /// Base directories that file and folder entries are joined to; set by StartSecurityScan
        /// and loaded on demand by FolderScanner and StartupFolderScanner when still null.
        /// </summary>
        private List<string> lsSearchDirectories;

        /// <summary>
        /// Event signatures: scan events carry the section count, the section type and the path or
        /// entry being checked, while clean events carry the item total, a running 1-based index
        /// with the item, and whether a reboot is needed.
        /// </summary>
        public delegate void delCleanCompleted(bool RebootRequired);
        public delegate void delCleanInitialized(bool Initiated, int nTotalItems);
        public delegate void delCleanProgress(int itemCount, ScanResult oData);
        public delegate void delItemFound(eSecScanType oType);
        public delegate void delScanCompleted();
        public delegate void delScanInitiated(int SectionCount);
        public delegate void delScanProgress(string path, eSecScanType oType);
        public delegate void delSectionScanChanged(eSecScanType oType);
        public delegate void delSectionScanCompleted(eSecScanType oType);

        public bool ScanFiles
        {
            get
            {
                return this.scanFiles;
            }
            set
            {
                this.scanFiles = value;
            }
        }

        public bool ScanFolders
        {
            get
            {
                return this.scanFolders;
            }
            set
            {
                this.scanFolders = value;
            }
        }

        public bool ScanServices
        {
            get
            {
                return this.scanServices;
            }
            set
            {
                this.scanServices = value;
            }
        }

        public bool ScanSoftwares
        {
            get
            {
                return this.scanSoftwares;
            }
            set
            {
                this.scanSoftwares = value;
            }
        }

        public bool ScanProducts
        {
            get
            {
                return this.scanProducts;
            }
            set
            {
                this.scanProducts = value;
            }
        }

        public bool ScanRegistryKeyVal
        {
            get
            {
                return this.scanRegistryKeyVal;
            }
            set
            {
                this.scanRegistryKeyVal = value;
            }
        }

        public bool ScanRegistryCLSID
        {
            get
            {
                return this.scanRegistryCLSID;
            }
            set
            {
                this.scanRegistryCLSID = value;
            }
        }

        public bool ScanStartuptasks
        {
            get
            {
                return this.scanStartuptasks;
            }
            set
            {
                this.scanStartuptasks = value;
            }
        }

        public bool ScanIE
        {
            get
            {
                return this.scanIE;
            }
            set
            {
                this.scanIE = value;
            }
        }

        public bool ScanFFFiles
        {
            get
            {
                return this.scanFFFiles;
            }
            set
            {
                this.scanFFFiles = value;
            }
        }

        public bool ScanFFExt
        {
            get
            {
                return this.scanFFExt;
            }
            set
            {
                this.scanFFExt = value;
            }
        }

        public bool ScanGCFiles
        {
            get
            {
                return this.scanGCFiles;
            }
            set
            {
                this.scanGCFiles = value;
            }
        }

        public bool ScanGCExt
        {
            get
            {
                return this.scanGCExt;
            }
            set
            {
                this.scanGCExt = value;
            }
        }

        public bool PauseClean
        {
            get
            {
                return this.pauseClean;
            }
            set
            {
                this.pauseClean = value;
            }
        }

        public bool StopClean
        {
            get
            {
                return this.stopClean;
            }
            set
            {
                this.stopClean = value;
            }
        }

        /// <summary>
        /// Events are invoked synchronously on the thread running StartSecurityScan or
        /// CleanFoundMalwares, each only when a handler is attached.
        /// </summary>
        public event delScanInitiated ScanInitiated;

        public event delSectionScanChanged SectionScanChanged;

        public event delScanProgress ScanProgress;

        public event delSectionScanCompleted SectionScanCompleted;

        public event delScanCompleted ScanCompleted;

        public event delItemFound ItemFound;

        public event delCleanInitialized CleanInitiated;

        public event delCleanProgress CleanProgress;

        public event delCleanCompleted CleanCompleted;

        public bool PrintAllPaths = true;

        /// <summary>
        /// Shared by StartupScanner, which has it enumerate listStartupItems, and DeleteStartup,
        /// which removes entries through it.
        /// </summary>
        private StartupManager.cStartupManager oStartupManager = new StartupManager.cStartupManager(false);

        /// <summary>
        /// Replacement data that DeleteRegistry writes over a matched value when the result carries
        /// Data, produced by StringEncoderDecoder.Decode when the instance is created.
        /// </summary>
        public string DEFAULT_VALUEDATE_TOREPLACE = StringEncoderDecoder.Decode("VHNzY1NlY01hbGl6ZWRSdW5DaGVjaw==");

        /// <summary>
        /// A new instance has four sections switched on, so GetScanSectionCount returns 4 until the
        /// caller changes the switches; any failure while setting up is logged rather than thrown.
        /// </summary>
        public SecurityScanner()
        {
            try
            {
                this.ScanFiles = false;
                this.ScanFolders = false;
                this.ScanServices = false;
                this.ScanSoftwares = false;
                this.ScanRegistryKeyVal = true;
                this.ScanRegistryCLSID = true;
                this.ScanStartuptasks = true;
                this.ScanProducts = true;
                // Starts with an empty result list so LsFoundData is never null before the first
                // scan.
                this.LsFoundData = new List<ScanResult>();
                this.oRegMain = new cRegMainLight();
                this.oLastScanResults = new cLastScanSettings();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9TZWN1cml0eVNjYW5uZXI="), ex);
            }
        }

        /// <summary>
        /// Counts the enabled switches, one per section, giving a value from 0 to 13;
        /// StartSecurityScan passes it to ScanInitiated. For example, enabling ScanIE on a new
        /// instance raises the count from 4 to 5.
        /// </summary>
        public int GetScanSectionCount()
        {
            int num = 0;
            try
            {
                if (this.ScanFiles)
                {
                    num++;
                }
                if (this.ScanFolders)
                {
                    num++;
                }
                if (this.ScanServices)
                {
                    num++;
                }
                if (this.ScanSoftwares)
                {
                    num++;
                }
                if (this.ScanProducts)
                {
                    num++;
                }
                if (this.ScanRegistryKeyVal)
                {
                    num++;
                }
                if (this.ScanRegistryCLSID)
                {
                    num++;
                }
                if (this.ScanStartuptasks)
                {
                    num++;
                }
                if (this.ScanIE)
                {
                    num++;
                }
                if (this.ScanFFFiles)
                {
                    num++;
                }
                if (this.ScanFFExt)
                {
                    num++;
                }
                if (this.ScanGCFiles)
                {
                    num++;
                }
                if (this.ScanGCExt)
                {
                    num++;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9HZXRTY2FuU2VjdGlvbkNvdW50"), ex);
            }
            return num;
        }

        /// <summary>
        /// Runs the enabled sections on the calling thread in the order files, folders, services,
        /// registry keys and values, CLSIDs, software entries, products, startup tasks, Firefox
        /// extensions and files, Chrome extensions and files, then IE URLs. The worker is stored
        /// for the section loops. Once CancellationPending is set, the nested checks skip every
        /// later section.
        /// </summary>
        public void StartSecurityScan(ref BackgroundWorker oProcessAsyncBackgroundWorker)
        {
            try
            {
                // The loader and the worker are set first because every section scanner reads
                // both.
                this.oDataLoader = new cDataLoader();
                this.oWorker = oProcessAsyncBackgroundWorker;
                // Calls the base class's recent-scan setup before any finding is added;
                // AddFoundItem and AddFoundResult consult the base through
                // IgnoreAddingIfRecentScan.
                base.InitBaseForRecentScan();
                if (this.ScanInitiated != null)
                {
                    this.ScanInitiated(this.GetScanSectionCount());
                }
                // Replaces the findings of any earlier run, so LsFoundData holds only this scan's
                // results.
                this.LsFoundData = new List<ScanResult>();
                // Loaded once here and reused by the file and folder sections and by
                // StartupFolderScanner.
                this.lsSearchDirectories = cFileSystemHelper.GetSearchDirectoryList(false);
                // Calling CancelAsync while cancellation is pending leaves the request set; the
                // effect that matters is that the else branch, and so every section after it, is
                // skipped.
                if (this.oWorker.CancellationPending)
                {
                    this.oWorker.CancelAsync();
                }
                else
                {
                    // Each section is wrapped in SectionScanChanged and SectionScanCompleted so
                    // handlers can show which part is running.
                    if (this.ScanFiles)
                    {
                        if (this.SectionScanChanged != null)
                        {
                            this.SectionScanChanged(eSecScanType.Files);
                        }
                        this.FileScanner();
                        if (this.SectionScanCompleted != null)
                        {
                            this.SectionScanCompleted(eSecScanType.Files);
                        }
                    }
                    if (this.oWorker.CancellationPending)
                    {
                        this.oWorker.CancelAsync();
                    }
                    else
                    {
                        if (this.ScanFolders)
                        {
                            if (this.SectionScanChanged != null)
                            {
                                this.SectionScanChanged(eSecScanType.Folders);
                            }
                            this.FolderScanner();
                            if (this.SectionScanCompleted != null)
                            {
                                this.SectionScanCompleted(eSecScanType.Folders);
                            }
                        }
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            if (this.ScanServices)
                            {
                                if (this.SectionScanChanged != null)
                                {
                                    this.SectionScanChanged(eSecScanType.Services);
                                }
                                this.ServiceScanner();
                                if (this.SectionScanCompleted != null)
                                {
                                    this.SectionScanCompleted(eSecScanType.Services);
                                }
                            }
                            if (this.oWorker.CancellationPending)
                            {
                                this.oWorker.CancelAsync();
                            }
                            else
                            {
                                if (this.ScanRegistryKeyVal)
                                {
                                    if (this.SectionScanChanged != null)
                                    {
                                        this.SectionScanChanged(eSecScanType.RegKeyVal);
                                    }
                                    this.RegKeyValScanner();
                                    if (this.SectionScanCompleted != null)
                                    {
                                        this.SectionScanCompleted(eSecScanType.RegKeyVal);
                                    }
                                }
                                if (this.oWorker.CancellationPending)
                                {
                                    this.oWorker.CancelAsync();
                                }
                                else
                                {
                                    if (this.ScanRegistryCLSID)
                                    {
                                        if (this.SectionScanChanged != null)
                                        {
                                            this.SectionScanChanged(eSecScanType.RegCLSID);
                                        }
                                        this.RegCLSIDScanner();
                                        if (this.SectionScanCompleted != null)
                                        {
                                            this.SectionScanCompleted(eSecScanType.RegCLSID);
                                        }
                                    }
                                    if (this.oWorker.CancellationPending)
                                    {
                                        this.oWorker.CancelAsync();
                                    }
                                    else
                                    {
                                        if (this.ScanSoftwares)
                                        {
                                            if (this.SectionScanChanged != null)
                                            {
                                                this.SectionScanChanged(eSecScanType.Softwares);
                                            }
                                            this.SoftwareEntryScanner();
                                            if (this.SectionScanCompleted != null)
                                            {
                                                this.SectionScanCompleted(eSecScanType.Softwares);
                                            }
                                        }
                                        if (this.oWorker.CancellationPending)
                                        {
                                            this.oWorker.CancelAsync();
                                        }
                                        else
                                        {
                                            if (this.ScanProducts)
                                            {
                                                if (this.SectionScanChanged != null)
                                                {
                                                    this.SectionScanChanged(eSecScanType.Products);
                                                }
                                                this.ProductScanner();
                                                if (this.SectionScanCompleted != null)
                                                {
                                                    this.SectionScanCompleted(eSecScanType.Products);
                                                }
                                            }
                                            if (this.oWorker.CancellationPending)
                                            {
                                                this.oWorker.CancelAsync();
                                            }
                                            else
                                            {
                                                if (this.ScanStartuptasks)
                                                {
                                                    if (this.SectionScanChanged != null)
                                                    {
                                                        this.SectionScanChanged(eSecScanType.Startuptasks);
                                                    }
                                                    this.StartupScanner();
                                                    if (this.SectionScanCompleted != null)
                                                    {
                                                        this.SectionScanCompleted(eSecScanType.Startuptasks);
                                                    }
                                                }
                                                if (this.oWorker.CancellationPending)
                                                {
                                                    this.oWorker.CancelAsync();
                                                }
                                                else
                                                {
                                                    // The four browser sections run back to back with no
                                                    // cancellation check between them; each still checks
                                                    // CancellationPending for every path inside its own
                                                    // loop.
                                                    if (this.ScanFFExt)
                                                    {
                                                        if (this.SectionScanChanged != null)
                                                        {
                                                            this.SectionScanChanged(eSecScanType.FireFoxExtensions);
                                                        }
                                                        this.FireFoxExtensionsScan();
                                                        if (this.SectionScanCompleted != null)
                                                        {
                                                            this.SectionScanCompleted(eSecScanType.FireFoxExtensions);
                                                        }
                                                    }
                                                    if (this.ScanFFFiles)
                                                    {
                                                        if (this.SectionScanChanged != null)
                                                        {
                                                            this.SectionScanChanged(eSecScanType.FireFoxFiles);
                                                        }
                                                        this.FireFoxFilesScan();
                                                        if (this.SectionScanCompleted != null)
                                                        {
                                                            this.SectionScanCompleted(eSecScanType.FireFoxFiles);
                                                        }
                                                    }
                                                    if (this.ScanGCExt)
                                                    {
                                                        if (this.SectionScanChanged != null)
                                                        {
                                                            this.SectionScanChanged(eSecScanType.ChromeExtensions);
                                                        }
                                                        this.ChromeExtensionsScan();
                                                        if (this.SectionScanCompleted != null)
                                                        {
                                                            this.SectionScanCompleted(eSecScanType.ChromeExtensions);
                                                        }
                                                    }
                                                    if (this.ScanGCFiles)
                                                    {
                                                        if (this.SectionScanChanged != null)
                                                        {
                                                            this.SectionScanChanged(eSecScanType.ChromeFiles);
                                                        }
                                                        this.ChromeFilesScan();
                                                        if (this.SectionScanCompleted != null)
                                                        {
                                                            this.SectionScanCompleted(eSecScanType.ChromeFiles);
                                                        }
                                                    }
                                                    if (this.oWorker.CancellationPending)
                                                    {
                                                        this.oWorker.CancelAsync();
                                                    }
                                                    else
                                                    {
                                                        if (this.ScanIE)
                                                        {
                                                            if (this.SectionScanChanged != null)
                                                            {
                                                                this.SectionScanChanged(eSecScanType.IEUrls);
                                                            }
                                                            this.InternetExplorerScanner();
                                                            if (this.SectionScanCompleted != null)
                                                            {
                                                                this.SectionScanCompleted(eSecScanType.IEUrls);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9TdGFydFNlY3VyaXR5U2Nhbg=="), ex);
            }
            finally
            {
                // ScanCompleted fires from finally, so handlers learn the scan ended after a
                // cancellation or a logged exception as well.
                if (this.ScanCompleted != null)
                {
                    this.ScanCompleted();
                }
            }
        }

        /// <summary>
        /// Splits a full path into its directory and last segment, so "c:\a\b\x.dll" becomes
        /// Directory "c:\a\b" and FileName "x.dll", and a folder path "c:\a\b" becomes Directory
        /// "c:\a" and FileName "b". Nothing is recorded when the base class reports a recent scan
        /// or the item is in the exclusion list.
        /// </summary>
        private void AddFoundItem(string fullpath, eSubTypes SubCat, eSecScanType oType, string displayName = null)
        {
            try
            {
                if (!base.IgnoreAddingIfRecentScan(true))
                {
                    string directoryName = Path.GetDirectoryName(fullpath);
                    string fileName = Path.GetFileName(fullpath);
                    ScanResult scanResult = new ScanResult
                    {
                        FileName = fileName,
                        Directory = directoryName,
                        secScanType = oType,
                        DisplayName = displayName,
                        SubCategory = SubCat
                    };
                    // The exclusion check runs on the built result, so exclusions are matched on
                    // directory, file name, type and subcategory together.
                    if (!GlobalObjects.oSecExclusion.IsItemInExclusion(scanResult))
                    {
                        this.LsFoundData.Add(scanResult);
                        if (this.ItemFound != null)
                        {
                            this.ItemFound(oType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW0="), ex);
            }
        }

        /// <summary>
        /// Same gating as AddFoundItem for results the caller has already built, such as services,
        /// registry hits and startup items; any exception, including one from the exclusion check,
        /// is logged and the item is dropped.
        /// </summary>
        private void AddFoundResult(ScanResult mResult, eSecScanType oType)
        {
            try
            {
                if (!base.IgnoreAddingIfRecentScan(true))
                {
                    if (!GlobalObjects.oSecExclusion.IsItemInExclusion(mResult))
                    {
                        this.LsFoundData.Add(mResult);
                        if (this.ItemFound != null)
                        {
                            this.ItemFound(oType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW0y"), ex);
            }
        }

        /// <summary>
        /// Checks every pairing of search directory and listed file name, lowercased, with
        /// cFileSystemHelper.FileExists. With 3 search directories and 20 entries, 60 paths are
        /// tested. The returned flag is never changed from false; hits go through AddFoundItem.
        /// </summary>
        public bool FileScanner()
        {
            var result = false;
            List<string> lsPaths = null;

            try
            {
                // Loads the file entries into the shared lsFiles list before paths are built from
                // it.
                this.oDataLoader.FilldataFromDB<string>(ref this.lsFiles, eSecScanType.Files, false, "");
                lsPaths = new List<string>();

                // Path.Combine returns the entry itself when it is rooted, so an absolute entry
                // yields the same path once per search directory.
                this.lsSearchDirectories.ForEach(new Action<string>(basePath => {
                    lsPaths.AddRange((from xFile in this.lsFiles
                                      select Path.Combine(basePath, xFile).ToLower()).ToList<string>());
                }));

                // Once cancellation is pending, each remaining path takes the CancelAsync branch,
                // so ForEach still walks the list but does no more checks.
                lsPaths.ForEach(new Action<string>(xFullPath => {
                    try
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            // Progress is raised for every candidate path before the existence
                            // test, so handlers see misses as well as hits.
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(xFullPath, eSecScanType.Files);
                            }

                            if (cFileSystemHelper.FileExists(xFullPath))
                            {
                                this.AddFoundItem(xFullPath, eSubTypes.Sec_File_Folders, eSecScanType.Files, null);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        // A failure on one path is logged and the loop goes on with the next path.
                        GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW3zdHJpbmd4RnVsbFBhdGhf"), ex2);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaWxlU2Nhbm5lcg=="), ex);
            }

            return result;
        }

        /// <summary>
        /// Same expansion as FileScanner, but a folder counts only when it exists and directly
        /// holds at least one file; Directory.GetFiles without a search option does not look into
        /// subfolders, so an empty folder or one holding only subfolders is not reported.
        /// </summary>
        public bool FolderScanner()
        {
            var result = false;
            List<string> list = null;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsFolders, eSecScanType.Folders, false);
                // Lets the method build paths when lsSearchDirectories has not been set by
                // StartSecurityScan.
                if (this.lsSearchDirectories == null)
                {
                    this.lsSearchDirectories = cFileSystemHelper.GetSearchDirectoryList(false);
                }
                list = new List<string>();

                this.lsSearchDirectories.ForEach(new Action<string>(xFolder => {
                    list.AddRange((from x in this.lsFolders
                                   select Path.Combine(xFolder, x).ToLower()).ToList<string>());
                }));

                list.ForEach(new Action<string>(fullpath => {
                    try
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(fullpath, eSecScanType.Folders);
                            }

                            // DirectoryExists is evaluated first, so GetFiles is never called on a
                            // missing path; a folder that cannot be listed throws here and is
                            // logged by the inner catch.
                            if (cFileSystemHelper.DirectoryExists(fullpath) && Directory.GetFiles(fullpath).Count<string>() > 0)
                            {
                                this.AddFoundItem(fullpath, eSubTypes.Sec_File_Folders, eSecScanType.Folders, null);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW3zdHJpbmdmdWxscGF0aA=="), ex2);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9Gb2xkZXJTY2FubmVy"), ex);
            }
            finally
            {
                list = null;
            }

            return result;
        }

        /// <summary>
        /// Takes one snapshot of installed services and, for each listed entry, reports the first
        /// service whose service name or display name equals it ignoring case. The result's
        /// Directory and FileName come from the service's ImagePath, and Name keeps the service
        /// name for later removal.
        /// </summary>
        public bool ServiceScanner()
        {
            var result = false;
            List<cServiceController> fullScanList = null;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsServices, eSecScanType.Services, false);
                // The snapshot is taken once so each entry is compared in memory instead of
                // querying services again.
                fullScanList = cServiceController.GetServices().ToList<cServiceController>();

                this.lsServices.ForEach(new Action<string>(x => {
                    try
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            // Both sides are lowercased on every comparison; an entry that names
                            // several services matches only the first one in the snapshot.
                            cServiceController oService = fullScanList.FirstOrDefault((cServiceController service) => x.ToLower() == service.ServiceName.ToLower() || x.ToLower() == service.DisplayName.ToLower());
                            if (oService != null)
                            {
                                ScanResult scanResult = new ScanResult
                                {
                                    DisplayName = oService.DisplayName,
                                    Directory = Path.GetDirectoryName(oService.ImagePath),
                                    FileName = Path.GetFileName(oService.ImagePath),
                                    SubCategory = eSubTypes.Sec_Services,
                                    Name = oService.ServiceName,
                                    secScanType = eSecScanType.Services
                                };
                                this.AddFoundResult(scanResult, eSecScanType.Services);
                            }
                            // Progress for a service entry is raised after its check, unlike the
                            // file and folder loops.
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(x, eSecScanType.Services);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW3zdHJpbmd4c2VydmljZQ=="), ex2);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9TZXJ2aWNlU2Nhbm5lcg=="), ex);
            }
            finally
            {
                fullScanList = null;
            }

            return result;
        }

        /// <summary>
        /// Loads root-prefixed registry entries and checks each through ScanRegKeyValItem, which
        /// splits off the root and passes the rest to CheckRegistryExists in the default view.
        /// </summary>
        public bool RegKeyValScanner()
        {
            var result = false;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsRegKeyVals, eSecScanType.RegKeyVal, false);

                this.lsRegKeyVals.ForEach(new Action<string>(this.ScanRegKeyValItem));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9SZWdLZXlWYWxTY2FubmQ="), ex);
            }

            return result;
        }

        /// <summary>
        /// Each loaded entry is a subkey name looked up under every CLSID location list by
        /// ScanRegCLSIDItem.
        /// </summary>
        public bool RegCLSIDScanner()
        {
            var result = false;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsRegCLSIDs, eSecScanType.RegCLSID, false);

                this.lsRegCLSIDs.ForEach(new Action<string>(this.ScanRegCLSIDItem));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9SZWdDTFNJRFNjYW5uZXI="), ex);
            }

            return result;
        }

        /// <summary>
        /// Each loaded entry is a subkey name looked up under the HKLM product location lists by
        /// ScanProductItem.
        /// </summary>
        public bool ProductScanner()
        {
            var result = false;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsProducts, eSecScanType.Products, false);

                this.lsProducts.ForEach(new Action<string>(this.ScanProductItem));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9Qcm9kdWN0U2Nhbm5lcg=="), ex);
            }

            return result;
        }

        /// <summary>
        /// Each loaded entry is a subkey name looked up under the HKCU and HKLM software location
        /// lists by ScanSoftwareItem.
        /// </summary>
        public bool SoftwareEntryScanner()
        {
            var result = false;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsSoftwares, eSecScanType.Softwares, false);

                this.lsSoftwares.ForEach(new Action<string>(this.ScanSoftwareItem));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9Tb2Z0d2FyZUVudHJ5U2Nhbm5lcg=="), ex);
            }

            return result;
        }

        /// <summary>
        /// Asks oStartupManager to enumerate startup entries, then passes its listStartupItems to
        /// AllStartItemsScanner with events on, so matches are both marked Infected on the items
        /// and added to LsFoundData.
        /// </summary>
        public bool StartupScanner()
        {
            var result = false;

            try
            {
                this.oStartupManager.Get_StartManagerDetails(true, false);
                var lsStartupItems = this.oStartupManager.listStartupItems;
                this.AllStartItemsScanner(ref lsStartupItems, true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9TdGFydHVwU2Nhbm5l"), ex);
            }

            return result;
        }

        /// <summary>
        /// Reads the StartupTask table, a dictionary of integer keys to name lists, flattens every
        /// list into one and lowercases each name, so {1: ["A"], 2: ["b","C"]} becomes
        /// ["a","b","c"] in dictionary enumeration order. ScannableData is replaced only when
        /// LoadTable succeeds; otherwise the caller's list stays as it was.
        /// </summary>
        private void FillStartupTaskData(ref List<string> ScannableData)
        {
            Dictionary<int, List<string>> diAllPaths = null;
            var allpaths = new List<string>();

            try
            {
                cInstallUpdate oCU = new cInstallUpdate();
                allpaths = new List<string>();
                diAllPaths = new Dictionary<int, List<string>>();

                if (oCU.LoadTable<Dictionary<int, List<string>>>(ref diAllPaths, cEnumsAll.eDatabaseUpdateTables.StartupTask))
                {
                    if (diAllPaths.Count > 0)
                    {
                        // All is used only to walk every pair; the lambda returns true so no pair
                        // is skipped.
                        diAllPaths.All(X =>
                        {
                            allpaths.AddRange(X.Value);
                            return true;
                        });
                    }
                    // A new list is assigned through the ref parameter, so the caller's field
                    // points at the lowercased copy.
                    ScannableData = new List<string>(allpaths.ConvertAll(X => X.ToLower()));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaWxsU2VjdXJpdHlTdGFydHVwRGF0YXM="), ex);
            }
            finally
            {
                diAllPaths = null;
                allpaths = null;

                // Runs on every exit path, after the temporary dictionary and list have been
                // released.
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Same flattening as FillStartupTaskData, read from the FolderNames table, so
        /// StartupFolderScanner has folder names when lsFolders is still null.
        /// </summary>
        private void FillStartupFolderData(ref List<string> ScannableData)
        {
            Dictionary<int, List<string>> diAllPaths = null;
            var allpaths = new List<string>();

            try
            {
                cInstallUpdate oCU = new cInstallUpdate();
                allpaths = new List<string>();
                diAllPaths = new Dictionary<int, List<string>>();

                if (oCU.LoadTable<Dictionary<int, List<string>>>(ref diAllPaths, cEnumsAll.eDatabaseUpdateTables.FolderNames))
                {
                    if (diAllPaths.Count > 0)
                    {
                        diAllPaths.All(X =>
                        {
                            allpaths.AddRange(X.Value);
                            return true;
                        });
                    }
                    ScannableData = new List<string>(allpaths.ConvertAll(X => X.ToLower()));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaWxsU2VjdXJpdHlTdGF0cnVwRm9sZGVy"), ex);
            }
            finally
            {
                diAllPaths = null;
                allpaths = null;

                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Marks startup items whose lowercased name equals a listed task name as Infected, unless
        /// IsVerifiedByAppEsteem vouches for them, then runs StartupFolderScanner on the same
        /// items. With bRaiseEvents false the worker is never read and no results are added, so the
        /// method can mark statuses on a list outside a running scan; ScanProgress still fires when
        /// a handler is attached.
        /// </summary>
        public void AllStartItemsScanner(ref List<cStartupItem> lsStartupItems, bool bRaiseEvents = true)
        {
            try
            {
                // The task list is reloaded from the table whenever the file at
                // GlobalObjects.GetSecurityDBPath() exists; without it, a list from an earlier
                // call is reused, or an empty one is made so the loop below matches nothing.
                if (File.Exists(GlobalObjects.GetSecurityDBPath()))
                {
                    this.FillStartupTaskData(ref this.lsStartupTasks);
                }
                else if (this.lsStartupTasks == null)
                {
                    this.lsStartupTasks = new List<string>();
                }

                // The && short-circuits, so with bRaiseEvents false CancellationPending is never
                // read and oWorker may be unset.
                lsStartupItems.ForEach(delegate (cStartupItem item) {
                    if (bRaiseEvents && this.oWorker.CancellationPending)
                    {
                        this.oWorker.CancelAsync();
                    }
                    else
                    {
                        // Items already Infected are skipped, and StartupFolderScanner filters the
                        // same way, so an item matched by name here is not reported again by its
                        // folder.
                        if (item.ScanStatus == eScanStatus.Clean)
                        {
                            this.lsStartupTasks.ForEach(delegate (string sInfected) {
                                if (bRaiseEvents && this.oWorker.CancellationPending)
                                {
                                    this.oWorker.CancelAsync();
                                }
                                else
                                {
                                    // Progress reports the listed name being compared, once per
                                    // pairing of item and name, so n Clean items and m names raise
                                    // up to n×m events.
                                    if (this.ScanProgress != null)
                                    {
                                        this.ScanProgress(sInfected, eSecScanType.Startuptasks);
                                    }
                                    // Names filled from the table are already lowercase, so only
                                    // the item's name is lowercased; verification is tried only
                                    // after a name match.
                                    if (item.Name.ToLower() == sInfected && !this.IsVerifiedByAppEsteem(item))
                                    {
                                        item.ScanStatus = eScanStatus.Infected;
                                        if (bRaiseEvents)
                                        {
                                            // The item is turned into a ScanResult only when
                                            // events are on, because only then is it recorded in
                                            // LsFoundData.
                                            ScanResult mResult = this.MapFoundStartupItem(item);
                                            this.AddFoundResult(mResult, eSecScanType.Startuptasks);
                                        }
                                    }
                                }
                            });
                        }
                    }
                });

                // The folder pass runs even when the name pass was cancelled, since it does not
                // read the worker.
                this.StartupFolderScanner(lsStartupItems, bRaiseEvents);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BbGxTdGFydEl0ZW1zU2Nhbm5lcg=="), ex);
            }
        }

        /// <summary>
        /// Joins every search directory with every listed folder name, lowercased, and marks as
        /// Infected each Clean, unverified item whose lowercased DirPath equals one of them. A file
        /// in a subfolder of a listed folder does not match, because the test is whole-string
        /// equality.
        /// </summary>
        public bool StartupFolderScanner(List<cStartupItem> lsStartupItems, bool bRaiseEvent = true)
        {
            var result = false;
            List<string> allpaths = null;

            try
            {
                if (this.lsSearchDirectories == null)
                {
                    this.lsSearchDirectories = cFileSystemHelper.GetSearchDirectoryList(false);
                }

                // lsFolders is shared with FolderScanner: if the folder section already filled it
                // in this scan its entries are reused, and the FolderNames table is read only when
                // the list is still null.
                if (this.lsFolders == null)
                {
                    if (File.Exists(GlobalObjects.GetSecurityDBPath()))
                    {
                        this.FillStartupFolderData(ref this.lsFolders);
                    }
                    else {
                        this.lsFolders = new List<string>();
                    }
                }

                allpaths = new List<string>();
                this.lsSearchDirectories.ForEach(new Action<string>(xFolder => {
                    allpaths.AddRange(from x in lsFolders select Path.Combine(xFolder, x).ToLower());
                }));

                // All is used as a loop whose lambda returns true, so every qualifying item is
                // visited; the Where filter is lazy, so each item's status is read just before it
                // is handled.
                lsStartupItems.Where(x => x.ScanStatus == eScanStatus.Clean && allpaths.FirstOrDefault(y => y == x.DirPath.ToLower()) != null).All(x => {
                    if (!IsVerifiedByAppEsteem(x))
                    {
                        x.ScanStatus = eScanStatus.Infected;

                        if (this.ScanProgress != null)
                        {
                            this.ScanProgress(x.Path + @"" + x.Path, eSecScanType.Startuptasks);
                        }
                        // As in AllStartItemsScanner, the status is changed either way, but a
                        // result is recorded only when bRaiseEvent is true.
                        if (bRaiseEvent)
                        {
                            ScanResult mResult = this.MapFoundStartupItem(x);
                            this.AddFoundResult(mResult, eSecScanType.Startuptasks);
                        }
                    }
                    return true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BbGxTdGFydEl0ZW1zU2Nhbm5lcg=="), ex);
            }
            finally
            {
                allpaths = null;
            }

            return result;
        }

        /// <summary>
        /// Stores the allow-list used by IsVerifiedByAppEsteem; set it before a scan for it to
        /// affect startup matching, or pass null to turn verification off.
        /// </summary>
        public void SetAppEsteemApiData(cAppEsteemJsonResults oAppEsteemJsonResults)
        {
            try
            {
                this.oAppEsteemResults = oAppEsteemJsonResults;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2NhbmVyX1NldEFwcEVzdGVlbUFwaURhdGE="), ex);
            }
        }

        /// <summary>
        /// Tries three tests in order and stops at the first success: a listed folder occurring as
        /// a substring of the item's lowercased DirPath, a listed file path equal to Path ignoring
        /// case, and a listed MD5 equal, ignoring case, to the value ControlExtensions.GetMD5Hash
        /// gives for Path. With no allow-list or an empty Location the answer is false, and any
        /// exception also yields false.
        /// </summary>
        private bool IsVerifiedByAppEsteem(cStartupItem x)
        {
            var bisVerified = false;

            try
            {
                // DirPath is appended to an empty string before lowercasing, so a null DirPath is
                // tested as empty rather than throwing.
                if (this.oAppEsteemResults != null && !string.IsNullOrEmpty(x.Location))
                {
                    //folder path
                    if (this.oAppEsteemResults.lstFolderPath.Count(X => (x.DirPath + "").ToLower().Contains(X)) > 0)
                    {
                        bisVerified = true;
                    }

                    if (!bisVerified && this.oAppEsteemResults.lstFilepath.Count<string>((string X) => X.ToLower() == x.Path.ToLower()) > 0)
                    {
                        bisVerified = true;
                    }

                    if (!bisVerified)
                    {
                        // The hash is computed only when neither path test has matched.
                        var mdvalue = ControlExtensions.GetMD5Hash(x.Path);
                        if (this.oAppEsteemResults.lstMd5Hash.Count<string>((string X) => X.ToLower() == mdvalue.ToLower()) > 0)
                        {
                            bisVerified = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2NhbmVyX0lzdmFsaWRBcHBFc3RlZW0="), ex);
            }

            return bisVerified;
        }

        /// <summary>
        /// Converts a matched startup item into a ScanResult that DeleteStartup can turn back into
        /// an item: task-scheduler and startup-folder entries keep Path as FileName, and both
        /// registry kinds keep Location as Key and ValueName as Value. For any other StartupType no
        /// result is built, the assignment below fails and is logged, and null is returned.
        /// </summary>
        public ScanResult MapFoundStartupItem(cStartupItem x)
        {
            ScanResult scanResult = null;

            try
            {
                switch (x.StartupType)
                {
                    case eStartupType.TaskSchedule:
                        scanResult = new ScanResult
                        {
                            StartupName = x.Name,
                            FileName = x.Path,
                            StartupType = eStartupType.TaskSchedule
                        };
                        break;
                    case eStartupType.RegistryDefault_64_32_view:
                        scanResult = new ScanResult
                        {
                            StartupName = x.Name,
                            Key = x.Location,
                            Value = x.ValueName,
                            StartupType = eStartupType.RegistryDefault_64_32_view
                        };
                        break;
                    case eStartupType.Registry32View:
                        scanResult = new ScanResult
                        {
                            StartupName = x.Name,
                            Key = x.Location,
                            Value = x.ValueName,
                            StartupType = eStartupType.Registry32View
                        };
                        break;
                    case eStartupType.StartupFolder:
                        scanResult = new ScanResult
                        {
                            StartupName = x.Name,
                            FileName = x.Path,
                            StartupType = eStartupType.StartupFolder
                        };
                        break;
                    default:
                        break;
                }

                // Set after the switch so every mapped kind is filed under the startup section and
                // subcategory.
                scanResult.secScanType = eSecScanType.Startuptasks;
                scanResult.SubCategory = eSubTypes.Sec_Startup;
            }
            catch (Exception ex2)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9SZWdDTFNJRFNjYW5uZXI="), ex2);
            }

            return scanResult;
        }

        /// <summary>
        /// For each Mozilla profile and listed entry two paths are tested, one under extensions and
        /// one under browser/features, so 2 profiles and 5 entries give 20 checks. Only files
        /// match, and the paths keep the forward slashes written in the format strings.
        /// </summary>
        public void FireFoxExtensionsScan()
        {
            List<string> mExtPaths = null;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsFFExtensions, eSecScanType.FireFoxExtensions, false);
                mExtPaths = new List<string>();

                cFileSystemHelper.MozillaProfiles.ForEach(new Action<string>(basePath =>
                {
                    mExtPaths.AddRange(from ffExt in this.lsFFExtensions select string.Format(@"{0}/extensions/{1}", basePath, ffExt));
                    mExtPaths.AddRange(from ffExt in this.lsFFExtensions select string.Format(@"{0}/browser/features/{1}", basePath, ffExt));
                }));

                mExtPaths.ForEach(new Action<string>(fullffExt => {
                    try
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(fullffExt, eSecScanType.FireFoxExtensions);
                            }

                            // FileExists is used, so an entry that names a folder is not reported
                            // here.
                            if (cFileSystemHelper.FileExists(fullffExt))
                            {
                                this.AddFoundItem(fullffExt, eSubTypes.Sec_FF, eSecScanType.FireFoxExtensions, null);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaXJlRm94RXh0ZW5zaW9uc1NjYW4="), ex2);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaXJlRm94RXh0ZW5zaW9uc1NjYW41"), ex);
            }
            finally
            {
                // The local list and lsFFExtensions are dropped on every exit path, whether or not
                // the scan succeeded.
                mExtPaths = null;
                this.lsFFExtensions = null;
            }
        }

        /// <summary>
        /// Joins each Mozilla profile with each listed file name through Path.Combine and reports
        /// those that exist; cleaning later deletes them through DeleteMainFile with its flag off,
        /// whereas Firefox extensions pass it on.
        /// </summary>
        public void FireFoxFilesScan()
        {
            List<string> mFFFiles = null;

            try
            {
                this.oDataLoader.FilldataFromDB<string>(ref this.lsFFFiles, eSecScanType.FireFoxFiles, false);
                mFFFiles = new List<string>();

                cFileSystemHelper.MozillaProfiles.ForEach(new Action<string>(basePath =>
                {
                    mFFFiles.AddRange(from ffFiles in this.lsFFFiles select Path.Combine(basePath, ffFiles));
                }));

                mFFFiles.ForEach(new Action<string>(fullffExt => {
                    try
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(fullffExt, eSecScanType.FireFoxFiles);
                            }

                            if (cFileSystemHelper.FileExists(fullffExt))
                            {
                                this.AddFoundItem(fullffExt, eSubTypes.Sec_FF, eSecScanType.FireFoxFiles, null);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaXJlRm94RmlsZXNTY2Fu"), ex2);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaXJlRm94RmlsZXNTY2Fuamo="), ex);
            }
            finally
            {
                mFFFiles = null;
                this.lsFFFiles = null;
            }
        }

        /// <summary>
        /// Each listed entry is taken as a folder name under a Chrome profile's Extensions
        /// directory, so hits are tested with DirectoryExists and later cleaned through
        /// DeleteMainFolder.
        /// </summary>
        private void ChromeExtensionsScan()
        {
            var mExtPaths = new List<string>();

            try
            {
                oDataLoader.FilldataFromDB<string>(ref this.lsGCExtensions, eSecScanType.ChromeExtensions, false, "");

                cFileSystemHelper.ChromeProfiles.ForEach(new Action<string>(basePath => {
                    mExtPaths.AddRange(from gcExt in this.lsGCExtensions select string.Format(@"{0}/Extensions/{1}", basePath, gcExt));
                }));

                mExtPaths.ForEach(new Action<string>(fullgcExt => {
                    try
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(fullgcExt, eSecScanType.ChromeExtensions);
                            }

                            if (cFileSystemHelper.DirectoryExists(fullgcExt))
                            {
                                this.AddFoundItem(fullgcExt, eSubTypes.Sec_GC, eSecScanType.ChromeExtensions, null);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9GaXJlRm94RmlsZXNTY2Fu"), ex2);
                    }
                }));
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9DaHJvbWVFeHRlbnNpb25zU2Nhbm4="), ex);
            }
            finally
            {
                mExtPaths = null;
                this.lsFFExtensions = null;
            }
        }

        /// <summary>
        /// Builds candidate paths for every Chrome profile and listed file, normalises them to
        /// backslashes, removes duplicates and reports each file that exists.
        /// </summary>
        private void ChromeFilesScan()
        {
            var mFFFiles = new List<string>();

            try
            {
                oDataLoader.FilldataFromDB<string>(ref this.lsGCFiles, eSecScanType.ChromeFiles, false, "");

                cFileSystemHelper.ChromeProfiles.ForEach(new Action<string>(basePath =>
                {
                    this.lsGCFiles.All(gcFiles =>
                    {
                        // Entries holding this marker are joined with Path.Combine. Every other
                        // entry is added twice, once with "/" and once with "\"; the two forms
                        // are folded into one "\" path below, so each file is checked once.
                        if (gcFiles.Contains(@"HistoryFavIconsHitsHistoryWebDatabaseFiles"))
                        {
                            mFFFiles.Add(Path.Combine(basePath, gcFiles));
                        }
                        else
                        {
                            mFFFiles.Add(string.Format(@"{0}/{1}", basePath, gcFiles));
                            mFFFiles.Add(string.Format(@"{0}\{1}", basePath, gcFiles));
                        }
                        return true;
                    });
                }));

                // Example: profile "C:\P" and entry "Cookies" give "C:\P/Cookies" and
                // "C:\P\Cookies"; after Replace both read "C:\P\Cookies", and Distinct, comparing
                // without case, keeps one.
                mFFFiles.Select(p => p.Replace('/', '\\')).Distinct(StringComparer.OrdinalIgnoreCase).ToList().ForEach(new Action<string>(FullGCFiles => {
                    try
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(FullGCFiles, eSecScanType.ChromeFiles);
                            }

                            if (cFileSystemHelper.FileExists(FullGCFiles))
                            {
                                this.AddFoundItem(FullGCFiles, eSubTypes.Sec_GC, eSecScanType.ChromeFiles);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9Ib3JtQnJvd3NlckZpbGVzU2Nhbm4="), ex2);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9Ib3JtQnJvd3NlckZpbGVzU2Nhbg=="), ex);
            }
            finally
            {
                mFFFiles = null;
                this.lsFFFiles = null;
            }
        }

        /// <summary>
        /// Reads registry value names under the IE URL locations, keeps names that look like a host
        /// or address, and reports values whose data matches any listed string. The list becomes
        /// one alternation pattern, so entries "a.com" and "b.net" give "a\.com|b\.net". If loading
        /// fails the method returns before touching the registry.
        /// </summary>
        public bool InternetExplorerScanner()
        {
            var result = false;

            try
            {
                if (!this.oDataLoader.FilldataFromDB<string>(ref this.lsIEUrls, eSecScanType.IEUrls, false))
                {
                    return false;
                }

                var filterPattern = "";
                this.lsIEUrls.ForEach(new Action<string>(x =>
                {
                    // Regex.Escape keeps dots and other metacharacters in entries literal; each
                    // entry is followed by a separator that is trimmed below.
                    filterPattern = filterPattern + @"" + Regex.Escape(x) + @"|";
                }));

                // Drops the trailing separator; an empty list leaves an empty pattern, Substring
                // then throws, and the section ends in the catch with nothing scanned.
                filterPattern = filterPattern.Substring(0, filterPattern.Length - 1);
                // No RegexOptions are given, so matching is case-sensitive, and IsMatch succeeds
                // on a match anywhere in the data.
                var regex_ExstScanHive = new Regex(filterPattern);

                var rgxTxt = @"\.([aA-zZ]{2,5}/|[0-9]{0,3}\.[0-9]{0,3}\.[0-9]{0,3}\.[0-9]{0,3})";
                var regex_UpdtScanHive = new Regex(rgxTxt, RegexOptions.Compiled);

                Action<cRegMainLight.ROOT_KEY, string, RegOperations.eRegWow64Options> ScanKeyAction;
                // Opens the hive in the 32-bit view when asked for KEY_WOW64_32KEY and in the
                // 64-bit view otherwise; a missing subkey gives null and is skipped.
                ScanKeyAction = (root, subKey, oView) => {

                    var rKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(root), (oView == RegOperations.eRegWow64Options.KEY_WOW64_32KEY ? RegistryExtensions.RegistryHiveType.X86 : RegistryExtensions.RegistryHiveType.X64)).OpenSubKey(subKey);
                    if (rKey != null)
                    {
                        var scanValNames = rKey.GetValueNames().Select(X => X.ToLower()).Where(y => regex_UpdtScanHive.IsMatch(y)).ToList();
                        scanValNames.ForEach(valName =>
                        {
                            // Convert.ToString turns a null value into an empty string, which the
                            // IsNullOrEmpty test below then skips.
                            var urldata = Convert.ToString(rKey.GetValue(valName));
                            if (this.ScanProgress != null)
                            {
                                this.ScanProgress(root.ToString() + @"" + subKey + @"" + valName + @"" + urldata, eSecScanType.IEUrls);
                            }

                            if (!string.IsNullOrEmpty(urldata) && regex_ExstScanHive.IsMatch(urldata))
                            {
                                // Carrying Data makes DeleteRegistry overwrite this value with
                                // DEFAULT_VALUEDATE_TOREPLACE instead of deleting it;
                                // Registry32BitView records which view to reopen.
                                var mScanResult = new ScanResult
                                {
                                    Root = root,
                                    Key = subKey,
                                    Value = valName,
                                    Data = urldata,
                                    SubCategory = eSubTypes.Sec_IE,
                                    secScanType = eSecScanType.IEUrls,
                                    Registry32BitView = (oView == RegOperations.eRegWow64Options.KEY_WOW64_32KEY)
                                };
                                this.AddFoundResult(mScanResult, eSecScanType.IEUrls);
                            }
                        });
                    }
                };

                // HKCU and HKLM locations are read in the 64-bit view; each location first checks
                // for cancellation.
                cScanLocations.LS_HKCU_IEUrlLoc.ForEach(new Action<string>(subKey =>
                {
                    if (this.oWorker.CancellationPending)
                    {
                        this.oWorker.CancelAsync();
                    }
                    else
                    {
                        ScanKeyAction(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, subKey, RegOperations.eRegWow64Options.KEY_WOW64_64KEY);
                    }
                }));

                cScanLocations.LS_HKLM_IEUrlLoc.ForEach(new Action<string>(subKey =>
                {
                    if (this.oWorker.CancellationPending)
                    {
                        this.oWorker.CancelAsync();
                    }
                    else
                    {
                        ScanKeyAction(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, subKey, RegOperations.eRegWow64Options.KEY_WOW64_64KEY);
                    }
                }));

                // The extra HKLM list is read in the 32-bit view only on AMD64 machines.
                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                {
                    cScanLocations.LS_HKLM64_IEUrlLoc.ForEach(new Action<string>(subKey =>
                    {
                        if (this.oWorker.CancellationPending)
                        {
                            this.oWorker.CancelAsync();
                        }
                        else
                        {
                            ScanKeyAction(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, subKey, RegOperations.eRegWow64Options.KEY_WOW64_32KEY);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9JbnRlcm5ldEN4cGxyU2Nhbm4="), ex);
            }

            return result;
        }

        /// <summary>
        /// Appends subKey to each base location, adding a backslash unless the location already
        /// ends in one or in "/", then checks the joined path with CheckRegistryExists in the
        /// chosen view. "Software\Classes\CLSID" and "Foo" give "Software\Classes\CLSID\Foo", while
        /// "Software\" and "Foo" give "Software\Foo".
        /// </summary>
        public void ScanSubKeyAction(List<string> lsLocation, eSecScanType scanType, eSubTypes subCategory, cRegMainLight.ROOT_KEY root, string subKey, bool bScanin32BitView)
        {
            try
            {
                var oRegView = RegOperations.eRegWow64Options.KEY_WOW64_64KEY;
                if (bScanin32BitView)
                {
                    oRegView = RegOperations.eRegWow64Options.KEY_WOW64_32KEY;
                }

                lsLocation.ForEach(new Action<string>(key =>
                {
                    string sPath = string.Empty;

                    // A subKey holding "|name" is passed through unchanged, so CheckRegistryExists
                    // tests that value rather than the key.
                    if (!key.EndsWith(@"\") && !key.EndsWith(@"/"))
                    {
                        sPath = key + @"\" + subKey;
                    }
                    else {
                        sPath = key + subKey;
                    }

                    CheckRegistryExists(root, sPath, scanType, subCategory, oRegView);
                    if (this.ScanProgress != null)
                    {
                        // Progress is raised after the check and shows the root's enum name joined
                        // to the path.
                        this.ScanProgress(root.ToString() + @"\" + sPath, scanType);
                    }
                }));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9TY2FuU3ViS2V5QWN0aW9u"), ex);
            }
        }

        /// <summary>
        /// Checks whether a key exists, or a value when regkeyval has the form "key|name", and
        /// records what it finds. "Software\Foo|Bar" is split into key "Software\Foo" and value
        /// "Bar"; with more than one bar only the first two parts are used. Results from the 32-bit
        /// view are marked Registry32BitView so DeleteRegistry reopens that view; the default view
        /// goes through oRegMain.
        /// </summary>
        public void CheckRegistryExists(cRegMainLight.ROOT_KEY root, string regkeyval, eSecScanType oType, eSubTypes subCategory, RegOperations.eRegWow64Options oView = RegOperations.eRegWow64Options.KEY_WOW64_64KEY)
        {
            try
            {
                // Cancellation here stops only this check; callers looping over locations go on
                // calling and each call returns at once.
                if (this.oWorker.CancellationPending)
                {
                    this.oWorker.CancelAsync();
                }
                else
                {
                    var valNameOnly = string.Empty;
                    var keyOnly = regkeyval;

                    if (regkeyval.IndexOf('|') > -1)
                    {
                        var regsplit = regkeyval.Split('|');
                        keyOnly = regsplit[0];
                        valNameOnly = regsplit[1];
                    }

                    if (oView == RegOperations.eRegWow64Options.KEY_WOW64_32KEY)
                    {
                        // OpenSubKey with false opens the key read-only; a missing key gives null,
                        // which both branches below test.
                        var rKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(root), RegistryExtensions.RegistryHiveType.X86).OpenSubKey(keyOnly, false);
                        // An empty value name means the entry stands for the key itself, so an
                        // existing key is recorded without a Value.
                        if (string.IsNullOrEmpty(valNameOnly))
                        {
                            if (rKey != null)
                            {
                                ScanResult oData = new ScanResult
                                {
                                    Root = root,
                                    Key = keyOnly,
                                    secScanType = oType,
                                    SubCategory = subCategory,
                                    Registry32BitView = true
                                };
                                this.AddFoundResult(oData, oType);
                            }
                        }
                        else if (rKey != null && rKey.GetValue(valNameOnly) != null)
                        {
                            ScanResult oData = new ScanResult
                            {
                                Root = root,
                                Key = keyOnly,
                                Value = valNameOnly,
                                secScanType = oType,
                                SubCategory = subCategory,
                                Registry32BitView = true
                            };
                            this.AddFoundResult(oData, oType);
                        }
                        rKey = null;
                    }
                    else if (string.IsNullOrEmpty(valNameOnly))
                    {
                        // Without a value name only the key's existence is checked, again leaving
                        // Value empty so deletion treats it as a whole key.
                        if (this.oRegMain.KeyExists(root, keyOnly))
                        {
                            ScanResult oData = new ScanResult
                            {
                                Root = root,
                                Key = keyOnly,
                                secScanType = oType,
                                SubCategory = subCategory
                            };
                            this.AddFoundResult(oData, oType);
                        }
                    }
                    else if (this.oRegMain.ValueExists(root, keyOnly, valNameOnly))
                    {
                        ScanResult oData = new ScanResult
                        {
                            Root = root,
                            Key = keyOnly,
                            Value = valNameOnly,
                            secScanType = oType,
                            SubCategory = subCategory
                        };
                        this.AddFoundResult(oData, oType);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9DaGVja1JlZ2lzdHJ5RXhpc3Rz"), ex);
            }
        }

        /// <summary>
        /// Removes each given result with the routine for its scan type and stores the outcome in
        /// Cleaned as 1 or 0. CleanInitiated gets the total, or 0 for a null list; a null list then
        /// makes All throw, which is logged, and CleanCompleted still fires from finally with
        /// GlobalObjects.ISREBOOTCLEANINGREQUIRED.
        /// </summary>
        public void CleanFoundMalwares(IEnumerable<ScanResult> LsDetectedItems, ref int nCurrrentCount)
        {
            var nCurrentItemCount = 0;

            try
            {
                if (this.CleanInitiated != null)
                {
                    int totalItems = 0;
                    if (LsDetectedItems != null)
                    {
                        totalItems = LsDetectedItems.Count<ScanResult>();
                    }
                    this.CleanInitiated(true, totalItems);
                }

                LsDetectedItems.All(mItem =>
                {
                    // Blocks this thread in 250 ms steps while PauseClean is set; another thread
                    // has to clear it for cleaning to go on.
                    while (this.PauseClean)
                    {
                        Thread.Sleep(250);
                    }
                    // Returning false makes Enumerable.All stop, so StopClean ends the run before
                    // the next item and leaves the remaining items' Cleaned untouched.
                    if (this.StopClean)
                    {
                        return false;
                    }
                    if (this.CleanProgress != null)
                    {
                        // The pre-increment sits inside the handler check, so reported indexes run
                        // 1, 2, 3 and the event fires before the item is cleaned.
                        this.CleanProgress(++nCurrentItemCount, mItem);
                    }
                    // Software, key and value, CLSID, product and IE results go to DeleteRegistry;
                    // Chrome extensions are removed as folders, Chrome and Firefox files as files,
                    // and Firefox extensions through DeleteMainFile with its flag set.
                    switch (mItem.secScanType)
                    {
                        case eSecScanType.Files:
                            mItem.Cleaned = (this.DeleteMainFile(mItem, false) ? 1 : 0);
                            break;
                        case eSecScanType.Folders:
                            mItem.Cleaned = (this.DeleteMainFolder(mItem) ? 1 : 0);
                            break;
                        case eSecScanType.Services:
                            mItem.Cleaned = (this.DeleteService(mItem) ? 1 : 0);
                            break;
                        case eSecScanType.Softwares:
                        case eSecScanType.RegKeyVal:
                        case eSecScanType.RegCLSID:
                        case eSecScanType.IEUrls:
                        case eSecScanType.Products:
                            mItem.Cleaned = (this.DeleteRegistry(mItem) ? 1 : 0);
                            break;
                        case eSecScanType.Startuptasks:
                            mItem.Cleaned = (this.DeleteStartup(mItem) ? 1 : 0);
                            break;
                        case eSecScanType.ChromeExtensions:
                            mItem.Cleaned = (this.DeleteMainFolder(mItem) ? 1 : 0);
                            break;
                        case eSecScanType.ChromeFiles:
                        case eSecScanType.FireFoxFiles:
                            mItem.Cleaned = (this.DeleteMainFile(mItem, false) ? 1 : 0);
                            break;
                        case eSecScanType.FireFoxExtensions:
                            mItem.Cleaned = (this.DeleteMainFile(mItem, true) ? 1 : 0);
                            break;
                        default:
                            // A type with no delete routine is marked cleaned without any action.
                            mItem.Cleaned = 1;
                            break;
                    }
                    return true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9DbGVhbkZvdW5kTWFsd2FyZXM="), ex);
            }
            finally
            {
                if (this.CleanCompleted != null)
                {
                    this.CleanCompleted(GlobalObjects.ISREBOOTCLEANINGREQUIRED);
                }
            }
        }

        /// <summary>
        /// Rebuilds a cStartupItem from the fields MapFoundStartupItem stored and hands it to
        /// oStartupManager.DeleteItem, returning its answer, or false if anything throws. Registry
        /// kinds get a Location under HKEY_CURRENT_USER built from Key and use StartupName as the
        /// value name; the path comes from the result's FullPath.
        /// </summary>
        public bool DeleteStartup(ScanResult mItem)
        {
            bool flag = false;
            cStartupItem cStartupItem = null;
            try
            {
                // None and unknown kinds leave cStartupItem null, and that null is what DeleteItem
                // receives.
                switch (mItem.StartupType)
                {
                    case eStartupType.TaskSchedule:
                        cStartupItem = new cStartupItem
                        {
                            StartupType = mItem.StartupType,
                            Name = mItem.StartupName,
                            Location = eStartupType.TaskSchedule.ToString(),
                            Path = mItem.FullPath
                        };
                        break;
                    case eStartupType.RegistryDefault_64_32_view:
                    case eStartupType.Registry32View:
                        cStartupItem = new cStartupItem
                        {
                            StartupType = mItem.StartupType,
                            Name = mItem.StartupName,
                            ValueName = mItem.StartupName,
                            Location = string.Format(@"HKEY_CURRENT_USER\{0}", mItem.Key),
                            Path = mItem.FullPath
                        };
                        break;
                    case eStartupType.StartupFolder:
                        cStartupItem = new cStartupItem
                        {
                            StartupType = mItem.StartupType,
                            Name = mItem.StartupName,
                            Location = eStartupType.TaskSchedule.ToString(),
                            Path = mItem.FullPath
                        };
                        break;
                    case eStartupType.None:
                        break;
                    default:
                        break;
                }
                flag = this.oStartupManager.DeleteItem(cStartupItem, false, true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9EZWxldGVTdGFydHVw"), ex);
            }
            return flag;
        }

        /// <summary>
        /// Opens the result's key writable, then: with no value name it calls DeleteSubKeyTree,
        /// with a value name and Data it overwrites the value, and with only a value name it
        /// deletes the value. It returns true whenever no exception occurs, so a key that no longer
        /// exists counts as cleaned.
        /// </summary>
        public bool DeleteRegistry(ScanResult oData)
        {
            bool flag = false;
            RegistryKey regKey = null;
            try
            {
                // The 32-bit view is chosen only on AMD64 machines for results found there; every
                // other result opens its key through the root key object.
                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64 && oData.Registry32BitView)
                {
                    regKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oData.Root), ((oData.Registry32BitView ? RegistryExtensions.RegistryHiveType.X86 : RegistryExtensions.RegistryHiveType.X64))).OpenSubKey(oData.Key, true);
                }
                else
                {
                    regKey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(oData.Root).OpenSubKey(oData.Key, true);
                }

                if (regKey != null)
                {
                    if (string.IsNullOrEmpty(oData.Value))
                    {
                        regKey.DeleteSubKeyTree("");
                    }
                    else if (!string.IsNullOrEmpty(oData.Value) && !string.IsNullOrEmpty(oData.Data))
                    {
                        // Only results that carry Data, such as IE URL values, reach this branch;
                        // the value is kept but its data is replaced.
                        regKey.SetValue(oData.Value, this.DEFAULT_VALUEDATE_TOREPLACE);
                    }
                    else if (!string.IsNullOrEmpty(oData.Value))
                    {
                        regKey.DeleteValue(oData.Value);
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9EZWxldGVSZWdpc3RyeVVzZXJEZXNjS2V5RGJBbHJlYWR5Q2xlYW5lZA=="), new object[]
                        {
                            oData.Root,
                            oData.Key,
                            oData.Value
                        });
                    }
                }
                // Reached also when regKey is null, so a key that cannot be opened is reported as
                // cleaned.
                flag = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9EZWxldGVSZWdpc3RyeQ=="), ex);
            }
            return flag;
        }

        /// <summary>
        /// Splits the entry at its first backslash into root text and a subkey, so
        /// "HKEY_CURRENT_USER\Software\Foo|Bar" gives "HKEY_CURRENT_USER" and "Software\Foo|Bar",
        /// then checks it in the default view. An entry with no backslash makes Substring throw,
        /// and it is logged and skipped.
        /// </summary>
        private void ScanRegKeyValItem(string key)
        {
            try
            {
                if (this.oWorker.CancellationPending)
                {
                    this.oWorker.CancelAsync();
                }
                else
                {
                    var root = cRegMainLight.GetRootKeyFromString(key.Substring(0, key.IndexOf(@"\")));
                    string subKey = key.Substring(key.IndexOf(@"\") + 1);

                    CheckRegistryExists(root, subKey, eSecScanType.RegKeyVal, eSubTypes.Sec_Registry);

                    if (this.ScanProgress != null)
                    {
                        // Progress shows the raw entry after its check, including any "|name"
                        // suffix.
                        this.ScanProgress(key, eSecScanType.RegKeyVal);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW0zc3RyaW5ncmVna2V5dmFs"), ex);
            }
        }

        /// <summary>
        /// Looks the name up under the HKCU and HKLM CLSID location lists in the default view and,
        /// on AMD64, under the extra HKLM list in the 32-bit view.
        /// </summary>
        private void ScanRegCLSIDItem(string xKey)
        {
            try
            {
                if (this.oWorker.CancellationPending)
                {
                    this.oWorker.CancelAsync();
                }
                else
                {
                    ScanSubKeyAction(cScanLocations.Ls_HKCU_GUID_Keys, eSecScanType.RegCLSID, eSubTypes.Sec_Registry, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, xKey, false);
                    ScanSubKeyAction(cScanLocations.Ls_HKLM_GUID_Keys, eSecScanType.RegCLSID, eSubTypes.Sec_Registry, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, xKey, false);
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                    {
                        ScanSubKeyAction(cScanLocations.Ls_HKLM64_GUID_Keys, eSecScanType.RegCLSID, eSubTypes.Sec_Registry, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, xKey, true);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW0zc3RyaW5ncmVnY2xzaWRfZXh0"), ex);
            }
        }

        /// <summary>
        /// Same pattern as ScanRegCLSIDItem for product locations, only under HKLM, filed under the
        /// software subcategory.
        /// </summary>
        private void ScanProductItem(string xKey)
        {
            try
            {
                if (this.oWorker.CancellationPending)
                {
                    this.oWorker.CancelAsync();
                }
                else
                {
                    ScanSubKeyAction(cScanLocations.Ls_HKLM_ProductKeys, eSecScanType.Products, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, xKey, false);
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                    {
                        ScanSubKeyAction(cScanLocations.Ls_HKLM64_ProductKeys, eSecScanType.Products, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, xKey, true);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW0zc3RyaW5ncHByb2R1Y3Q="), ex);
            }
        }

        /// <summary>
        /// Checks the HKCU and HKLM software locations in the default view, plus the extra HKLM
        /// list in the 32-bit view on AMD64.
        /// </summary>
        private void ScanSoftwareItem(string xSoftware)
        {
            try
            {
                if (this.oWorker.CancellationPending)
                {
                    this.oWorker.CancelAsync();
                }
                else
                {

                    ScanSubKeyAction(cScanLocations.LS_HKCU_SoftwareKeys, eSecScanType.Softwares, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, xSoftware, false);
                    ScanSubKeyAction(cScanLocations.Ls_HKLM_SoftwareKeys, eSecScanType.Softwares, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, xSoftware, false);
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                    {
                        ScanSubKeyAction(cScanLocations.Ls_HKLM64_SoftwareKeys, eSecScanType.Softwares, eSubTypes.Sec_Softwares, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, xSoftware, true);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(StringEncoderDecoder.Decode("VHNzY1NlY3VyaXR5U2Nhbm5lcl9BZGRGb3VuZEl0ZW0zc3RyaW5nc29mdHdhcmU="), ex);
            }
        }
    }
}
