/*
 * Holds the command handlers, CanExecute predicates and row builders for the general settings
 * window, plus the bound registry-backup properties. The save handler copies checkbox state into
 * GlobalObjects.GENERAL_SETTINGS.oUpdateSettings, persists it, reports the outcome in a dialog and
 * reloads the proxy fields. Other handlers load backup drivers from the main window's scanner,
 * list registry backups and close windows through the application dispatcher. The Add...toSettings
 * methods file a scan type under the settings group that matches its category, and the ignore and
 * exclusion builders turn drivers and scan results into list rows. Handler exceptions are logged
 * through GlobalObjects.AppLogger, and every predicate returns CanExecute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.ServiceProcess;
using System.Windows.Threading;

using BrileDor;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.DriverEngine;
using BrileDor.DriverEngine.Helper;
using JALVEMEX.Model.UC;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Dialogs;
using BrileDor.SecBase;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public partial class GeneralSettingsViewModel : cBaseWindowModel
    {
        #region Binding Properties
        #region ignoreList
        /// <summary>
        /// Registry backup rows for the view; LstRegBkup replaces the whole collection, and the
        /// setter's PropertyChanged is what makes the bound list show the new one.
        /// </summary>
        public ObservableCollection<RegBackupDetails> LstRegistryBackup
        {
            get { return _LstRegistryBackup; }
            set
            {
                _LstRegistryBackup = value;
                OnPropertyChanged("LstRegistryBackup");
            }
        }
        /// <summary>
        /// Backup row selected in the view; change notification is raised on every set, even when
        /// the value is unchanged.
        /// </summary>
        public RegBackupDetails SelectedBkpItem
        {
            get { return _SelectedBkpItem; }
            set
            {
                _SelectedBkpItem = value;
                OnPropertyChanged("SelectedBkpItem");
            }
        }
        /// <summary>
        /// Row model for the exclusion list; AddExclusionData fills exTag, DisplayValue and
        /// DisplayType, and the remaining properties are not set in this file.
        /// </summary>
        public class exclusionDataCombined
        {
            public bool IsSelected { get; set; }
            public string DisplayValue { get; set; }
            public string DisplayType { get; set; }
            public object exTag { get; set; }
            public int lnNumber { get; set; }
            public string Path { get; set; }
            public string ExclusionType { get; set; }
            public eFileType FileType { get; set; }
            public string Entry { get; set; }

        }
        #endregion ignoreList
        #endregion

        #region Command Handlers

        /// <summary>
        /// Calls OnIEProxyChecked(null) first so the proxy checkbox state is applied before the
        /// settings are copied and saved.
        /// </summary>
        private void OnMakeSettingsChangeCommandHandler(object obj)
        {
            try
            {
                OnIEProxyChecked(null);
                GenSettings.iRetryDwnload = 0;

                // AutoUpdate and AutoDetectIESettings both take IsCheckBoxDetectInternetSetting,
                // so they are saved with the same value.
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoUpdate = IsCheckBoxDetectInternetSetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoDetectIESettings = IsCheckBoxDetectInternetSetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseProxy = IsCheckBoxProxySetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseAuthenication = IsAuthenticationRequired;
                // The failed-retry counter is cleared to zero along with the download retry count
                // before the save.
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.FailedRetry = 0;
                // Only an explicit true counts as success; any other result shows the error
                // dialog.
                if (GlobalObjects.GENERAL_SETTINGS.SetUpdateSettings(GlobalObjects.GENERAL_SETTINGS.oUpdateSettings) == true)
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("drvSettingsNotifyHeader"),
                  StringLoader.GetString("drvSettingsNotifySave"), MessageDialogType.OK, cCurrentWindow);
                }
                else
                {
                    cDialogNotifier.InformDialog(StringLoader.GetString("drvSettingsNotifyHeader"),
                  StringLoader.GetString("drvSettingsNotifySaveError"), MessageDialogType.OK, cCurrentWindow);
                    // After a failed save the stored update settings are read back into the shared
                    // settings object.
                    GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                }
                // Proxy fields are reloaded whether or not the save succeeded.
                LoadProxyDetails();
            }

            catch (Exception ex)
            {
                // An exception shows the same error dialog as a failed save and is then logged.
                cDialogNotifier.InformDialog(StringLoader.GetString("drvSettingsNotifyHeader"),
                   StringLoader.GetString("drvSettingsNotifySaveError"), MessageDialogType.OK, cCurrentWindow);
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:MakeSettingsChange :: ", ex);
            }
        }

        public void LoadInstalledDrivers()
        {
            try
            {
                // Returns without changes when the main window's DataContext is not a
                // MainWindowViewModel, because the driver list comes from that model's scanner.
                if ((App.oMainWindowReference.DataContext as MainWindowViewModel) == null)
                    return;
                if (GlobalObjects.GENERAL_SETTINGS.LsScanSettings == null || GlobalObjects.GENERAL_SETTINGS.LsScanSettings.Count == 0)
                {
                    List<Scan_Type_Results> lstscn = new List<Scan_Type_Results>((App.oMainWindowReference.DataContext as MainWindowViewModel)
                        .oMainScanner.LsCatagory_Relations);
                }

                // LsDrivers takes the scanner's BackupDrivers; IsBackupCheckAll is set to true
                // only when that list has items and is left unchanged when it is empty.
                LsDrivers = (App.oMainWindowReference.DataContext as MainWindowViewModel).oMainScanner.oDriverScanner.BackupDrivers;
                if (LsDrivers.Count > 0)
                    IsBackupCheckAll = true;



            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:LoadInstalledDrivers :: ", ex);
            }
        }

        private void OnSecuirtyCheckAllHandler(object obj)
        {
            try
            {
                // The lambda returns true for each item, so All visits the whole list and sets
                // every IsChecked; nothing happens when the list is null.
                if (LsSecSettings != null)
                    LsSecSettings.All(x => { x.IsChecked = true; return true; });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:SecuirtyCheckAllHandler :: ", ex);
            }
        }

        private void OnPurchaseCommandHandler(object obj)
        {
            try
            {
                // The upgrade-tracking source is set before BuyNow is called, with an empty string
                // and null as its arguments.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_DriverSettingUpgrade;
                UIGlobalObjects.BuyNow("", null);
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:OnPurchaseCommandHandler :: ", ex); }
        }

        private void Window_Close(object obj)
        {
            try
            {
                // Only a Window argument is closed; any other parameter is ignored, and the Close
                // call is passed to cUIThread with the application dispatcher.
                if (obj is Window)
                {

                    cUIThread.UIThread((App.Current).Dispatcher, (Action)(() =>
                    {
                        (obj as Window).Close();
                    }));
                }
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:Window_Close :: ",ex); }
           
        }

        private void LstRegBkup()
        {
            try
            {
                // The collection is rebuilt from the current backup details on each call rather
                // than updated in place.
                LstRegistryBackup = new ObservableCollection<RegBackupDetails>(GlobalObjects.oRegBackup.GetEsixtingBackupDetails());
                // Registry controls are enabled only when at least one backup exists; an empty
                // list sets them to false.
                if (LstRegistryBackup.Count > 0 && LstRegistryBackup != null)
                    IsEnabledisableRegistry = true;
                else
                    IsEnabledisableRegistry = false;
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:LstRegBkup :: ", ex); }
        }
        //this will clear '+' button text
        private void OnaddToExcludeTxtFocusCH()
        {
            // Writes the backing field directly and then raises the change for txtAddExclude, so
            // the bound text box is cleared.
            _txtAddExclude = "";
            OnPropertyChanged("txtAddExclude");
        }


        #endregion

        #region Predicates

        #region IgnoreLists
        /// <summary>
        /// Each predicate in this region and below returns the shared CanExecute flag, so these
        /// commands are enabled and disabled together.
        /// </summary>
        private bool OnShowCanExecute(object obj)
        {
            return CanExecute;
        }
        private bool OnRestoreCanExecute(object obj)
        {
            return CanExecute;
        }
        private bool OnChkBoxCanExecute(object obj)
        {
            return CanExecute;
        }
        private bool OnPurchaseCanExecute(object obj)
        {
            return CanExecute;
        }
        private bool OnaddMorePredicate(object obj)
        {
            return CanExecute;
        }
        #endregion IgnoreList

        private bool onrestorCanExecute(object obj)
        {
            return CanExecute;
        }

        private bool OnWindowCloseCanExecute(object obj)
        {
            return CanExecute;
        }

        /// <summary>
        /// Adds the item to the first security group whose ParentBaseSection equals its
        /// MainCatagory; when no group matches, FirstOrDefault gives null and the Members access
        /// throws. The true result fits use as a predicate.
        /// </summary>
        private bool AddSecuritytoSettings(Scan_Type_Results b)
        {
            LsSecSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        /// <summary>
        /// Same lookup as the security version, applied to the disk groups.
        /// </summary>
        private bool AddDisktoSettings(Scan_Type_Results b)
        {
            LsDiskSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        /// <summary>
        /// Same lookup as the security version, applied to the registry groups.
        /// </summary>
        private bool AddRegistrytoSettings(Scan_Type_Results b)
        {
            LsRegSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        /// <summary>
        /// Same lookup as the security version, applied to the driver groups.
        /// </summary>
        private bool AddDrivertoSettings(Scan_Type_Results b)
        {
            LsDriverSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        /// <summary>
        /// Adds to the security groups in the same way as AddSecuritytoSettings.
        /// </summary>
        private bool AddSubSecuritytoSettings(Scan_Type_Results b)
        {
            LsSecSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        private bool AddSubDisktoSettings(Scan_Type_Results b)
        {
            LsDiskSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        private bool AddSubRegistrytoSettings(Scan_Type_Results b)
        {
            LsRegSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        private bool AddSubDrivertoSettings(Scan_Type_Results b)
        {
            LsDriverSettings.FirstOrDefault(x => x.ParentBaseSection == b.MainCatagory).Members.Add(new SettingsMemberModel { Item = b });
            return true;
        }

        /// <summary>
        /// Row numbers are 1-based from the current count: with three rows present, the new row
        /// gets lnNumber 4. exTag keeps the driver object.
        /// </summary>
        private bool AddDriversToIgnoredList(DriverInformation d)
        {
            LsIgnoreListdata.Add(new IgnoreListDataItem { lnNumber = LsIgnoreListdata.Count + 1, strClassGuid = d.ClassGUID, DisplayDriverName = d.DriverName, exTag = d });
            return true;
        }
        /// <summary>
        /// Builds the display text from the scan type, then appends the row to LsExclusiondata and
        /// returns it.
        /// </summary>
        private exclusionDataCombined AddExclusionData(ScanResult d)
        {
            exclusionDataCombined ex = new exclusionDataCombined();
            ex.exTag = d;

            switch (d.secScanType)
            {

                case eSecScanType.ChromeExtensions:
                case eSecScanType.ChromeFiles:
                case eSecScanType.FireFoxExtensions:
                case eSecScanType.FireFoxFiles:
                case eSecScanType.Files:
                case eSecScanType.Folders:
                    {
                        // File and folder types show the lowercased full path, so C:\Temp\A.exe
                        // appears as c:\temp\a.exe.
                        ex.DisplayValue = d.FullPath.ToLower();
                        ex.DisplayType = d.FullPath.ToLower();
                    }
                    break;
                case eSecScanType.Services:
                    {
                        // Services show the lowercased display name instead of the path.
                        ex.DisplayValue = d.DisplayName.ToLower();
                        ex.DisplayType = d.FullPath.ToLower();
                    }
                    break;
                case eSecScanType.IEUrls:
                case eSecScanType.RegCLSID:
                case eSecScanType.RegKeyVal:
                case eSecScanType.Softwares:
                case eSecScanType.Products:
                    {
                        // Registry-like types join root and key with a backslash: root R with key
                        // K gives R\K, without lowercasing.
                        ex.DisplayValue = String.Format(@"{0}\{1}", d.Root.ToString(), d.Key);
                        ex.DisplayType = d.FullPath.ToLower();
                    }
                    break;
                case eSecScanType.Startuptasks:
                    {
                        // Startup tasks keep the startup name as it is, without lowercasing.
                        ex.DisplayValue = d.StartupName;
                        ex.DisplayType = d.FullPath.ToLower();
                    }
                    break;
            }
            // A non-null security result replaces any value set by the switch with its display
            // location, a backslash and the item's display name.
            if (d.oSecurityScanResult != null)
            {
                ex.DisplayValue = String.Format(@"{0}\{1}", d.oSecurityScanResult.sDisplayLocation, d.DisplayName);
                ex.DisplayType = d.FullPath.ToLower();
            }
            else
            {
                // Otherwise the switch value is kept; Format turns a null value into an empty
                // string, which is what a scan type outside the switch gets.
                ex.DisplayValue = String.Format(@"{0}", ex.DisplayValue);
                ex.DisplayType = d.FullPath.ToLower();
            }
            // The row is added to the shared list before it is returned, so the caller gets the
            // same instance that is in the list.
            LsExclusiondata.Add(ex);
            return ex;
        }


        #endregion
    }
}
