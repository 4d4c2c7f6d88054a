/*
 * Drives the update-download dialog: it starts the download on a background worker, turns
 * UpgradeManager events into bound progress properties, and then hands off to install.
 * SetUpgradeManager must come first, since InitUpdates stores the manager and subscribes the
 * handlers that Start relies on. DoWork calls DownloadUpdates on a thread-pool thread. The
 * download handlers write byte counts into the shared mProgressArgument, and UpdateUI reads it
 * back inside a delegate queued to the application dispatcher. A successful download triggers
 * InstallUpdates, while failure, partial download, abort and install completion return to the main
 * window.
 */
#region Usings
using System;
using System.ComponentModel;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Utility;
using BrileDor.Upgrader;
using JALVEMEX.Views.FRMS;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Input;
#endregion

namespace JALVEMEX.ViewModel.Dialogs
{
    public class UpgraderViewModel:BaseNotifyViewModel
    {
        #region Private Members
        /// <summary>
        /// Set only by InitUpdates; CancelAction and the worker dereference it, so they need
        /// InitUpdates to have run first.
        /// </summary>
        UpgradeManager mUpgradeManager;
        BackgroundWorker mWorker;
        /// <summary>
        /// Current file's byte counts and name, written by the download handlers and read by
        /// UpdateUI when its dispatcher delegate runs.
        /// </summary>
        cProgressArgs mProgressArgument;
        #endregion
        /// <summary>
        /// Read once when the worker starts and passed to DownloadUpdates, so it must be set before
        /// Start.
        /// </summary>
        public bool bVerifyHash;
        #region Constructor
        /// <summary>
        /// Only prepares text, a 0 to 100 determinate bar and the worker handlers; nothing is
        /// downloaded until Start.
        /// </summary>
        public UpgraderViewModel()
        {
            try
            {
                Title = StringLoader.GetString(Keys.DIALOG_UPDATE_TITLE);
                Cancel = StringLoader.GetString(Keys.DIALOG_REMOVE_CANCEL);
                //--init
                mProgressArgument = new cProgressArgs();
                bIsIndeterminate = false;
                MinProgressValue = 0;
                // The bar range is a percentage, not bytes: UpdateUI feeds ProgressValue a
                // percent, so 100 means the whole file.
                MaxProgressValue = 100;
                ProgressValue = 0;
                //--prepare
                mWorker = new BackgroundWorker();
                mWorker.DoWork += new DoWorkEventHandler(mWorker_DoWork);
                mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorker_RunWorkerCompleted);
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        #endregion

        #region Private Variables
        private string _Title;
        private string _DownloadName;
        private string _DownloadPercentage;
        private string _Cancel;
        private bool _IsIndeterminate;
        private Double _MinProgressValue;
        private Double _MaxProgressValue;
        private Double _ProgressValue;
        #endregion

        #region Public Props
        public string Title
        {
            set
            {
                _Title = value;
                OnPropertyChanged(Keys._Title);
            }
            get
            {
                return _Title;
            }
        }
        public string DownloadName
        {
            set
            {
                _DownloadName = value;
                OnPropertyChanged(Keys._DownloadName);
            }
            get
            {
                return _DownloadName;
            }
        }
        public string DownloadPercentage
        {
            set
            {
                _DownloadPercentage = value;
                OnPropertyChanged(Keys._DownloadPercentage);
            }
            get
            {
                return _DownloadPercentage;
            }
        }
        public string Cancel
        {
            set
            {
                _Cancel = value;
                OnPropertyChanged(Keys._Cancel);
            }
            get
            {
                return _Cancel;
            }
        }
        public bool bIsIndeterminate
        {
            set
            {
                _IsIndeterminate = value;
                OnPropertyChanged(Keys._IsIndeterminate);
            }
            get
            {
                return _IsIndeterminate;
            }
        }
        public double MinProgressValue
        {
            set
            {
                _MinProgressValue = value;
                OnPropertyChanged(Keys._MinProgressValue);
            }
            get
            {
                return _MinProgressValue;
            }
        }
        public double MaxProgressValue
        {
            set
            {
                _MaxProgressValue = value;
                OnPropertyChanged(Keys._MaxProgressValue);
            }
            get
            {
                return _MaxProgressValue;
            }
        }
        public double ProgressValue
        {
            set
            {
                _ProgressValue = value;
                OnPropertyChanged(Keys._ProgressValue);
            }
            get
            {
                return _ProgressValue;
            }
        }
        #endregion

        #region Command
        public ICommand CancelCommand
        {
            get
            {
                // A new DelegateCommand is built on every read; its enabled state comes from
                // CanExecuteCancel.
                return new DelegateCommand(CancelAction, CanExecuteCancel);
            }
        }
        /// <summary>
        /// Holds the transfer paused while the confirmation dialog is open, then resumes it.
        /// StopDownload is set only when the worker is busy and the user answers Yes; otherwise the
        /// download carries on.
        /// </summary>
        private void CancelAction(Object state)
        {
            try
            {
                mUpgradeManager.PauseDownload = true;
                if (mWorker.IsBusy && MessageDialogResult.Yes == cDialogNotifier.InformDialog(StringLoader.GetString(Keys.ABORT_UPGRADE_DOWNLOAD), StringLoader.GetString(Keys.ABORT_UPGRADE_DOWNLOAD_CONFIRM), MessageDialogType.YesNo))
                {
                    mUpgradeManager.StopDownload = true;
                }
                // Cleared on every path that gets past the dialog, including after Yes, so the
                // download thread is not left paused once StopDownload is set.
                mUpgradeManager.PauseDownload = false;
            }
            catch(Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        #endregion

        #region PubFunctions
        /// <summary>
        /// Call once per manager: every call adds another set of handlers, and a second call on the
        /// same manager makes each event run its handler twice.
        /// </summary>
        internal void InitUpdates(UpgradeManager upgradeManager)
        {
            try
            {
                mUpgradeManager = upgradeManager;
                mUpgradeManager.TotalDownloadInitiated += new UpgradeManager.delTotalUpdatedDownloadInitiated(OnTotalDownloadInitiated);
                mUpgradeManager.TotalDownloadProgress += new UpgradeManager.delTotalUpdatedDownloadProgress(OnTotalDownloadProgress);
                mUpgradeManager.TotalDownloadComplete += new UpgradeManager.delTotalUpdatedDownloadCompleted(OnTotalDownloadCompleted);

                mUpgradeManager.DownloadInitiated += new DownloadManager.delDownloadInitiated(OnDownloadInitiated);
                mUpgradeManager.DownloadProgress += new DownloadManager.delDownloadProgress(OnDownloadProgress);
                mUpgradeManager.DownloadCompleted += new DownloadManager.delDownloadCompleted(OnDownloadCompleted);

                mUpgradeManager.InstallInitiated += new UpgradeManager.delUpdateInstallInitated(OnInstallInitiated);
                mUpgradeManager.InstallComplete += new UpgradeManager.delUpdateInstallComplete(OnInstallComplete);
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Subscribes to upgradeManager (InitUpdates) and starts the download (Start).
        /// </summary>
        internal void SetUpgradeManager(UpgradeManager upgradeManager)
        {
            // Order matters: Start runs DoWork, which calls mUpgradeManager.DownloadUpdates, so
            // the manager must be stored and its events hooked first.
            InitUpdates(upgradeManager);
            Start();
        }
        /// <summary>
        /// RunWorkerAsync throws if the worker is still busy; that is caught and logged, so a
        /// second Start during a download does nothing else.
        /// </summary>
        internal void Start()
        {
            try
            {
                mWorker.RunWorkerAsync();
            }
            catch(Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }

        #endregion

        #region Worker Event Handler
        void mWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Blocks this worker thread until DownloadUpdates returns; handlers that change
                // bound properties queue that work to the dispatcher rather than setting them
                // directly.
                mUpgradeManager.DownloadUpdates(bVerifyHash);
                // Checked only after DownloadUpdates returns; e.Cancel then marks the run as
                // cancelled for RunWorkerCompleted.
                if (mWorker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        #endregion

        #region Upgrade Manager Events
        void OnTotalDownloadInitiated(int count)
        {

        }
        void OnTotalDownloadProgress(cProgressArgs progressArgs)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                });
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        void OnTotalDownloadCompleted(bool result)
        {
           
        }
        #endregion

        #region Download Manager Events
        void OnDownloadInitiated(cUpgrade upgrade)
        {
            try
            {
                // Resets the shared counters for a new file; TotalProgressValue takes the
                // advertised FileLength until progress events replace it with the length they
                // report.
                mProgressArgument.CurrentProgressValue = 0;
                mProgressArgument.TotalProgressValue = upgrade.FileLength;
                mProgressArgument.CurrentScanPath = upgrade.UpgradeName;

                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                                  // Range and value are reset to 0 to 100 on the dispatcher so the
                                  // bar starts empty for each file.
                                  MinProgressValue = 0;
                                  MaxProgressValue = 100;
                                  ProgressValue = 0;
                                  DownloadName = upgrade.UpgradeName;
                });
            }
            catch(Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        void OnDownloadProgress(long TotalFileLength, long CurrentFileLength)
        {
            try
            {
                // Counts are stored first and read later by UpdateUI's dispatcher delegate, which
                // shows whatever values are current when it runs, possibly from a newer event.
                mProgressArgument.TotalProgressValue = TotalFileLength;
                mProgressArgument.CurrentProgressValue = CurrentFileLength;
                //- Update UI
                UpdateUI();
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        void OnDownloadCompleted(cUpgrade Upgrade, eDownloadStatus downloadStatus)
        {
            try
            {
                switch (downloadStatus)
                {
                    case eDownloadStatus.Success:
                        // Forces current to equal total so the bar and text reach 100% even if the
                        // last progress event fell short.
                        mProgressArgument.TotalProgressValue = Upgrade.FileLength;
                        mProgressArgument.CurrentProgressValue = Upgrade.FileLength;
                        UpdateUI();
                        // Holds the thread that raised the event for one second, keeping the full
                        // bar visible before install starts.
                        Thread.Sleep(1000);
                        // Install is started from inside the completion handler, so it runs on
                        // that same thread.
                        mUpgradeManager.InstallUpdates(Upgrade);
                        break;
                    case eDownloadStatus.Failed:
                        // The second text is picked by GetPhoneDisplayStatus: true selects the _M
                        // key and false the _F key; the same rule holds for the partial case.
                        cDialogNotifier.InformDialog(StringLoader.GetString(Keys.DOWNLOAD_UPDATE_FAILED), StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus()?Keys.DOWNLOAD_UPDATE_FAILED_M: Keys.DOWNLOAD_UPDATE_FAILED_F), MessageDialogType.OK);
                        ShowMainWindow();
                        break;
                    case eDownloadStatus.PartialDownload:
                        cDialogNotifier.InformDialog(StringLoader.GetString(Keys.DOWNLOAD_UPDATE_PARTIAL), StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus()?Keys.DOWNLOAD_UPDATE_PARTIAL_M: Keys.DOWNLOAD_UPDATE_PARTIAL_F), MessageDialogType.OK);
                        ShowMainWindow();
                        break;
                    // An abort returns to the main window without a dialog.
                    case eDownloadStatus.DownloadAborted:
                        ShowMainWindow();
                        break;
                    // NotStarted changes nothing: no dialog and no switch to the main window.
                    case eDownloadStatus.NotStarted:
                        break;
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        #endregion

        #region Install Manager Events
        void OnInstallInitiated()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Install reports no byte progress, so the bar switches to indeterminate from
                    // here on.
                    bIsIndeterminate = true;
                });
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        void OnInstallComplete(bool result)
        {
            try
            {
                // The main window is shown whatever the install result was.
                ShowMainWindow();
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        #endregion

        #region Common
        private void UpdateUI()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Read inside the delegate, so it uses the counters as they are when the
                    // dispatcher runs it. A percent above 100, such as 106, is shown as 100 so the
                    // bar never leaves its 0 to 100 range.
                    int nProgress = Convert.ToInt32(mProgressArgument.CurrentProgressPercent);
                    if (nProgress > 100)
                    {
                        nProgress = 100;
                    }
                    ProgressValue =nProgress;
                    DownloadName = mProgressArgument.CurrentScanPath;
                    // Fills the localized format with the current and total sizes, both formatted
                    // by NativeWin32Calls.GetFormattedSize.
                    DownloadPercentage = string.Format(StringLoader.GetString(Keys.DIALOG_DOWNLOAD_UPDATE_PROGRESS_TEXT), NativeWin32Calls.GetFormattedSize(mProgressArgument.CurrentProgressValue), NativeWin32Calls.GetFormattedSize(mProgressArgument.TotalProgressValue));
                });
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        private void ShowMainWindow()
        {
            try
            {
                // Shared exit for failure, partial download, abort and install completion.
                MainWindow.oMainWindow.ShowWindow(Keys.MAIN_WINDOW_SHOW_NOTIFY);
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(FuncLog.Me, Ex);
            }
            finally
            {
            }
        }
        private bool CanExecuteCancel(object parameter)
        {
            // Enabled state comes from the CanExecute property on the base class.
            return this.CanExecute;
        }
        #endregion
    }
}
