/*
 * Holds the view model's command bindings, some shared fields, construction, and the logic for the
 * general settings tab. The constructor builds the settings models, reads the registration flag,
 * calls LoadInstalledDrivers and sizes text boxes for the current language. LoadAllSettings then
 * copies GlobalObjects.GENERAL_SETTINGS into GenSettings, resets the expanders and picks the
 * starting tab, and SetActiveTab sends a tab index to the loader for that tab. SaveGenSettings
 * writes GenSettings back into GlobalObjects.GENERAL_SETTINGS, updates the logon task and
 * persists. On a language change it either starts the application again and ends this process, or
 * rolls the language back.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.ComponentModel;
using System.Linq;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using MessageBox = System.Windows.MessageBox;
using TabControl = System.Windows.Controls.TabControl;
using RadioButton = System.Windows.Controls.RadioButton;

using System.Diagnostics;

using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.Dialogs;
using BrileDor.Base;
using IO = System.IO;
using Microsoft.Win32.TaskScheduler;
using System.ServiceProcess;
using System.Runtime.CompilerServices;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public partial class GeneralSettingsViewModel : cBaseWindowModel
    {
        #region Commands
        /// <summary>
        /// Every command getter below builds a new DelegateCommand on each read, so no command
        /// instance is cached between bindings. Where a second method is passed, as
        /// CanApplyRecommendedScanSetting is here, it goes to DelegateCommand alongside the action.
        /// </summary>
        public ICommand RecommendedScanSettingCommand
        {
            get { return new DelegateCommand(ApplyRecommendedScanSetting, CanApplyRecommendedScanSetting); }
        }

        /// <summary>
        /// The check-all commands come in pairs: each CheckUncheckAll command binds a Set handler
        /// and the matching CheckAll command binds the Get handler of the same group, here the
        /// malware browser files.
        /// </summary>
        public ICommand CheckUncheckAllFilesCommand
        {
            get { return new DelegateCommand(SetMalwareBrowserFilesParentState); }
        }

        public ICommand CheckAllFilesCommand
        {
            get { return new DelegateCommand(GetMalwareBrowserFilesParentState); }
        }

        /// <summary>
        /// Same pairing for system traces, bound to the Set and Get handlers for the malware system
        /// properties parent state.
        /// </summary>
        public ICommand CheckUncheckAllSystemTracesCommand
        {
            get { return new DelegateCommand(SetMalwaresystemPropertiesParentState); }
        }

        public ICommand CheckAllSystemTracesCommand
        {
            get { return new DelegateCommand(GetMalwaresystemPropertiesParentState); }
        }

        /// <summary>
        /// The junk pair binds the disk utility sub-option parent check box handlers.
        /// </summary>
        public ICommand CheckUncheckAllJunkCommand
        {
            get { return new DelegateCommand(SetDiskUtilitySubOptionParentCheckBox); }
        }

        public ICommand CheckAllJunkCommand
        {
            get { return new DelegateCommand(GetDiskUtilitySubOptionParentCheckBox); }
        }

        /// <summary>
        /// The privacy pair binds the disk utility privacy sub-option parent check box handlers.
        /// </summary>
        public ICommand CheckUncheckAllPrivacyCommand
        {
            get { return new DelegateCommand(SetDiskUtilityPrivacySubOptionParentCheckBox); }
        }

        public ICommand CheckAllPrivacyCommand
        {
            get { return new DelegateCommand(GetDiskUtilityPrivacySubOptionParentCheckBox); }
        }

        /// <summary>
        /// The startup booster pair binds StartupBoosterStateControl for toggling and
        /// StartupBoosterManuallyStateControl for the check-all command.
        /// </summary>
        public ICommand CheckUncheckAllStartupBoosterCommand
        {
            get { return new DelegateCommand(StartupBoosterStateControl); }
        }

        public ICommand CheckAllStartupBoosterCommand
        {
            get { return new DelegateCommand(StartupBoosterManuallyStateControl); }
        }

        /// <summary>
        /// The user system pair binds the SpeedBooster handlers rather than handlers carrying a
        /// user system name.
        /// </summary>
        public ICommand CheckUncheckAllUserSystemCommand
        {
            get { return new DelegateCommand(SpeedBoosterStateControl); }
        }

        public ICommand CheckAllUserSystemCommand
        {
            get { return new DelegateCommand(SpeedBoosterManuallyStateControl); }
        }

        /// <summary>
        /// QuickScan and DeepScan bind SelectQuickScan and SelectDeepScan and pass no second
        /// method.
        /// </summary>
        public ICommand QuickScanCommand
        {
            get { return new DelegateCommand(SelectQuickScan); }
        }

        public ICommand DeepScanCommand
        {
            get { return new DelegateCommand(SelectDeepScan); }
        }

        /// <summary>
        /// Driver save and default commands bind SaveDriverSettings and ResetDriverSettings.
        /// </summary>
        public ICommand SaveDriverSettingCommand
        {
            get { return new DelegateCommand(SaveDriverSettings); }
        }

        public ICommand DefaultDriverSettingCommand
        {
            get { return new DelegateCommand(ResetDriverSettings); }
        }

        /// <summary>
        /// BrowseCommand pairs BrowseFolder with CanBrowseFolder.
        /// </summary>
        public ICommand BrowseCommand
        {
            get { return new DelegateCommand(BrowseFolder, CanBrowseFolder); }
        }

        public ICommand RemoveAllIgnoreItemCommand
        {
            get { return new DelegateCommand(OnIgnoreListDeleteAll); }
        }

        public ICommand RemoveIgnoreItemCommand
        {
            get { return new DelegateCommand(OnIgnoreListDelete); }
        }

        /// <summary>
        /// AddIgnoreRegistryCommand runs OnAddExclusion, paired with OnaddMorePredicate, and not an
        /// ignore list handler.
        /// </summary>
        public ICommand AddIgnoreRegistryCommand
        {
            get { return new DelegateCommand(OnAddExclusion, OnaddMorePredicate); }
        }

        public ICommand RemoveExclusionCommand
        {
            get { return new DelegateCommand(OnDeleteExclusion); }
        }

        /// <summary>
        /// RunOnce, Daily and Weekly bind IntimeTrigtype, Indailytrigtype and Inweeklytrigtype.
        /// NonCommand below binds RadioBtnState.
        /// </summary>
        public ICommand RunOnceCommand
        {
            get { return new DelegateCommand(IntimeTrigtype); }
        }

        public ICommand DailyCommand
        {
            get { return new DelegateCommand(Indailytrigtype); }
        }

        public ICommand WeeklyCommand
        {
            get { return new DelegateCommand(Inweeklytrigtype); }
        }

        public ICommand NonCommand
        {
            get { return new DelegateCommand(RadioBtnState); }
        }

        public ICommand SaveSheduleSettingCommand
        {
            get { return new DelegateCommand(SaveSchedule); }
        }

        public ICommand RecommendedSheduleSettingCommand
        {
            // Pairs ApplyRecommendedSheduleSetting with CanApplyRecommendedSheduleSetting,
            // following the same pattern as the recommended scan command.
            get { return new DelegateCommand(ApplyRecommendedSheduleSetting, CanApplyRecommendedSheduleSetting); }
        }

        public ICommand DetectInternetSettingCommand
        {
            get { return new DelegateCommand(DetectInternetSetting); }
        }

        public ICommand ProxySettingCommand
        {
            get { return new DelegateCommand(SetProxySetting); }
        }

        public ICommand AuthenticationRequiredCommand
        {
            get { return new DelegateCommand(OnAuthenticationUnchecked); }
        }

        public ICommand SaveNetworkSettingCommand
        {
            get { return new DelegateCommand(SaveUpdateSettings); }
        }

        public ICommand RecommendedNetworkSettingCommand
        {
            // The recommended network command runs OnMakeSettingsChangeCommandHandler, paired with
            // CanApplyRecommendedNetworkSetting.
            get { return new DelegateCommand(OnMakeSettingsChangeCommandHandler, CanApplyRecommendedNetworkSetting); }
        }

        public ICommand OnTreeViewChildChangedCommand
        {
            get { return new DelegateCommand(OnTreeViewChildChanged); }
        }

        public ICommand UpgradeToProCommand
        {
            // UpgradeToProCommand binds OnPurchaseCommandHandler.
            get { return new DelegateCommand(OnPurchaseCommandHandler); }
        }
        #endregion

        private int iScanType = 1;
        /// <summary>
        /// Nullable, so besides true and false it can hold null. It starts as false, as does
        /// bAllTracesChecked.
        /// </summary>
        private bool? bAllFilesChecked = new bool?(false);
        private bool bIsIdle = true;
        private bool? bAllTracesChecked = new bool?(false);
        /// <summary>
        /// Both workers are created with the view model; nothing in this part configures or starts
        /// them.
        /// </summary>
        private BackgroundWorker oWorker = new BackgroundWorker();
        private BackgroundWorker oDetectWorker = new BackgroundWorker();

        #region constructor
        /// <summary>
        /// Builds the per-instance settings models, then sets the licence flags and text box
        /// widths. Any exception is logged and the remaining steps are skipped, but construction
        /// still completes.
        /// </summary>
        public GeneralSettingsViewModel()
        {
            try
            {
                // Each view model gets its own GeneralSettings object; LoadGenSettings fills it
                // from GlobalObjects.GENERAL_SETTINGS later.
                this.GenSettings = new BrileDor.Settings.GeneralSettings();
                oDSScanSettings = new JALVEMEX.Model.UC.DiskSpeedupScanSettingModel();
                oMPScanSettings = new JALVEMEX.Model.UC.MalwareProtectionScanSetting();
                oSBScanSettings = new JALVEMEX.Model.UC.SystemBoostScanSettingModel();
                oDriverScanSetting = new JALVEMEX.Model.UC.DriverScanSetting();

                IsRegisteredVersion = GlobalObjects.LicManager.regDetails.IsRegistered;
                // IsTrialVersion is always set to the opposite of IsRegisteredVersion.
                IsTrialVersion = !IsRegisteredVersion;
                LoadInstalledDrivers();

                // These defaults must be set before CheckViewChange, which overrides only some of
                // them for certain languages; reversing the order would overwrite those overrides.
                DriverBackupTextBoxWidth = 525;
                ScheduleTextBoxWidth = 75;
                NetworkPoxyTextBoxWidth = 225;

                CheckViewChange();
            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1316032697 + -1992764043) ^ 986118762), ex);
            }
        }

        /// <summary>
        /// Prepares the page each time settings are shown: reloads general values, resets expanders
        /// and picks the tab from an optional boxed eGeneralSetting.
        /// </summary>
        public void LoadAllSettings(object LoadSelectedTab)
        {
            try
            {
                // Set first so SelectedTab stays 1 when LoadSelectedTab is null or its cast
                // throws.
                SelectedTab = 1;
                LoadGenSettings();

                // The chained assignment sets 1 on every expander property named in the chain.
                NetworkSelectedExpander = ScheduleSelectedExpander = NetworkSelectedExpander = ExclusionSelectedExpander = BackupSelectedExpander = ScanSettSelectedExpander = GeneralSelectedExpander = 1;
                SetSidePanel();
                // Cached window used as the owner of the OK dialogs in SaveGenSettings.
                cCurrentWindow = this.GetCurrentWindow();
                if (LoadSelectedTab != null)
                {
                    // An unboxing cast. A boxed value of an unrelated type throws
                    // InvalidCastException, which is caught and logged, leaving SelectedTab at 1.
                    // Passing eGeneralSetting.Network sets SelectedTab to that member's integer
                    // value.
                    BrileDor.Base.cEnumsAll.eGeneralSetting eSelectedTab = (BrileDor.Base.cEnumsAll.eGeneralSetting)LoadSelectedTab;
                    SelectedTab = System.Convert.ToInt32(eSelectedTab);
                }
            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-990253926 ^ -990326002), ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adjusts the three text box widths for languages whose labels need different room. For
        /// example, French gives 475, 185 and 115 in place of the defaults 525, 225 and 75.
        /// </summary>
        private void CheckViewChange()
        {
            try
            {
                // Reads the global current language, not GenSettings, so a language picked on the
                // page but not yet saved does not change the widths.
                cEnumsAll.LangId langid = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId;
                switch (langid)
                {
                    case BrileDor.Base.cEnumsAll.LangId.English:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.French_Standard:
                        DriverBackupTextBoxWidth = 475;
                        NetworkPoxyTextBoxWidth = 185;
                        ScheduleTextBoxWidth = 115;
                        break;
                    // German changes only the driver backup width to 510; the schedule and proxy
                    // widths stay at 75 and 225.
                    case BrileDor.Base.cEnumsAll.LangId.German_Standard:
                        DriverBackupTextBoxWidth = 510;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Chinese_PRC:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Chinese_Hong_Kong_SAR:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Danish:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Dutch_Standard:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Finnish:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Italian_Standard:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Japanese:
                        // Japanese sets the driver backup width to 500 and the proxy width to 210;
                        // the schedule width stays 75.
                        DriverBackupTextBoxWidth = 500;
                        NetworkPoxyTextBoxWidth = 210;
                        break;
                    // Every remaining listed language, and any unlisted value through default,
                    // keeps the constructor defaults.
                    case BrileDor.Base.cEnumsAll.LangId.Korean:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Norwegian_Nynorsk:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Norwegian_Bokmal:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Polish:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Portuguese_Portugal:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Portuguese_Brazil:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Russian:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Spanish_Spain:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Swedish:
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Swedish_Finland:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-348419418 ^ -348473960), ex);
            }
        }

        /// <summary>
        /// Casts the tab index to eGeneralSetting with no range check. Values that match no case
        /// reach default and load the general settings, as None does.
        /// </summary>
        private void SetActiveTab(int iTabSettings)
        {
            try
            {
                switch ((BrileDor.Base.cEnumsAll.eGeneralSetting)iTabSettings)
                {
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.None:
                        LoadGenSettings();
                        break;
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.GeneralSettings:
                        LoadGenSettingsPage();
                        break;
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.ScanSettings:
                        // Only the scan settings loader is given an argument, true.
                        LoadScanSettings(true);
                        break;
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.DriverSettings:
                        LoadDriverSettings();
                        break;
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.IgnoreDriver:
                        LoadIgnoreList();
                        break;
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.Exclusion:
                        LoadExclusionList();
                        break;
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.Schedule:
                        // The schedule tab calls SetCheckBoxValues(true) instead of a Load method.
                        SetCheckBoxValues(true);
                        break;
                    case BrileDor.Base.cEnumsAll.eGeneralSetting.Network:
                        LoadProxyDetails();
                        break;
                    default:
                        LoadGenSettings();
                        break;
                }

            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(255124388 + -436154309) ^ -181105611), ex);
            }
        }

        /// <summary>
        /// Copies thirteen values from GlobalObjects.GENERAL_SETTINGS into GenSettings, creating
        /// GenSettings first if it is null.
        /// </summary>
        private void LoadGenSettings()
        {
            try
            {
                if (this.GenSettings == null)
                {
                    this.GenSettings = new BrileDor.Settings.GeneralSettings();
                }
                this.GenSettings.AutoLaunch = GlobalObjects.GENERAL_SETTINGS.AutoLaunch;
                this.GenSettings.AutoScan = GlobalObjects.GENERAL_SETTINGS.AutoScan;
                this.GenSettings.CloseOnExist = GlobalObjects.GENERAL_SETTINGS.CloseOnExist;
                this.GenSettings.PlaySound = GlobalObjects.GENERAL_SETTINGS.PlaySound;
                this.GenSettings.SystemCare = GlobalObjects.GENERAL_SETTINGS.SystemCare;
                this.GenSettings.TurnOffNotification = GlobalObjects.GENERAL_SETTINGS.TurnOffNotification;
                this.GenSettings.StartupShow = GlobalObjects.GENERAL_SETTINGS.StartupShow;
                this.GenSettings.RecycleBinShow = GlobalObjects.GENERAL_SETTINGS.RecycleBinShow;
                this.GenSettings.AppCrashShow = GlobalObjects.GENERAL_SETTINGS.AppCrashShow;
                this.GenSettings.DeviceDetectedShow = GlobalObjects.GENERAL_SETTINGS.DeviceDetectedShow;
                this.GenSettings.LsLanguageSettings = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings;
                this.GenSettings.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage;
                this.GenSettings.LangID = GlobalObjects.GENERAL_SETTINGS.LangID;

            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1433142554 ^ 1433224542), ex);
            }
        }

        /// <summary>
        /// Copies the same thirteen values as LoadGenSettings in a different order. SaveGenSettings
        /// calls it to refresh the page after a language rollback.
        /// </summary>
        private void LoadGenSettingsPage()
        {
            try
            {
                if (this.GenSettings == null)
                {
                    this.GenSettings = new BrileDor.Settings.GeneralSettings();
                }
                this.GenSettings.AutoLaunch = GlobalObjects.GENERAL_SETTINGS.AutoLaunch;
                this.GenSettings.AutoScan = GlobalObjects.GENERAL_SETTINGS.AutoScan;
                this.GenSettings.CloseOnExist = GlobalObjects.GENERAL_SETTINGS.CloseOnExist;
                this.GenSettings.PlaySound = GlobalObjects.GENERAL_SETTINGS.PlaySound;
                this.GenSettings.SystemCare = GlobalObjects.GENERAL_SETTINGS.SystemCare;
                this.GenSettings.StartupShow = GlobalObjects.GENERAL_SETTINGS.StartupShow;
                this.GenSettings.RecycleBinShow = GlobalObjects.GENERAL_SETTINGS.RecycleBinShow;
                this.GenSettings.AppCrashShow = GlobalObjects.GENERAL_SETTINGS.AppCrashShow;
                this.GenSettings.DeviceDetectedShow = GlobalObjects.GENERAL_SETTINGS.DeviceDetectedShow;
                this.GenSettings.TurnOffNotification = GlobalObjects.GENERAL_SETTINGS.TurnOffNotification;
                this.GenSettings.LsLanguageSettings = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings;
                this.GenSettings.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage;
                this.GenSettings.LangID = GlobalObjects.GENERAL_SETTINGS.LangID;
            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48992079), ex);
            }
        }

        /// <summary>
        /// Pushes the page's values into GlobalObjects.GENERAL_SETTINGS, updates the logon task and
        /// persists the settings. A language change asks whether to restart; declining restores the
        /// previous language.
        /// </summary>
        private void SaveGenSettings(object parameter)
        {
            // Declared outside the try so the finally block can clear it.
            LanguageSettings oLSettings = null;
            try
            {
                bool bLanguageChanged = false;

                // Ten flags are copied unconditionally; language values are copied only inside the
                // branch below.
                GlobalObjects.GENERAL_SETTINGS.AutoScan = this.GenSettings.AutoScan;
                GlobalObjects.GENERAL_SETTINGS.AutoLaunch = this.GenSettings.AutoLaunch;
                GlobalObjects.GENERAL_SETTINGS.CloseOnExist = this.GenSettings.CloseOnExist;
                GlobalObjects.GENERAL_SETTINGS.PlaySound = this.GenSettings.PlaySound;
                GlobalObjects.GENERAL_SETTINGS.SystemCare = this.GenSettings.SystemCare;
                GlobalObjects.GENERAL_SETTINGS.TurnOffNotification = this.GenSettings.TurnOffNotification;
                GlobalObjects.GENERAL_SETTINGS.StartupShow = this.GenSettings.StartupShow;
                GlobalObjects.GENERAL_SETTINGS.RecycleBinShow = this.GenSettings.RecycleBinShow;
                GlobalObjects.GENERAL_SETTINGS.AppCrashShow = this.GenSettings.AppCrashShow;
                GlobalObjects.GENERAL_SETTINGS.DeviceDetectedShow = this.GenSettings.DeviceDetectedShow;
                // Languages are compared by eLangId. A null CurrentLanguage on either side throws
                // and is handled by the outer catch.
                if (this.GenSettings.CurrentLanguage.eLangId != GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId)
                {
                    bLanguageChanged = true;
                    // Must run before LangID and CurrentLanguage are overwritten, because it
                    // captures the entry for the language still active, to roll back to later.
                    // First throws InvalidOperationException when no entry matches, which the
                    // outer catch handles.
                    oLSettings = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.First(oLang => oLang.eLangId == GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId);

                    // Example: with English active and German picked, oLSettings holds the English
                    // entry, LangID becomes German's integer value, and CurrentLanguage becomes
                    // the list entry whose id equals it.
                    GlobalObjects.GENERAL_SETTINGS.LangID = (int)this.GenSettings.CurrentLanguage.eLangId;
                    GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.First(oLang => (int)oLang.eLangId == GlobalObjects.GENERAL_SETTINGS.LangID);
                }
                // The task is updated before any settings are persisted and regardless of the
                // later Yes/No answer, so declining the restart still keeps this change.
                if (GlobalObjects.GENERAL_SETTINGS.AutoLaunch)
                {
                    // Registers a logon-triggered task that runs the path from GetMonitorExePath
                    // with the given arguments.
                    GlobalObjects.oTaskScheduler.SetSchedule(new BrileDor.Settings.cTaskScheduleSettngs()
                    {
                        FileName = GlobalObjects.GetMonitorExePath(),
                        Args = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-657452985 ^ -657370805),
                        oScheduleType = TaskTriggerType.Logon
                    });
                }
                else
                {
                    // Removes the task named by GetLogonScheduleName, passing true as the second
                    // argument.
                    GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                }
                // Without a language change, persists at once and shows an OK dialog.
                if (!bLanguageChanged)
                {
                    GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                    cDialogNotifier.InformDialog(StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 47098067)), StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163468937)), MessageDialogType.OK, cCurrentWindow);
                }
                else
                {
                    // The owner window is fetched fresh here instead of using cCurrentWindow.
                    MessageDialogResult rst = cDialogNotifier.InformDialog(StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1731807342 ^ -1731725648)), StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2112044846)), MessageDialogType.YesNo, this.GetCurrentWindow());
                    if (rst == MessageDialogResult.Yes)
                    {
                        try
                        {
                            // Persists before the restart, so the new process starts after the new
                            // language has been stored. A DWORD value of 1 is also written through
                            // SetCommonRegValue.
                            GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                            GlobalObjects.SetCommonRegValue(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1891852647 ^ -1891770377), 1, Microsoft.Win32.RegistryValueKind.DWord);
                            // Starts another copy of the application's entry assembly with an
                            // argument, then ends the current process.
                            Process.Start(System.Windows.Application.ResourceAssembly.Location, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1634012046 ^ 1634029394));
                            Process.GetCurrentProcess().Kill();
                        }
                        catch (System.Exception ex)
                        {
                            // A failure during the restart is only logged; if SetGeneralSettings
                            // already succeeded, the new language stays persisted.
                            GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48991849), ex);
                        }
                    }
                    else
                    {
                        // On No, restores the captured language in the global settings and
                        // persists; the ten flags copied above are saved too. The page is then
                        // reloaded so GenSettings shows the previous language again.
                        GlobalObjects.GENERAL_SETTINGS.LangID = (int)oLSettings.eLangId;
                        GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = oLSettings;
                        GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                        LoadGenSettingsPage();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Shows an error dialog and logs the exception. Values already copied into
                // GlobalObjects.GENERAL_SETTINGS before the failure stay in memory even if they
                // were not persisted.
                cDialogNotifier.InformDialog(StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(968504018 >> 4 ^ 60482063)), StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(286724021 ^ 286674379)), MessageDialogType.OK, cCurrentWindow);
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(910230668 ^ 1203318852 ^ 1912174204), ex);
            }
            finally { oLSettings = null; }
        }
        #endregion
    }
}
