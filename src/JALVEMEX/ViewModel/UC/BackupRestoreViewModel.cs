/*
 * Drives the backup and restore panel: it counts driver backups and app-created system restore
 * points and turns the newest date of each into display text on a BackupRestoreModel.
 * CallRefreshDrivers is the entry point. It copies the driver list and runs both scans, and only
 * after they finish does it copy the two private date strings into the model. Three commands open
 * modal windows owned by the main window. After the backup and driver-restore windows close, the
 * panel refreshes if their view model sets IsRefresh. Driver restore needs a registered licence;
 * without one it calls BuyNow. Every method logs exceptions instead of rethrowing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.NG;
using JALVEMEX.ViewModel.Dialogs;

using BrileDor.Utility;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.DriverEngine.Helper;
using JALVEMEX.Views.NG;
using JALVEMEX.Model.UC;

namespace JALVEMEX.ViewModel.UC
{
    public class BackupRestoreViewModel
    {
        #region All Variables

        /// <summary>
        /// CallRefreshDrivers copies this into BackupDate, so the scan must set it before that
        /// copy.
        /// </summary>
        private string strLastBackupDateTime = "";    // It will be changed in ScanBackupFolder() method
        private string strLastSystemRestoreBackupDatetime = "";    // It will be changed in UpdateSystemRestorePointStatusUI() method

        /// <summary>
        /// Stays null until CallRefreshDrivers runs. It is handed to the backup window and passed
        /// back into CallRefreshDrivers on refresh.
        /// </summary>
        private List<DriverInformation> lstDriversInformation;
        private BackupRestoreModel oBackupDriver;

        #endregion

        #region Properties

        public BackupRestoreModel oBackupRestoreModel
        {
            get { return oBackupDriver; }
            set { oBackupDriver = value; }
        }

        /// <summary>
        /// Each get builds a new DelegateCommand instance rather than returning a cached one.
        /// </summary>
        public ICommand BackupNowCommand
        {
            get { return new DelegateCommand(this.BackupNow); }
        }
        public ICommand DriverRestoreCommand
        {
            get { return new DelegateCommand(this.DriverRestore); }
        }
        public ICommand SystemRestoreCommand
        {
            get { return new DelegateCommand(this.SystemRestore); }
        }
        #endregion

        #region Events

        public event EventHandler CallMainWindowEvent;
        /// <summary>
        /// Copies the delegate to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null to invoke. The catch rethrows the exception unchanged.
        /// </summary>
        protected virtual void OnCallMainWindowEvent(object sender, EventArgs e)
        {
            try
            {
                EventHandler Handler = CallMainWindowEvent;
                if (Handler != null)
                {
                    Handler(sender, e);
                }                
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion


        public BackupRestoreViewModel()
        {
            try
            {
                // If this constructor throws, the model property stays null. Later calls that
                // touch it then fail inside their own try blocks and only log.
                oBackupRestoreModel = new BackupRestoreModel();    // Initialize UI COnfiguration             
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message10110118.ToLocaleString(), exp);
            }
        }

        internal void CallRefreshDrivers(List<DriverInformation> lstDriversInformation)
        {
            try
            {
                // Copies the list, so later changes to the caller's list do not alter what the
                // panel counts. A refresh passes this copy back in and copies it again.
                this.lstDriversInformation = new List<DriverInformation>(lstDriversInformation);    // We just change value to UI

                // The card shows the driver count as text; for example, 12 drivers give "12".
                oBackupRestoreModel.oBackupDrivers.ItemCount = Convert.ToString(this.lstDriversInformation.Count);
                if (GlobalObjects.LicManager.regDetails.IsRegistered)
                    oBackupRestoreModel.oDriverRestore.IsProButton = false;
                else
                    oBackupRestoreModel.oDriverRestore.IsProButton = true;

                // Both scans must finish before the lines below read the date fields. If a scan
                // throws after resetting its field, the model gets that field's default resource
                // text.
                ScanBackupFolder();

                UpdateSystemRestorePointStatusUI();

                oBackupRestoreModel.LastBackup = StringLoader.GetString(Resources.Message10733127);
                oBackupRestoreModel.BackupDate = strLastBackupDateTime;

                oBackupRestoreModel.LastSystemRestoreBackup = StringLoader.GetString(Resources.Message20463051);
                oBackupRestoreModel.SystemRestoreBackupDate = strLastSystemRestoreBackupDatetime;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message30309123.ToLocaleString(), exp);
            }
        }

        private void BackupNow(object oCommandParameter)
        {
            WindowBackupDriverViewModel WindowBackup = null;
            try
            {
                WindowBackupDriver windowManualBackupDriver = new WindowBackupDriver();
                // The cast requires the window's DataContext to be this view model type; any other
                // type throws, and the catch logs it.
                WindowBackup = (WindowBackupDriverViewModel)windowManualBackupDriver.DataContext;
                windowManualBackupDriver.Owner = Application.Current.MainWindow;

                // The list must be handed over before ShowDialog, which blocks until the window
                // closes; IsRefresh is read only after that.
                WindowBackup.init_oBackupDriverModel(lstDriversInformation);
                windowManualBackupDriver.ShowDialog();

                if (WindowBackup.IsRefresh)
                {                    
                    CallRefreshDrivers(lstDriversInformation);
                }
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message12118978.ToLocaleString(), exp);
            }
            finally
            {
                WindowBackup = null;
            }
        }
        private void DriverRestore(object oCommandParameter)
        {
            WindowRestoreDriverViewModel WindowRestore = null;
            try
            {
                //Performing Restoration Action
                if (GlobalObjects.LicManager.regDetails.IsRegistered)
                {
                    WindowRestoreDriver wndRestoreDriver = new WindowRestoreDriver();
                    WindowRestore = (WindowRestoreDriverViewModel)wndRestoreDriver.DataContext;
                    wndRestoreDriver.Owner = System.Windows.Application.Current.MainWindow;

                    wndRestoreDriver.ShowDialog();

                    if (WindowRestore.IsRefresh)
                    {                        
                        CallRefreshDrivers(lstDriversInformation);
                    }
                }
                else
                {
                    UIGlobalObjects.BuyNow("", null
                       , eUtmContentType.Unknown
                       , AppPurchasePlan.None);
                }
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message40942942.ToLocaleString(), exp);
            }
            finally
            {
                WindowRestore = null;
            }
        }
        private void SystemRestore(object oCommandParameter)
        {
            WindowSystemRestore oWND_SystemRestore = null;
            WindowSystemRestoreViewModel oVM_SystemRestore = null;

            try
            {
                oWND_SystemRestore = new WindowSystemRestore();
                oVM_SystemRestore = (WindowSystemRestoreViewModel)oWND_SystemRestore.DataContext;
                // Restore info is loaded before the window is shown. No panel refresh follows this
                // dialog.
                oVM_SystemRestore.LoadRestoreInfo();
                oWND_SystemRestore.Owner = System.Windows.Application.Current.MainWindow;

                oWND_SystemRestore.ShowDialog();
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message28240428.ToLocaleString(), exp);
            }
            finally
            {
                oWND_SystemRestore = null;
                oVM_SystemRestore = null;
            }
        }

        /// <summary>
        /// Method will be Scan Driver backup and driver backup Folder to make an update
        /// </summary>
        /// <returns>
        /// Number of driver backups found (0 if none or in case of any error)
        ///</returns>
        private int ScanBackupFolder()
        {
            // Counts only backup files that deserialize. It stays 0 if the folder listing throws.
            int iResult = 0;
            List<DateTime> lstTemp = null;

            try
            {
                // Resets to the default text first, so the no-backup case shows it rather than an
                // older date.
                strLastBackupDateTime = StringLoader.GetString(Resources.Message17423036);                    
                // The resource suffix is appended directly, with no separator added.
                string strDriverBackupedFolder = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder +  Resources.Message10041121;

                // This listing's count is replaced later by the parsed count. It still throws if
                // the folder is missing, which sends control to the catch and leaves the card
                // status text unchanged.
                iResult = Directory.GetFiles(strDriverBackupedFolder, Resources.Message10377069, SearchOption.AllDirectories).Count();
                lstTemp = new List<DateTime>();

                foreach (string strEachFile in Directory.GetFiles(strDriverBackupedFolder, Resources.Message10385826, SearchOption.AllDirectories))
                {
                    Backup oBackUp = new Backup();

                    // Files that fail to deserialize are skipped silently and add neither a date
                    // nor a count.
                    if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<Backup>(ref oBackUp, strEachFile))
                    {
                        lstTemp.Add(oBackUp.BackupDate.GetDriverStringToDateTime());
                    }
                }

                iResult = lstTemp.Count;

                if (iResult > 0)
                {
                    // Takes the newest date; for example, backups from 3 March and 10 March give
                    // 10 March.
                    var dtTemp = lstTemp.Max(p => p);                    
                    strLastBackupDateTime = BackupDriverDateToDisplayOnUI(dtTemp);

                }

                // The restore card's item count is the number of readable backups, not the number
                // of drivers.
                oBackupRestoreModel.oDriverRestore.ItemCount = Convert.ToString(iResult);

                //Updating ScanStatus for Driver Backup
                oBackupRestoreModel.oBackupDrivers.ScanStatus = String.Format(Resources.Message17796473, 
                            StringLoader.GetString(Resources.Message12148700), 
                            strLastBackupDateTime);

                oBackupRestoreModel.oDriverRestore.ScanStatus = String.Format(
                    Resources.Message15233235, StringLoader.GetString(Resources.Message14834537), strLastBackupDateTime);

                return iResult;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message10811024.ToLocaleString(), exp);
                // Returns whatever the count held when the exception was thrown: 0 if the listing
                // failed, otherwise the file count or the parsed count.
                return iResult;
            }
            finally
            {
                lstTemp = null;
            }
        }

        /// <summary>
        /// Method will update SystemRestorePoint UI status.
        /// </summary>        
        private int UpdateSystemRestorePointStatusUI()
        {
            int iSystemRestoreBackupCount = 0;
            List<DateTime> lstTemp = null;

            try
            {
                // Resets to the default text so that having no restore points shows it.
                strLastSystemRestoreBackupDatetime = StringLoader.GetString(Resources.Message14406859);                

                // Fetches the restore points here and again in the loop. The final count comes
                // from the loop's list.
                iSystemRestoreBackupCount = SysRestore.GetAppCreatedSystenRestorePoint().Count;

                lstTemp = new List<DateTime>();

                foreach (SystemRestoreInfo strEachRestorePoint in SysRestore.GetAppCreatedSystenRestorePoint())
                {
                    lstTemp.Add(strEachRestorePoint.dtRestorePointCreatedOn);
                }

                iSystemRestoreBackupCount = lstTemp.Count;

                if (iSystemRestoreBackupCount > 0)
                {
                    // The newest restore point's creation time becomes the displayed date.
                    var dtTemp = lstTemp.Max(p => p);
                    strLastSystemRestoreBackupDatetime = BackupDriverDateToDisplayOnUI(dtTemp);
                }

                //Updating ScanStatus for System Restore               
                oBackupRestoreModel.oSystemRestorePoint.ItemCount = Convert.ToString(iSystemRestoreBackupCount);
                oBackupRestoreModel.oSystemRestorePoint.ScanStatus = String.Format(Resources.Message27243329, StringLoader.GetString(Resources.Message19954724), strLastSystemRestoreBackupDatetime);

                return iSystemRestoreBackupCount;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message19656812.ToLocaleString(), exp);

                return iSystemRestoreBackupCount;
            }
            finally
            {
                lstTemp = null;
            }
        }

        /// <summary>
        /// Converts Date to Dispaly on UI
        /// </summary>
        /// <param name="dt">Driver Last Backup Date</param>
        /// <returns>String Format to write on UI</returns>
        private string BackupDriverDateToDisplayOnUI(DateTime dt)
        {
            // Compares the year, month and day fields separately rather than elapsed time. For
            // example, 31 Dec against 1 Jan gives years 1, so the full date is shown. 9 Mar
            // against 10 Mar gives days 1, which selects the resource text. 5 Mar against 10 Mar
            // gives days 5, which is formatted into the message. A same-day or future date falls
            // through to the final resource text.
            string strLastBackupDateTime = "";
            try
            {
                strLastBackupDateTime = dt.GetDateTimeToString();
                int iBackupYears = ((DateTime.Now.Year - dt.Year));
                int iBackupMonths = DateTime.Now.Month - dt.Month;
                int iBackupDays = DateTime.Now.Day - dt.Day;

                // A gap in years or months shows the full date, whatever the day difference is.
                if (iBackupYears > 0)
                {
                    strLastBackupDateTime = dt.GetDateTimeToString();
                }
                else if (iBackupMonths > 0)
                {
                    strLastBackupDateTime = dt.GetDateTimeToString();
                }
                else if (iBackupDays > 0)
                {
                    if (iBackupDays == 1)
                    {
                        strLastBackupDateTime = StringLoader.GetString(Resources.Message18668322)    /*Yesterday*/;
                    }
                    else
                    {
                        //Updating LastBackupDate
                        strLastBackupDateTime = String.Format(Resources.Message16770868, iBackupDays, StringLoader.GetString(Resources.Message27102151));
                    }
                }
                else
                {
                    strLastBackupDateTime = StringLoader.GetString(Resources.Message20478005);
                }

                return strLastBackupDateTime;
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message11661836.ToLocaleString(), exp);
                return strLastBackupDateTime;
            }
        }
    }    
}
