/*
 * Groups the enums the user interface uses for dialog results, tab indexes, command actions and
 * scan states. Several enums tag their members with LocalizedTitleAttribute or
 * LocalizedSubtitleAttribute keys. Converters in this namespace pass such members to
 * EnumHelper.TitleOf and then to StringLoader.GetString to get display text. Some converters cast
 * raw ints to these enums, so the explicit numeric values matter to callers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

using BrileDor.Base;
using JALVEMEX.ViewModel.FRMS;

namespace JALVEMEX.ViewModel.Utils
{
    /// <summary>
    /// Serves only as a container for the nested enums, and its empty constructor does nothing.
    /// </summary>
    public class cUIEnum
    { public cUIEnum()
        { }

        /// <summary>
        /// The values 0 to 6 are explicit, so an int stored or passed around maps to the same
        /// member even if the members are reordered.
        /// </summary>
        public enum MessageDialog_Confirmation
        {
            OK = 0, Cance = 1, Yes = 2, No = 3, OKCancel = 4, YesNo = 5, YesNoCancel = 6 
        }

        public enum UpdatorDialog_Confirmation
        {
            Searching = 0, 
            Installing=1,
            Downloading=2
        }

        public enum eAppSectionCommandAction
        {
            ScanNow, RescanNow, UndateNow, FixNow
        }

        /// <summary>
        /// All four button members share the same title key, so they display the same text.
        /// </summary>
        public enum eCustomToolTip_Buttom_Content
        {
            [LocalizedTitleAttribute("IDS_FIX_NOW")]
            MalwareProtection_Butom, 

            [LocalizedTitleAttribute("IDS_FIX_NOW")]
            DiskSpeedup_Butom,

            [LocalizedTitleAttribute("IDS_FIX_NOW")]
            SystemBoost_Butom,

            [LocalizedTitleAttribute("IDS_FIX_NOW")]
            WebProtection_Butom
        }

        public enum eCustomToolTip_Desc
        {
            [LocalizedTitleAttribute("IDS_HEADER1_DESC")]
            MalwareProtection_Desc,

            [LocalizedTitleAttribute("IDS_HEADER2_DESC")]
            DiskSpeedup_Desc,

            [LocalizedTitleAttribute("IDS_HEADER3_DESC")]
            SystemBoost_Desc,

            [LocalizedTitleAttribute("IDS_HEADER4_DESC")]
            WebProtection_Desc
        }

        /// <summary>
        /// Numbering starts at 1 here, while the description and button enums start at 0. The same
        /// area therefore has different numbers across the three tooltip enums, for example
        /// DiskSpeedup is 2 here but DiskSpeedup_Desc is 1.
        /// </summary>
        public enum eCustomToolTip_Header
        {
            [LocalizedTitleAttribute("IDS_HEADER1")]
            MalwareProtection = 1, 

            [LocalizedTitleAttribute("IDS_HEADER2")]
            DiskSpeedup=2,

            [LocalizedTitleAttribute("IDS_HEADER3")]
            SystemBoost = 3,

            [LocalizedTitleAttribute("IDS_HEADER4")]
            WebProtection=4
        }
        public enum eMalwareThreatLevel
        {
            None, Low, Moderate, High
        }

        public enum ePrivacyTabIndex
        {
            WindowShield, InternetShield, StartupManager, BrowserCleaner
        }

        public enum eQuarantineTabIndex
        {
            QuarantineList, IgnoreList
        }

        public enum eRecommendVipOffer
        {
            Recommended, Vip, NoRecommended, Abord
        }

        /// <summary>
        /// Several members share one key. The trial clean states use a different key for their
        /// title than for their subtitle, while the other tagged members use the same key for both.
        /// </summary>
        public enum eScanCleanLevel
        {
            [LocalizedTitleAttribute("IDS_NOTSCANNED_TITLE") , LocalizedSubtitleAttribute("IDS_NOTSCANNED_TITLE")]
            None,
            [LocalizedTitleAttribute("IDS_NOTSCANNED_TITLE"), LocalizedSubtitleAttribute("IDS_NOTSCANNED_TITLE")]
            NotScanned,
            [LocalizedTitleAttribute("IDS_NO_ITEMS_FOUND"), LocalizedSubtitleAttribute("IDS_NO_ITEMS_FOUND")]
            NoItemFound,
            [LocalizedTitleAttribute("IDS_NO_ITEMS_FOUND"), LocalizedSubtitleAttribute("IDS_NO_ITEMS_FOUND")]
            NoItemFullFound,
            [LocalizedTitleAttribute("IDS_SCAN_COMPLETED"), LocalizedSubtitleAttribute("IDS_SCAN_COMPLETED")]
            TrialScanned,
            [LocalizedTitleAttribute("IDS_SCAN_COMPLETED"), LocalizedSubtitleAttribute("IDS_SCAN_COMPLETED")]
            TrialFullScanned,
            [LocalizedTitleAttribute("IDS_SCAN_COMPLETED"), LocalizedSubtitleAttribute("IDS_SCAN_COMPLETED")]
            RegisterScanned,
            [LocalizedTitleAttribute("IDS_TRIAL_CLEAN_COMPLETED"), LocalizedSubtitleAttribute("IDS_CLEAN_COMPLETED")]
            TrialCleanCompleted,
            [LocalizedTitleAttribute("IDS_TRIAL_CLEAN_COMPLETED"), LocalizedSubtitleAttribute("IDS_CLEAN_COMPLETED")]
            TrialFullCleanCompleted,
            [LocalizedTitleAttribute("IDS_CLEAN_COMPLETED"), LocalizedSubtitleAttribute("IDS_CLEAN_COMPLETED")]
            RegisterCleanCompleted,
            /// <summary>
            /// Members from here to the end of the enum carry no localized title or subtitle.
            /// </summary>
            AntiVirus,
            CleanComplete,
            CleanInterrupt,
            Disabled,
            ReadOnly,
            ScanCleanInterrupt,
            ScanClean_Complete,
            ScanClean_SecCompleted,
            ScanClean_SecInProgress,
            ScanClean_SecInterrupt,
            Security
        }

        /// <summary>
        /// Values run from -1 to 100 in steps of 25 above zero. cColorSetterResultTabs casts its
        /// MaxText int straight to this enum, so 50 means Moderate. High and Severe share one title
        /// key.
        /// </summary>
        public enum eScanCompletedlevel
        {
            [LocalizedTitleAttribute("IDS_NONE")]
            NoImpact = -1,
            [LocalizedTitleAttribute("IDS_STATUS_UNK")]
            None = 0,
            [LocalizedTitleAttribute("IDS_LOW")]
            Low = 25,
            [LocalizedTitleAttribute("IDS_MEDIUM")]
            Moderate = 50,
            [LocalizedTitleAttribute("IDS_HIGH")]
            High = 75,
            [LocalizedTitleAttribute("IDS_HIGH")]
            Severe = 100
        }

        /// <summary>
        /// MultiStringStatusConverter switches on these members, and for ScanCompletedFound it
        /// shows the completion level's title instead of this member's own.
        /// </summary>
        public enum eScanStatus
        {
            [LocalizedTitleAttribute("IDS_STATUS_UNK")]
            NotStarted,
            [LocalizedTitleAttribute("IDS_NOTIFY_TITLE2")] 
            ScanStarted,
            [LocalizedTitleAttribute("IDS_POOR")]
            ScanCompletedFound,
            [LocalizedTitleAttribute("IDS_CLEANING_IN_PROGRESS")]
            CleanStarted
        }

        public enum eSettingTabIndex
        {
            GeneralSetting, ScanSetting, ScheduleSetting, Logs, UpdateSetting
        }
    }
 
}
