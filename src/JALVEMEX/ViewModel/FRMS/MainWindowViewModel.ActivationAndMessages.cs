/*
 * Handles activation, exit, navigation and alert logic for the main window's view model, working
 * through shared global state: the license manager, the general settings with their last-scan
 * details, and the scanner's result list in oMainScanner.Data. Event_MessageChanged receives
 * navigation messages whose payload travels in the sender argument and turns each one into a
 * MainScreenOpener call. Other methods choose the next screen from the last scan's error count.
 * The ignore-list handler changes the Cleaned flags in oMainScanner.Data, saves the last scan
 * results and then reloads them. The reminder, sound and flow helpers turn settings and license
 * state into a decision or an enum value. Each method wraps its body in a try/catch that logs the
 * exception to the application logger and does not rethrow it.
 */
#region "NameSpace"
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;
#endregion
namespace JALVEMEX.ViewModel.FRMS
{
    #region Class MainWindowViewModel
    public partial class MainWindowViewModel : cBaseWindowModel
    {
    	#region Declarations

        #region Reg : UpdateUIStatus: StartupManager
        /// <summary>
        /// Asks the toolbox view model for the startup-manager data count, stores it in
        /// RedIconCount, and sets the red-icon flag from it; for example a count of 3 sets the flag
        /// to true, while 0 or any negative value sets it to false.
        /// </summary>
        internal void CheckRedIconInStartupManager()
        {
            try
            {
                RedIconCount = _toolBoxViewModel.GetStartUpManagerDataCount();
                IsStartupManager_RedIconMove = ((RedIconCount > 0) ? true : false);
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("DOV0nGKdj4Am3khXJVPY8A=="), ex); }
        }
        #endregion

        #endregion

        #region Menthods

        #region Method : bgwCheckActivationStatus_DoWork

        /// <summary>
        /// Decides the process exit code and then always closes the application. A registered
        /// license gives exit code 0 with no UI at all. Otherwise the overview is shown, the tray
        /// icon is hidden and the uninstall nag result is mapped to a code. If an exception is
        /// thrown before the switch, Environment.ExitCode keeps whatever value it already had.
        /// </summary>
        private void bgwCheckActivationStatus_DoWork()
        {
            // Starting value for the nag result; it is only replaced by the return value of
            // ShowUninstallNag.
            eNotifierDlgResult eResult = eNotifierDlgResult.Cancel;

            try
            {
                if (BrileDor.Base.GlobalObjects.LicManager.regDetails.IsRegistered)
                {
                    // Exit from application
                    Environment.ExitCode = 0;
                }
                else
                {
                    // Show the overview page behind the uninstall nag
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Overview);
                    // The overview's language strings are loaded, with a null argument, right
                    // after the overview screen is opened and before the nag appears.
                    _overviewViewModel.LoadLanguageStrings(null);

                    //Hide Sytem Tray Icon and show the Uninstall nag.
                    _trayIcon.Visible = false;
                    // The tray icon is hidden before this call, so only the nag is visible while
                    // it is being answered.
                    eResult = JALVEMEX.UIClasses.UIGlobalObjects.oNotificationManager.ShowUninstallNag(true);

                    // AlreadyPurchased maps to exit code 2 and Continue maps to 0. Every other
                    // result, including Cancel, maps to 1.
                    switch (eResult)
                    {
                        case eNotifierDlgResult.AlreadyPurchased:
                            Environment.ExitCode = 2;
                            break;
                        case eNotifierDlgResult.Continue:
                            Environment.ExitCode = 0;
                            break;
                        default:
                            Environment.ExitCode = 1;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qeRClDsEwLzI/spK8BHLol2Sd49urWEFH7sg=="), ex);
            }
            finally
            {
                // The nested try/catch keeps a failure in CloseApplication from escaping the
                // finally block; such a failure is logged with the same text as the main catch.
                try
                {
                    // Passes whatever Environment.ExitCode holds at this point: the value set
                    // above, or the earlier value if an exception cut the flow short.
                    CloseApplication(Environment.ExitCode);
                }
                catch (Exception ex)
                {
                    BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qeRClDsEwLzI/spK8BHLol2Sd49urWEFH7sg=="), ex);
                }
            }
        }

        #endregion

        #region Method : HandleRegistrationChangeNotification

        /// <summary>
        /// Runs when the registration changes. It calls nBQgnOyjHn.AutoActivate(false) only when
        /// the license is not registered; when the license is registered it does nothing.
        /// </summary>
        private void HandleRegistrationChangeNotification()
        {
            try
            {
                if (!BrileDor.Base.GlobalObjects.LicManager.regDetails.IsRegistered)
                {
                    nBQgnOyjHn.AutoActivate(false);
                }
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("DOV0nGKdj4Afhu2yW6j9LXJCIHL+t12/"), ex); }
        }
        #endregion

