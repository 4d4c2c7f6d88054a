using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Base;
using BrileDor.SecBase;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public partial class GeneralSettingsViewModel : cBaseWindowModel
    {
        #region Fields behind the properties
        private Window cCurrentWindow;
        private int _SelectedTab;
        private bool? _IsBackupCheckAll;
        private bool? _IsIgnoreListCheckAll;
        private bool _IsSkipOneDrive;
        private ObservableCollection<RegBackupDetails> _LstRegistryBackup;
        private RegBackupDetails _SelectedBkpItem;
        private ObservableCollection<exclusionDataCombined> _LsExclusiondata;
        private exclusionDataCombined _SelectedExItem;
        private string _txtAddExclude;
        #endregion

        public enum eFileType { FT_FILE, FT_DIR }

        #region Window
        /// <summary>
        /// The settings window whose DataContext is this view model (null before it is shown).
        /// </summary>
        private Window GetCurrentWindow()
        {
            return UtilsWindows.GetWindow(this);
        }

        /// <summary>
        /// Fills every page of the window once it opens; the tab setter reloads the page chosen.
        /// </summary>
        private void SetSidePanel()
        {
            try
            {
                LoadScanSettings();
                SetCheckBoxValues();
                LoadProxyDetails();
                LoadDriverSettings();
                LoadIgnoreList();
                LoadExclusionList();
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:SetSidePanel", ex); }
        }
        #endregion

        #region Command handlers and predicates
        private bool CanSaveGeneralSettings(object obj) { return CanExecute; }
        private bool CanApplyRecommendedGeneralSetting(object obj) { return CanExecute; }
        private bool CanApplyRecommendedScanSetting(object obj) { return CanExecute; }
        private bool CanApplyRecommendedSheduleSetting(object obj) { return CanExecute; }
        private bool CanApplyRecommendedNetworkSetting(object obj) { return CanExecute; }
        private bool CanBrowseFolder(object obj) { return CanExecute; }

        /// <summary>
        /// The recommended scan areas are all areas: every parent is checked, its children follow,
        /// and the list is saved with the "defaults" message.
        /// </summary>
        private void ApplyRecommendedScanSetting(object obj)
        {
            try
            {
                oMPScanSettings.IsWebBrowserAndFilesState = oMPScanSettings.IsSystemPropertiesState = true;
                oDSScanSettings.IsJunkParentState = oDSScanSettings.IsPrivacyParentState = true;
                oSBScanSettings.IsStartUpBoosterParentState = oSBScanSettings.IsSystemStartupUser = true;
                oDriverScanSetting.IsScanAllSystemDrivers = true;
                SetMalwareBrowserFilesParentState(obj);
                SetMalwaresystemPropertiesParentState(obj);
                SetDiskUtilitySubOptionParentCheckBox(obj);
                SetDiskUtilityPrivacySubOptionParentCheckBox(obj);
                StartupBoosterStateControl(obj);
                SpeedBoosterStateControl(obj);
                SaveScanSettings(true);
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:ApplyRecommendedScanSetting", ex); }
        }

        /// <summary>
        /// The recommended schedule is the program's own weekly scan task.
        /// </summary>
        private void ApplyRecommendedSheduleSetting(object obj)
        {
            try
            {
                GlobalObjects.oTaskScheduler.CreateWeeklySchedule(DateTime.Now);
                SetCheckBoxValues();
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel:ApplyRecommendedSheduleSetting", ex); }
        }

        private void DetectInternetSetting(object obj)
        {
            if (IsCheckBoxDetectInternetSetting) OnIEProxyChecked(obj); else OnIEProxyUnchecked(obj);
        }

        private void SetProxySetting(object obj)
        {
            if (IsCheckBoxProxySetting) OnIEProxyUnchecked(obj); else OnIEProxyChecked(obj);
        }

        /// <summary>
        /// A child box of the scan-area tree changed: each parent box is worked out again.
        /// </summary>
        private void OnTreeViewChildChanged(object obj)
        {
            GetMalwareBrowserFilesParentState(obj);
            GetMalwaresystemPropertiesParentState(obj);
            GetDiskUtilitySubOptionParentCheckBox(obj);
            GetDiskUtilityPrivacySubOptionParentCheckBox(obj);
            StartupBoosterManuallyStateControl(obj);
            SpeedBoosterManuallyStateControl(obj);
        }
        #endregion

        #region Scan areas
        /// <summary>
        /// The saved scan areas, or the scanner's own list while none are saved.
        /// </summary>
        private System.Collections.Generic.List<Scan_Type_Results> GetScanAreas()
        {
            if (GlobalObjects.GENERAL_SETTINGS.LsScanSettings != null && GlobalObjects.GENERAL_SETTINGS.LsScanSettings.Count > 0)
                return GlobalObjects.GENERAL_SETTINGS.LsScanSettings;
            return ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.LsCatagory_Relations;
        }

        /// <summary>
        /// An area with no entry in the list is scanned (every area is on by default).
        /// </summary>
        private bool GetScanSettingsOptions(eBaseSections eSection, eSecScanType eType)
        {
            Scan_Type_Results oItem = GetScanAreas().FirstOrDefault(x => x.MainCatagory == eSection && x.SecSubCatagory == eType);
            return oItem == null || oItem.SelectedState;
        }

        private bool GetDiskScanSettingsOptions(eBaseSections eSection, eSubTypes eType)
        {
            Scan_Type_Results oItem = GetScanAreas().FirstOrDefault(x => x.MainCatagory == eSection && x.SubCatagory == eType);
            return oItem == null || oItem.SelectedState;
        }

        private bool GetSystemCareScanSettingsOptions(eBaseSections eSection, eSubTypes eType) { return GetDiskScanSettingsOptions(eSection, eType); }

        private bool GetDriverScanSettingsOptions(eBaseSections eSection, eSubTypes eType) { return GetDiskScanSettingsOptions(eSection, eType); }

        private bool GetSystemCareParentOption(eBaseSections eSection)
        {
            return GetScanAreas().Where(x => x.MainCatagory == eSection).All(x => x.SelectedState);
        }

        private string GetSectionIcon(eBaseSections eSection)
        {
            Scan_Type_Results oItem = GetScanAreas().FirstOrDefault(x => x.MainCatagory == eSection);
            return oItem == null ? null : oItem.sIconPath;
        }

        private string GetScanSettingsName(eBaseSections eSection)
        {
            return eSection.ToString().Replace("_", " ");
        }

        /// <summary>
        /// The area carries the sub type the scanner pairs with it, which the next scan's IsChecked looks for.
        /// </summary>
        private void SetSecurityScanOption(eBaseSections eSection, eSecScanType eType, bool bValue)
        {
            eSubTypes eSubType = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.LsCatagory_Relations.First(x => x.MainCatagory == eSection && x.SecSubCatagory == eType).SubCatagory;
            SetScanOption(LsSecSettings, new Scan_Type_Results { MainCatagory = eSection, SubCatagory = eSubType, SecSubCatagory = eType }, m => m.Item.SecSubCatagory == eType, bValue);
        }

        private void SetDiskScanOption(eBaseSections eSection, eSubTypes eType, bool bValue)
        {
            SetScanOption(LsDiskSettings, new Scan_Type_Results { MainCatagory = eSection, SubCatagory = eType }, m => m.Item.SubCatagory == eType, bValue);
        }

        private void SetRegistryScanOption(eBaseSections eSection, eSubTypes eType, bool bValue)
        {
            SetScanOption(LsRegSettings, new Scan_Type_Results { MainCatagory = eSection, SubCatagory = eType }, m => m.Item.SubCatagory == eType, bValue);
        }

        private void SetDriverScanOption(eBaseSections eSection, eSubTypes eType, bool bValue)
        {
            SetScanOption(LsDriverSettings, new Scan_Type_Results { MainCatagory = eSection, SubCatagory = eType }, m => m.Item.SubCatagory == eType, bValue);
        }

        /// <summary>
        /// Puts the option's state on its member of the section group (the member and the group
        /// are added when missing), so SaveScanSettings finds it among the groups' members.
        /// </summary>
        private void SetScanOption(ObservableCollection<SettingsModel> lsGroups, Scan_Type_Results oNew, Func<SettingsMemberModel, bool> fMatch, bool bValue)
        {
            SettingsModel oGroup = lsGroups.FirstOrDefault(x => x.ParentBaseSection == oNew.MainCatagory);
            if (oGroup == null)
            {
                oGroup = new SettingsModel { ParentBaseSection = oNew.MainCatagory, Header = GetScanSettingsName(oNew.MainCatagory) };
                lsGroups.Add(oGroup);
            }
            SettingsMemberModel oMember = oGroup.Members.FirstOrDefault(fMatch);
            if (oMember == null)
            {
                oMember = new SettingsMemberModel { Item = oNew };
                oGroup.Members.Add(oMember);
            }
            oMember.Item.SelectedState = bValue;
        }
        #endregion
    }
}
