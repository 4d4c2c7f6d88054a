/*
 * Keeps the scan screen's state in step with a scan the main window runs. The screen state is a
 * ScanModel with four sections: oMalware, oJunkPrivacy, oRegistry and oDriver. StartScanning
 * resets the sections and the elapsed time, then asks MainWindowViewModel to start.
 * SetScanDetailsStart, SetScanDetailsUpdate and SetScanDetailsStop then set one section's status,
 * running flag, item count, item text and count colour. OnScanFinished runs the stop step for all
 * four sections. Stopping goes to the main window as a StopScan event. Each method body catches
 * and logs its own exceptions through GlobalObjects.AppLogger rather than rethrowing, so a failing
 * step is silent to its caller.
 */
using System;
using System.Windows;
using System.Windows.Input;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using JALVEMEX.ViewModel.FRMS;
using static BrileDor.Base.cEnumsAll;

namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// Inherits CurrentScanPath, Time_Elapsed, ResetScanValuesOnUIThread and OnCallMainWindowEvent
    /// from BaseScanCleanViewModel, and uses them without defining them here.
    /// </summary>
    public class ScanViewModel : BaseScanCleanViewModel
    {
        /// <summary>
        /// Backing field for oScanModel, created once in the constructor and replaced only through
        /// the public setter.
        /// </summary>
        ScanModel oScanModel_m;
        /// <summary>
        /// StopScanning removes UpdateCleaningStatus from this object's mFunction and then clears
        /// the field, so while it is non-null that handler can still write Time_Elapsed.
        /// </summary>
        cUITimer oCleaner_m;
        public ScanModel oScanModel
        {
            get { return oScanModel_m; }
            set { oScanModel_m = value; }
        }

        public ScanViewModel()
        {
            try
            {
                // The model is created before the dispatcher call. If Application.Current is null,
                // the exception is logged but oScanModel already exists for later calls.
                oScanModel = new ScanModel();
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    // Uses the same "id1" string that SetScanDetailsStop writes as a section's
                    // stopped status.
                    CurrentScanPath = StringLoader.GetString("id1");
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ScanViewModel()Method", ex);
            }
        }

        public ICommand StopScanCommand
        {
            get
            {
                // Every read of the property builds a new DelegateCommand around the same handler.
                return new DelegateCommand(StopScanButtonCommandHandler);
            }
        }
        /// <summary>
        /// The parameter is ignored. StopScanning calls this with null to reuse the same StopScan
        /// notification that the button sends.
        /// </summary>
        void StopScanButtonCommandHandler(Object param)
        {
            try
            {
                // No data goes with the event; the main window decides what stopping means.
                OnCallMainWindowEvent(cEventHandler.eScan.StopScan, null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("StopScanButtonCommandHandler()Method", ex);
            }
        }

        /// <summary>
        /// Marks exactly one section as running with the "id2" status. Only the four single values
        /// change anything. For example, Security | DiskSpeedup matches an empty case and leaves
        /// both sections untouched, so callers must call once per section.
        /// </summary>
        internal void SetScanDetailsStart(eFreeCleanSection poSelect)
        {
            try
            {
                switch (poSelect)
                {
                    case eFreeCleanSection.Security:
                        oScanModel.oMalware.ScanStatus = StringLoader.GetString("id2");
                        oScanModel.oMalware.IsScanRunning = true;
                        break;
                    case eFreeCleanSection.DiskSpeedup:
                        oScanModel.oJunkPrivacy.ScanStatus = StringLoader.GetString("id2");
                        oScanModel.oJunkPrivacy.IsScanRunning = true;
                        break;
                    case eFreeCleanSection.SystemSpeedup:
                        oScanModel.oRegistry.ScanStatus = StringLoader.GetString("id2");
                        oScanModel.oRegistry.IsScanRunning = true;
                        break;
                    case eFreeCleanSection.DriverUpdater:
                        oScanModel.oDriver.ScanStatus = StringLoader.GetString("id2");
                        oScanModel.oDriver.IsScanRunning = true;
                        break;
                    case eFreeCleanSection.None:
                        break;
                    // Combined and All values are matched on purpose but do nothing, the same as
                    // default.
                    case eFreeCleanSection.Security | eFreeCleanSection.DiskSpeedup:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.DiskSpeedup | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.DiskSpeedup | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.All:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetScanDetailsStart()Method", ex);
            }
        }

        /// <summary>
        /// Mirror of SetScanDetailsStart: the section gets the "id1" status and IsScanRunning
        /// false. It never touches counts, text or colours, so those keep their last values after a
        /// scan ends.
        /// </summary>
        internal void SetScanDetailsStop(eFreeCleanSection poSelect)
        {
            try
            {
                switch (poSelect)
                {
                    case eFreeCleanSection.Security:
                        oScanModel.oMalware.ScanStatus = StringLoader.GetString("id1");
                        oScanModel.oMalware.IsScanRunning = false;
                        break;
                    case eFreeCleanSection.DiskSpeedup:
                        oScanModel.oJunkPrivacy.ScanStatus = StringLoader.GetString("id1");
                        oScanModel.oJunkPrivacy.IsScanRunning = false;
                        break;
                    case eFreeCleanSection.SystemSpeedup:
                        oScanModel.oRegistry.ScanStatus = StringLoader.GetString("id1");
                        oScanModel.oRegistry.IsScanRunning = false;
                        break;
                    case eFreeCleanSection.DriverUpdater:
                        oScanModel.oDriver.ScanStatus = StringLoader.GetString("id1");
                        oScanModel.oDriver.IsScanRunning = false;
                        break;
                    case eFreeCleanSection.None:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.DiskSpeedup:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.DiskSpeedup | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.DiskSpeedup | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.All:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetScanDetailsStop()Method", ex);
            }
        }

        /// <summary>
        /// pulCount drives the Security, SystemSpeedup and DriverUpdater sections. szCount and
        /// bValue are read only for DiskSpeedup. ItemCount and ItemText are set on the calling
        /// thread, while colours go through the dispatcher.
        /// </summary>
        internal void SetScanDetailsUpdate(eFreeCleanSection poSelect, long pulCount, string szCount = "", Boolean bValue = false)
        {
            try
            {
                switch (poSelect)
                {
                    case eFreeCleanSection.Security:
                        // Convert.ToString on a long gives its decimal text, so pulCount 0 becomes
                        // "0" rather than an empty string.
                        oScanModel.oMalware.ItemCount = Convert.ToString(pulCount);
                        if (string.IsNullOrEmpty(oScanModel.oMalware.ItemCount))
                        {
                            oScanModel.oMalware.ItemText = StringLoader.GetString("id8");
                        }
                        else
                        {
                            string szValue = StringLoader.GetString("id8");

                            // Picks the text by count. For pulCount 3, ItemCount is "3" and
                            // ItemText is "id9". For 0 or 1 it stays "id8".
                            if (pulCount > 1)
                            {
                                szValue = StringLoader.GetString("id9");
                            }
                            oScanModel.oMalware.ItemText = szValue;
                        }
                        // Because ItemCount holds the number's text, this test passes for every
                        // pulCount, 0 included, so the colour is set on each Security update.
                        if (!string.IsNullOrEmpty(oScanModel.oMalware.ItemCount))
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                oScanModel.oMalware.ItemCountColor = cUIConverters.ToSolidColorBrush("#FFE84C3D");
                            });
                        break;
                    case eFreeCleanSection.DiskSpeedup:
                        // This section shows the caller's preformatted szCount as-is and never
                        // sets ItemText. A call with defaults sets ItemCount to "".
                        oScanModel.oJunkPrivacy.ItemCount = szCount;
                        // The colour changes only when the caller passes bValue true. Otherwise
                        // the earlier colour is kept.
                        if (bValue)
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                oScanModel.oJunkPrivacy.ItemCountColor = cUIConverters.ToSolidColorBrush("#DEA107");
                            });
                        }
                        break;
                    case eFreeCleanSection.SystemSpeedup:
                        // Same pattern as Security with "id10"/"id11". For example, pulCount 2
                        // gives ItemCount "2" and ItemText "id11".
                        oScanModel.oRegistry.ItemCount = Convert.ToString(pulCount);
                        if (string.IsNullOrEmpty(oScanModel.oRegistry.ItemCount))
                        {
                            oScanModel.oRegistry.ItemText = StringLoader.GetString("id10");
                        }
                        else
                        {
                            string szValue = StringLoader.GetString("id10");

                            if (pulCount > 1)
                            {
                                szValue = StringLoader.GetString("id11");
                            }
                            oScanModel.oRegistry.ItemText = szValue;
                        }
                        if (!string.IsNullOrEmpty(oScanModel.oRegistry.ItemCount))
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                oScanModel.oRegistry.ItemCountColor = cUIConverters.ToSolidColorBrush("#729CDE");
                            });
                        break;
                    case eFreeCleanSection.DriverUpdater:
                        oScanModel.oDriver.ItemCount = Convert.ToString(pulCount);
                        if (string.IsNullOrEmpty(oScanModel.oDriver.ItemCount))
                        {
                            oScanModel.oDriver.ItemText = StringLoader.GetString("id12");
                        }
                        else
                        {
                            string szValue = StringLoader.GetString("id12");

                            // Singular and plural pick as in the other sections: pulCount 1 keeps
                            // "id12", 5 gives "id13".
                            if (pulCount > 1) { szValue = StringLoader.GetString("id13"); }
                            oScanModel.oDriver.ItemText = szValue;

                        }
                        // Unlike Security and SystemSpeedup, this tests the number itself. With
                        // pulCount 0, ItemCount becomes "0" and ItemText "id12", but the colour is
                        // left as it was.
                        if (pulCount > 0)
                            cUIThread.UIThread(Application.Current.Dispatcher, () =>
                            {
                                oScanModel.oDriver.ItemCountColor = cUIConverters.ToSolidColorBrush("#777777");
                            });
                        break;
                    case eFreeCleanSection.None:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.DiskSpeedup:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.DiskSpeedup | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.Security | eFreeCleanSection.DiskSpeedup | eFreeCleanSection.SystemSpeedup:
                        break;
                    case eFreeCleanSection.All:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetScanDetailsUpdate()Method", ex);
            }
        }
        /// <summary>
        /// Called by the main window when it shows this screen: the sections and counters go back
        /// to their start state, then the main window sets up and starts the scan.
        /// </summary>
        public void StartScanning()
        {
            try
            {
                // Order matters: the sections and base counters are cleared and the time reset to
                // "00:00" before the main window starts the scan, so no stale values show once
                // updates arrive. If the main window's DataContext is not a MainWindowViewModel,
                // the cast throws. That exception is logged and no scan is started.
                oScanModel.ResetSections();
                ResetScanValuesOnUIThread();
                LoadInitialGuiValue();
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).StartScanNow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("StartScanning()Method", ex);
            }
        }

        /// <summary>
        /// Called by the main window when the scan has ended: no section shows as running.
        /// </summary>
        internal void OnScanFinished()
        {
            try
            {
                // Each call catches its own exceptions, so a failure in one section still lets the
                // following sections be marked stopped.
                SetScanDetailsStop(eFreeCleanSection.Security);
                SetScanDetailsStop(eFreeCleanSection.DiskSpeedup);
                SetScanDetailsStop(eFreeCleanSection.SystemSpeedup);
                SetScanDetailsStop(eFreeCleanSection.DriverUpdater);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OnScanFinished()Method", ex);
            }
        }

        /// <summary>
        /// Cancel the scan.
        /// </summary>
        internal void CancelScan()
        {
            try
            {
                // Only delegates; its log label differs from StopScanning's, so the log shows
                // which entry point was used.
                StopScanning();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CancelScan(object param)", ex);
            }
        }

        /// <summary>
        /// The steps run in order: first the main window is told to stop, then the elapsed-time
        /// handler is detached so no later Time_Elapsed writes arrive, then the sections are reset.
        /// </summary>
        internal void StopScanning()
        {
            try
            {
                StopScanButtonCommandHandler(null);
                if (oCleaner_m != null)
                {
                    // Removing the handler before dropping the reference stops oCleaner_m from
                    // keeping this view model alive through its delegate.
                    oCleaner_m.mFunction -= UpdateCleaningStatus;
                    oCleaner_m = null;
                }
                // Clears the sections again after stopping, so a restarted scan begins from the
                // model's reset state.
                oScanModel.ResetSections();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("StopScanning()Method", ex);
            }
        }
        /// <summary>
        /// Set initial gui value of the elapsed time.
        /// </summary>
        internal void LoadInitialGuiValue()
        {
            try
            {
                // Goes through the dispatcher like the constructor, so the setter runs via the UI
                // dispatcher whichever thread calls it.
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    Time_Elapsed = "00:00";
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadInitialGuiValue()Method", ex);
            }
        }

        /// <summary>
        /// The handler removed from oCleaner_m.mFunction in StopScanning. szStatus is not used;
        /// only the elapsed-time text is shown, and it is copied to Time_Elapsed through the
        /// dispatcher.
        /// </summary>
        void UpdateCleaningStatus(string szStatus, string szTimeElapsed)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    Time_Elapsed = szTimeElapsed;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpdateCleaningStatus()Method", ex);
            }
        }
    }
}
