using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BrileDor;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.DriverEngine.Helper;
using BrileDor.NagBase;
using Microsoft.Win32;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// What the windows' view models hand to the engine: the manual clean worker, the driver
    /// backup worker with the restore window's listing, and the main window's nag decision.
    /// </summary>
    [Collection("Global")]
    public class WindowsJobsTests : IDisposable
    {
        private readonly string sRoot = Path.Combine(Path.GetTempPath(), "WindowsJobs_" + Guid.NewGuid().ToString("N"));

        public WindowsJobsTests()
        {
            Directory.CreateDirectory(sRoot);
            Environment.SetEnvironmentVariable("SystemRoot", @"C:\Windows");
            Environment.SetEnvironmentVariable("windir", @"C:\Windows");
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", @"C:\Program Files (x86)");
        }

        public void Dispose()
        {
            Directory.Delete(sRoot, true);
        }

        /// <summary>
        /// WindowManualCleanViewModel.cleaningWorker_DoWork: the scan results whose guid a chosen
        /// row carries go to cSectionCleaner.CleanFoundItems with the section's clean option.
        /// Four invalid Run values were found (as MainScanner.AddItems records them); two of them
        /// are chosen, and a third chosen one was removed before the clean.
        /// </summary>
        [Fact]
        public void ManualCleanRemovesOnlyTheChosenRegistryItems()
        {
            string sKey = @"Software\WindowsJobs_" + Guid.NewGuid().ToString("N") + @"\Run";
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(sKey))
            {
                oKey.SetValue("first", @"C:\gone\first.exe");
                oKey.SetValue("second", @"C:\gone\second.exe");
                oKey.SetValue("kept", @"C:\gone\kept.exe");
            }
            Func<string, ScanResult> fnResult = sName => new ScanResult(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, sKey, sName, @"C:\gone\" + sName + ".exe", "",
                cEnumsAll.eActionToPerform.DeleteValue.ToString(), (int)cEnumsAll.eActionToPerform.DeleteValue, (int)REG_RESULT_TYPE.Startup, eSubTypes.Startup, "");
            List<ScanResult> lstScanResult = new List<ScanResult> { fnResult("first"), fnResult("second"), fnResult("kept"), fnResult("already") };
            List<Guid> lstChosen = new List<Guid> { lstScanResult[0].sGuid, lstScanResult[1].sGuid, lstScanResult[3].sGuid };

            List<string> lstProgress = new List<string>();
            cSectionCleaner oSectionCleaner = new cSectionCleaner();
            oSectionCleaner.eCleaningProgress += (sItem, nCount, oSection) => lstProgress.Add(sItem);
            List<ScanResult> lstResult = new List<ScanResult>(lstScanResult.Where(X => lstChosen.Count(Y => Y == X.sGuid) > 0));
            oSectionCleaner.CleanFoundItems(cEnumsAll.eFreeCleanSection.SystemSpeedup, lstResult, new List<string>());

            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sKey))
            {
                Assert.Equal(new[] { "kept" }, oKey.GetValueNames());
            }
            // The value that was already gone is reported like the others: a progress step and
            // Cleaned set.
            Assert.Equal(3, lstProgress.Count);
            Assert.Contains(lstProgress, X => X.Contains("already"));
            Assert.All(lstResult, X => Assert.Equal(1, X.Cleaned));
            Assert.Equal(0, lstScanResult[2].Cleaned);
        }

        /// <summary>
        /// WindowBackupDriverViewModel.driverBackup_DoWork hands the chosen drivers to
        /// DriverClassLibrary.BackupSelectedDrivers; WindowRestoreDriverViewModel.LoadRestoreSettings
        /// lists each backup by the date its index gives. (setupapi, file ACLs and 7zr are
        /// Windows-only: here the index is written with no driver in it.)
        /// </summary>
        [Fact]
        public void DriverBackupIsIndexedUnderItsDate()
        {
            string sDriverFolder = Path.Combine(sRoot, "drv");
            Directory.CreateDirectory(sDriverFolder);
            string sInf = Path.Combine(sDriverFolder, "planted.inf");
            File.WriteAllText(sInf, "[Version]\r\nSignature=\"$Windows NT$\"\r\nDriverVer=01/02/2020,1.2.3.4\r\n");
            File.WriteAllText(Path.Combine(sDriverFolder, "planted.sys"), "driver");

            string sBackupFolder = Path.Combine(sRoot, "backup");
            Directory.CreateDirectory(sBackupFolder);
            string sSavedFolder = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder;
            bool bSavedFull = GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup;
            GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder = sBackupFolder;
            GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup = true;
            try
            {
                DriverInformation oDriver = new DriverInformation { DriverId = 7, DriverName = "Planted Device", CategoryName = "System", InstalledInf = sInf, IsConnected = true, nodeStatus = 0 };
                DriverClassLibrary oDriverLibrary = new DriverClassLibrary();
                oDriverLibrary.StopInstall = false;
                int nBackedUp = -1;
                oDriverLibrary.BackupComplete += (nTotal, sPath, nSelected, nBackup, bStop) => nBackedUp = nBackup;
                BackgroundWorker oWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                oDriverLibrary.BackupSelectedDrivers(ref oWorker, new List<DriverInformation> { oDriver }, false);

                // One index per backup, in a folder named by the backup's date; read back the way
                // the restore window's model reads a backup, it gives that date.
                Assert.NotEqual(-1, nBackedUp);
                string sIndex = Assert.Single(Directory.GetFiles(sRoot, "backup.*", SearchOption.AllDirectories));
                string sDate = Path.GetFileName(Path.GetDirectoryName(sIndex));
                DateTime.ParseExact(sDate, "yyyy-MM-dd HH-mm-ss", null);
                Backup oBackup = new Backup();
                Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref oBackup, sIndex));
                Assert.Equal(sDate, oBackup.BackupDate);
                Assert.True(File.Exists(sInf));
            }
            finally
            {
                GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder = sSavedFolder;
                GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup = bSavedFull;
            }
        }

        /// <summary>
        /// The main window's start and smart-nag timer: the notifier, the application discount,
        /// then the timer tags and the nag type to show, for a trial and an expired state (the test's
        /// own, in memory, never stored).
        /// </summary>
        [Fact]
        public void NagForTrialAndExpiredStates()
        {
            RegDetails oSaved = GlobalObjects.LicManager.regDetails;
            try
            {
                Assert.Equal(Tuple.Create(eNagType.TrayNotifier, eAppDiscount.Discount_20), NagShownFor(eRegStats.Trial, 4));
                // An expired subscription takes only discounts meant for expired users; the
                // built-in list has none.
                Assert.Equal(Tuple.Create(eNagType.TrayNotifier, eAppDiscount.None), NagShownFor(eRegStats.SubscriptionExpired, 40));
            }
            finally
            {
                GlobalObjects.LicManager.regDetails = oSaved;
            }
        }

        private static Tuple<eNagType, eAppDiscount> NagShownFor(eRegStats eStatus, int nDaysInstalled)
        {
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eStatus, InstallDate = DateTime.Now.AddDays(-nDaysInstalled) };
            cNagBase oNagBase = new cNagBase();
            cNagNotifier oNotifier = oNagBase.GetTimerNagNotifier();
            eAppDiscount eDiscount = oNagBase.GetApplicationDiscount(oNotifier).AppDiscount;
            object oTag = oNagBase.GetNagTimerTag(oNotifier);
            Assert.True(oNagBase.IsNagToShow(oTag));
            return Tuple.Create(oNagBase.GetNagTypeToShow(oNotifier, ref oTag, 5), eDiscount);
        }
    }
}
