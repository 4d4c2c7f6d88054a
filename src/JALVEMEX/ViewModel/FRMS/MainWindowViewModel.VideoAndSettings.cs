/*
 * Handles main-window actions for video help, screen switching, language changes and scan options
 * in this part of the view model. Video actions read a cloud flag from the common registry values
 * on each call and choose either a cloud path or the local overlay video, running UI work through
 * the application dispatcher. Screen actions parse a command parameter into eMainScreen and open
 * it through MainScreenOpener. A confirmed language change saves settings, merges the matching
 * string dictionary, then reloads strings and refreshes the current screen. SetScanParams copies
 * each sub-scan's state, looked up through IsChecked, onto the main scanner and its child
 * scanners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using JALVEMEX.Model;
using JALVEMEX.Model.Common;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewsModel.Utils;
using BrileDor.Base;
using BrileDor.Utility;
using eMainScreen = BrileDor.Base.cEnumsAll.eMainScreen;
using eAppNagTracking = BrileDor.Base.cEnumsAll.eAppNagTracking;
using eGeneralSetting = BrileDor.Base.cEnumsAll.eGeneralSetting;
using LangId = BrileDor.Base.cEnumsAll.LangId;
namespace JALVEMEX.ViewModel.FRMS
{

    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Actions
        #region Launch video
        /// <summary>
        /// Starts the intro video either through the cloud path or locally. A registry value of 1
        /// for IsCloudActive sends control to LaunchInCloudVideo and returns; any other value,
        /// including the default 0 for a missing entry, falls through to the local video slider.
        /// </summary>
        private void ObjLaunchVideo(object b)
        {
            try
            {
                // The inner try keeps a failing registry read or cloud launch from ending the
                // method: the exception is logged and the local video path below still runs.
                try
                {
                    if (GlobalObjects.GetCommonRegValue<int>(CommonRegKeys.IsCloudActive, 0) == 1)
                    {
                        LaunchInCloudVideo();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(CommonRegKeys.IsCloudActive, ex);
                }
                // The local path builds a fresh cRegVideoModel on the dispatcher, runs its
                // navigation action, and only then shows it as a slider using the ScanRunning
                // margin.
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    var oRegVideoModel = new cRegVideoModel();
                    var sNavigationAction = oRegVideoModel.cNavigationAction;
                    sNavigationAction.Invoke();
                    cSliderUtils.ShowOrHide(oRegVideoModel, false, cSliderUtils.eDiplayMargin.ScanRunning);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(CommonRegKeys.IsCloudCartActive, ex);
            }
        }

        /// <summary>
        /// Opens video help. The checks run in priority order: busy app, registered licence,
        /// further popup showing, then the default case. Each branch returns, so only one runs.
        /// Every branch reads IsCloudCartActive, which defaults to 0 (false) when missing, and
        /// picks cloud help or the local overlay video.
        /// </summary>
        private void ObjLaunchVideoHelp(object b)
        {
            try
            {
                // While the app is busy, an active cloud cart shows a warning dialog instead of
                // starting cloud help; with the flag off, the overlay video still opens.
                if (GlobalObjects.IsAppBusy())
                {
                    // Convert.ToBoolean on an int yields true for any non-zero value, so 1 or 2
                    // both count as active and 0 counts as inactive.
                    var bool_val = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(CommonRegKeys.IsCloudCartActive, 0));
                    if (bool_val)
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("S_WarningNoHelpVideoOld"), StringLoader.GetString("S_lbl_AppName"), MessageDialogType.OK, null);
                    }
                    else
                    {
                        HandleOverlayVideo(true);
                    }
                    return;
                }
                // For a registered copy, cloud help is started on the dispatcher thread when the
                // flag is set; otherwise HandleOverlayVideo(true) runs directly.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    var bool_val = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(CommonRegKeys.IsCloudCartActive, 0));
                    if (bool_val)
                    {
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            LaunchInCloudVideoHelp();
                        });
                    }
                    else
                    {
                        HandleOverlayVideo(true);
                    }
                    return;
                }
                // A further popup being shown leads to the same cloud-or-overlay choice as the
                // registered case.
                if (cSliderUtils.bIsFurtherPopupShowing)
                {
                    var bool_val = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(CommonRegKeys.IsCloudCartActive, 0));
                    if (bool_val)
                    {
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            LaunchInCloudVideoHelp();
                        });
                    }
                    else
                    {
                        HandleOverlayVideo(true);
                    }
                    return;
                }
                {
                    // Default case for an idle app that is not registered and has no further
                    // popup: cloud help on the dispatcher when the flag is set, else the overlay
                    // video.
                    var bool_val = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(CommonRegKeys.IsCloudCartActive, 0));
                    if (bool_val)
                    {
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            LaunchInCloudVideoHelp();
                        });
                        return;
                    }
                    HandleOverlayVideo(true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(CommonRegKeys.IsCloudCartActive, ex);
            }
        }

        /// <summary>
        /// Called when the driver selection changes. With the cloud cart flag set, it launches
        /// cloud help on the dispatcher. Otherwise it first closes the further popup slider if one
        /// is showing, and then calls HandleOverlayVideo(true).
        /// </summary>
        internal void CloseOverlayVideoOnDriverSelectionChange()
        {
            try
            {
                var bool_val = Convert.ToBoolean(GlobalObjects.GetCommonRegValue<int>(CommonRegKeys.IsCloudCartActive, 0));
                if (bool_val)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        LaunchInCloudVideoHelp();
                    });
                }
                else
                {
                    // LoadOriginalBackgroundImage(false) closes and clears the slide dialog, so
                    // the overlay video is handled only after that popup is gone.
                    if (cSliderUtils.bIsFurtherPopupShowing)
                    {
                        LoadOriginalBackgroundImage(false);
                    }
                    HandleOverlayVideo(true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(CommonRegKeys.IsCloudCartActiveALM, ex);
            }
        }
        #endregion

        #region Change Screen


        /// <summary>
        /// Switches the main area to the screen named by the command parameter. The parameter is
        /// converted to a string and parsed into eMainScreen, so a parameter of "Settings" opens
        /// the Settings screen with the Overview child screen.
        /// </summary>
        public void ShowScreen(object oCommandParameter)
        {
            try
            {
                eMainScreen uiScreen = ControlExtensions.ParseEnum<eMainScreen>(Convert.ToString(oCommandParameter));

                // Scan is routed by the last scan's result. A TotalErrorCount above zero, for
                // example 3, reopens ScanResult with the Overview child. A count of 0 calls
                // RegisterProductsByWinRegistry(false) first and then opens Scan.
                if (uiScreen == eMainScreen.Scan)
                {
                    // This inner try logs failures of the Scan branch on its own, so they do not
                    // reach the outer catch.
                    try
                    {
                        if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                        {
                            MainScreenOpener(eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview);
                        }
                        else
                        {
                            ProductsManager.RegisterProductsByWinRegistry(false);

                            // The Scan screen starts the scan (ScanViewModel.StartScanning).
                            MainScreenOpener(eMainScreen.Scan, cEventHandler.eResultChildScreen.Overview);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
                    }
                }
                else if (uiScreen == eMainScreen.ShowCart)
                {
                    // The nag-tracking source is set only when none is recorded yet, so an earlier
                    // source is kept. The cart is then opened through BuyNow with an empty string
                    // and null.
                    if (GlobalObjects.oAppNagTracking == eAppNagTracking.None)
                    {
                        GlobalObjects.oAppNagTracking = eAppNagTracking.From_MainWindowCartIcon;
                    }
                    UIGlobalObjects.BuyNow("", null);
                }
                else if (uiScreen != eMainScreen.Help)
                {
                    // Help is excluded and does nothing here; every other parsed screen opens with
                    // the Overview child screen.
                    MainScreenOpener(uiScreen, cEventHandler.eResultChildScreen.Overview);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
        }

        /// <summary>
        /// Calls ShowMainWindow before opening Settings with a null subsection.
        /// ShowScheduleSettings follows the same two steps but passes eGeneralSetting.Schedule.
        /// </summary>
        public void ShowGeneralSettings()
        {
            try
            {
                ShowMainWindow();
                MainScreenOpener(eMainScreen.Settings, cEventHandler.eResultChildScreen.Overview, false, null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
        }

        public void ShowScheduleSettings()
        {
            try
            {
                ShowMainWindow();
                MainScreenOpener(eMainScreen.Settings, cEventHandler.eResultChildScreen.Overview, false, eGeneralSetting.Schedule);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
        }

        #endregion

        #region Catagory Setting

        /// <summary>
        /// Applies a new UI language and returns whether the user confirmed it. With isSelect true,
        /// a Yes/No dialog asks first, and true is returned only on Yes. With isSelect false, the
        /// language is stored in _selectedLanguage and applied without asking, but the method
        /// returns false.
        /// </summary>
        private bool ChangeLanguage(CountryNameModel pLanguage, bool isSelect = true)
        {
            var isSelected = false;
            try
            {
                bool IsConFirmChange = false;
                if (isSelect)
                {
                    var retVal = cDialogNotifier.InformDialog(StringLoader.GetString("S_WarningChangeLanguage"), StringLoader.GetString("S_lbl_AppName"), MessageDialogType.YesNo, null);
                    if (MessageDialogResult.Yes == retVal)
                    {
                        isSelected = true;
                        IsConFirmChange = true;
                    }
                }
                else
                {
                    _selectedLanguage = pLanguage;
                    IsConFirmChange = true;
                }
                if (IsConFirmChange)
                {
                    // The settings are written before RefreshLanguage and LanguageChange run,
                    // because both read GENERAL_SETTINGS.CurrentLanguage as set here.
                    // IsAppLanguageChanged is then written as 1 on every applied change.
                    GlobalObjects.GENERAL_SETTINGS.LangID = pLanguage.ID;
                    // CurrentLanguage is matched by culture name. FirstOrDefault gives null when
                    // no LsLanguageSettings entry has that name; RefreshLanguage then throws on
                    // eLangId, and that exception is only logged.
                    GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.FirstOrDefault(x => x.sCulture_Name == pLanguage.sCulture_Name);
                    GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                    GlobalObjects.SetCommonRegValue(CommonRegKeys.IsAppLanguageChanged, 1);
                    RefreshLanguage();
                    LanguageChange();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
            return isSelected;
        }

        /// <summary>
        /// Reloads localized strings from the database through a new StringLoader, pushes them into
        /// the main window model, and syncs LangIndex with the current language.
        /// </summary>
        private void LanguageChange()
        {
            try
            {
                StringLoader x = new StringLoader();
                x.GetStringsFromDb();
                this.oMainWindowModel.UpdateString();
                // Single requires exactly one LangCollection entry with the current culture name.
                // Zero or several matches throw; the exception is logged and the screen update
                // below is skipped.
                oMainWindowModel.LangIndex = oMainWindowModel.LangCollection.IndexOf(oMainWindowModel.LangCollection.Single<CountryNameModel>(lang => lang.sCulture_Name == GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.sCulture_Name));

                // Only the Overview screen refreshes its content here, through
                // UpdateOverviewResult(false). Every other listed screen, and the default case,
                // does nothing.
                switch (this._currentMainScreen)
                {
                    case eMainScreen.Overview:
                        {
                            this._overviewViewModel.UpdateOverviewResult(false);
                        }
                        break;
                    case eMainScreen.Unknown:
                        break;
                    case eMainScreen.Scan:
                        break;
                    case eMainScreen.ScanResult:
                        break;
                    case eMainScreen.Finish:
                        break;
                    case eMainScreen.ActivateNow:
                        break;
                    case eMainScreen.Help:
                        break;
                    case eMainScreen.MessageDialog:
                        break;
                    case eMainScreen.Settings:
                        break;
                    case eMainScreen.AboutUs:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
        }
        /// <summary>
        /// Loads the string resource dictionary for CurrentLanguage and merges it into the
        /// application resources. Each call adds another dictionary. WPF searches merged
        /// dictionaries from last to first, so the newest one wins for any key defined in several
        /// of them.
        /// </summary>
        internal void RefreshLanguage()
        {
            ResourceDictionary cultureDictionary = null;
            try
            {
                cultureDictionary = new ResourceDictionary();
                // Several languages share a file: both Chinese variants use zh-CN, both Norwegian
                // variants use nb-NO, both Portuguese variants use pt-PT and both Swedish variants
                // use sv-SE.
                switch (GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId)
                {
                    case LangId.Chinese_PRC:
                    case LangId.Chinese_Hong_Kong_SAR:
                        // Setting Source loads the XAML at once. If the file cannot be loaded, it
                        // throws before Add is reached, and the outer catch logs the error.
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.zh-CN.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Danish:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.da-DK.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Dutch_Standard:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.nl-NL.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.English:
                    case LangId.Korean:
                    case LangId.Polish:
                        // English, Korean, Polish and the default case build the path from
                        // sCulture_Name. For example, a culture name of "pl-PL" gives
                        // Assets/Resources/JALVEMEXStrings.pl-PL.xaml.
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings." + GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.sCulture_Name + ".xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Finnish:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.fi-FI.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.French_Standard:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.fr-FR.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.German_Standard:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.de-DE.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Italian_Standard:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.it-IT.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Japanese:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.ja-JP.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Norwegian_Nynorsk:
                    case LangId.Norwegian_Bokmal:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.nb-NO.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Portuguese_Portugal:
                    case LangId.Portuguese_Brazil:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.pt-PT.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Russian:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.ru-RU.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Spanish_Spain:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.es-ES.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    case LangId.Swedish:
                    case LangId.Swedish_Finland:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings.sv-SE.xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                    default:
                        cultureDictionary.Source = new Uri("Assets/Resources/JALVEMEXStrings." + GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.sCulture_Name + ".xaml", UriKind.Relative);
                        Application.Current.Resources.MergedDictionaries.Add(cultureDictionary);
                        break;
                }

                //This is added for esteem case insdide color change for language string color
                if (GlobalObjects.IsAppEsteemFlow())
                {
                    try
                    {
                        // When IsAppEsteemFlow is true, two font brush keys get one fixed brush.
                        // They are written straight into Application.Current.Resources, whose own
                        // entries are found before any merged dictionary, so they override the
                        // values loaded above.
                        var converter = new BrushConverter();
                        // The hex string is converted and cast to a SolidColorBrush. Because of
                        // the inner try, a conversion failure is logged without undoing the
                        // dictionary merged above.
                        var LanguageFontColor = (SolidColorBrush)converter.ConvertFromString("#654C7B");

                        Application.Current.Resources["jalvemex_language"] = LanguageFontColor;
                        Application.Current.Resources["jalvemex_oloverview_font_color"] = LanguageFontColor;
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
        }
        #endregion

        #region Background and Video


        /// <summary>
        /// Closes the slide dialog if one is open, passing isAllowed through to CloseOrHideWarning.
        /// The field is then cleared, so a second call finds null and does nothing.
        /// </summary>
        internal void LoadOriginalBackgroundImage(bool isAllowed = false)
        {
            try
            {
                if (_slideDialogControl != null)
                {
                    cSliderUtils.CloseOrHideWarning(_slideDialogControl, true, cSliderUtils.eDiplayMargin.None, null, isAllowed);

                    _slideDialogControl = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
        }

        #endregion
        #endregion

        #region Scan Settings
        /// <summary>
        /// Set properties of MainScanner based on user choice in misc section
        /// </summary>
        public void SetScanParams()
        {
            // Scanner flags reflect the scan settings only as of the last call to this method.
            try
            {
                // Each IsChecked call looks up one eSubTypes entry; a subtype missing from the
                // settings list reads as unchecked.
                oMainScanner.ScanControl = IsChecked(eSubTypes.Control);
                oMainScanner.ScanUser = IsChecked(eSubTypes.CurrentUser);
                oMainScanner.ScanFile = IsChecked(eSubTypes.FileType_SoftwarePath);
                oMainScanner.ScanFont = IsChecked(eSubTypes.Font);
                oMainScanner.ScanHelp = IsChecked(eSubTypes.Help);
                oMainScanner.ScanSharedDll = IsChecked(eSubTypes.Shared);
                oMainScanner.ScanStartupEntries = IsChecked(eSubTypes.Startup);
                oMainScanner.ScanUninstallStrings = IsChecked(eSubTypes.Uninstall);
                oMainScanner.ScanVDM = IsChecked(eSubTypes.VirtualDev);
                oMainScanner.ScanHistory = IsChecked(eSubTypes.StartMenu_Shortcuts);
                oMainScanner.ScanDeep = IsChecked(eSubTypes.DeepScan);
                oMainScanner.ScanSound = IsChecked(eSubTypes.SoundStart);
                // Empty-value scanning is set on regardless of any user choice.
                oMainScanner.ScanEmptyValue = true;


                // One setting can drive two flags. Sec_File_Folders sets both folders and files,
                // Sec_Softwares sets products and softwares, Sec_Registry sets both registry
                // flags, and the Firefox and Chrome settings each set their file and extension
                // flags together.
                oMainScanner.oSecurityScanner.ScanFolders = oMainScanner.oSecurityScanner.ScanFiles = IsChecked(eSubTypes.Sec_File_Folders);
                oMainScanner.oSecurityScanner.ScanServices = IsChecked(eSubTypes.Sec_Services);
                oMainScanner.oSecurityScanner.ScanProducts = oMainScanner.oSecurityScanner.ScanSoftwares = IsChecked(eSubTypes.Sec_Softwares);
                oMainScanner.oSecurityScanner.ScanRegistryCLSID = oMainScanner.oSecurityScanner.ScanRegistryKeyVal = IsChecked(eSubTypes.Sec_Registry);
                oMainScanner.oSecurityScanner.ScanStartuptasks = IsChecked(eSubTypes.Sec_Startup);
                oMainScanner.oSecurityScanner.ScanFFFiles = oMainScanner.oSecurityScanner.ScanFFExt = IsChecked(eSubTypes.Sec_FF);
                oMainScanner.oSecurityScanner.ScanGCFiles = oMainScanner.oSecurityScanner.ScanGCExt = IsChecked(eSubTypes.Sec_GC);
                oMainScanner.oSecurityScanner.ScanIE = IsChecked(eSubTypes.Sec_IE);


                // Malware flags are copied from the security flags set just above, so these lines
                // must stay after them. For example, checking Sec_Services makes ScanServices
                // true, and so bIsScan_SystemMemoryThreat becomes true.
                oMainScanner.oMalwareScanner.bIsScan_FileFolderThreat = oMainScanner.oSecurityScanner.ScanFolders;
                oMainScanner.oMalwareScanner.bIsScan_RegistryThreat = oMainScanner.oSecurityScanner.ScanRegistryCLSID;
                oMainScanner.oMalwareScanner.bIsScan_Registry_SoftwareEntry = oMainScanner.oSecurityScanner.ScanProducts;
                oMainScanner.oMalwareScanner.bIsScan_SystemMemoryThreat = oMainScanner.oSecurityScanner.ScanServices;
                oMainScanner.oMalwareScanner.bIsScan_StartupThreat = oMainScanner.oSecurityScanner.ScanStartuptasks;
                oMainScanner.oMalwareScanner.bIsScan_InternetExplorer = oMainScanner.oSecurityScanner.ScanIE;
                oMainScanner.oMalwareScanner.bIsScan_GoogleChrome = oMainScanner.oSecurityScanner.ScanGCFiles;
                oMainScanner.oMalwareScanner.bIsScan_Firefox = oMainScanner.oSecurityScanner.ScanFFFiles;
                // bIsScan_BrowserThreat is set true when any of the IE, Chrome or Firefox flags is
                // on. When all three are off, this method leaves it at its previous value.
                if (oMainScanner.oMalwareScanner.bIsScan_InternetExplorer || oMainScanner.oMalwareScanner.bIsScan_GoogleChrome || oMainScanner.oMalwareScanner.bIsScan_Firefox)
                {
                    oMainScanner.oMalwareScanner.bIsScan_BrowserThreat = true;
                }

                // Added for Junkscanner
                oMainScanner.JunkScanner.Disk_IETrace = IsChecked(eSubTypes.Disk_IETrace);
                // Junk and driver flags map one-to-one from their Disk_* and Driver_Scan subtypes.
                oMainScanner.JunkScanner.Disk_FFTrace = IsChecked(eSubTypes.Disk_FFTrace);
                oMainScanner.JunkScanner.Disk_CGTrace = IsChecked(eSubTypes.Disk_CGTrace);
                oMainScanner.JunkScanner.Disk_System = IsChecked(eSubTypes.Disk_System);
                oMainScanner.JunkScanner.Disk_TempFiles = IsChecked(eSubTypes.Disk_TempFiles);
                oMainScanner.JunkScanner.Disk_LogFilesActivityTrace = IsChecked(eSubTypes.Disk_LogFilesActivityTrace);
                oMainScanner.JunkScanner.Disk_WPFFont = IsChecked(eSubTypes.Disk_WPFFont);
                oMainScanner.JunkScanner.Disk_ThumbCache = IsChecked(eSubTypes.Disk_ThumbCache);

                // Added for Driver Scanner
                oMainScanner.oDriverScanner.IsScanDriver = IsChecked(eSubTypes.Driver_Scan);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
        }

        /// <summary>
        /// Return back true or false for a given subscan
        /// </summary>
        /// <param name="eSubType">set of subtypes avaialble</param>
        /// <returns></returns>
        internal bool IsChecked(eSubTypes eSubType)
        {
            // state starts true, so an exception thrown before the lookup finishes makes the
            // method return true. A completed lookup returns the matching entry's SelectedState,
            // or false when there is no match.
            bool state = true;
            try
            {
                // A null or empty settings list is seeded with a new list holding the scanner's
                // LsCatagory_Relations entries. The first lookup therefore fills the shared
                // GENERAL_SETTINGS list that later lookups read.
                if (GlobalObjects.GENERAL_SETTINGS.LsScanSettings == null || GlobalObjects.GENERAL_SETTINGS.LsScanSettings.Count == 0)
                {
                    GlobalObjects.GENERAL_SETTINGS.LsScanSettings = new List<Scan_Type_Results>(this.oMainScanner.LsCatagory_Relations);
                }

                // FirstOrDefault takes the first entry whose SubCatagory matches, so later
                // duplicates for the same subtype are ignored.
                var result = GlobalObjects.GENERAL_SETTINGS.LsScanSettings.FirstOrDefault(scan => scan.SubCatagory == eSubType);
                state = result == null ? false : result.SelectedState;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodBase.GetCurrentMethod().DeclaringType.Name, ex);
            }
            return state;
        }
        #endregion

    }
}
