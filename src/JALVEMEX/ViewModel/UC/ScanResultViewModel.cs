/*
 * Drives the scan-result screen by copying the last scan's counters from the general settings into
 * a ScanResultModel and by reacting to commands for cleaning, exporting and opening one scan
 * section. ViewDetailCommand_Handler builds a section result control, hooks this class's handlers
 * onto its view model's events, loads it with the main scanner's results and puts it in
 * AppSectionResult; the back and ignore events clear it again through SetErrorDetails. Fix
 * requests open modal dialogs, sometimes after a detail dialog that must return Continue. When a
 * clean or driver update completes, the recent clean type is written back to the last-scan
 * settings and forwarded through this class's events, while screen changes reach the main window
 * through CallMainWindowEvent. Each command and event handler logs its own exceptions instead of
 * letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JALVEMEX.Model.UC;
using JALVEMEX.Views.UC;
using System.Windows.Threading;
using JALVEMEX.ViewModel.Utils;
using System.Windows.Forms;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Base;
using BrileDor.Utility;
using BrileDor.Settings;
using JALVEMEX.UIClasses;
using JALVEMEX.Views.NG;
using JALVEMEX.ViewModel.NG;
using JALVEMEX.ViewModel.Dialogs;


namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// View model behind the result screen; its only per-instance state is the bound model and the
    /// main window view model cached by ViewDetailCommand_Handler.
    /// </summary>
    public class ScanResultViewModel
    {

        #region Instance Objects

        /// <summary>
        /// Backing store for the model the view binds to; created in the constructor and reassigned
        /// only through the property setter.
        /// </summary>
        private ScanResultModel _oScanResultModel;
        public ScanResultModel oScanResultModel
        {
            get { return _oScanResultModel; }
            set { _oScanResultModel = value; }
        }
        #endregion

        #region Public Events

        //Events - property or screen change
        public event EventHandler CallMainWindowEvent;
        /// <summary>
        /// The sender carries the payload rather than the source object: either a single
        /// eMainScreen value, or a List&lt;object&gt; holding eMainScreen.Cleaning followed by an
        /// eSuperSections value. EventArgs is always null. Any exception thrown by a subscriber is
        /// logged here and does not reach the caller.
        /// </summary>
        protected virtual void OnCallMainWindowEvent(object sender, EventArgs e)
        {
            try
            {
                if (CallMainWindowEvent != null)
                    CallMainWindowEvent(sender, e);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR_OMWEH", ex);
            }
        }


        /// <summary>
        /// Raised after a trial or manual clean has finished and the recent clean type has been
        /// saved.
        /// </summary>
        public event delTrialCleanCompleted eTrialCleanCompleted;
        public delegate void delTrialCleanCompleted();

        /// <summary>
        /// Raised after a manual driver update, with the driver item that was updated.
        /// </summary>
        public event delManualDriverUpdated eManualDriverUpdated;
        public delegate void delManualDriverUpdated(DriverResultItems oDriverResultItems);

        /// <summary>
        /// Raised when a driver is ignored from the driver result view, before the overview
        /// counters are refreshed.
        /// </summary>
        public event delIgnoreDriverComplete eIgnoreDriverComplete;
        public delegate void delIgnoreDriverComplete(DriverResultItems oDriverResultItems);
        #endregion

        #region Constructor

        /// <summary>
        /// If creating the model fails, the exception is only logged and oScanResultModel stays
        /// null, so later members that touch it would fail inside their own try blocks.
        /// </summary>
        public ScanResultViewModel()
        {
            try
            {
                oScanResultModel = new ScanResultModel();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR_C", ex);
            }
        }

        #endregion

        #region ICommand

        /// <summary>
        /// Each read of a command property returns a new DelegateCommand, so two bindings never
        /// share one command instance.
        /// </summary>
        public ICommand StartCleanCommand
        {
            get
            {
                return new DelegateCommand(StartCleanCommand_Handler);
            }
        }

        public ICommand ExportLogCommand
        {
            get
            {
                return new DelegateCommand(ExportLogCommand_Handler);
            }
        }

        public ICommand ViewDetailCommand
        {
            get
            {
                return new DelegateCommand(ViewDetailCommand_Handler);
            }
        }

        public ICommand ManualRepairCommand
        {
            get
            {
                return new DelegateCommand(ManualRepairCommand_Handler);
            }
        }

        #endregion 


        #region Event Handlers

        /// <summary>
        /// Picks the next main screen from the saved error count: for example TotalErrorCount 3
        /// sends ScanResult and 0 sends Overview. It is hooked to eFinishToOverview of the manual
        /// clean and driver update dialogs.
        /// </summary>
        private void NotifyToMainWindow()
        {
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                {
                    OnCallMainWindowEvent(cEnumsAll.eMainScreen.ScanResult, null);
                }
                else
                {
                    OnCallMainWindowEvent(cEnumsAll.eMainScreen.Overview, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__NTMW_EH", ex);
            }
        }
        /// <summary>
        /// Does a read-modify-write of the last-scan settings. Because the settings are saved
        /// before eManualDriverUpdated is raised, any subscriber that reads them already sees
        /// DriverUpdater as the recent clean type.
        /// </summary>
        private void OnDriverUpdated(DriverResultItems p_oDriverResultItems)
        {
            cLastScanSettings pLastScanSettings = null;
            try
            {
                pLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                pLastScanSettings.RecentCleanType = cEnumsAll.eFreeCleanSection.DriverUpdater;
                GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(pLastScanSettings);

                if (eManualDriverUpdated != null)
                    eManualDriverUpdated(p_oDriverResultItems);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__MDU_EH", ex);
            }
            finally
            {
                pLastScanSettings = null;
            }
        }

        /// <summary>
        /// Maps the finished child screen to a clean section: Malware becomes Security, and
        /// DiskSpeedup and SystemSpeedup keep their names. Any other value leaves RecentCleanType
        /// as it was, but the settings are still saved and eTrialCleanCompleted is still raised.
        /// </summary>
        private void TrialCleanCompleted(cEventHandler.eResultChildScreen p_eScreenToLoad)
        {
            cLastScanSettings pLastScanSettings = null;
            try
            {
                pLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                switch (p_eScreenToLoad)
                {
                    case cEventHandler.eResultChildScreen.Malware:
                        {
                            pLastScanSettings.RecentCleanType = cEnumsAll.eFreeCleanSection.Security;
                        }
                        break;
                    case cEventHandler.eResultChildScreen.DiskSpeedup:
                        {
                            pLastScanSettings.RecentCleanType = cEnumsAll.eFreeCleanSection.DiskSpeedup;
                        }
                        break;
                    case cEventHandler.eResultChildScreen.SystemSpeedup:
                        {
                            pLastScanSettings.RecentCleanType = cEnumsAll.eFreeCleanSection.SystemSpeedup;
                        }
                        break;

                    default:
                        break;
                }

                GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(pLastScanSettings);
                if (eTrialCleanCompleted != null)
                    eTrialCleanCompleted();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__TCC_EH", ex);
            }
            finally
            {
                pLastScanSettings = null;
            }
        }

        /// <summary>
        /// The parameter is not read. The export is always the main scanner's whole Data list, so a
        /// request coming from one section writes the same content as the main export.
        /// </summary>
        private void ExportLogCommand_Handler(object parm)
        {
            try
            {
                ExportLogDetails(((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.Data);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__ELC_H", ex);
            }
        }

        /// <summary>
        /// Set by ViewDetailCommand_Handler and read by IsSecurityScanSection, so the security
        /// filters work only after a view-detail request has run at least once.
        /// </summary>
        private MainWindowViewModel oMainWinVM = null;

        private void ViewDetailCommand_Handler(object parm)
        {
            List<ScanResult> _scanResultList = null;
            try
            {
                oMainWinVM = (MainWindowViewModel)App.oMainWindowReference.DataContext;
                // The command parameter arrives as text and is turned into a scan section; only
                // the four sections below and None have a case.
                cEnumsAll.eAppScanSection eSection = Convert.ToString(parm).ParseEnum<cEnumsAll.eAppScanSection>();
                switch (eSection)
                {
                    case cEnumsAll.eAppScanSection.DriverUpdater:
                        ucDriverResult oDriverResult = null;
                        try
                        {
                            oDriverResult = new ucDriverResult();

                            DriverResultViewModel oVM = (DriverResultViewModel)oDriverResult.DataContext;
                            // Each handler is removed before it is added, so it is attached only
                            // once even if this code runs again on the same view model; on a new
                            // control the removal does nothing.
                            oVM.eFixAllIssues -= oDriverResult_eFixAllIssues;
                            oVM.eFixAllIssues += oDriverResult_eFixAllIssues;
                            oVM.eBackToResult -= oDriverResult_eBackToResult;
                            oVM.eBackToResult += oDriverResult_eBackToResult;
                            oVM.eExportLog -= oDriverResult_eExportLog;
                            oVM.eExportLog += oDriverResult_eExportLog;
                            oVM.eViewAndFix -= oDriverResult_eViewAndFix;
                            oVM.eViewAndFix += oDriverResult_eViewAndFix;
                            oVM.eIgnoreDriver -= oDriverResult_eIgnoreDriver;
                            oVM.eIgnoreDriver += oDriverResult_eIgnoreDriver;

                            // The driver view model gets the full result list, not a filtered one.
                            oVM.LoadResult(((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.Data);
                            // The control is assigned only after LoadResult has returned. If
                            // loading throws, AppSectionResult keeps its earlier value.
                            oScanResultModel.AppSectionResult = oDriverResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("T_vMSR__TSU_C", ex);
                        }
                        break;
                    case cEnumsAll.eAppScanSection.Malware:
                        ucMalwareResult oMalwareResult = null;
                        try
                        {
                            oMalwareResult = new ucMalwareResult();
                            MalwareResultViewModel oVM = (MalwareResultViewModel)oMalwareResult.DataContext;
                            // The malware view reuses the same handlers as the driver view, so
                            // fix-all, back, export and view-and-fix behave the same for every
                            // section.
                            oVM.eFixAllIssues -= oDriverResult_eFixAllIssues;
                            oVM.eFixAllIssues += oDriverResult_eFixAllIssues;
                            oVM.eBackToResult -= oDriverResult_eBackToResult;
                            oVM.eBackToResult += oDriverResult_eBackToResult;
                            oVM.eExportLog -= oDriverResult_eExportLog;
                            oVM.eExportLog += oDriverResult_eExportLog;
                            oVM.eViewAndFix -= oDriverResult_eViewAndFix;
                            oVM.eViewAndFix += oDriverResult_eViewAndFix;

                            // Unlike the other sections, the malware view receives a copy of only
                            // those results whose sub-category maps to the Security
                            // super-category; this relies on oMainWinVM, which was assigned at the
                            // top of this method.
                            _scanResultList = new List<ScanResult>(oMainWinVM.oMainScanner.Data.Where(x => IsSecurityScanSection(x)).ToList());
                            int MalwareCount = oMainWinVM.oMainScanner.Data.Count(x => IsSecurityScanSection(x) == true && x.Cleaned == 0);

                            oVM.LoadResult(_scanResultList);
                            oScanResultModel.AppSectionResult = oMalwareResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("T_vMSR__TSU_C", ex);
                        }
                        break;
                    case cEnumsAll.eAppScanSection.JunkPrivacy:
                        ucJunkPrivacyResult oJunkResult = null;
                        try
                        {
                            oJunkResult = new ucJunkPrivacyResult();
                            JunkPrivacyResultViewModel oVM = (JunkPrivacyResultViewModel)oJunkResult.DataContext;
                            oVM.eFixAllIssues -= oDriverResult_eFixAllIssues;
                            oVM.eFixAllIssues += oDriverResult_eFixAllIssues;
                            oVM.eBackToResult -= oDriverResult_eBackToResult;
                            oVM.eBackToResult += oDriverResult_eBackToResult;
                            oVM.eExportLog -= oDriverResult_eExportLog;
                            oVM.eExportLog += oDriverResult_eExportLog;
                            oVM.eViewAndFix -= oDriverResult_eViewAndFix;
                            oVM.eViewAndFix += oDriverResult_eViewAndFix;

                            // Junk and privacy, like the registry case below, gets the unfiltered
                            // scanner list.
                            oVM.LoadResult(((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.Data);
                            oScanResultModel.AppSectionResult = oJunkResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("T_vMSR__TSU_C", ex);
                        }
                        break;
                    case cEnumsAll.eAppScanSection.InvalidRegistry:
                        ucInvalidRegistryResult oRegiResult = null;
                        try
                        {
                            oRegiResult = new ucInvalidRegistryResult();
                            InvalidRegistryResultViewModel oVM = (InvalidRegistryResultViewModel)oRegiResult.DataContext;
                            oVM.eFixAllIssues -= oDriverResult_eFixAllIssues;
                            oVM.eFixAllIssues += oDriverResult_eFixAllIssues;
                            oVM.eBackToResult -= oDriverResult_eBackToResult;
                            oVM.eBackToResult += oDriverResult_eBackToResult;
                            oVM.eExportLog -= oDriverResult_eExportLog;
                            oVM.eExportLog += oDriverResult_eExportLog;
                            oVM.eViewAndFix -= oDriverResult_eViewAndFix;
                            oVM.eViewAndFix += oDriverResult_eViewAndFix;

                            oVM.LoadResult(((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.Data);
                            oScanResultModel.AppSectionResult = oRegiResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("T_vMSR__TSU_C", ex);
                        }
                        break;
                    // None or an unmatched section changes nothing on screen.
                    case cEnumsAll.eAppScanSection.None:
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__VDC_H", ex);
            }
            finally
            {
                // Runs after every view-detail request, including ones that failed or matched no
                // section.
                MemoryManagement.FlushMemory();
            }
        }
        /// <summary>
        /// Fix-all from any section follows the main start-clean path. When the app is registered,
        /// the parameter passed through must parse as an eSuperSections name.
        /// </summary>
        private void oDriverResult_eFixAllIssues(object parm)
        {
            try
            {
                StartCleanCommand_Handler(parm);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eFixAllIssues", ex);
            }
        }
        /// <summary>
        /// Clearing the section control and then recomputing the counters returns the screen to the
        /// summary with values taken fresh from the saved settings.
        /// </summary>
        private void oDriverResult_eBackToResult()
        {
            try
            {
                oScanResultModel.AppSectionResult = null;
                SetErrorDetails(cEventHandler.eResultChildScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eBackToResult", ex);
            }
        }
        /// <summary>
        /// Forwards to the main export handler, which does not read the section and writes the full
        /// result list.
        /// </summary>
        private void oDriverResult_eExportLog(cEnumsAll.eAppScanSection p_eAppSelectedScan)
        {
            try
            {
                ExportLogCommand_Handler(p_eAppSelectedScan);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eExportLog", ex);
            }
        }
        /// <summary>
        /// The type of p_oManualFixable depends on the section: a DriverResultItems for
        /// DriverUpdater and a List&lt;ScanResult&gt; for any other section. The wrong type throws
        /// InvalidCastException, which is logged. When p_IsNagNeeded is true, a detail dialog comes
        /// first and the fix dialog opens only if it returns Continue; otherwise the fix dialog
        /// opens at once.
        /// </summary>
        private void oDriverResult_eViewAndFix(cEnumsAll.eAppScanSection p_eSelectedScan, int p_nSelectedTotalCount, object p_oManualFixable, bool p_IsNagNeeded)
        {
            try
            {
                if (p_eSelectedScan == cEnumsAll.eAppScanSection.DriverUpdater)
                {
                    // The driver update dialog is built and shown through the application
                    // dispatcher via cUIThread.UIThread.
                    Action fnToInvoke = () =>
                    {
                        try
                        {
                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate ()
                            {
                                DriverResultItems oDriverItem = (DriverResultItems)p_oManualFixable;
                                var oManualDriverUpdate = new ManualDriverUpdate();
                                ManualDriverUpdateViewModel oDuvm = (ManualDriverUpdateViewModel)oManualDriverUpdate.DataContext;
                                // These hooks let the dialog report a driver update, a finished
                                // clean and a request to return to the main window, while
                                // ShowDialog below blocks this call until the dialog is closed.
                                oDuvm.eDriverUpated -= OnDriverUpdated;
                                oDuvm.eDriverUpated += OnDriverUpdated;
                                oDuvm.eCleanCompleted -= TrialCleanCompleted;
                                oDuvm.eCleanCompleted += TrialCleanCompleted;
                                oDuvm.eFinishToOverview -= NotifyToMainWindow;
                                oDuvm.eFinishToOverview += NotifyToMainWindow;
                                oDuvm.UpdateDriverDetails(oDriverItem);
                                // Owning the dialog to the main window keeps it modal over the
                                // application window.
                                oManualDriverUpdate.Owner = System.Windows.Application.Current.MainWindow;
                                oManualDriverUpdate.ShowDialog();
                            });
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eViewAndFix_MDU", ex);
                        }
                    };

                    // The detail dialog lets the user decide whether to go on to the manual driver
                    // update.
                    if (p_IsNagNeeded)
                    {
                        try
                        {
                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate ()
                            {
                                DriverResultItems oDriverItem = (DriverResultItems)p_oManualFixable;
                                WindowDriverDetail oDriverDetailDlg = new WindowDriverDetail();
                                WindowDriverDetailViewModel oDriverDetailVM = (WindowDriverDetailViewModel)oDriverDetailDlg.DataContext;
                                oDriverDetailVM.DisplayDriverDetails(oDriverItem);
                                oDriverDetailDlg.Owner = System.Windows.Application.Current.MainWindow;
                                oDriverDetailDlg.ShowDialog();

                                // Only Continue opens the update dialog; any other result,
                                // including closing the window, ends the request here.
                                if (oDriverDetailVM.MsgBtnResult == eNotifierDlgResult.Continue)
                                {
                                    fnToInvoke();
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eViewAndFix_WDD", ex);
                        }
                    }
                    else
                    {
                        fnToInvoke();
                    }
                }
                else
                {
                    // This branch builds and shows the manual clean dialog on the calling thread,
                    // without going through the dispatcher.
                    Action fnToInvoke = () =>
                    {
                        try
                        {
                            List<ScanResult> pList = (List<ScanResult>)p_oManualFixable;

                            WindowManualClean oManualScan = new WindowManualClean();
                            WindowManualCleanViewModel oDuvm = (WindowManualCleanViewModel)oManualScan.DataContext;
                            oDuvm.eCleanCompleted -= TrialCleanCompleted;
                            oDuvm.eCleanCompleted += TrialCleanCompleted;
                            oDuvm.eFinishToOverview -= NotifyToMainWindow;
                            oDuvm.eFinishToOverview += NotifyToMainWindow;
                            // The manual clean dialog gets the section, the selected total count
                            // and the result list that were passed in.
                            oDuvm.LoadManualClean(p_eSelectedScan, p_nSelectedTotalCount, pList);
                            oManualScan.Owner = System.Windows.Application.Current.MainWindow;
                            oManualScan.ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eViewAndFix_WMC", ex);
                        }
                    };

                    // The detail dialog for other sections receives the same section, count and
                    // list that the manual clean dialog would get.
                    if (p_IsNagNeeded)
                    {
                        try
                        {
                            List<ScanResult> pList = (List<ScanResult>)p_oManualFixable;

                            WindowViewDetails oViewDetailDlg = new WindowViewDetails();
                            WindowViewDetailsViewModel oViewDetailsVM = (WindowViewDetailsViewModel)oViewDetailDlg.DataContext;
                            oViewDetailsVM.UpdateDetails(p_eSelectedScan, p_nSelectedTotalCount, pList);
                            oViewDetailDlg.Owner = System.Windows.Application.Current.MainWindow;
                            oViewDetailDlg.ShowDialog();

                            // As in the driver branch, only Continue opens the manual clean
                            // dialog.
                            if (oViewDetailsVM.oNotifierDlgResult == eNotifierDlgResult.Continue)
                            {
                                fnToInvoke();
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("Exception in p_IsNagNeeded: ", ex);
                        }
                    }
                    else
                    {
                        fnToInvoke();
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eViewAndFix", ex);
            }
        }
        /// <summary>
        /// Subscribers are told about the ignored driver first, then the summary is rebuilt from
        /// the saved settings, which also closes the section view.
        /// </summary>
        private void oDriverResult_eIgnoreDriver(DriverResultItems p_DriverResultItems)
        {
            try
            {
                if (eIgnoreDriverComplete != null)
                    eIgnoreDriverComplete(p_DriverResultItems);
                SetErrorDetails(cEventHandler.eResultChildScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__oDriverResult_eIgnore", ex);
            }
        }

        #endregion

        #region Feature Implementaion

        /// <summary>
        /// Cancelling the save dialog writes nothing. Any failure while showing the dialog or
        /// serializing is logged and nothing is reported to the user.
        /// </summary>
        private void ExportLogDetails(List<ScanResult> p_pList)
        {
            try
            {
                SaveFileDialog oSaveDlg = new SaveFileDialog();
                oSaveDlg.Reset();
                oSaveDlg.Title = StringLoader.GetString("P4_S2_BTN_EXPORTWINDOWTITLE");
                oSaveDlg.Filter = "XML Files (*.xml)|*.xml";
                // The default file name is the product description followed by " ScanDetails",
                // saved with the xml extension in the Desktop folder.
                oSaveDlg.FileName = string.Format("{0} ScanDetails", GlobalObjects.GetProductNameDesc());
                oSaveDlg.DefaultExt = "*.xml";
                // The user is asked before an existing file is replaced.
                oSaveDlg.OverwritePrompt = true;
                oSaveDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); ;
                if (oSaveDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The full list given by the caller is written uncompressed, and the
                    // chosen file path is the file written.
                    GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<ScanResult>>(p_pList, oSaveDlg.FileName, false);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__ELD", ex);
            }
        }
        /// <summary>
        /// Manual repair opens the same section view as View Detail, with the same section
        /// parameter.
        /// </summary>
        private void ManualRepairCommand_Handler(object parm)
        {
            try
            {
                ViewDetailCommand_Handler(parm);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__VDC_H", ex);
            }
        }
        /// <summary>
        /// Does nothing but go back to Overview when the saved TotalTotalCount is zero. Otherwise a
        /// registered copy asks the main window to start cleaning the named super-section, and an
        /// unregistered copy shows a trial nag dialog instead. A parameter that is not an
        /// eSuperSections name makes Enum.Parse throw, which is logged, and no screen change
        /// follows.
        /// </summary>
        private void StartCleanCommand_Handler(object parm)
        {
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalTotalCount > 0)
                {
                    // The nag source is recorded only while it is still Unknown, so whichever
                    // screen set it first keeps it.
                    if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.Unknown)
                    {
                        GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_ResultWindow;
                    }
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        eSuperSections pSection = (eSuperSections)Enum.Parse(typeof(eSuperSections), Convert.ToString(parm));
                        // The main window receives a list in which the screen comes first and the
                        // section second.
                        List<object> arguments = new List<object>() { cEnumsAll.eMainScreen.Cleaning, pSection };
                        OnCallMainWindowEvent(arguments, null);
                    }
                    else
                    {
                        eNotifierDlgResult pDlgResult = eNotifierDlgResult.Unknown;
                        // The nag comes in two variants, and the one with a phone number is chosen
                        // only when the global phone display status is true.
                        if (GlobalObjects.GetPhoneDisplayStatus())
                        {
                            pDlgResult = cDialogNotifier.ShowDialog(eNotifierDialogName.FixAllTrailNagWithPhoneNo, true, null);
                        }
                        else
                        {
                            pDlgResult = cDialogNotifier.ShowDialog(eNotifierDialogName.FixAllTrailNag, true, null);
                        }
                        
                        // BuyNow starts the purchase with default arguments and AlreadyPurchased
                        // opens the activation screen; any other dialog result does nothing.
                        if (pDlgResult == eNotifierDlgResult.BuyNow)
                        {
                            UIGlobalObjects.BuyNow("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                        }
                        else if (pDlgResult == eNotifierDlgResult.AlreadyPurchased)
                        {
                            OnCallMainWindowEvent(cEnumsAll.eMainScreen.ActivateNow, null);
                        }
                    }
                }
                else
                {
                    OnCallMainWindowEvent(cEnumsAll.eMainScreen.Overview, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__SCC_H", ex);
            }
        }

        /// <summary>
        /// Rebuilds every summary field of the model from the saved last-scan settings and closes
        /// any open section view. The screen parameter is not read, so every caller gets the same
        /// overview result.
        /// </summary>
        public void SetErrorDetails(cEventHandler.eResultChildScreen oScreenToLoad = cEventHandler.eResultChildScreen.Overview)
        {
            cLastScanSettings pLastScanSettings = null;

            try
            {
                oScanResultModel.IsTrialVersion = GlobalObjects.IsShowManualCleanContent();

                oScanResultModel.FixItemsNow = StringLoader.GetString("P5_S2_FIXNOW");

                pLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // The count picks the format string: for example 5 errors use the P1 text and 1 or
                // 0 use the P2 text, and the count is then filled into that text.
                oScanResultModel.FoundItemTitle = string.Format((Convert.ToInt32(pLastScanSettings.TotalErrorCount) > 1) ? StringLoader.GetString("P5_S2_PCISSUE_P1") : StringLoader.GetString("P5_S2_PCISSUE_P2"), pLastScanSettings.TotalErrorCount);
                oScanResultModel.FoundItemDescription = StringLoader.GetString("P5_S2_FIXITEM");
                oScanResultModel.TotalFoundItem = pLastScanSettings.TotalErrorCount;

                // Each section's action is enabled only when its saved count is above zero, and
                // the count is copied next to it.
                oScanResultModel.IsEnableDriverAction = (pLastScanSettings.DriverOutdatedCount > 0 ? true : false);
                oScanResultModel.DriverCount = pLastScanSettings.DriverOutdatedCount;

                oScanResultModel.IsEnableMalwareAction = (pLastScanSettings.SecCount > 0 ? true : false);
                oScanResultModel.MalwareCount = pLastScanSettings.SecCount;
                // For example a SecCount of 2 gives "2" plus the plural label, while 1 or 0 gives
                // the singular label.
                oScanResultModel.MalwareCountText = string.Format("{0} {1}", pLastScanSettings.SecCount, (pLastScanSettings.SecCount > 1) ? StringLoader.GetString("P5_S2_MALWARES") : StringLoader.GetString("P5_S2_MALWARE"));

                // Three cases set the colour. Items found with the PUA/PIP flag set use one value,
                // items found without it use another, and no items found uses one of two values
                // picked by a global flow check.
                if (pLastScanSettings.SecCount > 0)
                {
                    if (pLastScanSettings.IsPUAPIPItemFound)
                    {
                        oScanResultModel.MalwareCountColor = "#f39c12";
                    }
                    else
                    {
                        oScanResultModel.MalwareCountColor = "#e65f87";
                    }
                }
                else
                {
                    oScanResultModel.MalwareCountColor = GlobalObjects.IsAppEsteemFlow() ? "#50c878" : "#96c23c";
                }

                oScanResultModel.IsEnableJunkPrivacyAction = (pLastScanSettings.JunkPrivCount > 0 ? true : false);
                oScanResultModel.JunkPrivacyCount = pLastScanSettings.JunkPrivCount;
                // The junk and privacy size is turned into display text by a native helper, not
                // shown as a raw number.
                oScanResultModel.JunkPrivacySize = NativeWin32Calls.GetFormattedSize(pLastScanSettings.JunkPrivSize);

                oScanResultModel.IsEnableInvalidRegistryAction = (pLastScanSettings.RegCount > 0 ? true : false);
                oScanResultModel.RegistryCount = pLastScanSettings.RegCount;

                // Clearing the section control is what brings the summary back when this is called
                // from the back or ignore handlers.
                oScanResultModel.AppSectionResult = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("T_vMSR__SED", ex);
            }
            finally
            {
                pLastScanSettings = null;
            }
        }
        #endregion

        internal void ShowManualRepair(bool p_IsFromTrialNagOnResultScreen = false)
        {
        }

        /// <summary>
        /// Reads oMainWinVM, so calling this before ViewDetailCommand_Handler has assigned it
        /// throws NullReferenceException.
        /// </summary>
        private bool IsSecurityScanSection(ScanResult x)
        {
            return oMainWinVM.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.Security;
        }

        /// <summary>
        /// Same security test as above, with the extra condition that the item's Cleaned value is
        /// zero.
        /// </summary>
        private bool IsCleanedSecurityScanSection(ScanResult x)
        {
            return oMainWinVM.oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.Security && x.Cleaned == 0;
        }
    }
}
