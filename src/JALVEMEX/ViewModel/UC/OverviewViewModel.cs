/*
 * Drives the overview screen. The constructor creates the bound OverviewModel and marks it as not
 * scanned. UpdateOverviewResult later reads the last stored scan details from the general settings
 * and, on the UI dispatcher, fills the headline counts, the last scan date and four section
 * models: drivers, malware, junk and privacy, and registry. For each section, SetAppSectionInfo
 * turns a stored scan/clean level and item count into a status text, button label, button action
 * and count colour. The bound commands route clicks to the main window: scan and rescan actions go
 * to the Scan screen, fix and update actions go to the ScanResult screen, and Finish returns to
 * the Overview.
 */
using System;
using System.Windows.Input;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Utility;
using BrileDor.Settings;
using JALVEMEX.Model.Common;
using System.Windows;
using JALVEMEX.ViewModel.FRMS;
using System.Windows.Forms;

namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// Overview view model class
    /// </summary>
    public class OverviewViewModel : cBaseWindowModel
    {
        #region Private members

        /// <summary>
        /// Backing store for the bound model. The setter raises no change notification, and in this
        /// class the field is assigned once, in the constructor; after that only the model's
        /// members are changed.
        /// </summary>
        private OverviewModel _oOverviewModel;

        #endregion Private members

        #region properties
        /// <summary>
        /// Overview model class object
        /// </summary>
        public OverviewModel oOverviewModel
        {
            get { return _oOverviewModel; }
            set
            {
                _oOverviewModel = value;
            }
        }

        /// <summary>
        /// Whether the plain scan (rather than a custom one) is the selected panel; the main
        /// window clears it once a scan has ended.
        /// </summary>
        public bool IsNormalScanSelected
        {
            get { return _IsNormalScanSelected; }
            set { _IsNormalScanSelected = value; OnPropertyChanged("IsNormalScanSelected"); }
        }
        private bool _IsNormalScanSelected;

        #endregion properties

        #region constructors
        /// <summary>
        /// Overview view model class construtor
        /// </summary>
        public OverviewViewModel()
        {
            try
            {
                // The model starts as NotScanned and keeps that status until UpdateOverviewResult
                // copies in the stored CleanStatus.
                oOverviewModel = new OverviewModel();
                oOverviewModel.AppScanStatus = cEnumsAll.eCleanStatus.NotScanned;
            }
            catch (Exception e)
            {
                // A failure here is only logged, so oOverviewModel may stay null and later members
                // that dereference it will throw into their own catch blocks.
                GlobalObjects.AppLogger.LogException("Exception OverviewViewModel()", e);
            }
        }
        #endregion constructors

        #region ICommand

        /// <summary>
        /// ICommand from StartScanCommand
        /// </summary>
        public ICommand StartScanCommand
        {
            // Each read of this property builds a new DelegateCommand. All four commands are
            // enabled by predicates that return the same inherited CanExecute flag.
            get { return new DelegateCommand(StartScan, CanStartScan); }
        }
        /// <summary>
        /// ICommand from FinishCommand
        /// </summary>
        public ICommand FinishCommand
        {
            get { return new DelegateCommand(Finish, CanFinish); }
        }

        /// <summary>
        /// ICommand for Clean Now Button
        /// </summary>
        public ICommand CleanNowCommand
        {
            get { return new DelegateCommand(CleanNow, CanCleanNow); }
        }

        /// <summary>
        /// Reuses CleanNow, so a section button's parameter is handled exactly like a
        /// CleanNowCommand parameter. CanSectionFixNow returns the same flag as the other
        /// predicates.
        /// </summary>
        public ICommand SectionFixNowCommand
        {
            get { return new DelegateCommand(this.CleanNow, CanSectionFixNow); }
        }
        #endregion ICommand

        #region Private method


        /// <summary>
        /// Method to load previous scan result
        /// </summary>
        private cLastScanSettings GetPreviousScanResult()
        {
            cLastScanSettings _oScanSetting = null;

            try
            {
                _oScanSetting = new cLastScanSettings();

                _oScanSetting = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                if (_oScanSetting.SecCount == 0) _oScanSetting.SecurityPercent = -1;
                if (_oScanSetting.RegCount == 0) _oScanSetting.RegPercent = -1;
                if (_oScanSetting.JunkPrivCount == 0) _oScanSetting.JunkPercent = -1;
                if (_oScanSetting.DriverOutdatedCount == 0) _oScanSetting.DriverPercent = -1;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception GetPreviousScanResult()", e);
            }
            return _oScanSetting;
        }

        /// <summary>
        /// Update the Overview flow app section with new value
        /// </summary>
        private void SetAppSectionInfo(AppSectionModel oAppSectionModel, int iScanRangeType,
                                  cEnumsAll.eAppScanSection oAppScanSection,
                                  int iItemCount = 0, bool isPUAPIPAlert = false)
        {
            try
            {
                // The int is cast to eScanCleanLevel without a range check, so any value with no
                // matching case falls to default. The Trial, Full and Register variants are
                // grouped because they display the same way.
                switch ((cUIEnum.eScanCleanLevel)iScanRangeType)
                {
                    case cUIEnum.eScanCleanLevel.None:
                    case cUIEnum.eScanCleanLevel.NotScanned:
                        oAppSectionModel.ScanStatus = StringLoader.GetString("NotScanned");
                        // With a nonzero count the label reads FixNow but the action is RescanNow,
                        // so the click starts a scan. For example, iItemCount 3 gives the FixNow
                        // label with a RescanNow action, while 0 gives ScanNow for both.
                        if (iItemCount > 0)
                        {
                            oAppSectionModel.ButtonContent = StringLoader.GetString("FixNow");
                            oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.RescanNow;
                            oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#F6BE6B");
                        }
                        else
                        {
                            oAppSectionModel.ButtonContent = StringLoader.GetString("ScanNow");
                            oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.ScanNow;
                            // Only the zero-count colour depends on IsAppEsteemFlow; the nonzero
                            // branch above uses one fixed colour.
                            oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush(GlobalObjects.IsAppEsteemFlow() ? "#31c274" : "#acb1b5");
                        }
                        break;

                    case cUIEnum.eScanCleanLevel.NoItemFound:
                    case cUIEnum.eScanCleanLevel.NoItemFullFound:
                        oAppSectionModel.ScanStatus = StringLoader.GetString("NoIssueFound");
                        // A "no issue" level that still carries a count offers ScanNow. A zero
                        // count shows the Scanned label and uses RescanNow as its action.
                        if (iItemCount > 0)
                        {
                            oAppSectionModel.ButtonContent = StringLoader.GetString("ScanNow");
                            oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.ScanNow;
                            oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#F6BE6B");
                        }
                        else
                        {
                            oAppSectionModel.ButtonContent = StringLoader.GetString("Scanned");
                            oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.RescanNow;
                            oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush(GlobalObjects.IsAppEsteemFlow() ? "#31c274" : "#42484c");
                        }
                        break;

                    case cUIEnum.eScanCleanLevel.TrialScanned:
                    case cUIEnum.eScanCleanLevel.TrialFullScanned:
                    case cUIEnum.eScanCleanLevel.RegisterScanned:
                        oAppSectionModel.ScanStatus = StringLoader.GetString("ErrorsFound");
                        // Errors were found. With a count, the label and action depend on the
                        // section; with zero, the user is offered a rescan.
                        if (iItemCount > 0)
                        {
                            switch (oAppScanSection)
                            {
                                case cEnumsAll.eAppScanSection.DriverUpdater:
                                    oAppSectionModel.ButtonContent = StringLoader.GetString("UpdateNow");
                                    // UndateNow is routed by CleanNow to the ScanResult screen,
                                    // the same destination as FixNow.
                                    oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.UndateNow;
                                    oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#F6BE6B");
                                    break;

                                case cEnumsAll.eAppScanSection.Malware:
                                    oAppSectionModel.ButtonContent = StringLoader.GetString("FixNow");
                                    oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.FixNow;
                                    // isPUAPIPAlert is read only in this Malware branch; callers
                                    // for the other sections leave it at its default of false.
                                    if (isPUAPIPAlert)
                                    {
                                        oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("DE241C");
                                    }
                                    else
                                    {
                                        oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#F6BE6B");
                                    }
                                    break;

                                case cEnumsAll.eAppScanSection.JunkPrivacy:
                                    oAppSectionModel.ButtonContent = StringLoader.GetString("CleanNow");
                                    oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.FixNow;
                                    oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#F6BE6B");
                                    break;

                                case cEnumsAll.eAppScanSection.InvalidRegistry:
                                    oAppSectionModel.ButtonContent = StringLoader.GetString("FixError");
                                    oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.FixNow;
                                    oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#F6BE6B");
                                    break;

                                // For any other section the button fields keep their previous
                                // values; only ScanStatus has been updated.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            oAppSectionModel.ButtonContent = StringLoader.GetString("RescanNow");
                            oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.RescanNow;
                            oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush(GlobalObjects.IsAppEsteemFlow() ? "#31c274" : "#1bb167");
                        }
                        break;

                    case cUIEnum.eScanCleanLevel.TrialCleanCompleted:
                    case cUIEnum.eScanCleanLevel.TrialFullCleanCompleted:
                    case cUIEnum.eScanCleanLevel.RegisterCleanCompleted:
                        // After a clean the item count is ignored. Drivers show the DriverUpdated
                        // text, every other section shows RemovedError, and all of them offer a
                        // rescan.
                        oAppSectionModel.ScanStatus =  oAppScanSection == cEnumsAll.eAppScanSection.DriverUpdater ?
                                                       StringLoader.GetString("DriverUpdated") :
                                                       StringLoader.GetString("RemovedError");
                        oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush(GlobalObjects.IsAppEsteemFlow() ? "#31c274" : "#F6BE6B");
                        oAppSectionModel.ButtonContent = StringLoader.GetString("Scanned");
                        oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.RescanNow;
                        break;

                    default:
                        // Shows the same text as NotScanned but with the action pairing reversed:
                        // a nonzero count sends ScanNow and zero sends RescanNow. CleanNow sends
                        // both actions to the Scan screen, so a click leads to the same place
                        // either way.
                        oAppSectionModel.ScanStatus = StringLoader.GetString("NotScanned");
                        if (iItemCount > 0)
                        {
                            oAppSectionModel.ButtonContent = StringLoader.GetString("FixNow");
                            oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.ScanNow;
                            oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#F6BE6B");
                        }
                        else
                        {
                            oAppSectionModel.ButtonContent = StringLoader.GetString("ScanNow");
                            oAppSectionModel.ButtonCommandParam = cUIEnum.eAppSectionCommandAction.RescanNow;
                            oAppSectionModel.ItemCountColor = cUIConverters.ToSolidColorBrush("#acb1b5");
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // An exception partway through leaves the section with a mix of new and previous
                // values.
                GlobalObjects.AppLogger.LogException("Exception SetAppSectionInfo()", e);
            }
        }


        #endregion Private method

        #region command event


        /// <summary>
        /// Callback event for StartScanCommand
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void StartScan(object oCommandParameter)
        {
            try
            {
                // The command parameter is ignored; the request is always for the Scan screen.
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.Scan, null);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception StartScan()", e);
            }
        }

        /// <summary>
        /// callback method for FinishCommand it change to overview page.
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void Finish(object oCommandParameter)
        {
            try
            {
                // Set before switching screens. This is the same value UpdateOverviewResult
                // assigns when it is not called after a clean.
                oOverviewModel.IsShowRescanNow = true;
                OnCallMainWindowEvent(cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception Finish()", e);
            }
        }


        /// <summary>
        /// Clean now command callback
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void CleanNow(object oCommandParameter)
        {
            try
            {
                // Converts the parameter to its string form and parses it by enum name. A null
                // parameter becomes an empty string, which Enum.Parse rejects; that exception,
                // like an unknown name, is logged by the catch below.
                cUIEnum.eAppSectionCommandAction oAction =
                    (cUIEnum.eAppSectionCommandAction)Enum.Parse(typeof(cUIEnum.eAppSectionCommandAction),
                                                                 Convert.ToString(oCommandParameter));

                // Actions not listed here are parsed successfully but have no effect.
                switch (oAction)
                {
                    case cUIEnum.eAppSectionCommandAction.RescanNow:                   
                    case cUIEnum.eAppSectionCommandAction.ScanNow:
                        OnCallMainWindowEvent(cEnumsAll.eMainScreen.Scan, null);
                        break;

                    case cUIEnum.eAppSectionCommandAction.UndateNow:
                    case cUIEnum.eAppSectionCommandAction.FixNow:
                        OnCallMainWindowEvent(cEnumsAll.eMainScreen.ScanResult, null);
                        break;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception CleanNow()", e);
            }
        }

        /// <summary>
        /// upgrade now command call back
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void UpgradeNow(object oCommandParameter)
        {
            try
            {
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_OverviewUpgardeNow;

                }
                BuyNowCommand.Execute(null);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception UpgradeNow()", e);
            }
        }
        #endregion command event

        #region public method
        /// <summary>
        /// Update the view with last saved previous scan reuslt
        /// </summary>
        internal void UpdateOverviewResult(bool bIsAfterClean = false)
        {
            cLastScanSettings _oScanSetting = null;
            try
            {
                // Every model write happens inside this delegate on the application dispatcher,
                // because the values feed bound UI. The inner catch handles failures while filling
                // the model; the outer catch handles failures in the dispatch call itself.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        // Initialize the overview screen values from the scan result
                        this.oOverviewModel.ViewFixItems = GlobalObjects.IsAppEsteemFlow()? StringLoader.GetString("ViewFixItems"):  StringLoader.GetString("ViewDetails");

                        // get the running status of the clean thread
                        bool bCleanThreadStatus = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.StopClean;

                        // The stored details are read again on every call, so the screen reflects
                        // whatever the settings hold at that moment.
                        _oScanSetting = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                        // A call made after a clean hides the rescan option; every other call
                        // shows it.
                        if (bIsAfterClean)
                        {
                            this.oOverviewModel.IsShowRescanNow = false;
                        }
                        else
                        {
                            this.oOverviewModel.IsShowRescanNow = true;
                        }

                        // The resource string is used as a format with the total inserted. For
                        // example, a total of 5 selects ErrorsFound, while 1 or 0 selects the
                        // singular ErrorFound.
                        this.oOverviewModel.FoundItemTitle = string.Format(Convert.ToInt32(_oScanSetting.TotalErrorCount) > 1 ?
                                                            StringLoader.GetString("ErrorsFound") :
                                                            StringLoader.GetString("ErrorFound"), _oScanSetting.TotalErrorCount);
                        this.oOverviewModel.CleanItemTitle = StringLoader.GetString("RemovedError");
                        this.oOverviewModel.LastScanDate = _oScanSetting.ScanDate.GetNullDateTimeToString();
                        // If the stored date converts to a null or empty string, the not-scanned
                        // text is shown in its place.
                        if (string.IsNullOrEmpty(this.oOverviewModel.LastScanDate))
                        {
                            this.oOverviewModel.LastScanDate = StringLoader.GetString("NotScanned");
                        }
                        // These headline numbers are copied as stored, without the singular and
                        // plural handling used for the section texts.
                        this.oOverviewModel.OutdatedDriverCount = _oScanSetting.DriverOutdatedCount;
                        this.oOverviewModel.TotalItemCount = _oScanSetting.TotalErrorCount;
                        this.oOverviewModel.AppScanStatus = _oScanSetting.CleanStatus;
                        #region Driver
                        this.oOverviewModel.oDriver.ItemCount = _oScanSetting.DriverOutdatedCount.ToString();
                        // The singular text is used for counts 0 and 1, and the plural from 2
                        // upward.
                        this.oOverviewModel.oDriver.ItemText = Convert.ToInt32(_oScanSetting.DriverOutdatedCount) > 1 ?
                                                                StringLoader.GetString("Drivers") :
                                                                StringLoader.GetString("Driver");
                        // The stored ScanClean*Percent value is passed as the scan level that
                        // SetAppSectionInfo casts to eScanCleanLevel, so it must hold one of that
                        // enum's values to reach a specific case.
                        this.SetAppSectionInfo(this.oOverviewModel.oDriver, _oScanSetting.ScanCleanDriverPercent,
                                            cEnumsAll.eAppScanSection.DriverUpdater,
                                            _oScanSetting.DriverOutdatedCount);
                        #endregion

                        #region Malware
                        this.oOverviewModel.oMalware.ItemCount = _oScanSetting.SecCount.ToString();
                        this.oOverviewModel.oMalware.ItemText = Convert.ToInt32(_oScanSetting.SecCount) > 1 ? StringLoader.GetString("Threats") : StringLoader.GetString("Threat");
                        // Malware is the only section that passes the PUA/PIP flag, which selects
                        // a different count colour when threats are present.
                        this.SetAppSectionInfo(this.oOverviewModel.oMalware, _oScanSetting.ScanCleanSecurityPercent,
                                            cEnumsAll.eAppScanSection.Malware,
                                            _oScanSetting.SecCount,
                                            _oScanSetting.IsPUAPIPItemFound);
                        #endregion

                        #region Junk&Privacy
                        // For junk and privacy, ItemCount holds a formatted size rather than a
                        // count, and ItemText is not set. JunkPrivCount is used only to choose the
                        // button state.
                        this.oOverviewModel.oJunkPrivacy.ItemCount = NativeWin32Calls.GetFormattedSize(_oScanSetting.JunkPrivSize);
                        this.SetAppSectionInfo(this.oOverviewModel.oJunkPrivacy, _oScanSetting.ScanCleanJunkPercent,
                                           cEnumsAll.eAppScanSection.JunkPrivacy,
                                           _oScanSetting.JunkPrivCount);
                        #endregion

                        #region Invalid Registry
                        this.oOverviewModel.oRegistry.ItemCount = _oScanSetting.RegCount.ToString();
                        this.oOverviewModel.oRegistry.ItemText = Convert.ToInt32(_oScanSetting.RegCount) > 1 ?
                                                                StringLoader.GetString("Errors") :
                                                                StringLoader.GetString("Error");
                        // Registry follows the same pattern as drivers: a raw count, singular or
                        // plural text, and a level-driven button state.
                        this.SetAppSectionInfo(this.oOverviewModel.oRegistry, _oScanSetting.ScanCleanRegPercent,
                                          cEnumsAll.eAppScanSection.InvalidRegistry,
                                          _oScanSetting.RegCount);
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Logged on the dispatcher thread; the model keeps whatever fields were
                        // set before the failure.
                        GlobalObjects.AppLogger.LogException("Exception UpdateOverviewResult() UIThread", ex);
                    }
                });


            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception UpdateOverviewReulst()", e);
            }
            finally
            {
                // Clearing the local does not affect the delegate's result, because the delegate
                // assigns _oScanSetting itself before reading it.
                _oScanSetting = null;
            }
        }

        #endregion public method

        #region predicate delegate

        /// <summary>
        /// These four predicates ignore their parameter and return the inherited CanExecute flag,
        /// so all commands are enabled and disabled together.
        /// </summary>
        private bool CanStartScan(object b)
        {
            return CanExecute;
        }

        private bool CanFinish(object b)
        {
            return CanExecute;
        }

        private bool CanCleanNow(object b)
        {
            return CanExecute;
        }

        private bool CanSectionFixNow(object b)
        {
            return CanExecute;
        }
        #endregion predicate delegate
    }
}
