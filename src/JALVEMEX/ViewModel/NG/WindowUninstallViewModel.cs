/*
 * Backs an uninstall confirmation window. The constructor loads every text from string resources,
 * and its four points include counts from the last scan when they are above zero. Each of the
 * three commands stores the user's choice in the public field oNotifierDlgResult and then closes
 * the window passed as the command parameter. Because the field is public, the choice can be read
 * after the window closes. CloseNow and ClickToActivateMethod also work with a logon task in
 * GlobalObjects.oTaskScheduler that runs the monitor executable, passing "uninstall" or
 * "alreadypurchased" as its argument.
 */
using System.Windows.Input;
using BrileDor.Base;
using BrileDor.Settings;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using System;
using Microsoft.Win32.TaskScheduler;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowUninstallViewModel : cBaseWindowModel
    {
        #region Private Members
        /// <summary>
        /// A plain field that raises no change notification. It keeps the enum's default value
        /// until one of the commands sets it.
        /// </summary>
        public eNotifierDlgResult oNotifierDlgResult;

        private string _Title;
        private string _Description;
        private string _PointHeading;
        private string _Point1;
        private string _Point2;
        private string _Point3;
        private string _Point4;
        private string _ClickToActivate;
        private string _UninstallIt;
        private string _ActivateFree;

        #endregion

        #region Properties
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                this.OnPropertyChanged("Title");
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                this.OnPropertyChanged("Description");
            }
        }

        public string PointHeading
        {
            get { return _PointHeading; }
            set
            {
                _PointHeading = value;
                this.OnPropertyChanged("PointHeading");
            }
        }

        public string Point1
        {
            get { return _Point1; }
            set
            {
                _Point1 = value;
                this.OnPropertyChanged("Point1");
            }
        }

        public string Point2
        {
            get { return _Point2; }
            set
            {
                _Point2 = value;
                this.OnPropertyChanged("Point2");
            }
        }

        public string Point3
        {
            get { return _Point3; }
            set
            {
                _Point3 = value;
                this.OnPropertyChanged("Point3");
            }
        }

        public string Point4
        {
            get { return _Point4; }
            set
            {
                _Point4 = value;
                this.OnPropertyChanged("Point4");
            }
        }

        public string ClickToActivate
        {
            get { return this._ClickToActivate; }
            set
            {
                this._ClickToActivate = value;
                this.OnPropertyChanged("ClickToActivate");
            }
        }

        public string UninstallIt
        {
            get { return this._UninstallIt; }
            set
            {
                this._UninstallIt = value;
                this.OnPropertyChanged("UninstallIt");
            }
        }

        public string ActivateFree
        {
            get { return this._ActivateFree; }
            set
            {
                this._ActivateFree = value;
                this.OnPropertyChanged("ActivateFree");
            }
        }
        #endregion

        #region Command

        public ICommand ClickToActivateCommand
        {
            get
            {
                return new DelegateCommand(ClickToActivateMethod);
            }
        }

        public ICommand UninstallNowCommand
        {
            get
            {
                return new DelegateCommand(UninstallNow);
            }
        }

        public ICommand CloseNowCommand
        {
            get
            {
                return new DelegateCommand(CloseNow);
            }
        }
        
        #endregion

        #region Constructor
        public WindowUninstallViewModel()
        {
            cLastScanSettings lastScan = null;
            try
            {
                // If reading the scan details throws, the catch logs it and every text property
                // stays null.
                lastScan = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                Title = StringLoader.GetString("UninstallQuestion");
                Description = StringLoader.GetString("UninstallDescription");
                PointHeading = StringLoader.GetString("WithNoLicenseYourPCStillVulnarableToThreatSuchAS");
                // A count above zero uses the formatted string: with 3 outdated drivers, 3 fills
                // the placeholder, while 0 or a negative count gives the plain text with no
                // number. The next three points follow the same rule with their own counts.
                Point1 = lastScan.DriverOutdatedCount > 0 ? string.Format(StringLoader.GetString("outofdatedDriversCount"), lastScan.DriverOutdatedCount) : StringLoader.GetString("OutofdatedDrivers");
                Point2 = lastScan.SecCount > 0 ? string.Format(StringLoader.GetString("SecurityweaknessesCount"), lastScan.SecCount) : StringLoader.GetString("Securityweaknesses");
                Point3 = lastScan.JunkPrivCount > 0 ? string.Format(StringLoader.GetString("JunkandMalwareCount"), lastScan.JunkPrivCount) : StringLoader.GetString("JunkandMalware");
                Point4 = lastScan.RegCount > 0 ? string.Format(StringLoader.GetString("SlowingDownPCCount"), lastScan.RegCount) : StringLoader.GetString("SlowingDownPC");
                ClickToActivate = StringLoader.GetString("ClickToActivate");
                UninstallIt = StringLoader.GetString("UninstallIt");
                ActivateFree = StringLoader.GetString("ActivateForFree");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowUninstallViewModel.Constructor", ex);
            }
            finally { lastScan = null; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Closes the window through the dispatcher in the same way as the restore window. A
        /// parameter that is not a Window goes to cException.ThrowException, and the result is
        /// logged.
        /// </summary>
        void ClosePopup(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is System.Windows.Window)
                {
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new System.Action(() => ((System.Windows.Window)oCommandParameter).Close()));
                }
                else
                {
                    cException.ThrowException(CommandParametersException.Code, CommandParametersException.Description);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowUninstallViewModel.ClosePopup", ex);
            }
        }

        void CloseNow(object oCommandParameter)
        {
            try
            {
                // An "uninstall" logon task is created only when no task exists under the name
                // from GetLogonScheduleName, so an existing task under that name is kept.
                if (!GlobalObjects.oTaskScheduler.IsScheduleExist(GlobalObjects.GetLogonScheduleName()))
                {
                    GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs() { FileName = GlobalObjects.GetMonitorExePath(), Args = "uninstall", oScheduleType = TaskTriggerType.Logon });
                }


                // These two lines sit in the same try as the scheduling, so if scheduling throws,
                // no result is set and the window stays open.
                oNotifierDlgResult = eNotifierDlgResult.Close;
                ClosePopup(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowUninstallViewModel.CloseNow", ex);
            }
        }

        void ClickToActivateMethod(object oCommandParameter)
        {
            try
            {
                // The inner try keeps a scheduling failure from stopping the handler, so the
                // result is still set and the window still closes, unlike in CloseNow.
                try
                {


                    // An existing task under that name is deleted before the "alreadypurchased"
                    // task is created, so the new argument replaces "uninstall".
                    if (GlobalObjects.oTaskScheduler.IsScheduleExist(GlobalObjects.GetLogonScheduleName()))
                    {
                        GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), false);
                    }
                    GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs() { FileName = GlobalObjects.GetMonitorExePath(), Args = "alreadypurchased", oScheduleType = TaskTriggerType.Logon });
                }
                catch(Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("WindowUninstallViewModel.ClickToActivateMethod", ex);
                }

                oNotifierDlgResult = eNotifierDlgResult.AlreadyPurchased;
                ClosePopup(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowUninstallViewModel.ClickToActivateMethod", ex);
            }
        }

        /// <summary>
        /// Schedules nothing; it only records Continue and closes the window.
        /// </summary>
        void UninstallNow(object oCommandParameter)
        {
            try
            {
                oNotifierDlgResult = eNotifierDlgResult.Continue;                                                                            
                ClosePopup(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowUninstallViewModel.UninstallNow", ex);
            }
        }
        #endregion
    }
}
