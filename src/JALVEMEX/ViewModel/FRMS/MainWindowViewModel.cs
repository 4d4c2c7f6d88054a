/*
 * View-model state for the main window, which the view reads through bindings. Nearly every setter
 * stores its value and then raises OnPropertyChanged with its own name, so the bound view
 * refreshes. SelectedLanguage is the exception: it can veto a change and restore the old value
 * later on the dispatcher. The fields hold a user control and a view model for each screen, plus
 * WinForms timers, a thread-pool timer for the tray animation, and background workers for long
 * tasks.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using JALVEMEX.Model.Common;
using JALVEMEX.Model.FRMS;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.Views.UC;
using BrileDor.Base;
using BrileDor.NagBase;
using BrileDor.Upgrader;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.FRMS
{
	public partial class MainWindowViewModel : cBaseWindowModel
	{
		/// <summary>
		/// Raised with no arguments through the parameterless delShowHideRightSlider delegate
		/// declared at the end of the class.
		/// </summary>
		public event MainWindowViewModel.delShowHideRightSlider ShowHideRightSlider;

		/// <summary>
		/// This setter raises no change notification, so bindings on oMainWindowModel do not
		/// refresh when it is replaced.
		/// </summary>
		public MainWindowModel oMainWindowModel
		{
			get
			{
				return this._mainWindowModel;
			}
			set
			{
				this._mainWindowModel = value;
			}
		}

		public int MainMenuTabIndex
		{
			get
			{
				return this._mainMenuTabIndex;
			}
			set
			{
				this._mainMenuTabIndex = value;
				OnPropertyChanged(nameof(MainMenuTabIndex));
			}
		}

		public bool IsVisisbleClose
		{
			get
			{
				return this._isVisibleClose;
			}
			set
			{
				this._isVisibleClose = value;
				OnPropertyChanged(nameof(IsVisisbleClose));
			}
		}

		public cTipoftheDay CurrentTipOfTheDay
		{
			get
			{
				return this._currentTipOfTheDay;
			}
			set
			{
				this._currentTipOfTheDay = value;
				OnPropertyChanged(nameof(CurrentTipOfTheDay));
			}
		}

		public cEnumsAll.eMainScreen oLeftMenuMainScreen
		{
			get
			{
				return this._leftMenuMainScreen;
			}
			set
			{
				this._leftMenuMainScreen = value;
				OnPropertyChanged(nameof(oLeftMenuMainScreen));
			}
		}

		public WindowState windowState
		{
			get
			{
				return this._windowState;
			}
			set
			{
				this._windowState = value;
				OnPropertyChanged(nameof(windowState));
			}
		}

		/// <summary>
		/// Typed as object, so any of the screen user controls held in the fields below can be
		/// assigned as the displayed content.
		/// </summary>
		public object ShowUserControl
		{
			get
			{
				return this._showUserControl;
			}
			set
			{
				this._showUserControl = value;
				OnPropertyChanged(nameof(ShowUserControl));
			}
		}

		public object ChildUserControl
		{
			get
			{
				return this._childUserControl;
			}
			set
			{
				this._childUserControl = value;
				OnPropertyChanged(nameof(ChildUserControl));
			}
		}

		public CountryNameModel SelectedLanguage
		{
			get
			{
				return this._selectedLanguage;
			}
			set
			{
				// The old value is captured so the deferred callback can restore it if the
				// language change is refused.
				CountryNameModel previousLanguage = this._selectedLanguage;
				// ChangeLanguage runs only when a language is already set and the new ID differs.
				// The first assignment, which fills a null field, is stored without it. Once a
				// language is set, value must not be null, because value.ID is read.
				if (this._selectedLanguage != null && this.SelectedLanguage.ID != value.ID && !this.ChangeLanguage(value, true))
				{
					// The restore is queued at ContextIdle rather than done inline, so it lands
					// after the binding that pushed the rejected value has finished and the
					// control shows the old language again. When the callback runs, the field
					// still holds previousLanguage, so the IDs match and ChangeLanguage is not
					// called a second time.
					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate
					{
						this.SelectedLanguage = previousLanguage;
					}), DispatcherPriority.ContextIdle, null);
					// The method returns without storing or notifying, so the field keeps the
					// previous language.
					return;
				}
				this._selectedLanguage = value;
				OnPropertyChanged(nameof(SelectedLanguage));
			}
		}

		public eDiscount oOfferDiscount
		{
			get
			{
				return this._offerDiscount;
			}
			set
			{
				this._offerDiscount = value;
				OnPropertyChanged(nameof(oOfferDiscount));
			}
		}

		public cEnumsAll.ePhoneTabStatus oOfferType
		{
			get
			{
				return this._offerType;
			}
			set
			{
				this._offerType = value;
				OnPropertyChanged(nameof(oOfferType));
			}
		}

		public bool IsTrialVersion
		{
			get
			{
				return this._isTrialVersion;
			}
			set
			{
				this._isTrialVersion = value;
				OnPropertyChanged(nameof(IsTrialVersion));
			}
		}

		public bool IsShowRecommendedButton
		{
			get
			{
				return this._isShowRecommendedButton;
			}
			set
			{
				this._isShowRecommendedButton = value;
				OnPropertyChanged(nameof(IsShowRecommendedButton));
			}
		}

		public bool IsShowTipOfTheDay
		{
			get
			{
				return this._isShowTipOfTheDay;
			}
			set
			{
				this._isShowTipOfTheDay = value;
				OnPropertyChanged(nameof(IsShowTipOfTheDay));
			}
		}

		public bool IsVisibleLoader
		{
			get
			{
				return this._isVisibleLoader;
			}
			set
			{
				this._isVisibleLoader = value;
				OnPropertyChanged(nameof(IsVisibleLoader));
			}
		}

		public string LoaderDisplayText
		{
			get
			{
				return this._loaderDisplayText;
			}
			set
			{
				this._loaderDisplayText = value;
				OnPropertyChanged(nameof(LoaderDisplayText));
			}
		}

		public bool IsSettingsVisible
		{
			get
			{
				// Computed on each read: it is true only when SettingsGrid is a WPF Grid with
				// ActualWidth above zero. Nothing in these setters raises a change notification
				// for it.
				return this.SettingsGrid != null && this.SettingsGrid is System.Windows.Controls.Grid && ((System.Windows.Controls.Grid)this.SettingsGrid).ActualWidth > 0.0;
			}
		}

		public System.Windows.Media.Effects.BlurEffect SettingsBlurEffect
		{
			get
			{
				return this._settingsBlurEffect;
			}
			set
			{
				this._settingsBlurEffect = value;
				OnPropertyChanged(nameof(SettingsBlurEffect));
			}
		}

		public object SettingsGrid
		{
			get
			{
				return this._settingsGrid;
			}
			set
			{
				this._settingsGrid = value;
				OnPropertyChanged(nameof(SettingsGrid));
			}
		}

		public bool IsStartupManager_RedIconMove
		{
			get
			{
				return this._isStartupManagerRedIconMove;
			}
			set
			{
				this._isStartupManagerRedIconMove = value;
				OnPropertyChanged(nameof(IsStartupManager_RedIconMove));
			}
		}

		public bool IsActivation_IconMove
		{
			get
			{
				return this._isActivationIconMove;
			}
			set
			{
				this._isActivationIconMove = value;
				OnPropertyChanged(nameof(IsActivation_IconMove));
			}
		}

		public int RedIconCount
		{
			get
			{
				return this._redIconCount;
			}
			set
			{
				this._redIconCount = value;
				OnPropertyChanged(nameof(RedIconCount));
			}
		}

		/// <summary>
		/// Held as a string rather than a number, and starts as null.
		/// </summary>
		public string TotalIssueCount
		{
			get
			{
				return this._totalIssueCount;
			}
			set
			{
				this._totalIssueCount = value;
				OnPropertyChanged(nameof(TotalIssueCount));
			}
		}

		/// <summary>
		/// Splits seconds into hours, minutes and seconds without zero padding. For example, 3725
		/// gives 1 hour, 125/60 = 2 minutes and 5 seconds, so "1:2:5 hours ago". 125 gives "2:5
		/// minutes ago", and 45 gives "45 seconds ago".
		/// </summary>
		private string GetTimeAgoText(int seconds)
		{
			string result = "";
			try
			{
				string text = "";
				int hours = seconds / 3600;
				int minutes = seconds % 3600 / 60;
				seconds %= 60;
				// Negative input never passes either >0 test, so it reaches the seconds branch
				// with a negative remainder. For example, -30 gives "-30 seconds ago".
				if (hours > 0)
				{
					text = string.Format("{0}:{1}:{2}", hours, minutes, seconds);
					result = string.Format("{0} hours ago", text);
				}
				else if (minutes > 0)
				{
					text = string.Format("{0}:{1}", minutes, seconds);
					result = string.Format("{0} minutes ago", text);
				}
				else
				{
					text = string.Format("{0}", seconds);
					result = string.Format("{0} seconds ago", text);
				}
			}
			catch (Exception)
			{
			}
			// If an exception occurs, result is still the empty string it was set to at the start.
			return result;
		}

		private MainWindowModel _mainWindowModel;

		/// <summary>
		/// WinForms timers raise Tick through the UI message loop, so their handlers can touch the
		/// controls directly.
		/// </summary>
		private System.Windows.Forms.Timer IHLgtA24qe;

		private System.Windows.Forms.Timer P3UgiNrx4e;

		private System.Windows.Forms.Timer _deviceDetectTimer;

		private System.Windows.Forms.Timer Y5DgM4KQMd;

		private cNagBase KJBg8db5MB = null;

		private BrileDor.Base.cRegMainLight _regMainLight;

		private cGetSystemImage _systemImage;

		private UpgradeManager _upgradeManager = null;

		private NotifyIcon _trayIcon = null;

		private ucOverview _ucOverview;

		private ucScaning _ucScanning;

		private ucScanResult _ucScanResult;

		private ucFinish _ucFinish;

		private ucActivateNow QytgTG4ObQ;

		private ucAboutUs _ucAboutUs;

		private ucCleaning _ucCleaning;

		private ucToolBox _ucToolBox;

		private ucStartupManager _ucStartupManager;

		private System.Windows.Controls.UserControl _slideDialogControl;

		private ucBackupRestore _ucBackupRestore;

		private OverviewViewModel _overviewViewModel;

		private ScanResultViewModel _scanResultViewModel;

		private ScanViewModel _scanViewModel;

		private ActivateNowViewModel nBQgnOyjHn;

		private CleaningViewModel _cleaningViewModel;

		private ToolBoxViewModel _toolBoxViewModel;

		private StartupManagerViewModel _startupManagerViewModel;

		private FinishViewModel _finishViewModel;

		private AboutUsViewModel _aboutUsViewModel;

		private BackupRestoreViewModel _backupRestoreViewModel;

		/// <summary>
		/// With these defaults the first tab is selected, the close element is hidden and the
		/// window starts in the Normal state.
		/// </summary>
		private int _mainMenuTabIndex = 0;

		private bool _isVisibleClose = false;

		private cTipoftheDay _currentTipOfTheDay;

		/// <summary>
		/// Internal rather than private, so code elsewhere in the assembly can read or set the
		/// notifier dialog result.
		/// </summary>
		internal eNotifierDlgResult _notifierDlgResult;

		/// <summary>
		/// Separate from _leftMenuMainScreen, and only the left-menu value is exposed as a bindable
		/// property.
		/// </summary>
		private cEnumsAll.eMainScreen _currentMainScreen;

		private cEnumsAll.eMainScreen _leftMenuMainScreen;

		private WindowState _windowState = WindowState.Normal;

		private object _showUserControl;

		private object _childUserControl;

		/// <summary>
		/// A public field rather than a property, so changes to it raise no notification.
		/// </summary>
		public MainScanner oMainScanner;

		/// <summary>
		/// Unlike the WinForms timers above, a System.Timers.Timer raises Elapsed on a thread-pool
		/// thread.
		/// </summary>
		private System.Timers.Timer _trayAnimationTimer;

		/// <summary>
		/// BackgroundWorker runs DoWork off the UI thread and raises progress and completion
		/// through the synchronization context it was started from.
		/// </summary>
		private BackgroundWorker TsBgWDL215;

		private BackgroundWorker _uninstallFeedbackWorker;

		private BackgroundWorker _autoRunWorker;

		private BackgroundWorker _cleanWorker;

		private BackgroundWorker _restorePointWorker;

		private CountryNameModel _selectedLanguage;

		private eDiscount _offerDiscount;

		private cEnumsAll.ePhoneTabStatus _offerType;

		private bool _isStartupLaunch = false;

		private bool _showRegistryCleanerOnLoad = false;

		private bool _isTrialVersion;

		private bool _isShowRecommendedButton;

		private bool _isShowTipOfTheDay;

		private bool _isVisibleLoader;

		private string _loaderDisplayText;

		private System.Windows.Media.Effects.BlurEffect _settingsBlurEffect;

		private object _settingsGrid;

		private bool _isStartupManagerRedIconMove;

		private bool _isActivationIconMove;

		private int _redIconCount;

		private string _totalIssueCount = null;

		private cProgressArgs _cleanProgressArgs = null;

		private int _diskResultCount = 0;

		private int _trayAnimationFrame;

		private cDateRangeConfig oRangeConfig = null;

		private bool FY8gQwaNxX;

		private bool t8DgCjfjZs;

		private bool _isBusy = false;

		/// <summary>
		/// The parameterless delegate type used by the ShowHideRightSlider event.
		/// </summary>
		public delegate void delShowHideRightSlider();
	}
}
