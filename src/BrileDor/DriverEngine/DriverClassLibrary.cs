/*
 * Holds the shared state of the driver engine: the scanned device list and the views filtered from
 * it, flags for scanning, pausing and stopping installs, timers and background workers, Windows
 * device class GUIDs, native constants, and the events that report backup, restore, scan and
 * install progress. DriverList is the single source: BackupDrivers, OutdatedDrivers,
 * IgnoredDrivers and the counts all re-query it on every read by matching the string fields
 * backup, scanStatus and driverStatus. They therefore reflect whatever the list holds at that
 * moment.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Management;
using System.ServiceProcess;
using System.Diagnostics;
using System.Security.Permissions;
using System.Timers;
using System.Linq;
using BrileDor.Upgrader;
using Newtonsoft.Json;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;

namespace BrileDor.DriverEngine {
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public partial class DriverClassLibrary {

		#region Methods and Properties for Driver Restore/Backup

        public const int ROLLBACK_FLAG_NO_UI = 0x00000001;

        public string SystemManufacturerLogo { get; private set; }
        public string SystemImage { get; private set; }

        /// <summary>
        /// This is a public field rather than a property, so callers can read or replace the
        /// running restore process directly; it stays null until something assigns it.
        /// </summary>
        public Process currentRestoreProcess;
        #endregion

        #region Methods and Properties for Driver Scan

        private System.Timers.Timer btnPanelTimer;
        private System.TimeSpan staticTimer;
        List<DriverInformation> _driverList;
        private BackgroundWorker scanWorker;
        /// <summary>
        /// Static, so one notification handle is shared by all instances instead of being held per
        /// object.
        /// </summary>
        private static IntPtr _deviceNotificationHandle;

        /// <summary>
        /// Lazily creates the list, so the getter never returns null. Setting it to null just makes
        /// the next read start a fresh empty list.
        /// </summary>
        public List<DriverInformation> DriverList {
            get {
                if (_driverList == null) {
                    _driverList = new List<DriverInformation>();
                }
                return _driverList;
            }
            set { _driverList = value; }
        }

        public List<DriverInformation> BackupDrivers {
            get {
                // Keeps entries with backup "Yes" whose scanStatus is empty, "Updated" or
                // "Reinstall". A null scanStatus is not equal to "" and is left out. The result is
                // sorted by deviceName, then driverName. ToList builds a new list on each read, so
                // adding to or removing from it leaves DriverList unchanged.
                return DriverList.Where(y => y.backup == "Yes" && (y.scanStatus == "" || y.scanStatus == "Updated" || y.scanStatus == "Reinstall"))
                                 .OrderBy(a => a.deviceName).ThenBy(b => b.driverName).ToList();
            }
        }

        public List<DriverInformation> OutdatedDrivers {
            get {
                // Only entries marked Outdated that also have backup "Yes" appear. They are
                // ordered by descending driverDate, with deviceName breaking ties.
                return DriverList.Where(x => x.driverStatus == "Outdated" && x.backup == "Yes").OrderByDescending(y => y.driverDate).ThenBy(z => z.deviceName).ToList();
            }
        }

        public List<DriverInformation> IgnoredDrivers {
            get {
                // Uses the same scanStatus rule as BackupDrivers, but selects backup "No" and
                // sorts only by deviceName.
                return DriverList.Where(y => y.backup == "No" && (y.scanStatus == "" || y.scanStatus == "Updated" || y.scanStatus == "Reinstall"))
                                 .OrderBy(x => x.deviceName).ToList();
            }
        }
        public int OutdatedDriversCount {
            get {
                // Counts every Outdated entry regardless of backup. Example: two Outdated entries,
                // one with backup "No", give a count of 2 while OutdatedDrivers holds 1.
                return DriverList.Count(x => x.driverStatus == "Outdated");
            }
        }

        public int IgnoredDriversCount {
            get {
                // Ignores scanStatus. An entry with backup "No" and scanStatus "Failed" is counted
                // here but missing from IgnoredDrivers.
                return DriverList.Count(y => y.backup == "No");
            }
        }

        public int UpToDateDriversCount {
            get {
                // Matches "UpToDate" exactly. Entries with any other or a null driverStatus are in
                // neither this count nor OutdatedDriversCount, so those two counts can add up to
                // less than DeviceCount.
                return DriverList.Count(y => y.driverStatus == "UpToDate");
            }
        }
        public int DeviceCount {
            get {
                // Goes through DriverList, so on a fresh instance it creates the empty list and
                // returns 0.
                return this.DriverList.Count;
            }
        }

        /// <summary>
        /// A public field with no initializer, so it is null until assigned.
        /// </summary>
        public List<ScanResult> LsDriversFoundItems;

        private bool _isProcessing;

        private bool _scanDrivers = false;
        public bool IsScanDriver {
            get { return _scanDrivers; }
            set { _scanDrivers = value; }
        }

        private bool _pause = false;
        public bool Pause {
            get { return _pause; }
            set { _pause = value; }
        }

        private bool _pauseInstall;
        public bool PauseInstall {
            get { return _pauseInstall; }
            set {
                _pauseInstall = value;
            }
        }

        private bool _stopInstall;
        public bool StopInstall {
            get { return _stopInstall; }
            set { _stopInstall = value; }
        }
        #endregion

        #region Device Class GUIDs and Services

        /// <summary>
        /// Windows device setup class GUIDs, held as braced lowercase strings.
        /// </summary>
        public const string AUDIO_INPUT_OUTPUT_GUID = "{c166523c-fe0c-4a94-a586-f1a80cfbbf3e}";
        public const string CD_DVD_DRIVE_GUID = "{4d36e965-e325-11ce-bfc1-08002be10318}";
        public const string COMPUTER_GUID = "{4d36e966-e325-11ce-bfc1-08002be10318}";
        public const string DISK_GUID = "{4d36e967-e325-11ce-bfc1-08002be10318}";
        public const string DISPLAY_ADAPTER_GUID = "{4d36e968-e325-11ce-bfc1-08002be10318}";
        public const string FIRMWARE_GUID = "{f2e7dd72-6468-4e36-b6f1-6488f42c1b52}";
        public const string HUMAN_INTERFACE_GUID = "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";
        public const string IDE_ATA_CONTROLLER_GUID = "{4d36e96a-e325-11ce-bfc1-08002be10318}";
        public const string KEYBOARD_GUID = "{4d36e96b-e325-11ce-bfc1-08002be10318}";
        public const string MOUSE_POINTING_DEVICES_GUID = "{4d36e96f-e325-11ce-bfc1-08002be10318}";
        public const string MONITORS_GUID = "{4d36e96e-e325-11ce-bfc1-08002be10318}";
        public const string NETWORK_ADAPTERS_GUID = "{4d36e972-e325-11ce-bfc1-08002be10318}";
        public const string PORTABLE_DEVICES_GUID = "{eec5ad98-8080-425f-922a-dabf3de3f69a}";
        public const string COM_PORT_GUID = "{4d36e978-e325-11ce-bfc1-08002be10318}";
        public const string PRINTER_GUID1 = "{1ed2bbf9-11f0-4084-b21f-ad83a8e6dcdc}";
        public const string PRINTER_GUID2 = "{4d36e979-e325-11ce-bfc1-08002be10318}";
        public const string PRINTER_GUID3 = "{c30ecea0-11ef-4ef9-b02e-6af81e6e65c0}";
        public const string PROCESSOR_GUID = "{50127dc3-0f36-415e-a6cc-4cb3be910b65}";
        public const string SOFTWARE_DEVICES_GUID = "{62f9c741-b25a-46ce-b54c-9bccce08b6f2}";
        public const string SOUND_VIDEO_CONTROLLER_GUID = "{4d36e96c-e325-11ce-bfc1-08002be10318}";
        public const string STORAGE_CONTROLLER_GUID = "{4d36e97b-e325-11ce-bfc1-08002be10318}";
        public const string STORAGE_VOLUME_GUID = "{71a27cdd-812a-11d0-bec7-08002be2092f}";
        public const string STORAGE_VOLUME_SHADOW_COPY_GUID = "{533c5b84-ec70-11d2-9505-00c04f79deaf}";
        public const string SYSTEM_DEVICES_GUID = "{4d36e97d-e325-11ce-bfc1-08002be10318}";
        public const string USB_GUID = "{36fc9e60-c465-11cf-8056-444553540000}";
        public const string SENSOR_GUID = "{5175d334-c371-4806-b3ba-71fd53c9258d}";
        /// <summary>
        /// Short service names, the form that ServiceController takes to identify a Windows
        /// service.
        /// </summary>
        public const string WINDOWS_AUDIO_SERVICE_NAME = "Audiosrv";
        public const string WINDOWS_AUDIO_ENDPOINT_SERVICE_NAME = "AudioEndpointBuilder";
        #endregion

        #region Setup API and Device Notification Constants

        /// <summary>
        /// These mirror the SetupAPI, driver package, Configuration Manager and WM_DEVICECHANGE
        /// definitions, and they must keep these exact numbers to match what the native functions
        /// expect.
        /// </summary>
        public const int INVALID_HANDLE_VALUE = -1;
        public const int VALID_HANDLE_VALUE = 1;
        public const int SPDIT_COMPATDRIVER = 2;
        public const int DNF_INF_IS_SIGNED = 0x2000;
        public const int DI_FLAGSEX_ALLOWEXCLUDEDDRVS = 0x800;
        public const int DI_FLAGSEX_ALWAYSWRITEIDS = 0x200;
        public const int DI_QUIETINSTALL = 0x800000;
        public const int DI_ENUMSINGLEINF = 0x10000;
        public const int DICD_GENERATE_ID = 1;
        public const uint DIF_REGISTERDEVICE = 0x19;
        public const int INSTALLFLAG_FORCE = 1;
        public const int INSTALLFLAG_NONINTERACTIVE = 4;
        public const int DRIVER_PACKAGE_SILENT = 2;
        public const int DRIVER_PACKAGE_ONLY_IF_DEVICE_PRESENT = 8;
        public const int DRIVER_PACKAGE_LEGACY_MODE = 16;
        public const int DRIVER_PACKAGE_FORCE = 4;
        public const int DRIVER_PACKAGE_REPAIR = 1;
        public const int CR_NO_SUCH_DEVINST = 13;
        public const int DEVICE_DISBALE_ERROR_CODE = 22;
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        public const int CM_LOCATE_DEVNODE_NORMAL = 0;
        public const int CM_REENUMERATE_NORMAL = 0;
        public const int CR_SUCCESS = 0;

        /// <summary>
        /// Registers a window or service handle to receive device arrival and removal
        /// notifications. It returns IntPtr.Zero on failure. SetLastError lets
        /// Marshal.GetLastWin32Error report why.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterDeviceNotification", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);
        #endregion

        #region Driver Install

        private System.Timers.Timer installTimer;
        private bool _timerRunning;
        private int _installCount;
        private int _installedCount;
        private int _failedCount;
        private BackgroundWorker installWorker;
        /// <summary>
        /// A public field, so code outside the class can set or swap the downloader directly.
        /// </summary>
        public DownloadManager fileDownloader;
        private bool _downloadCancelled;
        private bool _downloadCompleted;
        #endregion

        #region Driver Restore/Backup Events
        /// <summary>
        /// Each event is null until a handler subscribes. Invoking one with no subscribers would
        /// throw, so raising code has to check for null first.
        /// </summary>
        [Description("Backup Progress")]
        public event BackupProgressDelegate BackupProgress;

		[Description("Backup Completed")]
        public event BackupCompleteDelegate BackupComplete;

		[Description("Restore Progress")]
        public event RestoreProgressDelegate RestoreProgress;

        [Description("Restore Completed")]
        public event RestoreCompleteDelegate RestoreComplete;
        #endregion

        #region Driver Scan Events

        [Description("Scan Start")]
        public event ScanStartDelegate DriverScanStart;

        [Description("Scan Progress")]
        public event ScanProgressDelegate DriverScanProgress;

        [Description("Scan Complete")]
        public event ScanCompleteDelegate DriverScanComplete;

        [Description("OutDated Driver Found")]
        public event delItemFound OutdatedDriverItemFound;

		[Description("Installation Start")]
        public event DriverInstallStartDelegate DriverInstallStart;
        #endregion
	}
}
