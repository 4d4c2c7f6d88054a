/*
 * Backs a notifier dialog shown when a device is detected, exposing the device icon value, name
 * and detection time for binding, plus three commands. BindData fills the display properties from
 * a DetectedDeviceInfo. The scan and settings commands both go through OnClose first, which closes
 * the Window passed as the command parameter and records the Close result in oNotifierDlgResult.
 * Work that touches the window or the main view model is handed to cUIThread.UIThread with the
 * application dispatcher, and every handler logs exceptions instead of letting them escape.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.DriverEngine;

namespace JALVEMEX.ViewModel.TrayNG
{
    public class WindowDeviceDetectedViewModel : BaseNotifyViewModel
    {
        private string _IconBase64;
        public string IconBase64
        {
            get { return _IconBase64; }
            set 
            {
                _IconBase64 = value;
                OnPropertyChanged("IconBase64");
            }
        }

        private string _DriverName;
        public string DriverName
        {
            get { return _DriverName; }
            set 
            {
                _DriverName = value;
                OnPropertyChanged("DriverName");
            }
        }

        private string _DevideDetectedTime;
        public string DevideDetectedTime
        {
            get { return _DevideDetectedTime; }
            set 
            {
                _DevideDetectedTime = value;
                OnPropertyChanged("DevideDetectedTime");
            }
        }

        /// <summary>
        /// result for dialog
        /// </summary>
        internal eNotifierDlgResult oNotifierDlgResult;

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand, and the handler receives
        /// the command parameter, which must be the dialog Window for anything to close.
        /// </summary>
        public ICommand CloseThisCommand
        {
            get
            {
                return new DelegateCommand(OnClose);
            }
        }

        public ICommand ScanNowCommand
        {
            get
            {
                return new DelegateCommand(OnScanNow);
            }
        }

        public ICommand OpenGenralSettingCommand
        {
            get
            {
                return new DelegateCommand(OnOpenGenralSetting);
            }
        }

        public WindowDeviceDetectedViewModel()
        {
        }
        private void OnClose(object param)
        {
            try
            {
                // The close step has its own try inside the dispatched lambda, so a failure there
                // is logged under a different tag from one raised while dispatching.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        // When the parameter is not a Window, nothing is closed and oNotifierDlgResult
                        // keeps its previous value.
                        if (param is Window)
                        {
                            oNotifierDlgResult = eNotifierDlgResult.Close;
                            // close window
                            ((Window)param).Close();
                        }
                        else
                        {
                            Console.WriteLine("result from tray");
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("WinDialouge - WindowDeviceDetectedViewModel - OnClose - UIThread", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - WindowDeviceDetectedViewModel - OnClose", ex);
            }
        }

        private void OnScanNow(object param)
        {
            try
            {
                // The tracking value is set before the dialog closes and before StartScanFromNag
                // runs, so it is already in place when the scan request is made.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_PNPDetectNag;
                OnClose(param);

                UIClasses.UIGlobalObjects.StartScanFromNag(cEnumsAll.eRealtimeMonitorType.DeviceDetect);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - WindowDeviceDetectedViewModel - OnScanNow", ex);
            }
        }

        private void OnOpenGenralSetting(object param)
        {
            try
            {
                OnClose(param);

                // The cast requires the main window's DataContext to be a MainWindowViewModel; any
                // other type makes it throw, and by then the dialog has already been closed.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).ShowGeneralSettings();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - WindowDeviceDetectedViewModel - OnOpenGenralSetting", ex);
            }
        }


        internal void BindData(DetectedDeviceInfo odevice)
        {
            try
            {
                // The icon property is filled from the device's icon path field. A null odevice
                // throws here, before any property changes, and the error is only logged.
                IconBase64 = odevice.detDeviceIconPath;
                DriverName = odevice.detDeviceName;
                // The time is the moment of binding, not a value taken from odevice, in 12-hour
                // form with an AM/PM designator, so 14:05:09 becomes "02:05:09 PM".
                DevideDetectedTime = DateTime.Now.ToString("hh:mm:ss tt");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - WindowDeviceDetectedViewModel - DataBind", ex);
            }
        }
    }
}
