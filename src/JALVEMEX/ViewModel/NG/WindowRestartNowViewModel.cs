/*
 * Shows the after-clean prompt that summarises what the last clean removed, with the user's
 * desktop wallpaper as backdrop, and maps its two buttons to dialog results. The constructor marks
 * the model as trial when the license is not registered. GetData then fills the title, description
 * and four category counts and labels, and GetPCWallpaper resolves an image path from the current
 * user's registry, with fallbacks under the Windows folder. The trial flag must be set before
 * GetData runs, because GetData reads it to swap the remove-button text and turn on
 * IsShowUpgradeNow. For trial copies the remove handler also records nag tracking, starts buy-now
 * and opens the main window on Overview.
 */
using System;
using System.Windows.Input;
using JALVEMEX.Model.NG;
using JALVEMEX.ViewModel.Utils;

using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowRestartNowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Written by both command handlers and also by the close lambda in CloseMyParentWindow,
        /// which assigns Close.
        /// </summary>
        internal eNotifierDlgResult DialogResult;

        public WindowRestartNowModel oWindowRestartNowModel { get; set; }
        /// <summary>
        /// Only GetData sets this to true, for unregistered copies; the remove handler reads it to
        /// decide whether to start the upgrade flow.
        /// </summary>
        public bool IsShowUpgradeNow { get; set; }


        public ICommand AcceptCommand { get { return new DelegateCommand(AcceptCommandMethod); } }
        public ICommand RemoveItemCommand { get { return new DelegateCommand(RemoveItemCommandMethod); } }



        public WindowRestartNowViewModel()
        {
            try
            {
                oWindowRestartNowModel = new WindowRestartNowModel();
                // Must come before GetData, which branches on IsTrialVersion.
                oWindowRestartNowModel.IsTrialVersion = !GlobalObjects.LicManager.regDetails.IsRegistered;
                GetData();
                oWindowRestartNowModel.PCWallpaper = GetPCWallpaper();
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("341", ex); }
        }

        private void AcceptCommandMethod(object oCommandParameter)
        {
            try
            {
                // The close is requested before BuyNow is assigned, while the close lambda itself
                // writes Close; the value left in DialogResult depends on whether the dispatcher
                // runs that lambda before or after this assignment.
                CloseMyParentWindow(oCommandParameter);
                DialogResult = eNotifierDlgResult.BuyNow;
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("422", ex); }
        }

        private void RemoveItemCommandMethod(object oCommandParameter)
        {
            try
            {
                CloseMyParentWindow(oCommandParameter);
                DialogResult = eNotifierDlgResult.Continue;
                // For trial copies the remove button acts as the upgrade action: the tracking
                // source is set first, then the buy-now call runs, and the main window is shown on
                // the Overview screen.
                if (IsShowUpgradeNow)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CenterUpgradeNowInfo;
                    BuyNowWithCloseClicked(oCommandParameter);
                    UIClasses.UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("565", ex);
            }
        }

        public void GetData()
        {
            cLastScanSettings lastResult = null;
            cTrialCleanStats oCleanStats = null;
            try
            {
                // Title and description are both derived from the section recorded as most
                // recently cleaned.
                lastResult = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                oWindowRestartNowModel.Title = GetSectionNames(lastResult.RecentCleanType);
                oWindowRestartNowModel.Description = GetSectionDescription(lastResult.RecentCleanType);
                oWindowRestartNowModel.ItemDescription = StringLoader.GetString("s622");
                oWindowRestartNowModel.RemoveButton = StringLoader.GetString("s917");
                // Counts come from the last scan when it records any cleaned items; otherwise all
                // four fall back to the stored trial clean statistics. For example, a
                // CleanTotalCount of 0 reads every count from GetTrialCleanStats.
                if (lastResult.CleanTotalCount > 0)
                {
                    oWindowRestartNowModel.DriverUpdateCount = lastResult.UpdateDriverCount;
                    oWindowRestartNowModel.SecurityCount = lastResult.CleanSecCount;
                    oWindowRestartNowModel.JunkPrivacyCount = lastResult.CleanJunkPrivCount;
                    oWindowRestartNowModel.RegistryCount = lastResult.CleanRegCount;
                }
                else
                {
                    oCleanStats = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                    oWindowRestartNowModel.DriverUpdateCount = oCleanStats.CleanDriverUpdateCount;
                    oWindowRestartNowModel.SecurityCount = oCleanStats.CleanSecurityCount;
                    oWindowRestartNowModel.JunkPrivacyCount = oCleanStats.CleanJunkPrivacyCount;
                    oWindowRestartNowModel.RegistryCount = oCleanStats.CleanRegistryCount;
                }

                // Only drivers and junk/privacy get singular or plural labels: a count of 2 picks
                // s1573, while 1 or 0 picks s1121. The security and registry labels are fixed.
                oWindowRestartNowModel.DriverUpdateStr = oWindowRestartNowModel.DriverUpdateCount > 1 ? StringLoader.GetString("s1573") : StringLoader.GetString("s1121");
                oWindowRestartNowModel.SecurityStr = StringLoader.GetString("s3");
                oWindowRestartNowModel.JunkPrivacyStr = oWindowRestartNowModel.JunkPrivacyCount > 1 ? StringLoader.GetString("s1548") : StringLoader.GetString("s451");
                oWindowRestartNowModel.RegistryStr = StringLoader.GetString("s1421");

                // Replaces the s917 button text set above, so unregistered copies show a different
                // remove-button label.
                if (oWindowRestartNowModel.IsTrialVersion)
                {
                    oWindowRestartNowModel.RemoveButton = StringLoader.GetString("s2141");
                    IsShowUpgradeNow = true;
                }
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException("214", e); }
            finally
            {
                lastResult = null;
            }
        }

        private void CloseMyParentWindow(object oCommandParameter)
        {
            try
            {
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        // A parameter that is not a Window only writes a trace line, so this
                        // lambda leaves DialogResult unchanged.
                        if (oCommandParameter is System.Windows.Window)
                        {
                            DialogResult = eNotifierDlgResult.Close;
                            (oCommandParameter as System.Windows.Window).Close();
                        }
                        else
                            System.Diagnostics.Trace.WriteLine("oCommandParameter is not a System.Windows.Window");
                    }
                    catch (Exception ex) { GlobalObjects.AppLogger.LogException("246", ex); }
                });
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("245", ex); }
        }

        /// <summary>
        /// Maps the recently cleaned section to a title string. Only the single values All,
        /// DiskSpeedup, SystemSpeedup, Security, DriverUpdater and None have strings; the listed
        /// combinations, and any value not matched, return an empty string.
        /// </summary>
        private string GetSectionNames(cEnumsAll.eFreeCleanSection dSection)
        {
            string sValue = string.Empty;
            cEnumsAll.eFreeCleanSection dFreeCleanSec = dSection;
            try
            {
                switch (dFreeCleanSec)
                {
                    case cEnumsAll.eFreeCleanSection.All: sValue = StringLoader.GetString("s549"); break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup: sValue = StringLoader.GetString("s1049"); break;
                    case cEnumsAll.eFreeCleanSection.SystemSpeedup: sValue = StringLoader.GetString("s1225"); break;
                    case cEnumsAll.eFreeCleanSection.Security: sValue = StringLoader.GetString("s1219"); break;
                    case cEnumsAll.eFreeCleanSection.DriverUpdater: sValue = StringLoader.GetString("s533"); break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.DiskSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.SystemSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup | cEnumsAll.eFreeCleanSection.SystemSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.DiskSpeedup | cEnumsAll.eFreeCleanSection.SystemSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.None: sValue = StringLoader.GetString("s1281"); break;
                }
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("255", ex); }
            return sValue;
        }

        /// <summary>
        /// Same mapping as GetSectionNames but to the description strings, with the same empty
        /// result for combined or unmatched sections.
        /// </summary>
        private string GetSectionDescription(cEnumsAll.eFreeCleanSection dSection)
        {
            string sValue = string.Empty;
            cEnumsAll.eFreeCleanSection dFreeCleanSec = dSection;
            try
            {
                switch (dFreeCleanSec)
                {
                    case cEnumsAll.eFreeCleanSection.All: sValue = StringLoader.GetString("s689"); break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup: sValue = StringLoader.GetString("s821"); break;
                    case cEnumsAll.eFreeCleanSection.SystemSpeedup: sValue = StringLoader.GetString("s1443"); break;
                    case cEnumsAll.eFreeCleanSection.Security: sValue = StringLoader.GetString("s707"); break;
                    case cEnumsAll.eFreeCleanSection.DriverUpdater: sValue = StringLoader.GetString("s1455"); break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.DiskSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.SystemSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup | cEnumsAll.eFreeCleanSection.SystemSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.DiskSpeedup | cEnumsAll.eFreeCleanSection.SystemSpeedup: break;
                    case cEnumsAll.eFreeCleanSection.None: sValue = StringLoader.GetString("s70"); break;
                }
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("1341", ex); }
            return sValue;
        }

        private const string REG_WALLPAPER_PATH = @"Control Panel\Desktop";
        private const string REG_WALLPAPER_ENTRY = "Wallpaper";
        /// <summary>
        /// Built from the windir environment variable; if it is unset, the empty prefix leaves a
        /// path relative to the working directory.
        /// </summary>
        private static readonly string REG_BACKGROUND_DEFAULT_1 = System.IO.Path.Combine(Environment.GetEnvironmentVariable("windir") ?? "", @"Web\Wallpaper\Windows\img0.jpg");
        private static readonly string REG_BACKGROUND_DEFAULT_2 = System.IO.Path.Combine(Environment.GetEnvironmentVariable("windir") ?? "", @"Web\Screen\img100.jpg");

        /// <summary>
        /// Resolution order: start with the second default image, and replace it with the Wallpaper
        /// value under HKCU Control Panel\Desktop when that key opens. If the chosen file does not
        /// exist, switch to the first default. Example: an empty Wallpaper value fails File.Exists
        /// and yields img0.jpg under the Windows folder. The first default is not itself checked
        /// for existence.
        /// </summary>
        private string GetPCWallpaper()
        {
            string sPath = "";
            Microsoft.Win32.RegistryKey oRegkey = null;
            try
            {
            sPath = REG_BACKGROUND_DEFAULT_2;
            oRegkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_WALLPAPER_PATH, false);
            if (oRegkey != null)
            {
                // If reading or converting the value throws, the catch below logs it and the
                // method returns the second default without the existence check.
                sPath = oRegkey.GetValue(REG_WALLPAPER_ENTRY).ToString();
                oRegkey.Close();
            }

            if (!System.IO.File.Exists(sPath))
                sPath = REG_BACKGROUND_DEFAULT_1;
            }
            catch (Exception ex) { GlobalObjects.AppLogger.LogException("343", ex); }
            return sPath;
        }
    }

}
