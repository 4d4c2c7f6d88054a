/*
 * Groups the enums that name page actions, states and screens, with one nested enum per page or
 * feature. Most of them give zero to Unknown or None, so an unset field reads as no action.
 * eToolBox starts at 1. eViewIssuesCatagory and eResultChildScreen give zero to a real member, so
 * their default picks a real choice.
 */
using System;

namespace JALVEMEX.ViewModel.Utils
{
    public class cEventHandler
    {
        #region Privacy Page

        public enum ePrivacy
        {
            Unknown = 0,
            ShowOverview,
        }

        #endregion //Privacy Page

        #region Setting Page

        public enum eSetting
        {
            Unknown = 0,
            ChangeLanguage,
            StartCustomScan,
            ShowOverview,
        }

        #endregion //Setting Page

        #region ActivateNow Page

        public enum eActivateNow
        {
            Unknown = 0,
            ShowOverview,
            SetActivateState,
        }

        #endregion //ActivateNow Page

        #region eAboutUs

        public enum eAboutUs
        {
            Unknown = 0,
            ShowOverview,
        }

        #endregion //eAboutUs

        #region eToolBox

        /// <summary>
        /// Starts at 1, so the default value 0 of an eToolBox field matches no member.
        /// </summary>
        public enum eToolBox
        {
            StartupManager = 1,
            ToolBox,
        }

        #endregion //eToolBox

        #region OneClick

        /// <summary>
        /// The stages count up from None = 0, so ShowResult through AfterClean are 1 to 4 in the
        /// order declared.
        /// </summary>
        public enum eOneToOneClean
        {
            None = 0,
            ShowResult,
            BeforeClean,
            Cleaning,
            AfterClean,
        }

        #endregion //OneClick

        #region Overview Page

        /// <summary>
        /// Enum for Overview Event.
        /// </summary>
        public enum eOverview
        {
            Unknown = 0,
            StartScan,
            CustomScan,
            LoadLastScanResults,
            Cleaning,
        }

        #endregion //Overview Page

        #region Scan Page

        /// <summary>
        /// Enum for Scan Event.
        /// </summary>
        public enum eScan
        {
            Unknown = 0,
            StopScan,
        }

        #endregion //Scan Page

        #region ScanResult Page

        /// <summary>
        /// Enum for ScanResult Event.
        /// </summary>
        public enum eScanResult
        {
            Unknown = 0,
            Finish,
            Stop,
            RemoveAll,
            Activate,
        }

        #endregion //ScanResult Page

        #region SliderNag

        /// <summary>
        /// TrialNag is set to 1 explicitly, the same value CloseNag gets implicitly. The two
        /// therefore compare equal, and a switch cannot list both.
        /// </summary>
        public enum eSliderNag
        {
            Unknown = 0,
            CloseNag,
            TrialNag = 1,
        }

        #endregion //SliderNag

        #region Quarantine

        /// <summary>
        /// Enum for Quarantine Event.
        /// </summary>
        public enum eQuarantine
        {
            Unknown = 0,
            ShowOverview,
            ShowTrialNag
        }

        #endregion //Quarantine

        #region eViewIssuesCatagory

        /// <summary>
        /// Security is 0, so an unset category reads as Security.
        /// </summary>
        public enum eViewIssuesCatagory
        {
            Security = 0,
            DiskSpeedup,
            SystemSpeedup,
        }

        #endregion //eViewIssuesCatagory

        #region eShieldType

        /// <summary>
        /// Enable and disable pairs take consecutive values: window is 1 and 2, internet is 3 and
        /// 4, startup is 5 and 6.
        /// </summary>
        public enum eShieldType
        {
            Unknown = 0,
            WindowShieldEnable,
            WindowShieldDisable,
            InternetShieldEnable,
            InternetShieldDisable,
            StartupShieldEnable,
            StartupShieldDisable,
        }

        #endregion //eShieldType

        #region eResultChildScreen

        /// <summary>
        /// Overview is 0 and so is the default screen. The others are 1 to 4 in the order listed.
        /// </summary>
        public enum eResultChildScreen
        {
            Overview = 0,
            Malware,
            DiskSpeedup,
            SystemSpeedup,
            DriverUpdater,
        }

        #endregion //eResultChildScreen
    }
}
