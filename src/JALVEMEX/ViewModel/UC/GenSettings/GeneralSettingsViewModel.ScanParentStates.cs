/*
 * Resets the general settings to fixed defaults and fills the scan-settings page. LoadScanSettings
 * picks a source list of scan categories, builds one header row per section for the security,
 * disk, registry and driver groups, then reads every child option flag and recomputes each parent
 * checkbox from its children. Parent and child checkboxes are kept in step by paired methods: a
 * Set method pushes a parent's true or false down to its four children, and a Get method derives
 * the parent's true, false or null (mixed) value from them. State is shared through
 * oMPScanSettings, oDSScanSettings, oSBScanSettings and the global GENERAL_SETTINGS object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Win32.TaskScheduler;
using JALVEMEX.ViewModel.Dialogs;
using TAFactory.IconPack;
using JALVEMEX.Model;
using JALVEMEX.Model.UC;
using BrileDor.Base;
using BrileDor.SecBase;
using BrileDor.Utility;
using JALVEMEX.ViewModel.FRMS;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public partial class GeneralSettingsViewModel : cBaseWindowModel
    {
        #region Methods

        //General Command Methods
        void OnUndoSettings(object obj)
        {
            try
            {
                // The undo writes fixed literal values rather than reading from a stored profile,
                // so these assignments are the complete definition of the reset state; a flag not
                // listed here keeps its current value.
                GlobalObjects.GENERAL_SETTINGS.AutoScan = false;
                GlobalObjects.GENERAL_SETTINGS.AutoLaunch = true;
                GlobalObjects.GENERAL_SETTINGS.CloseOnExist = false;
                GlobalObjects.GENERAL_SETTINGS.PlaySound = false;
                GlobalObjects.GENERAL_SETTINGS.SystemCare = true;
                GlobalObjects.GENERAL_SETTINGS.TurnOffNotification = false;
                GlobalObjects.GENERAL_SETTINGS.StartupShow = false;
                GlobalObjects.GENERAL_SETTINGS.RecycleBinShow = false;
                GlobalObjects.GENERAL_SETTINGS.AppCrashShow = false;
                GlobalObjects.GENERAL_SETTINGS.DeviceDetectedShow = false;
                GlobalObjects.GENERAL_SETTINGS.LangID = GlobalObjects.GENERAL_SETTINGS.LangID;
                // First throws if no language has LangID 1, and the cast throws if an element is
                // not a LanguageSettings; either exception skips the rest of the reset and reaches
                // the catch below, which shows the error dialog instead of closing.
                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.First(obj1 => ((LanguageSettings)obj1).LangID == 1);
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings;
                // Called only after every field above is assigned, so it works with the full reset
                // set rather than a partial one.
                GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();

                // The message is shown while cCurrentWindow is still open, because that window is
                // passed as the dialog's owner and is closed on the next line.
                cDialogNotifier.InformDialog(StringLoader.GetString("Str_MsgHeader"), StringLoader.GetString("Str_GeneralSettingsUndoCompleteMessage"), MessageDialogType.OK, cCurrentWindow);

                // Reached only when every step above succeeded; on any exception the settings
                // window stays open.
                Window_Close(cCurrentWindow);
            }
            catch (Exception ex)
            {
                // The user sees a generic settings error while the exception details go only to
                // the application log.
                cDialogNotifier.InformDialog(StringLoader.GetString("Str_MsgHeader"), StringLoader.GetString("Str_ErrorSettings"), MessageDialogType.OK, cCurrentWindow);

                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel", ex);
            }
        }

        /// <summary>
        /// With LoadDefault true the stored scan settings are reloaded, or the main scanner's
        /// category map is rebuilt when loading fails; with false the in-memory settings are used
        /// and the scanner list is only a fallback when they are null or empty.
        /// </summary>
        void LoadScanSettings(bool LoadDefault = false)
        {
            try
            {
                // The main window's view model supplies the scanner's category list in the
                // fallback branches, so without it nothing is loaded and every property on this
                // page keeps its previous value.
                if (((MainWindowViewModel)App.oMainWindowReference.DataContext) == null)
                {
                    return;
                }

                // Holds either the settings list itself or a new List copied from the scanner's
                // relations, so the queries below only read it and never change the scanner's
                // list.
                List<Scan_Type_Results> _TempCats;
                if (LoadDefault)
                {
                    // A true result means LsScanSettings now holds the stored list; false falls
                    // through to rebuilding the scanner's category map before copying it.
                    if (GlobalObjects.GENERAL_SETTINGS.LoadScanSettings())
                    {
                        _TempCats = GlobalObjects.GENERAL_SETTINGS.LsScanSettings;
                    }
                    else
                    {
                        ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.Map_MainCategories_with_results();
                        // Map_MainCategories_with_results is called first so LsCatagory_Relations
                        // is filled before the copy; the non-default branch below copies the list
                        // without that call.
                        _TempCats = new List<Scan_Type_Results>(((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.LsCatagory_Relations);
                    }
                }
                else
                {
                    // An empty list is treated the same as null, so a settings object with zero
                    // entries still produces rows from the scanner's categories.
                    if (GlobalObjects.GENERAL_SETTINGS.LsScanSettings == null || GlobalObjects.GENERAL_SETTINGS.LsScanSettings.Count == 0)
                    {
                        _TempCats = new List<Scan_Type_Results>(((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.LsCatagory_Relations);
                    }
                    else
                    {
                        _TempCats = GlobalObjects.GENERAL_SETTINGS.LsScanSettings;
                    }
                }

                #region Load Scan Objects

                // Keeps entries of the five security sections, drops DriveLabel and
                // UnknownScanTypes sub-categories, then DistinctBy keeps the first entry per
                // section. Example: entries Registry, Registry, Browsers give two rows in that
                // order; a section whose only entries are DriveLabel gets no row.
                LsSecSettings = new ObservableCollection<SettingsModel>(_TempCats.Where(obj => (obj.MainCatagory == eBaseSections.Security_Registry || obj.MainCatagory == eBaseSections.Security_Filefolder || obj.MainCatagory == eBaseSections.Security_Startup || obj.MainCatagory == eBaseSections.Security_Browsers || obj.MainCatagory == eBaseSections.Security_Services) && obj.SecSubCatagory != eSecScanType.DriveLabel && obj.SecSubCatagory != eSecScanType.UnknownScanTypes).DistinctBy(obj => obj.MainCatagory).Select(obj => new SettingsModel { ParentBaseSection = obj.MainCatagory, SectionIcon = GetSectionIcon(obj.MainCatagory), Header = GetScanSettingsName(obj.MainCatagory) }));

                // Same filtering as the security list, limited to the junk and privacy cleaner
                // sections, so at most two rows result.
                LsDiskSettings = new ObservableCollection<SettingsModel>(_TempCats.Where(obj => (obj.MainCatagory == eBaseSections.Disk_Junk_Cleaner || obj.MainCatagory == eBaseSections.Disk_Privacy_Cleaner) && obj.SecSubCatagory != eSecScanType.DriveLabel && obj.SecSubCatagory != eSecScanType.UnknownScanTypes).DistinctBy(obj => obj.MainCatagory).Select(obj => new SettingsModel { ParentBaseSection = obj.MainCatagory, SectionIcon = GetSectionIcon(obj.MainCatagory), Header = GetScanSettingsName(obj.MainCatagory) }));

                // At most three rows, one for each registry section present in the source list.
                LsRegSettings = new ObservableCollection<SettingsModel>(_TempCats.Where(obj => (obj.MainCatagory == eBaseSections.Reg_System || obj.MainCatagory == eBaseSections.Reg_Software_FileHistory || obj.MainCatagory == eBaseSections.Reg_Start_uninstall) && obj.SecSubCatagory != eSecScanType.DriveLabel && obj.SecSubCatagory != eSecScanType.UnknownScanTypes).DistinctBy(obj => obj.MainCatagory).Select(obj => new SettingsModel { ParentBaseSection = obj.MainCatagory, SectionIcon = GetSectionIcon(obj.MainCatagory), Header = GetScanSettingsName(obj.MainCatagory) }));

                // Only one section qualifies, so this collection holds either one row or none.
                LsDriverSettings = new ObservableCollection<SettingsModel>(_TempCats.Where(obj => obj.MainCatagory == eBaseSections.Driver_Scan_System && obj.SecSubCatagory != eSecScanType.DriveLabel && obj.SecSubCatagory != eSecScanType.UnknownScanTypes).DistinctBy(obj => obj.MainCatagory).Select(obj => new SettingsModel { ParentBaseSection = obj.MainCatagory, SectionIcon = GetSectionIcon(obj.MainCatagory), Header = GetScanSettingsName(obj.MainCatagory) }));

                #endregion

                #region Set Default Values

                // Set before the option flags are read, so every load resets which expander is
                // selected regardless of the earlier value.
                ScanSettSelectedExpander = 1;

                #region Malware
                // Each child flag is read from the helper by its section and sub-type pair; the
                // pairing decides which stored entry drives which checkbox.
                oMPScanSettings.IsFirefoxFiles = GetScanSettingsOptions(eBaseSections.Security_Browsers, eSecScanType.FireFoxExtensions);
                oMPScanSettings.IsChromeFiles = GetScanSettingsOptions(eBaseSections.Security_Browsers, eSecScanType.ChromeExtensions);
                oMPScanSettings.IsIEUrls = GetScanSettingsOptions(eBaseSections.Security_Browsers, eSecScanType.IEUrls);

                // Files and folders comes from the Security_Filefolder section but belongs to the
                // browser group: the browser-and-files parent below is computed from this flag and
                // the three browser flags.
                oMPScanSettings.IsFilesFolders = GetScanSettingsOptions(eBaseSections.Security_Filefolder, eSecScanType.Files);
                oMPScanSettings.IsSystemRegistry = GetScanSettingsOptions(eBaseSections.Security_Registry, eSecScanType.RegKeyVal);
                oMPScanSettings.IsSoftwareEntries = GetScanSettingsOptions(eBaseSections.Security_Registry, eSecScanType.Softwares);
                oMPScanSettings.IsStartupItems = GetScanSettingsOptions(eBaseSections.Security_Startup, eSecScanType.Startuptasks);
                oMPScanSettings.IsSuspiciousWindowsService = GetScanSettingsOptions(eBaseSections.Security_Services, eSecScanType.Services);

                // The parent states are recomputed only after all eight malware flags are
                // assigned; calling them earlier would derive the parents from the previous
                // values. Null is passed because the parameter is not used.
                GetMalwareBrowserFilesParentState(null);
                GetMalwaresystemPropertiesParentState(null);

                #endregion

                #region Disk Speedup

                // Disk flags use GetDiskScanSettingsOptions with eSubTypes values, a different
                // sub-type enum from the malware flags above.
                oDSScanSettings.IsJunkLogFiles = GetDiskScanSettingsOptions(eBaseSections.Disk_Junk_Cleaner, eSubTypes.Disk_LogFilesActivityTrace);
                oDSScanSettings.IsJunkTemporaryFiles = GetDiskScanSettingsOptions(eBaseSections.Disk_Junk_Cleaner, eSubTypes.Disk_TempFiles);
                oDSScanSettings.IsJunkThumbnail = GetDiskScanSettingsOptions(eBaseSections.Disk_Junk_Cleaner, eSubTypes.Disk_ThumbCache);
                oDSScanSettings.IsJunkWPFFont = GetDiskScanSettingsOptions(eBaseSections.Disk_Junk_Cleaner, eSubTypes.Disk_WPFFont);

                oDSScanSettings.IsPrivacyChrome = GetDiskScanSettingsOptions(eBaseSections.Disk_Privacy_Cleaner, eSubTypes.Disk_CGTrace);
                oDSScanSettings.IsPrivacyMozilla = GetDiskScanSettingsOptions(eBaseSections.Disk_Privacy_Cleaner, eSubTypes.Disk_FFTrace);
                oDSScanSettings.IsPrivacyIE = GetDiskScanSettingsOptions(eBaseSections.Disk_Privacy_Cleaner, eSubTypes.Disk_IETrace);
                oDSScanSettings.IsPrivacySyatemTraces = GetDiskScanSettingsOptions(eBaseSections.Disk_Privacy_Cleaner, eSubTypes.Disk_System);

                // As with the malware group, both disk parent checkboxes are recomputed only after
                // all eight disk flags are set.
                GetDiskUtilitySubOptionParentCheckBox(null);
                GetDiskUtilityPrivacySubOptionParentCheckBox(null);

                #endregion

                #region System Care

                // Parent-level System Care values come from a whole section through
                // GetSystemCareParentOption, not from a section and sub-type pair.
                oSBScanSettings.IsStartUpBoosterParentState = GetSystemCareParentOption(eBaseSections.Reg_System);
                oSBScanSettings.IsSystemStartupUser = GetSystemCareParentOption(eBaseSections.Reg_Software_FileHistory);
                oSBScanSettings.IsSystemStartupUser = GetSystemCareParentOption(eBaseSections.Reg_Start_uninstall);

                // The child flags that follow are grouped by their registry section: six under
                // Reg_System, three under Reg_Software_FileHistory and three under
                // Reg_Start_uninstall.
                oSBScanSettings.IsControl = GetSystemCareScanSettingsOptions(eBaseSections.Reg_System, eSubTypes.Control);
                oSBScanSettings.IsFont = GetSystemCareScanSettingsOptions(eBaseSections.Reg_System, eSubTypes.Font);
                oSBScanSettings.IsHelp = GetSystemCareScanSettingsOptions(eBaseSections.Reg_System, eSubTypes.Help);
                oSBScanSettings.IsSharedDll = GetSystemCareScanSettingsOptions(eBaseSections.Reg_System, eSubTypes.Shared);
                oSBScanSettings.IsVirtualDevices = GetSystemCareScanSettingsOptions(eBaseSections.Reg_System, eSubTypes.VirtualDev);
                oSBScanSettings.IsDeepScan = GetSystemCareScanSettingsOptions(eBaseSections.Reg_System, eSubTypes.DeepScan);

                oSBScanSettings.IsCurrentUser = GetSystemCareScanSettingsOptions(eBaseSections.Reg_Software_FileHistory, eSubTypes.CurrentUser);
                oSBScanSettings.IsFileTypeSoftwarePath = GetSystemCareScanSettingsOptions(eBaseSections.Reg_Software_FileHistory, eSubTypes.FileType_SoftwarePath);
                oSBScanSettings.IsStartMenuAndShortcuts = GetSystemCareScanSettingsOptions(eBaseSections.Reg_Software_FileHistory, eSubTypes.StartMenu_Shortcuts);

                oSBScanSettings.IsSystemStartup = GetSystemCareScanSettingsOptions(eBaseSections.Reg_Start_uninstall, eSubTypes.Startup);
                oSBScanSettings.IsSoundCard = GetSystemCareScanSettingsOptions(eBaseSections.Reg_Start_uninstall, eSubTypes.SoundStart);
                oSBScanSettings.IsAddRemoveProgram = GetSystemCareScanSettingsOptions(eBaseSections.Reg_Start_uninstall, eSubTypes.Uninstall);

                #region SystemCare Parent Part

                // Called only after every System Care child flag is assigned, matching the order
                // the malware and disk groups follow with their parent-state methods.
                StartupBoosterManuallyStateControl(null);
                SpeedBoosterManuallyStateControl(null);

                #endregion

                #endregion

                #region Driveres

                // The driver group has a single option, so there is no parent state to recompute
                // afterwards.
                oDriverScanSetting.IsScanAllSystemDrivers = GetDriverScanSettingsOptions(eBaseSections.Driver_Scan_System, eSubTypes.Driver_Scan);

                #endregion
                #endregion

            }
            catch (Exception ex)
            {
                // Failures are logged only; properties assigned before the exception keep their
                // new values, and the remaining ones keep whatever they held before.
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel", ex);
            }
        }
        #endregion

        #region PARENT SECTION METHODS

        #region Malware

        /// <summary>
        /// Pushes the browser-and-files parent value down to its four children, leaving each child
        /// equal to the parent, so the parent's value stays consistent without calling the matching
        /// Get method.
        /// </summary>
        void SetMalwareBrowserFilesParentState(object obj)
        {
            try
            {
                Boolean value = true;
                // A null (mixed) parent is forced to false and all four children are cleared, so
                // this method never leaves the group in the mixed state.
                if (oMPScanSettings.IsWebBrowserAndFilesState.HasValue == false)
                {
                    value = false;
                    oMPScanSettings.IsWebBrowserAndFilesState = false;
                }
                else
                {
                    // The parent is non-null here, so Convert.ToBoolean just yields its true or
                    // false value.
                    value = Convert.ToBoolean(oMPScanSettings.IsWebBrowserAndFilesState);
                }

                oMPScanSettings.IsFirefoxFiles = value;
                oMPScanSettings.IsChromeFiles = value;
                oMPScanSettings.IsIEUrls = value;
                oMPScanSettings.IsFilesFolders = value;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        /// <summary>
        /// Derives the tri-state parent from its four children: all false gives false, all true
        /// gives true, anything else gives null.
        /// </summary>
        void GetMalwareBrowserFilesParentState(object obj)
        {
            try
            {
                // Example: Firefox true, Chrome false, IE true, Files true matches neither the
                // all-false nor the all-true test, so the parent becomes null.
                if (oMPScanSettings.IsFirefoxFiles == false && oMPScanSettings.IsChromeFiles == false && oMPScanSettings.IsIEUrls == false && oMPScanSettings.IsFilesFolders == false)
                {
                    oMPScanSettings.IsWebBrowserAndFilesState = false;
                }
                else if (oMPScanSettings.IsFirefoxFiles == true && oMPScanSettings.IsChromeFiles == true && oMPScanSettings.IsIEUrls == true && oMPScanSettings.IsFilesFolders == true)
                {
                    oMPScanSettings.IsWebBrowserAndFilesState = true;
                }
                else
                {
                    oMPScanSettings.IsWebBrowserAndFilesState = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        /// <summary>
        /// Same rule as the browser parent: a null parent clears the registry, software, startup
        /// and service flags, otherwise its value is copied to all four.
        /// </summary>
        void SetMalwaresystemPropertiesParentState(object obj)
        {
            try
            {
                Boolean value = true;
                if (oMPScanSettings.IsSystemPropertiesState.HasValue == false)
                {
                    value = false;
                    oMPScanSettings.IsSystemPropertiesState = false;
                }
                else
                {
                    value = Convert.ToBoolean(oMPScanSettings.IsSystemPropertiesState);
                }

                oMPScanSettings.IsSystemRegistry = value;
                oMPScanSettings.IsSoftwareEntries = value;
                oMPScanSettings.IsStartupItems = value;
                oMPScanSettings.IsSuspiciousWindowsService = value;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        /// <summary>
        /// Any mix of the four system flags, such as only IsStartupItems true, leaves
        /// IsSystemPropertiesState null.
        /// </summary>
        void GetMalwaresystemPropertiesParentState(object obj)
        {
            try
            {
                if (oMPScanSettings.IsSystemRegistry == false && oMPScanSettings.IsSoftwareEntries == false && oMPScanSettings.IsStartupItems == false && oMPScanSettings.IsSuspiciousWindowsService == false)
                {
                    oMPScanSettings.IsSystemPropertiesState = false;
                }
                else if (oMPScanSettings.IsSystemRegistry == true && oMPScanSettings.IsSoftwareEntries == true && oMPScanSettings.IsStartupItems == true && oMPScanSettings.IsSuspiciousWindowsService == true)
                {
                    oMPScanSettings.IsSystemPropertiesState = true;
                }
                else
                {
                    oMPScanSettings.IsSystemPropertiesState = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        #endregion

        #region Disk-Speedup

        /// <summary>
        /// Pushes the junk parent value onto the log, temporary, thumbnail and font-cache flags; a
        /// null parent becomes false and clears them.
        /// </summary>
        void SetDiskUtilitySubOptionParentCheckBox(object obj)
        {
            try
            {
                Boolean value = true;
                if (oDSScanSettings.IsJunkParentState.HasValue == false)
                {
                    value = false;
                    oDSScanSettings.IsJunkParentState = false;
                }
                else
                {
                    value = Convert.ToBoolean(oDSScanSettings.IsJunkParentState);
                }

                oDSScanSettings.IsJunkLogFiles = value;
                oDSScanSettings.IsJunkTemporaryFiles = value;
                oDSScanSettings.IsJunkThumbnail = value;
                oDSScanSettings.IsJunkWPFFont = value;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        /// <summary>
        /// Recomputes the junk parent from its four flags: all false gives false, all true gives
        /// true, otherwise null.
        /// </summary>
        void GetDiskUtilitySubOptionParentCheckBox(object obj)
        {
            try
            {
                if (oDSScanSettings.IsJunkLogFiles == false && oDSScanSettings.IsJunkTemporaryFiles == false && oDSScanSettings.IsJunkThumbnail == false && oDSScanSettings.IsJunkWPFFont == false)
                {
                    oDSScanSettings.IsJunkParentState = false;
                }
                else if (oDSScanSettings.IsJunkLogFiles == true && oDSScanSettings.IsJunkTemporaryFiles == true && oDSScanSettings.IsJunkThumbnail == true && oDSScanSettings.IsJunkWPFFont == true)
                {
                    oDSScanSettings.IsJunkParentState = true;
                }
                else
                {
                    oDSScanSettings.IsJunkParentState = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        /// <summary>
        /// Same rule for the privacy group: a null parent is forced to false, otherwise its value
        /// is copied to the Chrome, Mozilla, IE and system-trace flags.
        /// </summary>
        void SetDiskUtilityPrivacySubOptionParentCheckBox(object obj)
        {
            try
            {
                Boolean value = true;
                if (oDSScanSettings.IsPrivacyParentState.HasValue == false)
                {
                    value = false;
                    oDSScanSettings.IsPrivacyParentState = false;
                }
                else
                {
                    value = Convert.ToBoolean(oDSScanSettings.IsPrivacyParentState);
                }

                oDSScanSettings.IsPrivacyChrome = value;
                oDSScanSettings.IsPrivacyMozilla = value;
                oDSScanSettings.IsPrivacyIE = value;
                oDSScanSettings.IsPrivacySyatemTraces = value;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        /// <summary>
        /// Example: only IsPrivacyIE true matches neither test, so IsPrivacyParentState becomes
        /// null and the parent shows the mixed state.
        /// </summary>
        void GetDiskUtilityPrivacySubOptionParentCheckBox(object obj)
        {
            try
            {
                if (oDSScanSettings.IsPrivacyChrome == false && oDSScanSettings.IsPrivacyMozilla == false && oDSScanSettings.IsPrivacyIE == false && oDSScanSettings.IsPrivacySyatemTraces == false)
                {
                    oDSScanSettings.IsPrivacyParentState = false;
                }
                else if (oDSScanSettings.IsPrivacyChrome == true && oDSScanSettings.IsPrivacyMozilla == true && oDSScanSettings.IsPrivacyIE == true && oDSScanSettings.IsPrivacySyatemTraces == true)
                {
                    oDSScanSettings.IsPrivacyParentState = true;
                }
                else
                {
                    oDSScanSettings.IsPrivacyParentState = null;
                }
            }
            catch (Exception ex)
            {
                // Errors in these parent-state methods are logged and swallowed, so a failed
                // update leaves the parent and children as they were at the point of failure.
                GlobalObjects.AppLogger.LogException("MainWindowViewModel", ex);
            }
        }

        #endregion

        #endregion
    }
}
