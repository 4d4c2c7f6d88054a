/*
 * Connects a scanner's callbacks to the screen. It turns each event into property changes on
 * _scanViewModel or _cleanProgressArgs, and StartScanNow is the entry point that starts a security
 * scan. StartScanNow prepares shared state in a set order: it creates the scanner if needed, stops
 * sounds, locks tab navigation and raises SCAN_RUNNING. It then clears old data, sets parameters
 * and wires delegates, and only then calls AsyncScan. Every method catches and logs its own
 * exceptions, so a failed UI update is never passed back to the caller. The clean-progress
 * handlers do nothing while _cleanProgressArgs is null, and they report each stage through
 * UpdateCleanProgress.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

using System.IO;
using Microsoft.Win32;


using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Settings;

using System.Speech.Synthesis;
using BrileDor.SecBase;
using BrileDor.Upgrader;

using BrileDor.Base.SecScanner;
using BrileDor.Utility;


namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Empties the results collected by the previous scan so a new scan starts with no old
        /// items. If oMainScanner itself is null, the resulting exception is caught and logged, not
        /// thrown.
        /// </summary>
        public void ResetVars()
        {
            try
            {
                // A null Data collection is skipped rather than cleared.
                if (oMainScanner.Data != null)
                    oMainScanner.Data.Clear();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ResetVars", ex);
            }
        }


        /// <summary>
        /// IPC marks the scan as maintenance; every step is guarded by one catch, which on a failure
        /// part way clears SCAN_RUNNING and enables the tab navigation again.
        /// </summary>
        internal void StartScanNow(bool IPC = false)
        {
            try
            {
                // An existing scanner is reused, which is why ResetVars must clear its old data
                // further down.
                if (oMainScanner == null)
                    oMainScanner = new MainScanner();

                // Cleared on every manual or IPC start, before any step that can fail.
                GlobalObjects.IsReminderCheck = false;

                //Stop system sound if it clean when schedule
                cSoundManager.StopSystemSound();                

                //Disable Menu navigation before scanning
                MainViewController.MainTabViewChanging(false);
                
                //Stop the Scan in IPC - Hack
                bIsMaintenance = IPC;

                //Update the clean running
                GlobalObjects.SCAN_RUNNING = true;

                // The tray animation begins before setup, so it already shows scanning if a later
                // step throws.
                AnimateShellTray(StringLoader.GetString("CMD_SCANNING"));

                // Must run before SetScanParams and CreateDelegates so that stale results are gone
                // before the new scan is configured.
                ResetVars();                

                SetScanParams();

                // Runs before AsyncScan so that parameters and handlers are in place when the scan
                // begins; the schedule step in between only runs when the user has not deleted the
                // schedule, and it sets the next run seven days from now.
                CreateDelegates();

                //Create Next Schedule
                if(!GlobalObjects.IsScheduleDeletByUser())
                    GlobalObjects.oTaskScheduler.CreateWeeklySchedule(DateTime.Now.AddDays(7));

                // The verbose log line below is written as soon as this call returns.
                oMainScanner.AsyncScan();

                GlobalObjects.AppLogger.WriteLogVerbose("Scan Completed");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Scan Exception", ex);

                // Undoes only the flag and the navigation lock. On success neither is reset here,
                // so both stay in the scanning state after this method returns.
                GlobalObjects.SCAN_RUNNING = false;
                MainViewController.MainTabViewChanging(true);
            }
            finally
            {
                // Runs on both the success and the failure path.
                MemoryManagement.FlushMemory();
            }
        }

        #region COMMON

        /// <summary>
        /// Shows the generic started texts before any category has been reported.
        /// </summary>
        private void oMainScanner_OnScanStartedEvent()
        {
            try
            {
                _scanViewModel.ScanSectionText = StringLoader.GetString("MSG_SCAN_STARTED");
                _scanViewModel.CurrentScanPath = StringLoader.GetString("MSG_STARTING_SCAN");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnScanStartedEvent", ex);
            }
        }


        /// <summary>
        /// iSection is not used: the category shown is always the first non-null entry in
        /// LsCatagory_Relations. If there is no such entry, _Catogory is null, the first assignment
        /// throws, and the exception is logged with nothing updated.
        /// </summary>
        private void oMainScanner_ScanCategoryStarted(int iSection)
        {
            try
            {
                Scan_Type_Results _Catogory =
                    oMainScanner.LsCatagory_Relations.FirstOrDefault(x => (x != null));

                _scanViewModel.MainScanSection = _Catogory.MainCatagory;
                _scanViewModel.eSecurityScanStatus = cUIEnum.eScanStatus.ScanStarted;
                _scanViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_Catogory.SubCatagory));
                _scanViewModel.CurrentScanPath = StringLoader.GetString("MSG_STARTING_SCAN");
                _scanViewModel.ScanSubSection = _Catogory.SubCatagory;

                // Opens the Security row in the scan details with the same section value that
                // OnSecurityScanCompleted later closes.
                _scanViewModel.SetScanDetailsStart(cEnumsAll.eFreeCleanSection.Security);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainViewController_ScanCategoryStarted", ex);
            }
        }





        /// <summary>
        /// eScanType is ignored; the path is shown exactly as the scanner reports it.
        /// </summary>
        private void oMainScanner_ScanCurrentPath(string sPath, eSecScanType eScanType)
        {
            try
            {
                _scanViewModel.CurrentScanPath = sPath;                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_ScanCurrentPath", ex);
            }
        }


        //This for SecurityScanCategory
        private void oMainScanner_ScanCategoryCompleted(eSecScanType eScanType)
        {
            // Finds the category whose SecSubCatagory equals the finished scan type. When nothing
            // matches, FirstOrDefault returns null and the next line throws before any property
            // changes, so the view keeps its previous section.
            try
            {
                Scan_Type_Results _Catogory =
                    (from _category in oMainScanner.LsCatagory_Relations
                     where _category.SecSubCatagory == eScanType
                     select _category).FirstOrDefault();

                _scanViewModel.MainScanSection = _Catogory.MainCatagory;
               


                //Add Translation
                _scanViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf ( _Catogory.SubCatagory) );

                _scanViewModel.ScanSubSection = _Catogory.SubCatagory;


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_ScanCategoryCompleted", ex);
            }
        }


        /// <summary>
        /// Each found item moves CurrentProgressValue on by one; eScanType is only used to tag the
        /// log entry.
        /// </summary>
        private void oMainScanner_OnFoundItemSecurity(eSecScanType eScanType)
        {
            try
            {
                _scanViewModel.CurrentProgressValue++;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnFoundItemSecurity" + eScanType.ToString(), ex);
            }
        }

        /// <summary>
        /// Each progress callback adds one to SecurityTotalValue, the same counter that
        /// oGenScanner_OnSecurityFoundItem increments.
        /// </summary>
        private void oMainScanner_OnScanProgressSecurity(eSecScanType eScanType)
        {
            try
            {
                _scanViewModel.SecurityTotalValue++;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnScanProgressSecurity" + eScanType.ToString(), ex);
            }
        }

       

        private void oMainScanner_OnScanSecuritySummary()
        {
            try
            {
                _scanViewModel.SecurityTotalValue = _scanViewModel.SecurityTotalValue;

                // Marks the security part as finished with findings without checking how many were
                // found.
                _scanViewModel.eSecurityScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;

                // A Registered licence maps to the Security clean level; any other RegStatus,
                // including unregistered or expired values, maps to AntiVirus.
                _scanViewModel.SecurityScanCleanLevel = (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? cUIEnum.eScanCleanLevel.Security : cUIEnum.eScanCleanLevel.AntiVirus);
                 
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnScanSecuritySummary", ex);
            }
        }

        /// <summary>
        /// Does the same work as the summary handler, then also sets the completed status text and
        /// closes the Security details row.
        /// </summary>
        private void oMainScanner_OnSecurityScanCompleted()
        {
            try
            {
                _scanViewModel.SecurityTotalValue = _scanViewModel.SecurityTotalValue;

                _scanViewModel.eSecurityScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;

                _scanViewModel.SecurityScanCleanLevel = (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? cUIEnum.eScanCleanLevel.Security : cUIEnum.eScanCleanLevel.AntiVirus);


                _scanViewModel.SecurityStatusText = StringLoader.GetString("MSG_SECURITY_SCAN_COMPLETED");
                _scanViewModel.SetScanDetailsStop(cEnumsAll.eFreeCleanSection.Security);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnSecurityScanCompleted", ex);
            }
        }


         /// <summary>
         /// objScanResult is not read. The handler only adds one to SecurityTotalValue and passes
         /// the new total to the details row; for example, a third found item sends 3.
         /// </summary>
         private void oGenScanner_OnSecurityFoundItem(cSecurityScanResult objScanResult)
         {
             try
             {
                 _scanViewModel.SecurityTotalValue++;
                 _scanViewModel.SetScanDetailsUpdate(cEnumsAll.eFreeCleanSection.Security, _scanViewModel.SecurityTotalValue, "", false);

             }
             catch (Exception ex)
             {
                 GlobalObjects.AppLogger.LogException("oGenScanner_OnSecurityFoundItem", ex);
             }

         }



         /// <summary>
         /// Overwrites the displayed path with each file path the structured scan reports.
         /// </summary>
         void oMainScanner_ScanStructedProgress(string sFilePath)
         {
             try
             {
                 _scanViewModel.CurrentScanPath = sFilePath;

             }
             catch (Exception ex)
             {
                 GlobalObjects.AppLogger.LogException("oMainScanner_ScanStructedProgress", ex);
             }

         }


         /// <summary>
         /// Uses the same lookup and the same null behaviour as oMainScanner_ScanCategoryCompleted:
         /// no match leads to a logged exception and no update.
         /// </summary>
         private void oMainScanner_SecurityScanCategoryCompleted(eSecScanType eScanType)
         {
             try
             {
                 Scan_Type_Results _Catogory =
                     (from _category in oMainScanner.LsCatagory_Relations
                      where _category.SecSubCatagory == eScanType
                      select _category).FirstOrDefault();

                 _scanViewModel.MainScanSection = _Catogory.MainCatagory;
                 _scanViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_Catogory.SubCatagory));
                 _scanViewModel.ScanSubSection = _Catogory.SubCatagory;
             }
             catch (Exception ex)
             {
                 GlobalObjects.AppLogger.LogException("oMainScanner_SecurityScanCategoryCompleted", ex);
             }
         }


         /// <summary>
         /// Adds one to CurrentProgressValue for every category progress callback, whatever
         /// eScanType is.
         /// </summary>
         private void oMainScanner_ScanCategoryProgress(eSecScanType eScanType)
         {
             try
             {
                 _scanViewModel.CurrentProgressValue++;
             }
             catch (Exception ex)
             {
                 GlobalObjects.AppLogger.LogException("oMainScanner_ScanCategoryProgress_", ex);
             }
         }


         /// <summary>
         /// Works like oMainScanner_ScanCategoryStarted, taking the first non-null relation and
         /// ignoring iSection, but it also sets the security status text.
         /// </summary>
         private void oMainScanner_SecurityScanCategoryStarted(int iSection)
         {
             try
             {
                 Scan_Type_Results _Catogory =
                     oMainScanner.LsCatagory_Relations.FirstOrDefault(x => (x != null));

                 _scanViewModel.MainScanSection = _Catogory.MainCatagory;
                 _scanViewModel.eSecurityScanStatus = cUIEnum.eScanStatus.ScanStarted;
                 _scanViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_Catogory.SubCatagory));
                 _scanViewModel.CurrentScanPath = StringLoader.GetString("MSG_STARTING_SCAN");
                 _scanViewModel.ScanSubSection = _Catogory.SubCatagory;
                 _scanViewModel.SecurityStatusText = StringLoader.GetString("MSG_SECURITY_SCAN_STARTED");

                 _scanViewModel.SetScanDetailsStart(cEnumsAll.eFreeCleanSection.Security);
             }
             catch (Exception ex)
             {
                 GlobalObjects.AppLogger.LogException("oMainScanner_SecurityScanCategoryStarted", ex);
             }
         }
        #endregion        

        #region PROGRESS TRACKER
        

        #region SECURITY CLEAN       
       
        
        


        /// <summary>
        /// Passes one cleaned item to the progress display. iCurrentValue becomes both the security
        /// counter and the general counter. The main and super sections are looked up from the
        /// item's subcategory, and a path text is built for the item's kind.
        /// </summary>
        void oMainScanner_SecCleanCurrentValue(int iCurrentValue, ScanResult objScanResult)
        {
            try
            {
               // Without progress arguments no clean is being tracked, so the event is dropped.
               if (_cleanProgressArgs == null) return;

                _cleanProgressArgs.SecurityCurrentValue = iCurrentValue;
                _cleanProgressArgs.CurrentProgressValue = iCurrentValue;

                _cleanProgressArgs.ScanSubSection = objScanResult.SubCategory;
                _cleanProgressArgs.MainScanSection = oMainScanner.GetMainCategoryfomSubCategory(objScanResult.SubCategory);
                _cleanProgressArgs.SuperScanSection = oMainScanner.GetSuperCategoryfomSubCategory(objScanResult.SubCategory);

                //Set Path
                switch (objScanResult.SubCategory)
                {
                    case eSubTypes.Sec_File_Folders:
                    case eSubTypes.Sec_Services:
                    case eSubTypes.Sec_Startup:
                    case eSubTypes.Sec_IE:
                    case eSubTypes.Sec_FF:
                    case eSubTypes.Sec_GC:
                        // File, service, startup and browser items show their full path, for
                        // example "CLEAN - (C:\x\y.exe)".
                        _cleanProgressArgs.CurrentScanPath = string.Format("CLEAN - ({0})", objScanResult.FullPath);
                        break;
                    case eSubTypes.Sec_Softwares:
                    case eSubTypes.Sec_Registry:
                        // Registry-style items show root, key and value, for example a root of
                        // HKEY_LOCAL_MACHINE, key Run and value Foo give "CLEAN -
                        // (HKEY_LOCAL_MACHINE - Run - Foo)". Any subcategory not listed keeps the
                        // previous CurrentScanPath.
                        _cleanProgressArgs.CurrentScanPath = string.Format("CLEAN - ({0} - {1} - {2})", 
                            objScanResult.Root.ToString(), objScanResult.Key, objScanResult.Value);
                       break;
                }

                // Sends the update only after all fields are set, so the receiver sees a
                // consistent counter, section and path.
                UpdateCleanProgress(eClProgType.SecClean_Progress); 
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_SecCleanCurrentValue", ex);
            }
        }
        /// <summary>
        /// bIsCompleted is ignored. Only the total item count is stored before the start stage is
        /// sent.
        /// </summary>
        void oMainScanner_SecCleanStartStatus(bool bIsCompleted, int iSecTotalItems)
        {
            try
            {
                if (_cleanProgressArgs == null) return;


                _cleanProgressArgs.SecurityTotalValue = iSecTotalItems;

                UpdateCleanProgress(eClProgType.SecClean_Start);                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_SecCleanStartStatus", ex);
            }
        }

        /// <summary>
        /// isCompleted is not passed on; the receiver only gets the stage value.
        /// </summary>
        void oMainScanner_SecCleanComplete(bool isCompleted)
        {
            try
            {
                // Sent even when isCompleted is false, and without checking _cleanProgressArgs.
                UpdateCleanProgress(eClProgType.SecClean_Complete);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_SecCleanComplete", ex);
            }
        }

        #endregion


        #region DRIVER CLEAN
        /// <summary>
        /// Opens the DriverUpdater row in the scan details; OnDriverScanCompleted updates and
        /// closes it.
        /// </summary>
        void oMainScanner_OnDriverScanStarted()
        {
            try
            {
                _scanViewModel.SetScanDetailsStart(cEnumsAll.eFreeCleanSection.DriverUpdater);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnDriverScanStarted", ex);
            }
        }

        /// <summary>
        /// Neither parameter is used. The found count is the number of non-null entries in the
        /// driver list, for example [a, null, b] gives 2. A null list counts as 0.
        /// </summary>
        void oMainScanner_OnDriverScanCompleted(ServiceReturnCode isCompleted, bool IsNewInstall)
        {
            try
            {
                int iFoundCount = 0;
                if (oMainScanner.oDriverScanner.LsDriversFoundItems != null)
                    iFoundCount = oMainScanner.oDriverScanner.LsDriversFoundItems.Count(x => x != null);

                // The count must be written before the row is stopped, so the final figure is
                // shown.
                _scanViewModel.SetScanDetailsUpdate(cEnumsAll.eFreeCleanSection.DriverUpdater, iFoundCount, "", false);
                _scanViewModel.SetScanDetailsStop(cEnumsAll.eFreeCleanSection.DriverUpdater);                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnDriverScanCompleted", ex);
            }
        }


        #endregion


        #region OPTIMIZER

        
        /// <summary>
        /// Only sProgressMessage is used. A null or empty message keeps the path already shown, and
        /// the counts and iCatType are ignored.
        /// </summary>
        void oMainScanner_GenOptProgress(int iCurrentProgress, int iTotalItems, string sProgressMessage, int iCatType)
        {
            try
            {                
                if (!string.IsNullOrEmpty(sProgressMessage))
                    _scanViewModel.CurrentScanPath = sProgressMessage;
                    
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnGenOptSecurityFoundItem", ex);
            }
        }



        #endregion

        #region DRIVER UPDATE

       
        


        /// <summary>
        /// Starts the driver update stage at 0 out of the outdated-driver count saved by the last
        /// scan. A null settings object throws, and the exception is logged before any update is
        /// sent.
        /// </summary>
        void oMainScanner_OnDriverUpdationStarted()
        {
            cLastScanSettings objSettings = null;
            try
            {
                // Returns before reading the settings, so nothing is loaded when no clean progress
                // is tracked.
                if (_cleanProgressArgs == null) return;

                objSettings =  GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                _cleanProgressArgs.DriverCurrentValue = 0;
                _cleanProgressArgs.DriverTotalValue = objSettings.DriverOutdatedCount;

                UpdateCleanProgress(eClProgType.DriverUpdate_Start);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("oMainScanner_OnDriverUpdationStarted", ex);
            }
        }
        #endregion



        #endregion
    }
}
