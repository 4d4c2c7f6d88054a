/*
 * Keeps the general settings dialog's tri-state checkbox groups consistent and loads the scan
 * category choices into it. Two pairs of methods handle the startup-booster and speed-booster
 * groups on oSBScanSettings: one pushes a parent value down to six child flags, and the other
 * derives the parent (true, false, or null for mixed) from those children. A set of lookup and
 * setter helpers walks the nested LsSecSettings, LsDiskSettings, LsRegSettings and
 * LsDriverSettings collections to read or write the checked state of one section or sub-category.
 * InitiateSave rebuilds those collections and the per-scanner flag objects from the main window's
 * scanner relations, forces the parent groups on, syncs the children and closes the window. All
 * methods but InitiateCancel catch and log exceptions instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Base;
using BrileDor.SecBase;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
	public partial class GeneralSettingsViewModel : cBaseWindowModel
	{
		/// <summary>
		/// Pushes the startup-booster parent checkbox down to its six children. A null (mixed)
		/// parent counts as unchecked and is written back as false, so clicking a mixed parent
		/// clears the whole group. A true or false parent is copied straight to every child.
		/// Example: parent null makes the parent false and sets IsControl through IsDeepScan all to
		/// false.
		/// </summary>
		private void StartupBoosterStateControl(object? SomeParam)
		{
			try
			{
				bool CheckboxState = true;
				if (!oSBScanSettings.IsStartUpBoosterParentState.HasValue)
				{
					CheckboxState = false;
					oSBScanSettings.IsStartUpBoosterParentState = false;
				}
				else
				{
					CheckboxState = Convert.ToBoolean(oSBScanSettings.IsStartUpBoosterParentState);
				}
				// Only the visible Is* flags are set here; the paired b-prefixed flags filled by
				// InitiateSave are left as they were.
				oSBScanSettings.IsControl = CheckboxState;
				oSBScanSettings.IsFont = CheckboxState;
				oSBScanSettings.IsHelp = CheckboxState;
				oSBScanSettings.IsSharedDll = CheckboxState;
				oSBScanSettings.IsVirtualDevices = CheckboxState;
				oSBScanSettings.IsDeepScan = CheckboxState;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the UI representation: ", ex);
			}
		}

		/// <summary>
		/// Recomputes the startup-booster parent from its six children, the reverse of
		/// StartupBoosterStateControl. None checked gives false, all checked gives true, and
		/// anything in between gives null so the parent shows as mixed. Example: IsControl and
		/// IsFont true and the other four false: the negated OR test fails, the negated AND test
		/// passes, and the parent becomes null.
		/// </summary>
		private void StartupBoosterManuallyStateControl(object? SomeParam)
		{
			try
			{
				if (!(oSBScanSettings.IsControl || oSBScanSettings.IsFont || oSBScanSettings.IsHelp || oSBScanSettings.IsSharedDll || oSBScanSettings.IsVirtualDevices || oSBScanSettings.IsDeepScan))
				{
					oSBScanSettings.IsStartUpBoosterParentState = false;
				}
				else if (!(oSBScanSettings.IsControl && oSBScanSettings.IsFont && oSBScanSettings.IsHelp && oSBScanSettings.IsSharedDll && oSBScanSettings.IsVirtualDevices && oSBScanSettings.IsDeepScan))
				{
					// Reached only when at least one child is set but not all six.
					oSBScanSettings.IsStartUpBoosterParentState = null;
				}
				else
				{
					oSBScanSettings.IsStartUpBoosterParentState = true;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the UI representation: ", ex);
			}
		}

		/// <summary>
		/// Same push-down as StartupBoosterStateControl, but for the IsSystemStartupUser parent and
		/// its six children: a null parent becomes false and is stored back, then that value goes
		/// to each child.
		/// </summary>
		private void SpeedBoosterStateControl(object? SomeParam)
		{
			try
			{
				bool CheckboxState = true;
				if (!oSBScanSettings.IsSystemStartupUser.HasValue)
				{
					CheckboxState = false;
					oSBScanSettings.IsSystemStartupUser = false;
				}
				else
				{
					CheckboxState = Convert.ToBoolean(oSBScanSettings.IsSystemStartupUser);
				}
				oSBScanSettings.IsCurrentUser = CheckboxState;
				oSBScanSettings.IsFileTypeSoftwarePath = CheckboxState;
				oSBScanSettings.IsStartMenuAndShortcuts = CheckboxState;
				oSBScanSettings.IsSystemStartup = CheckboxState;
				oSBScanSettings.IsSoundCard = CheckboxState;
				oSBScanSettings.IsAddRemoveProgram = CheckboxState;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the UI representation: ", ex);
			}
		}

		/// <summary>
		/// Derives IsSystemStartupUser from its six children with the same none/some/all rule,
		/// giving false, null or true.
		/// </summary>
		private void SpeedBoosterManuallyStateControl(object? SomeParam)
		{
			try
			{
				if (!(oSBScanSettings.IsCurrentUser || oSBScanSettings.IsFileTypeSoftwarePath || oSBScanSettings.IsStartMenuAndShortcuts || oSBScanSettings.IsSystemStartup || oSBScanSettings.IsSoundCard || oSBScanSettings.IsAddRemoveProgram))
				{
					oSBScanSettings.IsSystemStartupUser = false;
				}
				else if (!(oSBScanSettings.IsCurrentUser && oSBScanSettings.IsFileTypeSoftwarePath && oSBScanSettings.IsStartMenuAndShortcuts && oSBScanSettings.IsSystemStartup && oSBScanSettings.IsSoundCard && oSBScanSettings.IsAddRemoveProgram))
				{
					oSBScanSettings.IsSystemStartupUser = null;
				}
				else
				{
					oSBScanSettings.IsSystemStartupUser = true;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the UI representation: ", ex);
			}
		}

		/// <summary>
		/// Returns the checked state of one sub-category inside one security section.
		/// Enumerable.All acts as a plain loop here: every lambda returns true, so every section
		/// and every member is visited and nothing stops early. If several members match, the last
		/// one with a value wins. No match, a null list, or a null IsChecked all leave the result
		/// false.
		/// </summary>
		private bool SecurityShouldScanState(eBaseSections oSectionType, eSecScanType oCategoryType)
		{
			bool EnableState = false;
			try
			{
				if (LsSecSettings != null)
				{
					LsSecSettings.All((SecSettings) =>
					{
						if (oSectionType == SecSettings.ParentBaseSection && SecSettings.Members != null)
						{
							// The inner All's result becomes the outer lambda's return value; it
							// is always true, so the outer walk goes on to the next section.
							return SecSettings.Members!.All((SecSubCatagory) =>
							{
								if (oCategoryType == SecSubCatagory.Item.SecSubCatagory && SecSubCatagory.IsChecked.HasValue)
								{
									EnableState = SecSubCatagory.IsChecked!.Value;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to find the state of the category with the matching id: ", ex);
			}
			return EnableState;
		}

		/// <summary>
		/// Sets IsChecked on every member of the matching section whose sub-category equals
		/// oCategoryType. ShouldCheck may be null, which leaves the member in the mixed state.
		/// Sections with null Members are skipped.
		/// </summary>
		private void ChangeSecurityCategoryState(eBaseSections oSectionType, eSecScanType oCategoryType, bool? ShouldCheck)
		{
			try
			{
				if (LsSecSettings != null)
				{
					LsSecSettings.All((SecSettings) =>
					{
						if (oSectionType == SecSettings.ParentBaseSection && SecSettings.Members != null)
						{
							return SecSettings.Members!.All((SecSubCatagory) =>
							{
								if (oCategoryType == SecSubCatagory.Item.SecSubCatagory)
								{
									SecSubCatagory.IsChecked = ShouldCheck;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the category with the matching id: ", ex);
			}
		}

		/// <summary>
		/// Reads the section-level IsChecked of the disk entry whose ParentBaseSection matches, and
		/// the last match wins. There is no HasValue test here: a null IsChecked on a matching
		/// entry throws InvalidOperationException, which lands in the catch, and the method returns
		/// whatever EnableState held at that point.
		/// </summary>
		private bool DiskScannerShouldScanState(eBaseSections oSectionType)
		{
			bool EnableState = false;
			try
			{
				if (LsDiskSettings != null)
				{
					LsDiskSettings.All((DiskSettings) =>
					{
						if (oSectionType == DiskSettings.ParentBaseSection)
						{
							EnableState = DiskSettings.IsChecked!.Value;
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to find the state of the category with the matching id: ", ex);
			}
			return EnableState;
		}

		/// <summary>
		/// Disk sub-category lookup with the same full-walk pattern as SecurityShouldScanState.
		/// Null IsChecked values are skipped, and the result is false if nothing matches.
		/// </summary>
		private bool DiskScannerShortcutsShouldScanState(eBaseSections oSectionType, eSubTypes oCategoryType)
		{
			bool EnableState = false;
			try
			{
				if (LsDiskSettings != null)
				{
					LsDiskSettings.All((DiskSettings) =>
					{
						if (oSectionType == DiskSettings.ParentBaseSection && DiskSettings.Members != null)
						{
							return DiskSettings.Members!.All((DiskSubSettings) =>
							{
								if (oCategoryType == DiskSubSettings.Item.SubCatagory && DiskSubSettings.IsChecked.HasValue)
								{
									EnableState = DiskSubSettings.IsChecked.Value;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to find the state of the category with the matching id: ", ex);
			}
			return EnableState;
		}

		/// <summary>
		/// Writes ShouldCheck to each matching disk sub-category. The parameter is nullable but is
		/// unwrapped with .Value, so a null ShouldCheck throws at the first match and is logged,
		/// and no later members are changed.
		/// </summary>
		private void ChangeDiskScannerShortcutsCategoryState(eBaseSections oSectionType, eSubTypes oCategoryType, bool? ShouldCheck)
		{
			try
			{
				if (LsDiskSettings != null)
				{
					LsDiskSettings.All((DiskSettings) =>
					{
						if (oSectionType == DiskSettings.ParentBaseSection && DiskSettings.Members != null)
						{
							return DiskSettings.Members!.All((DiskSubSettings) =>
							{
								if (oCategoryType == DiskSubSettings.Item.SubCatagory)
								{
									DiskSubSettings.IsChecked = ShouldCheck!.Value;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the category with the matching id: ", ex);
			}
		}

		/// <summary>
		/// Reads a registry section's own IsChecked, not its members' values. Entries with a null
		/// value are passed over, and the last matching entry with a value decides the result.
		/// </summary>
		private bool RegistryScanStateControl(eBaseSections oSectionType)
		{
			bool EnableState = false;
			try
			{
				if (LsRegSettings != null)
				{
					LsRegSettings.All((RegSettings) =>
					{
						if (oSectionType == RegSettings.ParentBaseSection && RegSettings.IsChecked.HasValue)
						{
							EnableState = RegSettings.IsChecked!.Value;
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to find the state of the category with the matching id: ", ex);
			}
			return EnableState;
		}

		/// <summary>
		/// Registry sub-category lookup with the same rules as the other sub-category readers: a
		/// full walk, the last valued match wins, and the default is false.
		/// </summary>
		private bool RegistryScanSubCategoryStateControl(eBaseSections oSectionType, eSubTypes oCategoryType)
		{
			bool EnableState = false;
			try
			{
				if (LsRegSettings != null)
				{
					LsRegSettings.All((RegSettings) =>
					{
						if (oSectionType == RegSettings.ParentBaseSection && RegSettings.Members != null)
						{
							return RegSettings.Members!.All((SubSettings) =>
							{
								if (SubSettings.Item.SubCatagory == oCategoryType && SubSettings.IsChecked.HasValue)
								{
									EnableState = SubSettings.IsChecked.Value;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to find the state of the category with the matching id: ", ex);
			}
			return EnableState;
		}

		/// <summary>
		/// Assigns ShouldCheck, null included, to each matching registry sub-category of the
		/// matching section.
		/// </summary>
		private void SetRegistryScanSubCategoryStateControl(eBaseSections oSectionType, eSubTypes oCategoryType, bool? ShouldCheck)
		{
			try
			{
				if (LsRegSettings != null)
				{
					LsRegSettings.All((RegSettings) =>
					{
						if (oSectionType == RegSettings.ParentBaseSection && RegSettings.Members != null)
						{
							return RegSettings.Members!.All((SubSettings) =>
							{
								if (SubSettings.Item.SubCatagory == oCategoryType)
								{
									SubSettings.IsChecked = ShouldCheck;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the category with the matching id: ", ex);
			}
		}

		/// <summary>
		/// Driver sub-category lookup. A member's IsChecked is unwrapped without a HasValue test,
		/// so a null on a matching member throws, and the catch returns the value found so far.
		/// </summary>
		private bool DriverScannerDriverStateControl(eBaseSections oSectionType, eSubTypes oCategoryType)
		{
			bool EnableState = false;
			try
			{
				if (LsDriverSettings != null)
				{
					LsDriverSettings.All((DriverSettings) =>
					{
						if (oSectionType == DriverSettings.ParentBaseSection && DriverSettings.Members != null)
						{
							return DriverSettings.Members!.All((DriverSubSettings) =>
							{
								if (oCategoryType == DriverSubSettings.Item.SubCatagory)
								{
									EnableState = DriverSubSettings.IsChecked!.Value;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to find the state of the category with the matching id: ", ex);
			}
			return EnableState;
		}

		/// <summary>
		/// Sets the matching driver sub-categories. ShouldCheck is a plain bool here, so this
		/// setter can only check or uncheck and never marks a member as mixed.
		/// </summary>
		private void ChangeDriverScannerDriverCategoryState(eBaseSections oSectionType, eSubTypes oCategoryType, bool ShouldCheck)
		{
			try
			{
				if (LsDriverSettings != null)
				{
					LsDriverSettings.All((DriverSettings) =>
					{
						if (oSectionType == DriverSettings.ParentBaseSection && DriverSettings.Members != null)
						{
							return DriverSettings.Members!.All((DriverSubSettings) =>
							{
								if (oCategoryType == DriverSubSettings.Item.SubCatagory)
								{
									DriverSubSettings.IsChecked = ShouldCheck;
								}
								return true;
							});
						}
						return true;
					});
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Unable to change the state of the category with the matching id: ", ex);
			}
		}

		private void InitiateCancel(object? SomeParam)
		{
			// Closes the settings window; nothing is saved.
			Window_Close(cCurrentWindow);
		}

		/// <summary>
		/// Reloads every settings collection and scanner flag object from the main window's scanner
		/// category relations, applies the fixed parent states below, syncs the child checkboxes
		/// and closes the window. Any exception is logged and the window stays open, because
		/// Window_Close is the last step in the try. This includes a failed cast of the main window
		/// reference or of its DataContext.
		/// </summary>
		private void InitiateSave(object? SomeParam)
		{
			try
			{
				// The relation list is copied into a new List so the queries below work on a
				// snapshot; the Scan_Type_Results items themselves are the same objects, not
				// copies.
				List<Scan_Type_Results> lscanner = new List<Scan_Type_Results>(((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference!).DataContext).oMainScanner.LsCatagory_Relations);
				// Builds one SettingsModel per main category other than malware protection.
				// DistinctBy keeps the first relation of each category, so that relation's
				// description and SelectedState stand for the whole category.
				LsSecSettings = new ObservableCollection<SettingsModel>(from m in lscanner.Where((Scan_Type_Results m) => m.MainCatagory != eBaseSections.Item_Malware_Protection).DistinctBy((Scan_Type_Results m) => m.MainCatagory)
					select new SettingsModel
					{
						ParentBaseSection = m.MainCatagory,
						Header = GetScanSettingsName(m.MainCatagory),
						SectionDescription = m.qDescription,
						ParentBaseSectionState = m.SelectedState
					});
				// Each of this and the next two collections filters to a single category, so each
				// holds at most one entry, built from the first relation of that category.
				LsDiskSettings = new ObservableCollection<SettingsModel>(from m in lscanner.Where((Scan_Type_Results m) => m.MainCatagory == eBaseSections.Item_Disk_Speedup).DistinctBy((Scan_Type_Results m) => m.MainCatagory)
					select new SettingsModel
					{
						ParentBaseSection = m.MainCatagory,
						Header = GetScanSettingsName(m.MainCatagory),
						SectionDescription = m.qDescription,
						ParentBaseSectionState = m.SelectedState
					});
				LsRegSettings = new ObservableCollection<SettingsModel>(from m in lscanner.Where((Scan_Type_Results m) => m.MainCatagory == eBaseSections.Item_System_Boost).DistinctBy((Scan_Type_Results m) => m.MainCatagory)
					select new SettingsModel
					{
						ParentBaseSection = m.MainCatagory,
						Header = GetScanSettingsName(m.MainCatagory),
						SectionDescription = m.qDescription,
						ParentBaseSectionState = m.SelectedState
					});
				LsDriverSettings = new ObservableCollection<SettingsModel>(from m in lscanner.Where((Scan_Type_Results m) => m.MainCatagory == eBaseSections.Item_Driver_Integration).DistinctBy((Scan_Type_Results m) => m.MainCatagory)
					select new SettingsModel
					{
						ParentBaseSection = m.MainCatagory,
						Header = GetScanSettingsName(m.MainCatagory),
						SectionDescription = m.qDescription,
						ParentBaseSectionState = m.SelectedState
					});
				// For each subtype only the first relation counts, because of DistinctBy. Each
				// visible flag gets SelectedState and its paired b-flag gets the opposite. Subtypes not
				// listed in the switch are ignored.
				lscanner.Where((Scan_Type_Results m) => m.MainCatagory == eBaseSections.Item_Malware_Protection).DistinctBy((Scan_Type_Results m) => m.SubCatagory).All(delegate(Scan_Type_Results st)
				{
					switch (st.SubCatagory)
					{
					case eSubTypes.Web_browser_and_files:
						oMPScanSettings.IsWebBrowserAndFilesState = st.SelectedState;
						oMPScanSettings.bIsWebBrowserAndFilesState = !st.SelectedState;
						break;
					case eSubTypes.Root_kits:
						oMPScanSettings.IsRootKitsState = st.SelectedState;
						oMPScanSettings.bIsRootKitsState = !st.SelectedState;
						break;
					case eSubTypes.Worms:
						oMPScanSettings.IsWormsState = st.SelectedState;
						oMPScanSettings.bIsWormsState = !st.SelectedState;
						break;
					case eSubTypes.Processes_and_services:
						oMPScanSettings.IsProcessesAndServiceKitsState = st.SelectedState;
						oMPScanSettings.bIsProcessesAndServiceKitsState = !st.SelectedState;
						break;
					case eSubTypes.System_properties:
						oMPScanSettings.IsSystemPropertiesState = st.SelectedState;
						oMPScanSettings.bIsSystemPropertiesState = !st.SelectedState;
						break;
					}
					return true;
				});
				// Disk speedup relations: Main and Private set only the junk and privacy parent
				// flags, which have no inverse partner. Every other listed subtype sets its flag
				// and the opposite b-flag.
				lscanner.Where((Scan_Type_Results m) => m.MainCatagory == eBaseSections.Item_Disk_Speedup).DistinctBy((Scan_Type_Results m) => m.SubCatagory).All(delegate(Scan_Type_Results st)
				{
					switch (st.SubCatagory)
					{
					case eSubTypes.Main:
						oDSScanSettings.IsJunkParentState = st.SelectedState;
						break;
					case eSubTypes.Main_System:
						oDSScanSettings.IsSystemJunkState = st.SelectedState;
						oDSScanSettings.bIsSystemJunkState = !st.SelectedState;
						break;
					case eSubTypes.Main_Advanced:
						oDSScanSettings.IsAdvancedJunkState = st.SelectedState;
						oDSScanSettings.bIsAdvancedJunkState = !st.SelectedState;
						break;
					case eSubTypes.Main_Third_Party:
						oDSScanSettings.IsThirdPartyJunkState = st.SelectedState;
						oDSScanSettings.bIsThirdPartyJunkState = !st.SelectedState;
						break;
					case eSubTypes.Private:
						oDSScanSettings.IsPrivacyParentState = st.SelectedState;
						break;
					case eSubTypes.Private_IE:
						oDSScanSettings.IsIEHistoryState = st.SelectedState;
						oDSScanSettings.bIsIEHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_Chrome:
						oDSScanSettings.IsChromeHistoryState = st.SelectedState;
						oDSScanSettings.bIsChromeHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_FireFox:
						oDSScanSettings.IsFireFoxHistoryState = st.SelectedState;
						oDSScanSettings.bIsFireFoxHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_Opera:
						oDSScanSettings.IsOperaHistoryState = st.SelectedState;
						oDSScanSettings.bIsOperaHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_Operagx:
						oDSScanSettings.IsOperaGXHistoryState = st.SelectedState;
						oDSScanSettings.bIsOperaGXHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_Brave:
						oDSScanSettings.IsBraveHistoryState = st.SelectedState;
						oDSScanSettings.bIsBraveHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_Edge:
						oDSScanSettings.IsEdgeHistoryState = st.SelectedState;
						oDSScanSettings.bIsEdgeHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_Waterfox:
						oDSScanSettings.IsWaterFoxHistoryState = st.SelectedState;
						oDSScanSettings.bIsWaterFoxHistoryState = !st.SelectedState;
						break;
					case eSubTypes.Private_DockerDesktop:
						oDSScanSettings.IsDockerDesktopHistoryState = st.SelectedState;
						oDSScanSettings.bIsDockerDesktopHistoryState = !st.SelectedState;
						break;
					}
					return true;
				});
				// System boost relations: Main and User feed the two parent checkboxes, and the
				// ten other listed subtypes feed child flags and their inverted b-flags.
				// IsDeepScan and IsCurrentUser get no value from this loop.
				lscanner.Where((Scan_Type_Results m) => m.MainCatagory == eBaseSections.Item_System_Boost).DistinctBy((Scan_Type_Results m) => m.SubCatagory).All(delegate(Scan_Type_Results st)
				{
					switch (st.SubCatagory)
					{
					case eSubTypes.Main:
						oSBScanSettings.IsStartUpBoosterParentState = st.SelectedState;
						break;
					case eSubTypes.Shared_DLL:
						oSBScanSettings.IsSharedDll = st.SelectedState;
						oSBScanSettings.bIsSharedDll = !st.SelectedState;
						break;
					case eSubTypes.Control:
						oSBScanSettings.IsControl = st.SelectedState;
						oSBScanSettings.bIsControl = !st.SelectedState;
						break;
					case eSubTypes.Help:
						oSBScanSettings.IsHelp = st.SelectedState;
						oSBScanSettings.bIsHelp = !st.SelectedState;
						break;
					case eSubTypes.Font:
						oSBScanSettings.IsFont = st.SelectedState;
						oSBScanSettings.bIsFont = !st.SelectedState;
						break;
					case eSubTypes.VirtualDev:
						oSBScanSettings.IsVirtualDevices = st.SelectedState;
						oSBScanSettings.bIsVirtualDevices = !st.SelectedState;
						break;
					case eSubTypes.User:
						oSBScanSettings.IsSystemStartupUser = st.SelectedState;
						break;
					case eSubTypes.User_FileTypes:
						oSBScanSettings.IsFileTypeSoftwarePath = st.SelectedState;
						oSBScanSettings.bIsFileTypeSoftwarePath = !st.SelectedState;
						break;
					case eSubTypes.User_Menu:
						oSBScanSettings.IsStartMenuAndShortcuts = st.SelectedState;
						oSBScanSettings.bIsStartMenuAndShortcuts = !st.SelectedState;
						break;
					case eSubTypes.User_Startup:
						oSBScanSettings.IsSystemStartup = st.SelectedState;
						oSBScanSettings.bIsSystemStartup = !st.SelectedState;
						break;
					case eSubTypes.User_Programs:
						oSBScanSettings.IsSoundCard = st.SelectedState;
						oSBScanSettings.bIsSoundCard = !st.SelectedState;
						break;
					case eSubTypes.Main_Program:
						oSBScanSettings.IsAddRemoveProgram = st.SelectedState;
						oSBScanSettings.bIsAddRemoveProgram = !st.SelectedState;
						break;
					}
					return true;
				});
				// Driver relations: Main sets the scan-all parent flag, and the five driver
				// subtypes each set their flag and its Inverted partner.
				lscanner.Where((Scan_Type_Results m) => m.MainCatagory == eBaseSections.Item_Driver_Integration).DistinctBy((Scan_Type_Results m) => m.SubCatagory).All(delegate(Scan_Type_Results st)
				{
					switch (st.SubCatagory)
					{
					case eSubTypes.Main:
						oDriverScanSetting.IsScanAllSystemDrivers = st.SelectedState;
						break;
					case eSubTypes.Driver_Critical:
						oDriverScanSetting.IsCritical = st.SelectedState;
						oDriverScanSetting.IsCriticalInverted = !st.SelectedState;
						break;
					case eSubTypes.Driver_Drive_Space:
						oDriverScanSetting.IsDriveSpace = st.SelectedState;
						oDriverScanSetting.IsDriveSpaceInverted = !st.SelectedState;
						break;
					case eSubTypes.Driver_OutOfDate:
						oDriverScanSetting.IsOutOfDate = st.SelectedState;
						oDriverScanSetting.IsOutOfDateInverted = !st.SelectedState;
						break;
					case eSubTypes.Driver_Missing:
						oDriverScanSetting.IsMissing = st.SelectedState;
						oDriverScanSetting.IsMissingInverted = !st.SelectedState;
						break;
					case eSubTypes.Driver_Update_All:
						oDriverScanSetting.IsUpdateAll = st.SelectedState;
						oDriverScanSetting.IsUpdateAllInverted = !st.SelectedState;
						break;
					}
					return true;
				});
				// These assignments run after the loops, so they replace any parent value the
				// relations supplied. For example, a Main disk relation with SelectedState false
				// still ends with IsJunkParentState true.
				oMPScanSettings.IsWebBrowserAndFilesState = true;
				oMPScanSettings.IsSystemPropertiesState = true;
				oDSScanSettings.IsJunkParentState = true;
				oDSScanSettings.IsPrivacyParentState = true;
				oSBScanSettings.IsStartUpBoosterParentState = true;
				oSBScanSettings.IsSystemStartupUser = true;
				oDriverScanSetting.IsScanAllSystemDrivers = true;
				SetMalwareBrowserFilesParentState(null);
				SetMalwaresystemPropertiesParentState(null);
				SetDiskUtilitySubOptionParentCheckBox(null);
				SetDiskUtilityPrivacySubOptionParentCheckBox(null);
				// With both booster parents now true, these two calls set all twelve of their
				// child flags to true, replacing the values loaded above. The b-prefixed flags
				// keep the inverses of the loaded values.
				StartupBoosterStateControl(null);
				SpeedBoosterStateControl(null);
				Window_Close(cCurrentWindow);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("General Settings error: ", ex);
			}
		}
	}
}
