/*
 * Copies the scan, driver and malware options between this view model's bound properties and the
 * shared settings object in GlobalObjects.GENERAL_SETTINGS, in both directions. Saving scan
 * options first pushes each checkbox flag into the per-section settings lists. It then flattens
 * those lists into Scan_Type_Results records and stores them only when at least one record is
 * selected; otherwise it restores the stored choices. Saving driver options validates both folder
 * paths before anything is written, and then also saves the malware options. Every method catches
 * its own exceptions and logs them, and the two save methods also show an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JALVEMEX.Model.UC;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using BrileDor.SecBase;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
	public partial class GeneralSettingsViewModel : cBaseWindowModel
	{
		/// <summary>
		/// The isDefault flag only picks which message text the dialogs show. It does not change
		/// what is collected or saved.
		/// </summary>
		private void SaveScanSettings(bool isDefault)
		{
			List<BrileDor.Base.Scan_Type_Results> list = null;
			try
			{
				list = new List<BrileDor.Base.Scan_Type_Results>();
				// These SetXScanOption calls must run before the flattening below. They copy the
				// current checkbox flags into the items of the settings lists, and the records are
				// built from those items, so skipping them would save stale selections.
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Browsers, BrileDor.SecBase.eSecScanType.FireFoxExtensions, oMPScanSettings.IsFirefoxFiles);
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Browsers, BrileDor.SecBase.eSecScanType.ChromeExtensions, oMPScanSettings.IsChromeFiles);
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Browsers, BrileDor.SecBase.eSecScanType.IEUrls, oMPScanSettings.IsIEUrls);
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Filefolder, BrileDor.SecBase.eSecScanType.Files, oMPScanSettings.IsFilesFolders);
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Registry, BrileDor.SecBase.eSecScanType.RegKeyVal, oMPScanSettings.IsSystemRegistry);
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Registry, BrileDor.SecBase.eSecScanType.Softwares, oMPScanSettings.IsSoftwareEntries);
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Startup, BrileDor.SecBase.eSecScanType.Startuptasks, oMPScanSettings.IsStartupItems);
				SetSecurityScanOption(BrileDor.Base.eBaseSections.Security_Services, BrileDor.SecBase.eSecScanType.Services, oMPScanSettings.IsSuspiciousWindowsService);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Junk_Cleaner, BrileDor.Base.eSubTypes.Disk_LogFilesActivityTrace, oDSScanSettings.IsJunkLogFiles);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Junk_Cleaner, BrileDor.Base.eSubTypes.Disk_TempFiles, oDSScanSettings.IsJunkTemporaryFiles);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Junk_Cleaner, BrileDor.Base.eSubTypes.Disk_ThumbCache, oDSScanSettings.IsJunkThumbnail);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Junk_Cleaner, BrileDor.Base.eSubTypes.Disk_WPFFont, oDSScanSettings.IsJunkWPFFont);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Privacy_Cleaner, BrileDor.Base.eSubTypes.Disk_CGTrace, oDSScanSettings.IsPrivacyChrome);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Privacy_Cleaner, BrileDor.Base.eSubTypes.Disk_FFTrace, oDSScanSettings.IsPrivacyMozilla);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Privacy_Cleaner, BrileDor.Base.eSubTypes.Disk_IETrace, oDSScanSettings.IsPrivacyIE);
				SetDiskScanOption(BrileDor.Base.eBaseSections.Disk_Privacy_Cleaner, BrileDor.Base.eSubTypes.Disk_System, oDSScanSettings.IsPrivacySyatemTraces);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_System, BrileDor.Base.eSubTypes.Control, oSBScanSettings.IsControl);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_System, BrileDor.Base.eSubTypes.Font, oSBScanSettings.IsFont);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_System, BrileDor.Base.eSubTypes.Help, oSBScanSettings.IsHelp);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_System, BrileDor.Base.eSubTypes.Shared, oSBScanSettings.IsSharedDll);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_System, BrileDor.Base.eSubTypes.VirtualDev, oSBScanSettings.IsVirtualDevices);
				// This DeepScan is a registry subtype in the Reg_System section. It is separate
				// from the malware IsDeepScan flag handled further down.
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_System, BrileDor.Base.eSubTypes.DeepScan, oSBScanSettings.IsDeepScan);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_Software_FileHistory, BrileDor.Base.eSubTypes.CurrentUser, oSBScanSettings.IsCurrentUser);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_Software_FileHistory, BrileDor.Base.eSubTypes.FileType_SoftwarePath, oSBScanSettings.IsFileTypeSoftwarePath);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_Software_FileHistory, BrileDor.Base.eSubTypes.StartMenu_Shortcuts, oSBScanSettings.IsStartMenuAndShortcuts);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_Start_uninstall, BrileDor.Base.eSubTypes.Startup, oSBScanSettings.IsSystemStartup);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_Start_uninstall, BrileDor.Base.eSubTypes.SoundStart, oSBScanSettings.IsSoundCard);
				SetRegistryScanOption(BrileDor.Base.eBaseSections.Reg_Start_uninstall, BrileDor.Base.eSubTypes.Uninstall, oSBScanSettings.IsAddRemoveProgram);
				SetDriverScanOption(BrileDor.Base.eBaseSections.Driver_Scan_System, BrileDor.Base.eSubTypes.Driver_Scan, oDriverScanSetting.IsScanAllSystemDrivers);
				// Every member of every group in LsSecSettings becomes one record. Security
				// records are the only ones that also carry SecSubCatagory.
				list.AddRange((from lst in LsSecSettings.SelectMany((SettingsModel ls) => ls.Members)
					select new BrileDor.Base.Scan_Type_Results
					{
						MainCatagory = lst.Item.MainCatagory,
						SubCatagory = lst.Item.SubCatagory,
						SecSubCatagory = lst.Item.SecSubCatagory,
						SelectedState = lst.Item.SelectedState
					}).ToList());
				// Disk, registry and driver members are flattened the same way. Their records
				// leave SecSubCatagory at its default.
				list.AddRange((from lst in LsDiskSettings.SelectMany((SettingsModel ls) => ls.Members)
					select new BrileDor.Base.Scan_Type_Results
					{
						MainCatagory = lst.Item.MainCatagory,
						SubCatagory = lst.Item.SubCatagory,
						SelectedState = lst.Item.SelectedState
					}).ToList());
				list.AddRange((from lst in LsRegSettings.SelectMany((SettingsModel ls) => ls.Members)
					select new BrileDor.Base.Scan_Type_Results
					{
						MainCatagory = lst.Item.MainCatagory,
						SubCatagory = lst.Item.SubCatagory,
						SelectedState = lst.Item.SelectedState
					}).ToList());
				list.AddRange((from lst in LsDriverSettings.SelectMany((SettingsModel ls) => ls.Members)
					select new BrileDor.Base.Scan_Type_Results
					{
						MainCatagory = lst.Item.MainCatagory,
						SubCatagory = lst.Item.SubCatagory,
						SelectedState = lst.Item.SelectedState
					}).ToList());
				// The settings are stored only if at least one record, from any section, has
				// SelectedState true. For example, if every option in all four lists is unchecked,
				// the count is 0 and the else branch runs instead of saving.
				if (list.Count((BrileDor.Base.Scan_Type_Results lst) => lst.SelectedState) > 0)
				{
					// When SetScanSettings returns false, a failure dialog is shown. The view
					// keeps the user's unsaved choices.
					if (GlobalObjects.GENERAL_SETTINGS.SetScanSettings(list))
					{
						cDialogNotifier.InformDialog(StringLoader.GetString("T+07ihUIaiiRIGaK0#koq2kz qw!F+\u003c"), isDefault ? StringLoader.GetString("r+07ihUIaiiU0rnXdiixWi8wioifowtiiajYiia;VibD/i6kInRFsXMrXo7ZobwpwYi+cai9eBSico6Cijl0}=") : StringLoader.GetString("r'07ihUIaiiU0rnXdiixWi8wioifowtiiajYiia;VibD/i6kInRFsXMrXo7ZobwpwYi+cai9dBSico6Cijl0}="), MessageDialogType.OK, cCurrentWindow);
					}
					else
					{
						cDialogNotifier.InformDialog(StringLoader.GetString("H'07ihUIaiiq@EiiSg@nviiM/M9x/c4viinieJohK~zuADdriKeqcnQsanbjvig=x\u007fiiI7MXwfD.VdD>"), isDefault ? StringLoader.GetString("a<07ihUIaiiq@EiiSg@nviiM/M9x/c4viinieJohK~zuADdriKeqcnQsanbjvig=x\u007fiiI7MXwfD.VdD>") : StringLoader.GetString("\"'07ihUIaiiq@EiiSg@nviiM/M9x/c4viinieJohK~zuADdriKeqcnQsanbjvig=x\u007fiiI7MXwfD.VdD>"), MessageDialogType.OK, cCurrentWindow);
					}
				}
				else
				{
					// An all-unchecked selection is rejected by restoring the stored state, and
					// the order of these calls matters. The global settings are reloaded first, so
					// that LoadScanSettings(false) rebuilds the view from the stored values rather
					// than from the discarded ones.
					GlobalObjects.GENERAL_SETTINGS.LoadScanSettings();
					LoadScanSettings(false);
					cDialogNotifier.InformDialog(StringLoader.GetString("xn07ihUIaiiXUmT.rrDJ3HiiIiiw5ix@ihiiLgivkvff@g+08;"), StringLoader.GetString("w:07ihUIaiiXUmT.rrDJ3HiiIiiw5ix@ihiiLgivkvff@g08+<"), MessageDialogType.OK, cCurrentWindow);
				}
				return;
			}
			catch (Exception ex)
			{
				cDialogNotifier.InformDialog(StringLoader.GetString("4i07ihUIaiiC3pfH||d/2in$ihi7+x\u003c"), isDefault ? StringLoader.GetString("m307ihUIaiiC3pfH||d/2in$ihilt+e?#i{n7Dgh4aT<") : StringLoader.GetString("L%07ihUIaiiC3pfH||d/2in$ihilt+e?#i{n7Dgh4aT"), MessageDialogType.OK, cCurrentWindow);
				GlobalObjects.AppLogger.LogException("JUi9qH.d:$9g0-eFi/88..ZSZe3?iQi08+P", ex);
				return;
			}
			finally
			{
				list = null;
			}
		}

		/// <summary>
		/// Fills the three malware flags from the shared settings object. LoadDriverSettings calls
		/// this, so the malware options load together with the driver tab.
		/// </summary>
		private void LoadMalwareSettings()
		{
			try
			{
				IsSkipOneDrive = GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsSkipOneDrive;
				IsQuickScan = GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsQuickScan;
				IsDeepScan = GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsDeepScan;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("\u007f<9s;+qFtiN~iR9qH.\u007f?iv+hvhuiN~:h=<8?<", ex);
			}
		}

		/// <summary>
		/// Writes the bound flags into the shared oMalwareSettings object and then hands that same
		/// object to SetMalwareSettings to persist it. SaveDriverSettings calls this after the
		/// driver settings are stored.
		/// </summary>
		private void SaveMalwareSettings()
		{
			try
			{
				GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsSkipOneDrive = IsSkipOneDrive;
				GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsQuickScan = IsQuickScan;
				GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsDeepScan = IsDeepScan;
				GlobalObjects.GENERAL_SETTINGS.SetMalwareSettings(GlobalObjects.GENERAL_SETTINGS.oMalwareSettings);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("xi1szysiR8qminjpriyxni\u007fmi\u007fxnw2=n08+>'", ex);
			}
		}

		/// <summary>
		/// The defaults are skip OneDrive on, quick scan on and deep scan off. They are set on both
		/// the bound properties and the shared object, so the view and the stored settings match
		/// without a reload.
		/// </summary>
		private void ResetMalwareSettings()
		{
			try
			{
				IsSkipOneDrive = true;
				IsQuickScan = true;
				IsDeepScan = false;
				GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsSkipOneDrive = true;
				GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsQuickScan = true;
				GlobalObjects.GENERAL_SETTINGS.oMalwareSettings.IsDeepScan = false;
				GlobalObjects.GENERAL_SETTINGS.SetMalwareSettings(GlobalObjects.GENERAL_SETTINGS.oMalwareSettings);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("\u00023;3\\j$3*)x$[.11iv+e\u007f;Uj{0;$d5T'", ex);
			}
		}

		/// <summary>
		/// SelectQuickScan and SelectDeepScan keep the two scan flags mutually exclusive, like a
		/// radio pair. They change only view state; nothing is persisted until SaveMalwareSettings
		/// runs.
		/// </summary>
		private void SelectQuickScan(object parameter)
		{
			try
			{
				IsQuickScan = true;
				IsDeepScan = false;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("\u007f5!:3.6k7)fR3H2biiPiiv9hk+}H+iNi95023r?2ip~i=?", ex);
			}
		}

		private void SelectDeepScan(object parameter)
		{
			try
			{
				IsDeepScan = true;
				IsQuickScan = false;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("\u00004;3\\j$2*)x$5o9x?i+ji~zzyxji>8a2-}8iNi950\u007ff", ex);
			}
		}

		/// <summary>
		/// One call fills the whole driver panel: both folder paths, the three option flags and,
		/// through LoadMalwareSettings, the malware flags.
		/// </summary>
		private void LoadDriverSettings()
		{
			try
			{
				DownloadFolderLoc = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder;
				BackupFolderLoc = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder;
				IsCreateSystemRestore = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateSystemRestore;
				IsCreateDriversBackup = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup;
				IsAccelerateDownload = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsAccelerateDownloadSpeed;
				LoadMalwareSettings();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("\u007fj+z\u007fos<7|;3\u007f}8ig/@Xx_\u007f}}i8/8Mi|f?Ux/4@v=@", ex);
			}
		}

		/// <summary>
		/// Four checks run in this order: empty download path, empty backup path, missing download
		/// folder, missing backup folder. The first one that fails shows its dialog and returns
		/// before any setting is written.
		/// </summary>
		private void SaveDriverSettings(object parameter)
		{
			try
			{
				// Because of Trim, a path made only of spaces counts as empty. If
				// DownloadFolderLoc is null, Trim throws, and the catch block shows the generic
				// failure dialog instead.
				if (DownloadFolderLoc.Trim().Length <= 0)
				{
					cDialogNotifier.InformDialog(StringLoader.GetString("\u007f|4\u007f<~234z\u007f\u007f3E \u0080v|z\u007f@2a|ldT02=pT"), string.Format(StringLoader.GetString("PqoziKiZ:g[ziioMh+(+x/i?i9iN+\\hiNM]z6iMNi ))i,?~/96oKms/Xi%N9wvj/zgglm,+xw|{}i;g-fiz&i2yeAG+iDb*Ly?AG+iCbiioMh)\u0080.i$?med;%N10\u00808.Gi6#i;G-[zkw/Ji/XlQkNsTk9}i+N7r{M:0i+Nq]z{ci.N924611zi???z9i;R2qiR4@=N=i(9i)i5eNC_Y{c8,Ni+*i2,_i5eMn@t9x_N=i(9i)i7 N`i;q9@U/fi?pi}{zZN?i;__P9<21005/+iR,{B78/6T,y_ue~_h78f}N80Xi4Ro+,@=i;|/qW8iP290i+*iP??G+Ra_AFmZ !zi%Bq8b@+G~:Gi]-!]w1i?5:zsxlz__pM8},9|i3Pi2i4i1:?G1fi:_Ai6#i,G;BTg,yhaGk7xw~|{FI.9?fsN0\u0080z,UlQkNFT08Fq,AUc|/}6.gjw..o9;?\u007f995"), StringLoader.GetString("W5MO88ciea(E5I\u0080,2lNRN.u]1800>>?=)")), MessageDialogType.OK, cCurrentWindow);
					return;
				}
				if (BackupFolderLoc.Trim().Length <= 0)
				{
					cDialogNotifier.InformDialog(StringLoader.GetString("\u007f|3[3\u007f|-<\\~5\u007f~14whkA|}{f0<iP5}P=<i\u007f/="), string.Format(StringLoader.GetString("PqoziKiZ:g[ziioM&jx_Yx\u007fp\u007f~/:wih`/i+i]-!]w1i?!.kP+i7iN+\\hiNM]z6iMNi -mi;g-fiz&i2yeAG+iDb*L\u007f_7AG+iCbiioM&jx_Yx\u007fp\u007f/0i$?med;%N1}%i&;3bN7iMn@9iN+\\hiNM]z6iMNi ))i,?~/96oKms/Xi%N9wvj/zgglm,+xw|{}i;g-fiz&i2yeAG+iDb*LsbAG+iCbiioM&jx_Yx\u007fp\u007f|3i$?med;%N9u,q?~/96oKms/Xi%N9wvj/zgglm,+xw|{}i;g-fiz&i2yeA7@/{~Pyi~+hvhu0i8.Gi6#i;G-[zkw/Ji/XlQkNsTk9}i+N7r{M:?=#j_FPJVNi*'iN42~_i+/-!l_AG+<' .i$?med;%Nk=l1kca`y9i)i5eNC_Y{c8,Ni+*i.und$^TyK7M9bi89i)i7 N`i;q_@Ii,e?5i*'iN42a_Y=><.7K7M9Axi,e?8;kE]}}4.\u007f:?,81fjiP5}P00008g,UlQkNFT309T)i)NNz;=?7G`}-=0'"), StringLoader.GetString("DRIVER_BACKUP_FOLDER")), MessageDialogType.OK, cCurrentWindow);
					return;
				}
				// Existence is checked on the trimmed path, while the assignments below store the
				// property value as it stands.
				if (!Directory.Exists(DownloadFolderLoc.Trim()))
				{
					cDialogNotifier.InformDialog(StringLoader.GetString("p|&p<k}A4p<B\u007f20p||/4=iP5}P-< k=m\u007f~+( "), string.Format(StringLoader.GetString("-}m6y0<Zi():%\u007fiir|g&{_iNjc8*'i`iR+ii\u007f2_o/j\u007f2d,|/380<8Gs#:;m8~:Gi%Ai6#i,G;BT3=}Ot}~y9k7Vlwx^Ug+iO+o+blyg+o-99w/0i$?med;%N_8}|_,e=}ax+y7xN70=iN]h}:U+~_7iN9wi_q`jzki9[Ix~}4ig]i}08,eiS_K`&+NGi,~-P.iZ9+{M79{g/RWas8:]j_/UNTiR,NAE/x[o;i&N:M,k)x=NL,BY`=0~iz]q&/Cy[|#r]k]wZx7+:,\u00800/:9]Uwi?2y(7F.NY8600=-i9Ni8\u007f}|9w)ii%xi/sYxK_/u6i)N}kd*fE54(:066o{%mi<~+9LhuNj7iNm@9iN+\\hiNM]z6iMNi --m3>2z1btgN@s=ir4M{{ xN2=i{6i]rqi^>)?_=z.:[xm+p.u7~x}m%W9e[xm6+YX`[8xuNP.Bq"), StringLoader.GetString("W5MO6:$~60\u0080@=N6o]g//030))%i4lz*3aQNsw$SA\t1]3-0")), MessageDialogType.OK, cCurrentWindow);
					return;
				}
				if (!Directory.Exists(BackupFolderLoc.Trim()))
				{
					cDialogNotifier.InformDialog(StringLoader.GetString("\u007f|3[3\u007f|-<\\~5\u007f~14whkA|}{f0<iP5}P=<i\u007f/="), string.Format(StringLoader.GetString("\u007fI<Q;:9y%i~|4/_2zd`.N5u]c]e)F.50iPyD,LP:$8iF)Mv7y@xi_~vP3H&%f.cezbD/>"), StringLoader.GetString("W5MO}|?}8eiS_Qa<ly:}2&1es@Qfkix?Q")), MessageDialogType.OK, cCurrentWindow);
					return;
				}
				// This point is reached only after all four checks pass. The driver settings are
				// persisted first and the malware settings after them, and the confirmation dialog
				// follows only if neither call throws here.
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder = DownloadFolderLoc;
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder = BackupFolderLoc;
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsAccelerateDownloadSpeed = IsAccelerateDownload;
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup = IsCreateDriversBackup;
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateSystemRestore = IsCreateSystemRestore;
				GlobalObjects.GENERAL_SETTINGS.SetDriverSettings(GlobalObjects.GENERAL_SETTINGS.oDriverSetting);
				SaveMalwareSettings();
				cDialogNotifier.InformDialog(StringLoader.GetString("XVz[y{x1^a:>"), StringLoader.GetString("s}-s/.7<<*L9\\g`iD+10;"), MessageDialogType.OK, cCurrentWindow);
			}
			catch (Exception ex)
			{
				cDialogNotifier.InformDialog(StringLoader.GetString(":--:qOir+=/h=.?<.B`jw-|Ni8<?7.,"), StringLoader.GetString("?<*Qm-.=/p4iT7}.@{"), MessageDialogType.OK, cCurrentWindow);
				GlobalObjects.AppLogger.LogException("{1=-sr!s!q!\"e+14;&5X%80.qhu;q9P", ex);
			}
		}

		/// <summary>
		/// The default folder paths are set only on the bound properties. Only the three flags are
		/// copied into oDriverSetting before SetDriverSettings persists it.
		/// </summary>
		private void ResetDriverSettings(object parameter)
		{
			try
			{
				DownloadFolderLoc = GlobalObjects.GetDriverDownloadFolderDir();
				BackupFolderLoc = GlobalObjects.GetDriverBackupStoreDir();
				IsCreateSystemRestore = true;
				IsCreateDriversBackup = true;
				// Accelerated download defaults to the registration state: it is on for a
				// registered version and off otherwise.
				IsAccelerateDownload = IsRegisteredVersion;
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsAccelerateDownloadSpeed = IsAccelerateDownload;
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup = IsCreateDriversBackup;
				GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateSystemRestore = IsCreateSystemRestore;
				GlobalObjects.GENERAL_SETTINGS.SetDriverSettings(GlobalObjects.GENERAL_SETTINGS.oDriverSetting);
				// ResetMalwareSettings persists the malware defaults itself. The confirmation
				// dialog therefore covers both groups of options.
				ResetMalwareSettings();
				cDialogNotifier.InformDialog(StringLoader.GetString("\u007f7Sn%7i<7ii\u007fi#}|{{+i87xJxh&?m~0N1~011"), StringLoader.GetString("s}-s/.7<<*L9\\g`iD+*,11"), MessageDialogType.OK, cCurrentWindow);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("P0s,~+x$N$}F&Lh&8in11<;f91+,,%#_]2,3\u0080\u0080nL>", ex);
			}
		}

		/// <summary>
		/// The command parameter chooses which path to fill: 0 sets the download folder and any
		/// other number sets the backup folder. Convert.ToInt32 turns a null parameter into 0,
		/// which selects the download folder. A non-numeric string throws and is only logged.
		/// Cancelling the dialog leaves both paths unchanged.
		/// </summary>
		private void BrowseFolder(object parameter)
		{
			FolderBrowserDialog folderBrowserDialog = null;
			try
			{
				folderBrowserDialog = new FolderBrowserDialog();
				// Reset clears any earlier state before the options are set. The root is set to
				// MyComputer so that browsing starts at the drive level. The new-folder button is
				// hidden, so only existing folders can be picked, which the existence checks in
				// SaveDriverSettings require anyway.
				folderBrowserDialog.Reset();
				folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
				folderBrowserDialog.ShowNewFolderButton = false;
				DialogResult dialogResult = folderBrowserDialog.ShowDialog();
				if (DialogResult.OK == dialogResult)
				{
					if (Convert.ToInt32(parameter) == 0)
					{
						DownloadFolderLoc = folderBrowserDialog.SelectedPath;
					}
					else
					{
						BackupFolderLoc = folderBrowserDialog.SelectedPath;
					}
				}
				return;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("P0s,~+x$N$}F&L%w$&:2?2:%\"\\$x/*", ex);
				return;
			}
			finally
			{
				folderBrowserDialog = null;
			}
		}

		/// <summary>
		/// Rebuilds the ignore list from scratch on each call, so drivers from an earlier load do
		/// not pile up. The ignored drivers come from the driver scanner owned by the main window's
		/// view model, which is reached through App.oMainWindowReference's DataContext.
		/// Enumerable.All is used here as a loop: it stops at the first false return from
		/// AddDriversToIgnoredList, so each driver is visited only while that callback keeps
		/// returning true.
		/// </summary>
		public void LoadIgnoreList()
		{
			try
			{
				LsIgnoreListdata = new ObservableCollection<IgnoreListDataItem>();
				((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.IgnoredDrivers.All(AddDriversToIgnoredList);
				// The list controls are enabled only when at least one ignored driver was added.
				// An empty list disables them.
				if (LsIgnoreListdata != null && LsIgnoreListdata.Count > 0)
				{
					IsEnableDisableIgnoreList = true;
				}
				else
				{
					IsEnableDisableIgnoreList = false;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("\u0082w\u0081z~q\u0080k\u0081x\u0081x\u0082z\u0081{~x\u0081Aayyq\u0081xq\u0080{w/", ex);
			}
		}
	}
}
