/*
 * Enums for startup entries: scan status, impact level, entry status and entry source. Most
 * members carry a Description key. Values are fixed explicitly except in eStartupType, which
 * numbers TaskSchedule to Service from 1 to 5.
 */
using System;
using Microsoft.Win32;
using BrileDor.Base;
using System.Windows;
using BrileDor.DBObjects;

namespace BrileDor.StartupManager
{
	#region Class & Enums

	/// <summary>
	/// Enum for scan status
	/// </summary>
	public enum eScanStatus
	{
		/// <summary>
		/// None is -1 and NotScanned is 0, and both use IDS_NOT_SCANNED. A default-initialized
		/// value is NotScanned.
		/// </summary>
		[Description("IDS_NOT_SCANNED")]
		None = -1,
		[Description("IDS_NOT_SCANNED")]
		NotScanned = 0,
		[Description("IDS_SECURED")]
		Clean = 1,
		[Description("IDS_UNSECURED")]
		Infected = 2
	}

	public enum eStartupImpact
	{
		[Description("IDS_NONE")]
		None = 0,
		[Description("IDS_LOW")]
		Low = 1,
		[Description("IDS_MEDIUM")]
		Medium = 2,
		[Description("IDS_HIGH")]
		High = 3
	}

	public enum eStartupStatus
	{
		Enable = 0,
		Disable = 1,
		Delay = 2,
		Delete = 3
	}

	public enum eStartupType
	{
		None,
		[Description("IDS_STP_TASK")]
		TaskSchedule,
		/// <summary>
		/// Both registry views share IDS_SECSCAT_REG. None and Service have no Description.
		/// </summary>
		[Description("IDS_SECSCAT_REG")]
		RegistryDefault_64_32_view,
		[Description("IDS_SECSCAT_REG")]
		Registry32View,
		[Description("IDS_STP_STARTUP")]
		StartupFolder,
		Service
	}
	#endregion
}
