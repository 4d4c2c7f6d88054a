/*
 * Coordinates a scan across registry, security, disk and driver areas. The constructor loads the
 * excluded registry names and sorts them longest first, creates the malware scanner and cleaner,
 * calls GetOSsystemRootDrive and GetLogicalDrives, builds the category table and compiles three
 * result-filter regexes. The table built by Map_MainCategories_with_results is what the two lookup
 * methods search; if it is missing or has no matching entry, they return None. AsyncScan runs
 * StartMainScan on a BackgroundWorker and raises ProcessCompleted only when a run was neither
 * cancelled nor faulted, while CancelProcessAsync or a failed scan cancels it. Pause and stop
 * flags set here are pushed down to the junk, security and driver scanners, and every custom event
 * accessor updates its backing delegate with a lock-free compare-and-exchange loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using BrileDor.SecBase;
using BrileDor.DriverEngine;

namespace BrileDor.Base
{
    public partial class MainScanner : cCleanerBase
    {
        private List<string> lsPendingNames = new List<string>();
        /// <summary>
        /// Excluded registry names as a non-generic ArrayList of strings. The constructor replaces
        /// it with a copy sorted longest first, so any code walking it in order meets a longer,
        /// more specific name before a shorter one it contains.
        /// </summary>
        private System.Collections.ArrayList alIgnoreRegNames = new System.Collections.ArrayList();
        private List<string> lsProcessedNames = new List<string>();

        #region Constructors and Some Events

        /// <summary>
        /// Instance field initializers, including the pattern strings and the four scanner objects
        /// at the end, run before this body, so the regexes built here already see their patterns.
        /// Every step sits in one try: an exception at any step is logged and the later steps are
        /// skipped. In that case members such as Data, the category table or the regexes do not get
        /// the values assigned here.
        /// </summary>
        public MainScanner()
        {
            try
            {
                //Get Reg Names to ignore
                alIgnoreRegNames = GetExcludedRegKeys();

                //order the list descending so longer to bit matched first
                List<string> orderedlist = new List<string>((IEnumerable<string>)alIgnoreRegNames.Cast<string>().ToList());

                // OrderByDescending is a stable sort, so names of equal length keep their loaded
                // order. For names of lengths 5, 12 and 8, the result is 12, 8, 5.
                orderedlist = orderedlist.OrderByDescending(sName => sName.Length).ToList(); ;

                //convet back to arraylist
                alIgnoreRegNames = new System.Collections.ArrayList(orderedlist.ToArray());

                orderedlist = null;

                //###### set the active security scan classes
                oMalwareScanner = new BrileDor.Base.SecScanner.cMalwareScanner();
                // The malware scanner created here is the one CancelProcessAsync interrupts when a
                // run is cancelled.
                oMalwareCleaner = new BrileDor.Base.SecCleaner.cMalwareCleaner();

                GetOSsystemRootDrive();
                GetLogicalDrives();

                // set empty List for Result Output
                Data = new List<ScanResult>();

                //Main Catagories to scan area (SecApp,Reg)
                Map_MainCategories_with_results();
                // Compiled makes construction slower in exchange for faster repeated matching.
                // None of the three uses IgnoreCase or anchors, so each is case-sensitive and
                // matches anywhere in the input text.
                rgxFilter = new Regex(sFilterPattern, RegexOptions.Compiled);
                rgxLinkName = new Regex(sLinkNamePattern, RegexOptions.Compiled);
                rgxDirectory = new Regex(sDirectoryPattern, RegexOptions.Compiled);

                // set this instance for the extra added utills ( Backup , export )
                oScanStatUtils = new BrileDor.Base.Scanner.cScanStatUtils();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers still get an object even
                // when setup stopped part way.
                GlobalObjects.AppLogger.LogException("MainScanner.New", ex);
                
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Start Clean Registry Erorrs event
        /// </summary>
        [Description("initiate clean registry errors")]
        public event delInitRegCleanErrors StartRegClean
        {
            // Lock-free subscribe: read the current delegate, combine it with the new handler and
            // publish the result only if the field still holds what was read. If another thread
            // changed it in between, CompareExchange returns that newer value and the loop retries
            // with it. For example, two threads both read null: the first stores A, and the second
            // sees A, loops, and stores A+B. Combine with a null current simply returns the new
            // handler.
            add
            {
                delInitRegCleanErrors current;
                delInitRegCleanErrors tmp = _StartRegClean;

                do
                {
                    current = tmp;
                    delInitRegCleanErrors combined = (delInitRegCleanErrors)System.Delegate.Combine(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _StartRegClean, combined, current);
                }
                while ((object)tmp != (object)current);
            }
            // Same loop for unsubscribing. Delegate.Remove returns the list unchanged when the
            // handler is absent and returns null when the last handler is removed, so the field
            // goes back to null once it is empty.
            remove
            {
                delInitRegCleanErrors current;
                delInitRegCleanErrors tmp = _StartRegClean;

                do
                {
                    current = tmp;
                    delInitRegCleanErrors reduced = (delInitRegCleanErrors)System.Delegate.Remove(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _StartRegClean, reduced, current);
                }
                while ((object)tmp != (object)current);
            }
        }

        /// <summary>
        /// Clean Registry Erorrs Progress event
        /// </summary>
        [Description("clean in progress")]
        public event delCleanErrorsProgress CleanInProgress
        {
            // Same compare-and-exchange subscription pattern as StartRegClean, applied to
            // _CleanInProgress.
            add
            {
                delCleanErrorsProgress current;
                delCleanErrorsProgress tmp = _CleanInProgress;

                do
                {
                    current = tmp;
                    delCleanErrorsProgress combined = (delCleanErrorsProgress)System.Delegate.Combine(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _CleanInProgress, combined, current);
                }
                while ((object)tmp != (object)current);
            }
            remove
            {
                delCleanErrorsProgress current;
                delCleanErrorsProgress tmp = _CleanInProgress;

                do
                {
                    current = tmp;
                    delCleanErrorsProgress reduced = (delCleanErrorsProgress)System.Delegate.Remove(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _CleanInProgress, reduced, current);
                }
                while ((object)tmp != (object)current);
            }
        }

        /// <summary>
        /// Clean Registry Erorrs End event
        /// </summary>
        [Description("clean completed")]
        public event delRegCompleteCleanErrors RegCleanComplete
        {
            // Same lock-free add and remove pattern, backed by _RegCleanComplete.
            add
            {
                delRegCompleteCleanErrors current;
                delRegCompleteCleanErrors tmp = _RegCleanComplete;

                do
                {
                    current = tmp;
                    delRegCompleteCleanErrors combined = (delRegCompleteCleanErrors)System.Delegate.Combine(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _RegCleanComplete, combined, current);
                }
                while ((object)tmp != (object)current);
            }
            remove
            {
                delRegCompleteCleanErrors current;
                delRegCompleteCleanErrors tmp = _RegCleanComplete;

                do
                {
                    current = tmp;
                    delRegCompleteCleanErrors reduced = (delRegCompleteCleanErrors)System.Delegate.Remove(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _RegCleanComplete, reduced, current);
                }
                while ((object)tmp != (object)current);
            }
        }


        /// <summary>
        /// Clean Events End event
        /// </summary>
        [Description("clean completed all sections")]
        public event delCompleteCleanErrors CompleteCleanAll
        {
            // Same lock-free add and remove pattern, backed by _CompleteCleanAll.
            add
            {
                delCompleteCleanErrors current;
                delCompleteCleanErrors tmp = _CompleteCleanAll;

                do
                {
                    current = tmp;
                    delCompleteCleanErrors combined = (delCompleteCleanErrors)System.Delegate.Combine(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _CompleteCleanAll, combined, current);
                }
                while ((object)tmp != (object)current);
            }
            remove
            {
                delCompleteCleanErrors current;
                delCompleteCleanErrors tmp = _CompleteCleanAll;

                do
                {
                    current = tmp;
                    delCompleteCleanErrors reduced = (delCompleteCleanErrors)System.Delegate.Remove(current, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _CompleteCleanAll, reduced, current);
                }
                while ((object)tmp != (object)current);
            }
        }

        /// <summary>
        /// Gets or sets the pause state.
        /// set the underling mutexs
        /// </summary>
        /// <value>
        /// The pause.
        /// </value>
        public bool PauseClean
        {
            get { return _PauseClean; }
            set
            {
                // The private field is written before the child scanners, so the getter reflects
                // the new value even if one of the child setters throws.
                _PauseClean = value;
                // A chained assignment hands the same value to all three child scanners; the
                // driver library calls its flag PauseInstall. The scanners are created by field
                // initializers, so they are non-null here unless reassigned.
                JunkScanner.PauseClean = oSecurityScanner.PauseClean = oDriverScanner.PauseInstall = value;
            }
        }

        /// <summary>
        /// Gets or sets the stop state.
        /// set the underling mutexs
        /// </summary>
        /// <value>
        /// The stop.
        /// </value>
        public bool StopClean
        {
            get { return _StopClean; }
            set
            {
                // As with PauseClean, the field is set first and the same value then flows to the
                // three child scanners; the driver library's flag is StopInstall.
                _StopClean = value;
                JunkScanner.StopClean = oSecurityScanner.StopClean = oDriverScanner.StopInstall = value;
            }
        }

        public bool IsDriverUpdateFailed { get { return _IsDriverUpdateFailed; } set { _IsDriverUpdateFailed = value; } }
        #endregion


        /// <summary>
        /// Setup category with a list of IDs and build a relationship to return results for scans run
        /// </summary>
        public void Map_MainCategories_with_results()
        {
            {
                // The list is rebuilt from scratch on every call, so calling again discards any
                // SelectedState changes made to earlier entries and restores every relation to
                // selected.
                try
                {
                    // Creat list of types to map (build relationships)
                    LsCatagory_Relations = new List<Scan_Type_Results>();

#region Interface mapping for reg results

                    //////// REGISTRY CONTROLS

                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlAppID });
                    // Nine relations share SubCatagory Control, one for each ResultType. Lookups
                    // by subcategory stop at the first match, which gives the same answer because
                    // all nine carry Reg_System.
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlProcServer });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlTypeLib });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlInterfaceType });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlInterfaceProxy });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlTypeHelp });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlTypeWin32 });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlClassSubOpen });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Control, ResultType = REG_RESULT_TYPE.ControlClassSubEdit });


                    //////////// Font
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Font, ResultType = REG_RESULT_TYPE.Font });

                    //////////// Help
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Help, ResultType = REG_RESULT_TYPE.Help });

                    //////////// Shared
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.Shared, ResultType = REG_RESULT_TYPE.Shared });

                    ///////////// Virtual Device
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.VirtualDev, ResultType = REG_RESULT_TYPE.Vdf });

                    ///////////// Deep Scan
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.DeepScan, ResultType = REG_RESULT_TYPE.DeepMs });
                    // Deep scan is the second subcategory with more than one result type, here
                    // two.
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_System, SubCatagory = eSubTypes.DeepScan, ResultType = REG_RESULT_TYPE.DeepSft });

                    ///////////// File History
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.CurrentUser, ResultType = REG_RESULT_TYPE.User });

                    // FileType_SoftwarePath groups six result types under
                    // Reg_Software_FileHistory, and StartMenu_Shortcuts below groups five more.
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.FileType_SoftwarePath, ResultType = REG_RESULT_TYPE.ControlClassSubExt });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.FileType_SoftwarePath, ResultType = REG_RESULT_TYPE.FullClsidEmptyRemoveKey });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.FileType_SoftwarePath, ResultType = REG_RESULT_TYPE.FullClassName });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.FileType_SoftwarePath, ResultType = REG_RESULT_TYPE.FullClsid });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.FileType_SoftwarePath, ResultType = REG_RESULT_TYPE.FullIcon });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.FileType_SoftwarePath, ResultType = REG_RESULT_TYPE.AppPaths });

                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.StartMenu_Shortcuts, ResultType = REG_RESULT_TYPE.HistoryExplorer });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.StartMenu_Shortcuts, ResultType = REG_RESULT_TYPE.HistoryLink });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.StartMenu_Shortcuts, ResultType = REG_RESULT_TYPE.HistoryMenu });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.StartMenu_Shortcuts, ResultType = REG_RESULT_TYPE.HistoryStart });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Software_FileHistory, SubCatagory = eSubTypes.StartMenu_Shortcuts, ResultType = REG_RESULT_TYPE.FileSystemShortcuts });

                    ///////////// Start up uninstall
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Start_uninstall, SubCatagory = eSubTypes.Startup, ResultType = REG_RESULT_TYPE.Startup });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Start_uninstall, SubCatagory = eSubTypes.SoundStart, ResultType = REG_RESULT_TYPE.SoundStart });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, MainCatagory = eBaseSections.Reg_Start_uninstall, SubCatagory = eSubTypes.Uninstall, ResultType = REG_RESULT_TYPE.Uninstall });

                    // At this point the list holds only the 30 registry relations: 9 control, 4
                    // single-entry system ones, 2 deep scan, 12 file history and 3 start-up and
                    // uninstall. Relations added afterwards are therefore never marked. Moving
                    // this call further down would mark security, disk and driver relations as
                    // well.
                    LsCatagory_Relations.ForEach(oRelation => oRelation.MarkAsRegistryCategory());

#endregion
                   
#region interface Mapping for secutity results

                    ////// SECURITY

                    // Security - Browser
                    //Firefox
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Browsers, SubCatagory = eSubTypes.Sec_FF, SecSubCatagory = BrileDor.SecBase.eSecScanType.FireFoxExtensions });
                    // Security relations set SuperCatagory explicitly and identify their scan with
                    // SecSubCatagory rather than ResultType; this region adds 13 of them.
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Browsers, SubCatagory = eSubTypes.Sec_FF, SecSubCatagory = BrileDor.SecBase.eSecScanType.FireFoxFiles });
                    //chrome
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Browsers, SubCatagory = eSubTypes.Sec_GC, SecSubCatagory = BrileDor.SecBase.eSecScanType.ChromeExtensions });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Browsers, SubCatagory = eSubTypes.Sec_GC, SecSubCatagory = BrileDor.SecBase.eSecScanType.ChromeFiles });
                    //ie
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Browsers, SubCatagory = eSubTypes.Sec_IE, SecSubCatagory = BrileDor.SecBase.eSecScanType.IEUrls });
 
                    //// Security Filefolder
                    // File Folders
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Filefolder, SubCatagory = eSubTypes.Sec_File_Folders, SecSubCatagory = BrileDor.SecBase.eSecScanType.Files });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Filefolder, SubCatagory = eSubTypes.Sec_File_Folders, SecSubCatagory = BrileDor.SecBase.eSecScanType.Folders });

                    /// Security Registry
                    //registry
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Registry, SubCatagory = eSubTypes.Sec_Registry, SecSubCatagory = BrileDor.SecBase.eSecScanType.RegKeyVal });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Registry, SubCatagory = eSubTypes.Sec_Registry, SecSubCatagory = BrileDor.SecBase.eSecScanType.RegCLSID });
                    //softwares
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Registry, SubCatagory = eSubTypes.Sec_Softwares, SecSubCatagory = BrileDor.SecBase.eSecScanType.Softwares });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Registry, SubCatagory = eSubTypes.Sec_Softwares, SecSubCatagory = BrileDor.SecBase.eSecScanType.Products });


                    //// Security Startup
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Startup, SubCatagory = eSubTypes.Sec_Startup, SecSubCatagory = BrileDor.SecBase.eSecScanType.Startuptasks });

                    //// Security Services
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.Security, MainCatagory = eBaseSections.Security_Services, SubCatagory = eSubTypes.Sec_Services, SecSubCatagory = BrileDor.SecBase.eSecScanType.Services });
#endregion

#region interface Mapping for Disk results
                    
                    /////// Disk in Junk Clean
                    //Logfiles
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Junk_Cleaner, SubCatagory = eSubTypes.Disk_LogFilesActivityTrace });

                    ////Temp and cache
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true , SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Junk_Cleaner, SubCatagory = eSubTypes.Disk_TempFiles });
                    // Disk relations carry neither ResultType nor SecSubCatagory, so only their
                    // SubCatagory tells them apart; eight are added across junk and privacy
                    // cleaning.
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true , SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Junk_Cleaner, SubCatagory = eSubTypes.Disk_ThumbCache });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true , SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Junk_Cleaner, SubCatagory = eSubTypes.Disk_WPFFont });

                    //////// Disk Privacy
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Privacy_Cleaner, SubCatagory = eSubTypes.Disk_CGTrace });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Privacy_Cleaner, SubCatagory = eSubTypes.Disk_FFTrace });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Privacy_Cleaner, SubCatagory = eSubTypes.Disk_IETrace });
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.DiskSpeedup, MainCatagory = eBaseSections.Disk_Privacy_Cleaner, SubCatagory = eSubTypes.Disk_System });

#endregion

                    // The single driver relation completes the table at 52 entries. Driver_Scan
                    // resolves to Driver_Scan_System and DriverScan in the lookups below.
                    LsCatagory_Relations.Add(new Scan_Type_Results {  SelectedState = true, SuperCatagory = eSuperSections.DriverScan, MainCatagory = eBaseSections.Driver_Scan_System, SubCatagory = eSubTypes.Driver_Scan });
                }
                catch (Exception ex)
                {
                    // After a failure part way through, LsCatagory_Relations keeps only the
                    // entries added before the exception. Those entries remain visible to the
                    // lookup methods.
                    GlobalObjects.AppLogger.LogException("MainScanner.Map_MainCategories_with_results",
                                                                       ex);
                }
            }
        }

        /// <summary>
        /// Gets the main type fom sub category.
        /// </summary>
        /// <param name="oTypeToCheck">The o type to check.</param>
        /// <returns></returns>
        public eBaseSections GetMainCategoryfomSubCategory (eSubTypes oTypeToCheck)
        {
            Scan_Type_Results ooS_T_R = null;

            // If LsCatagory_Relations is null, FirstOrDefault throws ArgumentNullException; that
            // lands in the catch and also yields None.
            try
            {
                // In this table each subcategory sits under only one main section, so the first
                // match is enough. For example, Disk_ThumbCache gives Disk_Junk_Cleaner and
                // Sec_Startup gives Security_Startup.
                ooS_T_R =  LsCatagory_Relations.FirstOrDefault(oRelation => oRelation.SubCatagory == oTypeToCheck);

                // A subcategory with no relation, such as one never added to the table, yields
                // None rather than a default section.
                return ( ooS_T_R != null ) ? ooS_T_R.MainCatagory : eBaseSections.None;
            }
            catch(Exception)
            {
                // nothing to do
                return eBaseSections.None;
            }
            finally
            {
                ooS_T_R = null;
            }
        }

        /// <summary>
        /// Gets the security main type fom sub category.
        /// </summary>
        /// <param name="oTypeToCheck">The o type to check.</param>
        /// <returns></returns>
        public eSuperSections GetSuperCategoryfomSubCategory(eSubTypes oTypeToCheck)
        {
            Scan_Type_Results ooS_T_R = null;

            try
            {
                // Uses the same first-match search: Disk_ThumbCache gives DiskSpeedup and Sec_FF
                // gives Security. Registry relations do not set SuperCatagory in their
                // initializers, so for a subcategory such as Font the result is whatever
                // SuperCatagory holds after construction and MarkAsRegistryCategory.
                ooS_T_R = LsCatagory_Relations.FirstOrDefault(oRelation => oRelation.SubCatagory == oTypeToCheck);

                return (ooS_T_R != null) ? ooS_T_R.SuperCatagory : eSuperSections.None;
            }
            catch (Exception)
            {
                // nothing to do
                return eSuperSections.None;
            }
            finally
            {
                ooS_T_R = null;
            }
        }

        #region BackGround Worker
        /// <summary>
        /// Same lock-free pattern as the other events; the local _BuildProcessAsyncCompleted plays
        /// the role of the value read before each exchange.
        /// </summary>
        public event ProcessCompletedEventHandler ProcessCompleted
        {
            add
            {
                ProcessCompletedEventHandler _BuildProcessAsyncCompleted;
                ProcessCompletedEventHandler tmp = _ProcessCompleted;

                do
                {
                    _BuildProcessAsyncCompleted = tmp;
                    ProcessCompletedEventHandler value2 = (ProcessCompletedEventHandler)System.Delegate.Combine(_BuildProcessAsyncCompleted, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _ProcessCompleted, value2, _BuildProcessAsyncCompleted);
                }
                while ((object)tmp != (object)_BuildProcessAsyncCompleted);
            }
            remove
            {
                ProcessCompletedEventHandler _BuildProcessAsyncCompleted;
                ProcessCompletedEventHandler tmp = _ProcessCompleted;

                do
                {
                    _BuildProcessAsyncCompleted = tmp;
                    ProcessCompletedEventHandler value2 = (ProcessCompletedEventHandler)System.Delegate.Remove(_BuildProcessAsyncCompleted, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _ProcessCompleted, value2, _BuildProcessAsyncCompleted);
                }
                while ((object)tmp != (object)_BuildProcessAsyncCompleted);
            }
        }

        /// <summary>
        /// Each call replaces the worker. ResetAsync disposes an existing one, which raises its
        /// Disposed event and runs the handler below; that handler unhooks DoWork and
        /// RunWorkerCompleted and clears the field before a fresh worker is built.
        /// </summary>
        public void AsyncScan()
        {
            try
            {
                if (_oProcessAsyncBackgroundWorker != null)
                {
                    //Grab exiting resources
                    ResetAsync();
                }

                _oProcessAsyncBackgroundWorker = new BackgroundWorker();
                // CancelProcessAsync depends on this, because BackgroundWorker.CancelAsync throws
                // InvalidOperationException when cancellation support is off.
                _oProcessAsyncBackgroundWorker.WorkerSupportsCancellation = true;
                _oProcessAsyncBackgroundWorker.DoWork += new DoWorkEventHandler(ProcessAsyncBackgroundWorker_DoWork);
                _oProcessAsyncBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ProcessAsyncBackgroundWorker_RunWorkerCompleted);
                // Hooking Disposed lets ResetAsync release the worker through the handler, so the
                // event unhooking happens in one place.
                _oProcessAsyncBackgroundWorker.Disposed += new EventHandler(_oProcessAsyncBackgroundWorker_Disposed);

                // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised through the
                // SynchronizationContext that is current when this call is made, which is the UI
                // thread when it is started from one.
                _oProcessAsyncBackgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.StartAsyncOperation", ex);
            }
        }

        /// <summary>
        /// Once this runs, _oProcessAsyncBackgroundWorker is null, so CancelProcessAsync does
        /// nothing until AsyncScan creates another worker.
        /// </summary>
        public void _oProcessAsyncBackgroundWorker_Disposed(object sender, EventArgs e)
        {
            try
            {
                _oProcessAsyncBackgroundWorker.DoWork -= new DoWorkEventHandler(ProcessAsyncBackgroundWorker_DoWork);
                _oProcessAsyncBackgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(ProcessAsyncBackgroundWorker_RunWorkerCompleted);

                //Release the background worker
                _oProcessAsyncBackgroundWorker = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner._oProcessAsyncBackgroundWorker_Disposed", ex);
            }
        }

        /// <summary>
        /// Cancellation acts on three fronts: CancelAsync sets CancellationPending for DoWork, the
        /// malware scanner's quick scan is interrupted, and Stop is set to 1. Nothing happens when
        /// no worker exists.
        /// </summary>
        public void CancelProcessAsync()
        {
            try
            {
                if (_oProcessAsyncBackgroundWorker != null)
                {
                    _oProcessAsyncBackgroundWorker.CancelAsync();
                    oMalwareScanner.InterruptQuickScan();

                    //Tell the scan to stop
                    Stop = 1;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.StopAsyncScan", ex);
            }
        }

        public void ResetAsync()
        {
            try
            {
                if (_oProcessAsyncBackgroundWorker != null)
                    _oProcessAsyncBackgroundWorker.Dispose();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.ResetAsyncOperation", ex);
            }
        }

        public void ProcessAsyncBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The && short-circuits, so StartMainScan is not started when cancellation was
                // already requested. When the scan returns false, the run cancels itself, which
                // sets CancellationPending for the check below.
                if (!_oProcessAsyncBackgroundWorker.CancellationPending && !StartMainScan())
                {
                    CancelProcessAsync();
                }

                if (_oProcessAsyncBackgroundWorker.CancellationPending)
                {
                    // Setting e.Cancel makes Cancelled true in the completion arguments, and that
                    // is what stops ProcessCompleted from being raised for this run.
                    e.Cancel = true;
                }
            }
            catch (AsyncException ex)
            {
                // Only AsyncException is caught here. Any other exception escapes to
                // BackgroundWorker, which stores it in e.Error, and the completion handler then
                // skips ProcessCompleted.
                GlobalObjects.AppLogger.LogException("MainScanner.ProcessAsyncBackgroundWorker_DoWork", ex);
            }
        }

        private void ProcessAsyncBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // ProcessCompleted fires only for a run that was neither cancelled nor faulted.
                // Listeners get this scanner as sender and the worker's own completion arguments.
                if (e.Cancelled == false && e.Error == null)
                {
                    if (_ProcessCompleted != null)
                    {
                        _ProcessCompleted(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainScanner.ProcessAsyncBackgroundWorker_RunWorkerCompleted",
                                                                   ex);
            }
        }
#endregion

        #region Variables

        ///// Active Filters
        string sFilterPattern = @"(disabled)|(Valid file on|File does not exist)|(  Action:  ) ";

        /// <summary>
        /// Action Regular Expression
        /// </summary>
        string sLinkNamePattern = @"HistorykeyLink_name#  ";
        /// <summary>
        /// The alternatives are separated by the pipe character, and without
        /// IgnorePatternWhitespace every space is literal. Each of the four therefore matches only
        /// text with the same prefix, the exact run of spaces and the directory name, including the
        /// padding spaces that follow it.
        /// </summary>
        string sDirectoryPattern = @"HistorykeyLink_name#    CommonDirectory                    | HistorykeyLink_name#    WOW6432_CommonDirectory                    | HistorykeyLink_name#   UserDirectory                    | HistorykeyLink_name#    WOW6432_UserDirectory                    ";

        public cRegMainLight _cLightning = new cRegMainLight();
        /// <summary>
        /// Field initializers create these scanners before the constructor body runs, so PauseClean
        /// and StopClean can forward their flags to them right after construction.
        /// </summary>
        public BrileDor.SecBase.SecurityScanner oSecurityScanner = new BrileDor.SecBase.SecurityScanner();
        public BrileDor.JunkBase.cJunkPrivacyScanner JunkScanner = new BrileDor.JunkBase.cJunkPrivacyScanner();
        public BrileDor.DriverEngine.DriverClassLibrary oDriverScanner = new BrileDor.DriverEngine.DriverClassLibrary();

        #endregion
    }
}
