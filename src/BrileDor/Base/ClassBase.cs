/*
 * Declares the enums that label scan sections, registration states, registry result kinds and two
 * fixed ids. Most members carry Description and Title attributes whose arguments are IDS_-prefixed
 * string keys. Several members share one key pair, so the text read from these attributes does not
 * identify a single member. Values not set explicitly count up by one from the previous member.
 */
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Interop;
using System.Security.Principal;
using System.Windows.Forms;
using System.Management;

namespace BrileDor.Base
{
	/// <summary>
	/// Members number from 0 in declared order, so Driver_Scan_System is 13 and
	/// Security_ScheduledTask is 18. Inserting a member anywhere but the end shifts every later
	/// value and changes the meaning of numbers already stored.
	/// </summary>
	public enum eBaseSections
	{
		[Description("IDS_CLEAN_PRE"), Title("IDS_CLEAN_PRE")]
		None,
		[Description("IDS_SECURITY_DESC1"), Title("IDS_SECURITY_SUBTITLE1")]
		Security_Filefolder,//Security issues in file and folder
		[Description("IDS_SECURITY_DESC2"), Title("IDS_SECURITY_WEB_BROWSERS")]
		Security_Browsers,//Security issues in web browsers
		[Description("IDS_SECURITY_DESC3"), Title("IDS_SECURITY_SUBTITLE3")]
		Security_Registry,//Security issues in registry
		[Description("IDS_SECURITY_DESC4"), Title("IDS_SECURITY_SUBTITLE4")]
		Security_Startup,//Security issues in startup
		[Description("IDS_SECURITY_DESC5"), Title("IDS_SECURITY_SUBTITLE5")]
		Security_Services,
		[Description("IDS_SYSTEM_ERR_DESC"), Title("IDS_SYSTEM_ERR_TITLE")]
		Reg_System,
		[Description("IDS_SOFT_ERR_DESC"), Title("IDS_SOFT_ERR_TITLE")]
		Reg_Software_FileHistory,
		[Description("IDS_STARTUP_ERR_DESC"), Title("IDS_STARTUP_ERR_TITLE")]
		Reg_Start_uninstall,
		[Description("IDS_DISK_DESC1"), Title("IDS_PRIVACY_TRACES")]
		Disk_Privacy_Cleaner,//Privacy Traces
		[Description("IDS_DISK_DESC2"), Title("IDS_JUNK_FILES")]
		Disk_Junk_Cleaner,//Junk Files
		[Description("IDS_WEB_DESC1"), Title("IDS_WEB_SUBTITLE1")]
		Web_Protection_Addn,
		[Description("IDS_WEB_DESC2"), Title("IDS_WEB_SUBTITLE2")]
		Web_Protection_Firewall,
		[Description("IDS_DRIVER_DESC"), Title("IDS_DRIVER_SUBTITLE")]
		Driver_Scan_System,
		/// <summary>
		/// Item_Disk_Speedup through Security_ScheduledTask carry no Description or Title
		/// attribute, so looking either up by reflection finds nothing.
		/// </summary>
		Item_Disk_Speedup,
		Item_Driver_Integration,
		Item_Malware_Protection,
		Item_System_Boost,
		/// <summary>
		/// Although it is named like the Security_ members valued 1 to 5, this one is 18, so a
		/// check for values 1 to 5 leaves it out.
		/// </summary>
		Security_ScheduledTask
	}
	/// <summary>
	/// Numbering starts at 1, so the default value 0 of an unset field matches no named state.
	/// </summary>
	public enum eRegStats
	{
		[Title("IDS_TRIAL_VERSION")]
		Trial = 1,
		[Title("IDS_REGISTERD")]
		Registered = 2,
		[Title("IDS_TRIAL_EXPIRED")]
		TrialExpired = 3,
		[Title("IDS_SUBSCRIPTION_EXPIRED")]
		SubscriptionExpired = 4
	}
	/// <summary>
	/// Numbering runs from None at 0 to FullClsidEmptyRemoveKey at 32. IDS_SCANSEC_DESC5, for
	/// example, is shared by User, FullClassName, FullClsid and FullIcon.
	/// </summary>
	public enum REG_RESULT_TYPE
	{
		/// <summary>
		/// None carries the same keys as ControlAppID and ControlProcServer, so its text reads the
		/// same as theirs.
		/// </summary>
		[Description("IDS_SCANSEC_DESC1"), Title("IDS_SCANSEC_1")]
		None = 0,
		[Description("IDS_SCANSEC_DESC1"), Title("IDS_SCANSEC_1")]
		ControlAppID,
		[Description("IDS_SCANSEC_DESC1"), Title("IDS_SCANSEC_1")]
		ControlProcServer,
		[Description("IDS_SCANSEC_DESC3"), Title("IDS_SCANSEC_3")]
		ControlTypeLib,
		[Description("IDS_SCANSEC_DESC2"), Title("IDS_SCANSEC_2")]
		ControlInterfaceType,
		[Description("IDS_SCANSEC_DESC2"), Title("IDS_SCANSEC_2")]
		ControlInterfaceProxy,
		[Description("IDS_SCANSEC_DESC2"), Title("IDS_SCANSEC_2")]
		ControlTypeHelp,
		[Description("IDS_SCANSEC_DESC2"), Title("IDS_SCANSEC_2")]
		ControlTypeWin32,
		[Description("IDS_SCANSEC_DESC6"), Title("IDS_SCANSEC_6")]
		ControlClassSubExt,
		[Description("IDS_SCANSEC_DESC4"), Title("IDS_SCANSEC_4")]
		ControlClassSubOpen,
		[Description("IDS_SCANSEC_DESC4"), Title("IDS_SCANSEC_4")]
		ControlClassSubEdit,
		[Description("IDS_SCANSEC_DESC5"), Title("IDS_SCANSEC_5")]
		User,
		[Description("IDS_SCANSEC_DESC5"), Title("IDS_SCANSEC_5")]
		FullClassName,
		[Description("IDS_SCANSEC_DESC5"), Title("IDS_SCANSEC_5")]
		FullClsid,
		[Description("IDS_SCANSEC_DESC5"), Title("IDS_SCANSEC_5")]
		FullIcon,
		[Description("IDS_SCANSEC_DESC7"), Title("IDS_SCANSEC_7")]
		Font,
		[Description("IDS_SCANSEC_DESC8"), Title("IDS_SCANSEC_8")]
		Help,
		[Description("IDS_SCANSEC_DESC9"), Title("IDS_SCANSEC_9")]
		Shared,
		[Description("IDS_SCANSEC_DESC10"), Title("IDS_SCANSEC_10")]
		Startup,
		[Description("IDS_SCANSEC_DESC11"), Title("IDS_SCANSEC_11")]
		Uninstall,
		[Description("IDS_SCANSEC_DESC12"), Title("IDS_SCANSEC_12")]
		Vdf,
		[Description("IDS_SCANSEC_DESC13"), Title("IDS_SCANSEC_13")]
		HistoryExplorer,
		[Description("IDS_SCANSEC_DESC13"), Title("IDS_SCANSEC_13")]
		HistoryStart,
		[Description("IDS_SCANSEC_DESC13"), Title("IDS_SCANSEC_13")]
		HistoryLink,
		[Description("IDS_SCANSEC_DESC13"), Title("IDS_SCANSEC_13")]
		HistoryMenu,
		[Description("IDS_SCANSEC_DESC14"), Title("IDS_SCANSEC_14")]
		DeepMs,
		[Description("IDS_SCANSEC_DESC14"), Title("IDS_SCANSEC_14")]
		DeepSft,
		[Description("IDS_SCANSEC_DESC15"), Title("IDS_SCANSEC_15")]
		Mru,
		[Description("IDS_SCANSEC_DESC16"), Title("IDS_SCANSEC_16")]
		SoundStart,
		[Description("IDS_SCANSEC_DESC16"), Title("IDS_SCANSEC_16")]
		StartManager,
		/// <summary>
		/// This member reuses the IDS_SCANSEC_13 keys of the History members even though its value
		/// is not next to theirs.
		/// </summary>
		[Description("IDS_SCANSEC_DESC13"), Title("IDS_SCANSEC_13")]
		FileSystemShortcuts,
		[Description("IDS_SCANSEC_DESC4"), Title("IDS_SCANSEC_4")]
		AppPaths,
		[Description("IDS_SCANSEC_DESC4"), Title("IDS_SCANSEC_4")]
		FullClsidEmptyRemoveKey
	}
	/// <summary>
	/// Both values are explicit and far apart, so casting any other number, such as 104, yields a
	/// value with no name.
	/// </summary>
	public enum ePro
	{
		DriverSeriveId = 103,
		AppRegistrationKeyId = 166
	}

}
