/*
 * Builds two keyword-to-value dictionaries from hardware details, registry values, settings and
 * the last scan results. The constructor fills the general list straight away. The URL list stays
 * null until FillURLKeywordList is called with a nag value. Each fill method clears and reuses its
 * existing dictionary, so anyone holding a reference to it sees the new contents. Failures in
 * either fill are logged and swallowed, which leaves the dictionary with only the entries added
 * before the failure.
 */
using System;
using System.Collections.Generic;
using BrileDor.Base;
using BrileDor.Settings;

namespace BrileDor.Utility
{
	public class KeywordManager
	{
		private Dictionary<string, object> keywordList;

		public Dictionary<string, object> KeywordList
		{
			get => keywordList;

			set => keywordList = value;
		}

		/// <summary>
		/// Null until FillURLKeywordList is first called, because the constructor fills only
		/// KeywordList.
		/// </summary>
		private Dictionary<string, object> urlKeywordList;

		public Dictionary<string, object> URLKeywordList
		{
			get => urlKeywordList;

			set => urlKeywordList = value;
		}

		public KeywordManager()
		{
			try
			{
				FillKeywordList();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in KeywordManager Constructor", ex);
			}
		}

		public void FillKeywordList()
		{
			try
			{
				// The list must start empty because Add throws on a key that is already present,
				// so a second fill would otherwise fail at its first entry.
				if (KeywordList is null)
					KeywordList = new Dictionary<string, object>();
				else
					KeywordList.Clear();

				// Fetched before any entry is added, and a null result picks the zero defaults
				// below instead of failing.
				var objLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
				KeywordList.Add("OS", GlobalObjects.oHardwareDetails.OS);
				KeywordList.Add("COUNTRY", GlobalObjects.GetCountryCodeForPrice(true).ToLower());
				KeywordList.Add("LANG", GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
        

				KeywordList.Add("CPUID", GlobalObjects.oHardwareDetails.ComputerName);
				KeywordList.Add("UTM_SOURCE", GlobalObjects.GetUTMSource());
				KeywordList.Add("UTM_CAM", GlobalObjects.GetUTMCAM());
				KeywordList.Add("UTM_MEDIUM", GlobalObjects.GetUTMMedium());
				KeywordList.Add("UTM_XAT", GlobalObjects.GetUTMXAT());
				KeywordList.Add("UTM_XCONTEXT", GlobalObjects.GetUTMXCONTEXT());
				KeywordList.Add("UTM_PUBLISHER", GlobalObjects.GetUTMPUBLISHER());
				// The MAC address is reduced to a 64-bit CRC and stored as its decimal string.
				KeywordList.Add("MID", NativeWin32Calls.GetMACAddress().GetCrcInt64().ToString());
				KeywordList.Add("SYS", GlobalObjects.GetCommonRegValue(RalriRenRegKeys.SYSTEMID, string.Empty));
				KeywordList.Add("PSSID", GlobalObjects.GetCommonRegValue(RalriRenRegKeys.RALRIRENSYSTEMID, string.Empty));
				KeywordList.Add("RMSSID", GlobalObjects.GetCommonRegValue(RalriRenRegKeys.APPINSTALLSEQID, string.Empty));
				KeywordList.Add("SSID", GlobalObjects.GetCommonRegValue("SessionID", string.Empty));
				KeywordList.Add("APPID", GlobalObjects.GetCommonRegValue(RalriRenRegKeys.APPLICATIONID, string.Empty));
				KeywordList.Add("VERSION", GlobalObjects.GetApplicationVersion());
				KeywordList.Add("BUILDNO", GlobalObjects.GetCommonRegValue(RalriRenRegKeys.BUILDNO, string.Empty));

				if (objLastScanSettings != null)
				{
					// JUNKSIZE holds the result of GetFormattedSize here but the integer 0 in the
					// else branch, so its value type depends on whether scan details exist.
					KeywordList.Add("ERRORCOUNT", objLastScanSettings.TotalErrorCount);
					KeywordList.Add("JUNKSIZETYPECOUNT", objLastScanSettings.JunkPrivCount);
					KeywordList.Add("JUNKSIZE", NativeWin32Calls.GetFormattedSize(objLastScanSettings.JunkPrivSize));
					KeywordList.Add("PRIVACYSIZETYPE", objLastScanSettings.RegCount);
					KeywordList.Add("SECURITYSIZETPE", objLastScanSettings.SecCount);
					KeywordList.Add("DRIVERTOUPDATE", objLastScanSettings.DriverOutdatedCount);
				}
				else
				{
					// These are the same six keys as above, each set to 0, so the key set is
					// identical whether or not a scan has been recorded.
					KeywordList.Add("ERRORCOUNT", 0);
					KeywordList.Add("JUNKSIZETYPECOUNT", 0);
					KeywordList.Add("JUNKSIZE", 0);
					KeywordList.Add("PRIVACYSIZETYPE", 0);
					KeywordList.Add("SECURITYSIZETPE", 0);
					KeywordList.Add("DRIVERTOUPDATE", 0);
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in FillKeywordList Method", ex);
			}
		}

		/// <summary>
		/// Fills URLKeywordList for one nag value, mixing system-drive figures with last-scan
		/// counts. None of the three lookups is null-checked. If one returns null, the first Add
		/// that reads from it throws, the exception is logged, and the list keeps only the entries
		/// added before it.
		/// </summary>
		public void FillURLKeywordList(cEnumsAll.eSmartAppNag oSmartAppNag)
		{
			cLastScanSettings objLastScanSettings = null;
			cSystemDriveSpaces objSystemDriveSpace = null;
			Settings.ScanStatus objScanStatus = null;

			try
			{
				if (URLKeywordList is null)
					URLKeywordList = new Dictionary<string, object>();
				else
					URLKeywordList.Clear();

				objSystemDriveSpace = GlobalObjects.oHelper.GetSystedDriveSpaces();
				objLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
				objScanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

				URLKeywordList.Add("SMARTAPPNAG", (int)oSmartAppNag);
				URLKeywordList.Add("LANG", GlobalObjects.GetLangCode());
				// R1 comes from nUsedSpace against nCapacity, not from capacity minus free space.
				URLKeywordList.Add("R1", objSystemDriveSpace.nUsedSpaceInPercentage);
				// DRIVE is the root of the system directory, for example C:\Windows\System32 gives
				// C:\.
				URLKeywordList.Add("DRIVE", System.IO.Path.GetPathRoot(Environment.SystemDirectory));
				URLKeywordList.Add("R2", NativeWin32Calls.GetFormattedSize((long)objSystemDriveSpace.nCapacity));
				URLKeywordList.Add("R3", NativeWin32Calls.GetFormattedSize((long)objSystemDriveSpace.nFreeSpace));
				URLKeywordList.Add("TPS1", NativeWin32Calls.GetFormattedSize(objLastScanSettings.JunkPrivSize));
				URLKeywordList.Add("TPS4", NativeWin32Calls.GetFormattedSize(objLastScanSettings.JunkPrivSize));
				URLKeywordList.Add("TPS2", objLastScanSettings.JunkCount);
				URLKeywordList.Add("TPS3", objLastScanSettings.PrivacyCount);
				URLKeywordList.Add("TPS5", objLastScanSettings.DriverOutdatedCount);
				URLKeywordList.Add("TPS6", objScanStatus.IgnoredDrivers);
				URLKeywordList.Add("TPS7", objLastScanSettings.SecFileFolderCount);
				URLKeywordList.Add("TPS9", objLastScanSettings.SecRegistryCount);
				URLKeywordList.Add("TPS8", objLastScanSettings.RegCount);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in FillURLKeywordList Method", ex);
			}
			finally
			{
				objLastScanSettings = null;
				objSystemDriveSpace = null;
				objScanStatus = null;
			}
		}

		
	}
}