        #region Method : RunEverything
        /// <summary>
        /// Loads the embedded font first, then applies the language change and refreshes the
        /// language. All three calls share one try block, so an exception escaping LanguageChange
        /// skips RefreshLanguage. LoadCustomFonts catches its own errors, so a font failure does
        /// not stop the language steps.
        /// </summary>
        private void RunEverything()
        {
            try
            {
                LoadCustomFonts();                
                LanguageChange();
                RefreshLanguage();
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("DOV0nGKdj4BcdEJAjZjShrCBsJXNcjJ/"), ex); }
        }
        #endregion

        #region Method : HandleBuyDuplicate
        /// <summary>
        /// Brings the main window forward and opens the Scan screen. IsStartScanFromNag is set to
        /// true first, so it already holds that value when the Scan screen is opened.
        /// </summary>
        private void HandleBuyDuplicate(object Obj)
        {
            try
            {
                //Invoke this method on Buyduplicate nag purchase button
                ShowMainWindow();
                BrileDor.Base.GlobalObjects.IsStartScanFromNag = true;
                MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Scan);
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("DOV0nGKdj4CovjIQW+rRjuqJmNMsK0Ey"), ex); }
        }
        #endregion

        #region Method : HandleUserSelectedSectionAfterResetAction
        /// <summary>
        /// Chooses the screen to show after a reset. If the last scan has errors, the ScanResult
        /// screen opens, the smart-nag parameter is handled, and a bool parameter is captured. If
        /// there are no errors, a Source of ScanResult or Scan leads to Scan, and any other Source
        /// leads to Overview. Example: 4 errors and ResetPassParams true opens ScanResult and then
        /// the purchase page. Example: 0 errors with Source ScanResult opens Scan, and the
        /// parameter is ignored.
        /// </summary>
        private void HandleUserSelectedSectionAfterResetAction(BrileDor.Base.cEnumsAll.eMainScreen Source, object ResetPassParams)
        {
            try
            {
                bool IsShowZeroErrorInfo = false;

                if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                {
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.ScanResult);
                    HandleFreeSmartNag(ResetPassParams);

                    // The bool parameter is read only in the branch with errors, so a value of
                    // true has no effect when TotalErrorCount is 0.
                    if (ResetPassParams is bool)
                        IsShowZeroErrorInfo = (bool)ResetPassParams;
                }
                else if (Source == BrileDor.Base.cEnumsAll.eMainScreen.ScanResult)
                {
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Scan);
                    
                }
                else if (Source == BrileDor.Base.cEnumsAll.eMainScreen.Scan)
                { 
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Scan);
                }
                else
                {
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Overview);
                }

                // Runs after navigation in every branch that does not throw, and before any
                // purchase page is opened.
                StringEncryption.cCoreValues.InvokeMe();

                //If the passed parameter is true, go to the purchase page.
                if (IsShowZeroErrorInfo){
                    // Opens the purchase flow with an empty string, a null argument, an Unknown
                    // UTM content type and no purchase plan.
                    JALVEMEX.UIClasses.UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("DOV0nGKdj4Dp7rLHuR63lj7FXfiy1KOvFlT9NOdNadI="), ex); }
        }
        #endregion

        #region Method : HandleFreeSmartNag
        private void HandleFreeSmartNag(object ResetPassParams)
        {
            try
            {
                // Acts only when the parameter is an eSmartAppNag and _scanResultViewModel is set. Any other
                // parameter, including a bool, does nothing here.
                if ((ResetPassParams is BrileDor.Base.cEnumsAll.eSmartAppNag) && _scanResultViewModel != null)
                {
                    // Maps the smart nag to a scan section. DownloadUpdate opens the ScanResult
                    // screen on its DriverUpdater child. Any other section is passed to the
                    // ScanResult view model's ViewDetailCommand.
                    BrileDor.Base.cEnumsAll.eAppScanSection oUpdatedSection = JALVEMEX.UIClasses.UIGlobalObjects.GetAppSectionFromSmartNag((BrileDor.Base.cEnumsAll.eSmartAppNag)ResetPassParams);
                    if (oUpdatedSection == BrileDor.Base.cEnumsAll.eAppScanSection.DownloadUpdate)
                    {
                        MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.ScanResult, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.DriverUpdater);
                    }
                    else
                    {
                        // The command receives the section's enum name as a string, not the enum
                        // value.
                        _scanResultViewModel.ViewDetailCommand.Execute(oUpdatedSection.ToString());
                    }
                }
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("DOV0nGKdj4DuNJDgmFCV0R2dV6mLPxsa"), ex); }

        }
        #endregion

        #region Method : GetActivationFlow for PremiumScan
        
        /// <summary>
        /// Normalizes the global activation flow. None, PricePlan, PaddlePricePlan and
        /// PricePlanWithBuyNowURL pass through unchanged. PricePlanWithFree collapses to PricePlan,
        /// and any other value becomes PricePlanWithBuyNowURL. If the global call throws, the
        /// starting value PricePlan is returned instead, so the fallback for an exception differs
        /// from the fallback for an unrecognized value.
        /// </summary>
        private static BrileDor.Base.cEnumsAll.eActivationFlow GetActivationFlow()
        {
            BrileDor.Base.cEnumsAll.eActivationFlow activationFlow = BrileDor.Base.cEnumsAll.eActivationFlow.PricePlan;
            try
            {

                switch (BrileDor.Base.GlobalObjects.GetActivationFlow()) 
                {
                    case BrileDor.Base.cEnumsAll.eActivationFlow.None:
                        activationFlow = BrileDor.Base.cEnumsAll.eActivationFlow.None;
                        break;
                    case BrileDor.Base.cEnumsAll.eActivationFlow.PricePlan:
                        activationFlow = BrileDor.Base.cEnumsAll.eActivationFlow.PricePlan;
                        break;
                    case BrileDor.Base.cEnumsAll.eActivationFlow.PricePlanWithFree:
                        // Callers of this method therefore never receive PricePlanWithFree.
                        activationFlow = BrileDor.Base.cEnumsAll.eActivationFlow.PricePlan;
                        break;
                    case BrileDor.Base.cEnumsAll.eActivationFlow.PaddlePricePlan:
                        activationFlow = BrileDor.Base.cEnumsAll.eActivationFlow.PaddlePricePlan;
                        break;
                    case BrileDor.Base.cEnumsAll.eActivationFlow.PricePlanWithBuyNowURL:
                        activationFlow = BrileDor.Base.cEnumsAll.eActivationFlow.PricePlanWithBuyNowURL;
                        break;
                    default:
                        activationFlow = BrileDor.Base.cEnumsAll.eActivationFlow.PricePlanWithBuyNowURL;
                        break;
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qeZK2faRSVldHXRsNbHNR2HXwAC5KRp12acg=="), ex);
            }
            return activationFlow;
        }
        
        #endregion Method : GetActivationFlow for PremiumScan

        #region Method : GetTrialCleanFlow for PremiumScan

        /// <summary>
        /// Normalizes the global trial-clean flow. ShowPricePlan passes through unchanged.
        /// ShowTrialLimit, any unrecognized value and an exception all yield ShowTrialLimit.
        /// </summary>
        private static BrileDor.Base.cEnumsAll.eTrialCleanFlow GetTrialCleanFlow()
        {
            BrileDor.Base.cEnumsAll.eTrialCleanFlow trialCleanFlow = BrileDor.Base.cEnumsAll.eTrialCleanFlow.ShowTrialLimit;
            try
            {

                switch (BrileDor.Base.GlobalObjects.GetTrialCleanFlow())
                {
                    case BrileDor.Base.cEnumsAll.eTrialCleanFlow.ShowTrialLimit:
                        trialCleanFlow = BrileDor.Base.cEnumsAll.eTrialCleanFlow.ShowTrialLimit;
                        break;
                    case BrileDor.Base.cEnumsAll.eTrialCleanFlow.ShowPricePlan:
                        trialCleanFlow = BrileDor.Base.cEnumsAll.eTrialCleanFlow.ShowPricePlan;
                        break;                   
                    default:
                        trialCleanFlow = BrileDor.Base.cEnumsAll.eTrialCleanFlow.ShowTrialLimit;
                        break;
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qedIY9fnOu5iteAtf1NNPmeDFwi love/p/Nrg=="), ex);
            }
            return trialCleanFlow;
        }

        #endregion Method : GetTrialCleanFlow for PremiumScan


        #region Method : GetIEBrowserVersion
        /// <summary>
        /// Stores the WebBrowser control's Version in IEVerion and disposes the control straight
        /// after reading it. The WinForms WebBrowser hosts an ActiveX control and needs an STA
        /// thread. If creating it fails, the exception is logged and IEVerion keeps its previous
        /// value.
        /// </summary>
        private void GetIEBrowserVersion()
        {
            try
            {
                //IE Browser should be created atleast once to get version using WebBrowser Class, else version is 0
                using (System.Windows.Forms.WebBrowser oWebBrowser = new System.Windows.Forms.WebBrowser())
                {
                    BrileDor.Base.GlobalObjects.IEVerion = oWebBrowser.Version;
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qefJ8ZrL/+lGW75dyY1RrrcYqMVRG5e9i0/w=="), ex);
            }
        }
        #endregion

        #region Method : LoadCustomFonts
        // Holds the loaded font collection for the lifetime of the application so the returned
        // family stays valid.
        private static System.Drawing.Text.PrivateFontCollection m_oCustomFontCollection;

        /// <summary>
        /// Turns a font file held in a byte array into a FontFamily. It pins the array, passes its
        /// address and length to a new PrivateFontCollection, and returns the first family in that
        /// collection. The result is null if anything throws before the family is read.
        /// </summary>
        System.Drawing.FontFamily LoadFontFromMem(Byte[] arrFont)
        {
            System.Drawing.FontFamily fontFamily = null;
            try
            {
                // Pinning stops the garbage collector from moving the array while GDI+ reads from
                // the raw address.
                System.Runtime.InteropServices.GCHandle fontData = System.Runtime.InteropServices.GCHandle.Alloc(arrFont, System.Runtime.InteropServices.GCHandleType.Pinned);
                IntPtr pointer = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(arrFont, 0);
                System.Drawing.Text.PrivateFontCollection collection = new System.Drawing.Text.PrivateFontCollection();
                // The collection is kept in the static field so it stays referenced after this
                // method returns. Each call replaces the collection stored by the previous call.
                m_oCustomFontCollection = collection;
                {
                    collection.AddMemoryFont(pointer, arrFont.Length);
                    // Only the first family is returned; a font resource that contains several
                    // families gives just that one.
                    fontFamily = collection.Families[0];
                }
                fontData.Free();
                return fontFamily;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qeT0bd6krMNITN"), ex);
                return fontFamily;
            }
        }

        /// <summary>
        /// Loads the embedded TSC resource into the global application font family. Because
        /// LoadFontFromMem catches its own errors and returns null, the global font family can end
        /// up null, and code that reads it has to allow for that.
        /// </summary>
        private void LoadCustomFonts()
        {
            try
            {
                //Load TSS Font
                BrileDor.Base.GlobalObjects.oAppFontFamily = LoadFontFromMem(JALVEMEX.Properties.Resources.TSC);
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("svNiAXqiqngvu/759hjbballWS3qrPJLHPiEJE782l4="), ex);
            }

        }
        #endregion

        #region Method : TempActivateOverviewUI
        /// <summary>
        /// Shows the restart window as a modal dialog and opens the purchase flow if the user chose
        /// BuyNow. It then opens ScanResult or Overview depending on the last scan's error count,
        /// and finally shows the main window.
        /// </summary>
        private void TempActivateOverviewUI()
        {
            #region Variables
            JALVEMEX.ViewModel.NG.WindowRestartNowViewModel oWindowRestartNowViewModel = null;
            #endregion Variables

            try
            {
                JALVEMEX.Views.NG.WindowRestartNow window = new JALVEMEX.Views.NG.WindowRestartNow();
                // The window's DataContext must already be a WindowRestartNowViewModel when the
                // window is constructed. Any other type throws here; the exception is logged and
                // no dialog or navigation follows.
                oWindowRestartNowViewModel = (JALVEMEX.ViewModel.NG.WindowRestartNowViewModel)window.DataContext;

                // Setting the main window as Owner keeps the dialog above it and ties the dialog's
                // lifetime to it.
                window.Owner = System.Windows.Application.Current.MainWindow;
                // ShowDialog blocks until the window closes, so DialogResult is read only
                // after the user has chosen.
                window.ShowDialog();

                if (oWindowRestartNowViewModel.DialogResult == eNotifierDlgResult.BuyNow)
                {
                    JALVEMEX.UIClasses.UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }

                // error rollback scenario and show details page
                if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                {
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.ScanResult);
                }
                else
                {
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Overview);
                }

                ShowMainWindow();
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qekTuTVELR4cXeD7WRptxexUq3yVrXiwPVJw=="), ex);
            }
            finally
            {
                // Only clears the local reference; the view model itself is not disposed here.
                oWindowRestartNowViewModel = null;
            }
        }
        #endregion

        #region Method : ResetMainScanner
        /// <summary>
        /// Delegates to the scanner's ResetScanOptions. A failure is logged under a literal method
        /// name rather than an encrypted one.
        /// </summary>
        private void ResetMainScanner()
        {
            try
            {
                oMainScanner.ResetScanOptions();
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException("MainWindowViewModel.ResetMainScanner", ex); }
        }
        #endregion

        #region Method : MarkDriverResultCleaned
        /// <summary>
        /// Sets Cleaned to 1 on every entry in oMainScanner.Data whose ID equals the item's
        /// DriverResultID cast to long. For example, a DriverResultID of 17 marks all entries with
        /// ID 17. If no entry has that ID, nothing changes.
        /// </summary>
        private void MarkDriverResultCleaned(JALVEMEX.Model.UC.DriverResultItems CurrentDriverResultItems)
        {
            try
            {
                // The Where clause is evaluated lazily while the loop runs; the loop changes
                // properties of the entries but does not add or remove entries.
                foreach (BrileDor.Base.ScanResult oScanResult in oMainScanner.Data.Where(x => x.ID == (long)CurrentDriverResultItems.DriverResultID))
                {
                    oScanResult.Cleaned = 1;
                }
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException("MainWindowViewModel.MarkDriverResultCleaned", ex); }
        }
        #endregion

        #region Method : RefreshLastScanResults
        /// <summary>
        /// Runs SaveLastScanResultsAfterTrialClean before LoadLastScanResults.
        /// HandleUserIgnoreListScenario uses the same pair, in the same order, after it changes
        /// Cleaned flags.
        /// </summary>
        private void RefreshLastScanResults()
        {
            try
            {
                SaveLastScanResultsAfterTrialClean();
                LoadLastScanResults();
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException("MainWindowViewModel.RefreshLastScanResults", ex); }
        }
        #endregion

        #region Method : HandleUserIgnoreListScenario
        /// <summary>
        /// Adds the driver to the ignore list and marks its result item as removed.
        /// </summary>
        /// <param name="CurrentDriverResultItems"></param>
        private void HandleUserIgnoreListScenario(JALVEMEX.Model.UC.DriverResultItems CurrentDriverResultItems)
        {
            try
            {
                // Looks up the driver by DriverId. If no driver matches, the ignore-list update is
                // skipped, but the result entries below are still marked.
                BrileDor.DriverEngine.Helper.DriverInformation oFocusedDriver = oMainScanner.oDriverScanner.DriverList.FirstOrDefault(x => x.DriverId.Equals(CurrentDriverResultItems.DriverId));

                // The IsIgnored check means a driver that is already ignored is neither saved
                // again nor given a second scan-status update.
                if (null != oFocusedDriver && !oFocusedDriver.IsIgnored)
                {
                    oFocusedDriver.IsIgnored = true;

                    //Update Local Drivers XML 
                    oMainScanner.oDriverScanner.SaveDriverList();

                    //Update Scan Status
                    oMainScanner.oDriverScanner.UpdateScanStausAfterAddToIgnoreList();
                }

                //Remove similate object from the ObservableCollection                     
                BrileDor.Base.ScanResult oFoundObject = null;                    
                // The first matching entry only supplies the ID. The ForEach that follows sets
                // Cleaned to -1 on every entry with that ID, whereas MarkDriverResultCleaned uses
                // 1.
                oFoundObject = oMainScanner.Data.Where(y => y.ID == (long)CurrentDriverResultItems.DriverResultID).FirstOrDefault();

                if (oFoundObject != null){
                    oMainScanner.Data.ForEach(x =>{
                        if (x.ID == oFoundObject.ID){
                            x.Cleaned = -1;
                        }
                    });
                }

                //Update Global Scanner Information based on 
                SaveLastScanResultsAfterTrialClean();
                // After the reload, the updated error count is checked: 0 or less opens the
                // Overview, and any positive count leaves the current screen in place.
                LoadLastScanResults();

                //Check for OnJustCheck condition
                if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount <= 0)
                {
                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Overview);                        
                }
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qe6B+dCOYzX1+I60K9In46WwLrcAGDlIrcbg=="), ex); }
        }
        #endregion


        #region Method : CountryTextChanged

        /// <summary>
        /// The sender is cast with "as", so a sender that is not a CountryNameModel passes null to
        /// ChangeLanguage; the second argument is always false.
        /// </summary>
        void CountryTextChanged(object sender, EventArgs args)
        {
            try
            {
                JALVEMEX.Model.Common.CountryNameModel oCountryModel = sender as JALVEMEX.Model.Common.CountryNameModel;
                ChangeLanguage(oCountryModel, false);
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qezdcNWb3EtCek"), ex); }
        }
        #endregion

        #region Method : Event_MessageChanged

        /// <summary>
        /// Dispatches navigation messages on the runtime type of the sender, which carries the
        /// payload; the EventArgs are not read. The checks run in this order: eMainScreen, eScan,
        /// eResultChildScreen, List of object, eActivateNow. A sender of any other type is ignored.
        /// </summary>
        private void Event_MessageChanged(object sender, EventArgs args)
        {
            try
            {
                if (sender is BrileDor.Base.cEnumsAll.eMainScreen)
                {
                    // Opens that main screen on its Overview child, with true as the third
                    // argument.
                    MainScreenOpener((BrileDor.Base.cEnumsAll.eMainScreen)sender, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, true);
                }
                else if (sender is JALVEMEX.ViewModel.Utils.cEventHandler.eScan)
                {
                    switch ((JALVEMEX.ViewModel.Utils.cEventHandler.eScan)sender)
                    {
                        case JALVEMEX.ViewModel.Utils.cEventHandler.eScan.Unknown:
                            break;
                        case JALVEMEX.ViewModel.Utils.cEventHandler.eScan.StopScan:
                            // StopScan asks the user a yes/no question and cancels the scan only
                            // when the answer is Yes. Unknown and all other eScan values do
                            // nothing.
                            if (JALVEMEX.ViewModel.Dialogs.cDialogNotifier.InformDialog(BrileDor.Base.StringLoader.GetString(StringEncryption.cEncryption.DecryptString("BunVL9ZQGGApNRfqy51bdA==")),
                               BrileDor.Base.StringLoader.GetString(StringEncryption.cEncryption.DecryptString("x7KCcVdmyXJbGHTrC32qtO9nNB7jpCHIA3pAog30QGE=")),
                               JALVEMEX.ViewModel.Dialogs.MessageDialogType.YesNo) == JALVEMEX.ViewModel.Dialogs.MessageDialogResult.Yes)
                            {
                                // Stop Scan
                                oMainScanner.CancelProcessAsync();
                            } break;
                        default:
                            break;
                    }
                }
                else if (sender is JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen)
                {
                    // The DriverUpdater child is sent to the BackupRestore main screen. Every
                    // other child opens ScanResult on that child, with true as the third argument.
                    if ((JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen)sender == JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.DriverUpdater)
                    {
                        MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.BackupRestore);
                    }
                    else
                    {
                        MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.ScanResult, ((JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen)sender), true);
                    }
                }
                else if (sender is List<object>)
                {
                    // The list must hold the target eMainScreen at index 0 and the eSuperSections
                    // value at index 1. A shorter list throws on indexing; the exception is logged
                    // and no screen opens.
                    List<object> NotifyMessageArgs = (List<object>)sender;

                    BrileDor.Base.cEnumsAll.eMainScreen eMainSection = (BrileDor.Base.cEnumsAll.eMainScreen)NotifyMessageArgs[0];
                    BrileDor.Base.eSuperSections SuperSection = (BrileDor.Base.eSuperSections)NotifyMessageArgs[1];
                    MainScreenOpener(eMainSection, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, SuperSection);
                }
                else if (sender is JALVEMEX.ViewModel.Utils.cEventHandler.eActivateNow)
                {
                    // Unknown and ShowOverview both open the Overview.
                    switch ((JALVEMEX.ViewModel.Utils.cEventHandler.eActivateNow)sender)
                    {
                        case JALVEMEX.ViewModel.Utils.cEventHandler.eActivateNow.Unknown:
                            MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Overview);
                            break;
                        case JALVEMEX.ViewModel.Utils.cEventHandler.eActivateNow.ShowOverview:
                            MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Overview);
                            break;
                        case JALVEMEX.ViewModel.Utils.cEventHandler.eActivateNow.SetActivateState:
                            {
                                // if the user has ignored the deactivation and to got the overview page then reset the partial actiavtion here
                                // so that the UI status is properly
                                HandleOfferNotificationDetails(BrileDor.Base.cEnumsAll.ePhoneTabStatus.None);
                                // For SetActivateState, offer details are reset with None before
                                // navigation. After navigating by error count, the shield
                                // partial-activation call runs and activation details are reloaded
                                // from the registry.
                                if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                                {
                                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.ScanResult);
                                }
                                else
                                {
                                    MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.Overview);
                                }

                                BrileDor.Base.GlobalObjects.oShields.ShieldPartialActivation();
                                BrileDor.Base.GlobalObjects.LicManager.GetActivationDetailsFromReg();
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex) { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("ECgc5vz/vumqScp4ttJErtyv6j4gd3UrHaYSeQwemqI="), ex); }            
        }
        #endregion

        #region Method : m_tmrSmartReminder_Tick
        /// <summary>
        /// Does nothing while the app is busy, so the timer fires again at its current interval.
        /// Otherwise it sets the interval to 3 hours, resets FY8gQwaNxX to false, and starts
        /// TsBgWDL215 unless that worker is already running.
        /// </summary>
        private void m_tmrSmartReminder_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!BrileDor.Base.GlobalObjects.IsAppBusy())
                {   
                    //Repeat the Notification Reminder every three hours as long as the app is open
                    P3UgiNrx4e.Interval = 3 * 60 * 60 * 1000;
                    FY8gQwaNxX = false;
                    if (!TsBgWDL215.IsBusy)
                        TsBgWDL215.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("ECgc5vz/vumqScp4ttJEruBl3K9i3itQAT0zIbr9v0O9P/uUQEBLrw=="), ex); }
        }
        #endregion

        #region StartSound

        /// <summary>
        /// Speaks a system-sound message only when sound is enabled and the current language's
        /// short name matches one fixed value. If the friendly OS name is empty, it falls back to
        /// the Visual Basic ComputerInfo OS name. A total of 0 or less plays nothing. Example: 5
        /// errors with 5 outdated drivers uses the first message, while 5 errors with 3 outdated
        /// drivers uses the second.
        /// </summary>
        public void StartSound(int nTotalError, int nOutdatedDriverCount)
        {
            try
            {
                // No need to sound when turning Sound OFF 
                if (BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.PlaySound &&
                    BrileDor.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv == StringEncryption.cEncryption.DecryptString("255/7LNhKfXOScdSEbhVxw=="))
                {
                    string szOsName = BrileDor.Base.GlobalObjects.GetOSFriendlyName();
                    if (string.IsNullOrEmpty(szOsName))
                    {
                        szOsName = new Microsoft.VisualBasic.Devices.ComputerInfo().OSFullName;
                    }

                    if (nTotalError > 0)
                    {
                        // This branch is taken only when every error counted is an outdated
                        // driver; each message is formatted with the error count and the OS name.
                        if (nTotalError == nOutdatedDriverCount)
                        {
                            BrileDor.Utility.cSoundManager.PlaySystemSound(String.Format(BrileDor.Base.StringLoader.GetString(StringEncryption.cEncryption.DecryptString("InlrmjuCrvVmnSwBXG/3UChV790JH/wUfbmDaUzKlw9jFGH/rURpQSGbtu7Ipnea5vJxtFUFn15j855PnaNcL8bApV9ECoheP")), nTotalError, szOsName));
                        }
                        else
                        {
                            BrileDor.Utility.cSoundManager.PlaySystemSound(String.Format(BrileDor.Base.StringLoader.GetString(StringEncryption.cEncryption.DecryptString("Z5vqP4Xg0ExCPXOQ5slCEWhdgZRdvRCiUIzGbWP9KBOrqwgtHbCd5MgIuhevp23mB2K9FGcsO4xHw6X/QdLKgi7woVwk2r4Y")), nTotalError, szOsName));
                        }
                    }
                }
            }
            catch (Exception ex) { BrileDor.Base.GlobalObjects.AppLogger.LogException(StringEncryption.cEncryption.DecryptString("ECgc5vz/vumqScp4ttJErmFd+sbpB95wr3qh1t06IfBqU5FIZcj6Ag=="), ex); }
        }

        #endregion

        #region CheckActReminder

        /// <summary>
        /// Returns true only when all of these hold: the license manager exists, the country code
        /// is one of three accepted values, the license is in Trial with DaysInstalled at 5 or
        /// less, the order XML deserializes to a non-null object, and its OrderDate is at least one
        /// hour before UtcNow. Example: an order 90 minutes old gives 1.5 hours and returns true;
        /// an order 30 minutes old returns false.
        /// </summary>
        public bool CheckActReminder(out BrileDor.Base.cCdnOrderParam pCdnOrderParam)
        {
            Boolean bRetval = false;
            BrileDor.Upgrader.UpgradeManager oUpgradeManager = null;
            BrileDor.Base.cCdnOrderParam oCdnOrderParam = null;

            try
            {
                // The out parameter is assigned before the first return so that every early exit
                // leaves it set (to null here).
                pCdnOrderParam = oCdnOrderParam;
                oUpgradeManager = new BrileDor.Upgrader.UpgradeManager();

                // Return Rectro compatibility - to get the cdnOrderParam
                if (BrileDor.Base.GlobalObjects.LicManager == null)
                    return false;

                BrileDor.Base.GlobalObjects.LicManager.GetActivationDetailsFromReg();

                // Each comparison calls GetCountryCode(true) again and lowercases the result.
                if (BrileDor.Base.GlobalObjects.GetCountryCode(true).ToLower() != StringEncryption.cEncryption.DecryptString("pSAv0Hqv5ED2v7cCif9jQA==") &&
                    BrileDor.Base.GlobalObjects.GetCountryCode(true).ToLower() != StringEncryption.cEncryption.DecryptString("iFEqg0GQzE+xiZP8j2176Q==") &&
                    BrileDor.Base.GlobalObjects.GetCountryCode(true).ToLower() != StringEncryption.cEncryption.DecryptString("2aScQSXzERusNTlcV3azAQ=="))
                {
                    return false;
                }

                // start with download the file  
                if (BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus != BrileDor.Base.eRegStats.Trial || BrileDor.Base.GlobalObjects.LicManager.regDetails.DaysInstalled > 5)
                {
                    return false;
                }

                String szResult = string.Empty;
                // A failed download does not return; the code goes on to read whatever XML file
                // was written to the local path earlier.
                if (oUpgradeManager.fileDownloader.DownloadWebPage(BrileDor.Base.GlobalObjects.GetRegNotifiationFilePath(), out szResult))
                {
                    if (string.IsNullOrEmpty(szResult))
                    {
                        return false;
                    }

                    // A successful, non-empty download is written to the XML path before that file
                    // is deserialized.
                    BrileDor.Base.GlobalObjects.AppLogger.WriteToFile(szResult, BrileDor.Base.GlobalObjects.GetRegNotifiationXMlPath(), false);
                }

                if (!BrileDor.Base.GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<BrileDor.Base.cCdnOrderParam>(ref oCdnOrderParam, BrileDor.Base.GlobalObjects.GetRegNotifiationXMlPath()))
                {
                    BrileDor.Base.GlobalObjects.AppLogger.WriteLogVerbose(StringEncryption.cEncryption.DecryptString("OrFnMW4RKS7jYqzeJG5v1751TYBZvKc2ae6Vx8yTBW4HMwGsRqx1t2HLHROpSz3h"));
                    return false;
                }

                if (oCdnOrderParam != null)
                {
                    pCdnOrderParam = oCdnOrderParam;
                    // Stores the deserialized object in the out parameter and compares its
                    // OrderDate with UtcNow in hours.
                    return bRetval = (DateTime.UtcNow.Subtract(oCdnOrderParam.OrderDate).TotalHours >= 1);
                }
            }
            catch (Exception ex) { BrileDor.Base.GlobalObjects.AppLogger.LogException(string.Format(StringEncryption.cEncryption.DecryptString("nf6JhiieKAHTBbDgE1qeRVmpiP1T5K6yefy65L9EjvpWWbCkBbV27g1SwPR8fa3ISO+rEnKx2k48h1fwYd9fAQ=="), this), ex); }
            finally
            {
                // The finally block runs after every return, so the caller always receives the
                // current value of oCdnOrderParam. Clearing the local variable afterwards does not
                // change the value already copied into the out parameter.
                pCdnOrderParam = oCdnOrderParam;
                oUpgradeManager = null;
                oCdnOrderParam = null;
            }
            return false;
        }
        #endregion

        #endregion Methods
    }
    #endregion Class MainWindowViewModel
}
