using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BrileDor;
using BrileDor.Base;
using BrileDor.Base.SecCleaner;
using BrileDor.Base.SecScanner;
using BrileDor.DBObjects;
using BrileDor.DriverEngine;
using BrileDor.DriverEngine.Helper;
using BrileDor.SecBase;
using BrileDor.Settings;
using BrileDor.StartupManager;
using BrileDor.Utility;
using Microsoft.Win32;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// Exclusions, startup threat cleaning, definition lookups, driver replies and driver backup, run as the scanners, cleaners and windows call them.
    /// </summary>
    [Collection("Global")]
    public class EngineJoinsTests
    {
        public EngineJoinsTests()
        {
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", @"C:\Program Files (x86)");
            Environment.SetEnvironmentVariable("SystemRoot", @"C:\Windows");
            Environment.SetEnvironmentVariable("windir", @"C:\Windows");
        }

        [Fact]
        public void UninstallEntryUnderProgramFilesIsExcludedAsTheRegistryScanAsks()
        {
            // AddItems passes the value name, then its data.
            Assert.True(GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.Uninstall, eExclusionType.OnlyValueDataContains, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\App", "UninstallString", @"C:\Program Files (x86)\App\uninst.exe"));
        }

        [Fact]
        public void StartupThreatIsCleanedFromTheRunKey()
        {
            string sRun = @"Software\Microsoft\Windows\CurrentVersion\Run";
            string sExe = Path.GetTempFileName();
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(sRun))
            {
                oKey.SetValue("EngineJoinsThreat", sExe);
            }
            cStartupItem oItem = new cRegistryStartupItem().GetStatupItemsFromReg().First(x => x.Name == "EngineJoinsThreat");
            ScanResult oResult = new ScanResult { SubCategory = eSubTypes.Sec_Startup, oSecurityScanResult = new cSecurityScanResult { oScanItemType = cEnumsAll.eScanItemType.Startup, oStartupItem = oItem } };

            // As the clean worker runs it, after a stopped run.
            MainScanner oScanner = new MainScanner { Data = new List<ScanResult> { oResult } };
            oScanner.StopClean = true;
            oScanner.ResetScanOptions();
            oScanner.ScanAll(cEnumsAll.eFreeCleanSection.All);

            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sRun))
            {
                Assert.DoesNotContain("EngineJoinsThreat", oKey.GetValueNames());
            }
            Assert.False(File.Exists(sExe));
        }

        [Fact]
        public void SoftwareEntryOfTheDefinitionsIsFoundInTheRegistry()
        {
            PlantSecurityDb("CREATE TABLE SoftwaresEntry (MalwareId INTEGER, Content BLOB); INSERT INTO SoftwaresEntry VALUES (7, @p);",
                new List<string> { "EngineJoinsBadSoft" }.ObjectToByteArray());
            File.Delete(Path.Combine(GlobalObjects.GetDatabasePath(), "SoftwaresEntry.bin"));
            Registry.CurrentUser.CreateSubKey(@"Software\EngineJoinsBadSoft").Close();

            cMalwareScanner oScanner = new cMalwareScanner { bIsScan_Registry_SoftwareEntry = true };
            oScanner.StartMalwareSection();

            Assert.True(File.Exists(Path.Combine(GlobalObjects.GetDatabasePath(), "SoftwaresEntry.bin")));
            Assert.Contains(oScanner.LsFoundData, x => x.oSecurityScanResult.nMalwareId == 7 && x.oSecurityScanResult.oRegistryItem.sRegistryKey.EndsWith("EngineJoinsBadSoft"));
        }

        [Fact]
        public void OnlyCookieFilesNamedByTheDefinitionsAreReported()
        {
            PlantSecurityDb("CREATE TABLE FileNames (MalwareId INTEGER, Content BLOB); INSERT INTO FileNames VALUES (7, @p);",
                new List<string> { "bad.cookie" }.ObjectToByteArray());
            File.Delete(Path.Combine(GlobalObjects.GetDatabasePath(), "FileNames.bin"));
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            List<string> lsCookies = new List<string> { Path.Combine(sDir, "bad.cookie"), Path.Combine(sDir, "plain.txt") };
            lsCookies.ForEach(x => File.WriteAllText(x, "x"));

            cFileSysteScanner oScanner = new cFileSysteScanner();
            List<string> lsFound = new List<string>();
            oScanner.ThreatFound += (nMalwareId, oResult) => { lock (lsFound) lsFound.Add(nMalwareId + " " + oResult.sDisplayLocation); };
            oScanner.ScanFileCookies(ref lsCookies);
            // By full path, only files in the Cookies folder can match.
            oScanner.ScanFileCookies(ref lsCookies, 0);
            // There, whatever the case of its name.
            List<string> lsInCookies = new List<string> { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Cookies), "Bad.Cookie") };
            oScanner.ScanFileCookies(ref lsInCookies, 0);

            Assert.Equal(new List<string> { "7 " + lsCookies[0], "7 " + lsInCookies[0] }, lsFound);
        }

        [Fact]
        public void StartPageOfTheUrlTableIsFoundInInternetExplorerSettings()
        {
            PlantSecurityDb("CREATE TABLE URLS (MalwareId INTEGER, Content BLOB); INSERT INTO URLS VALUES (9, @p);",
                new List<string> { "http://bad.example/home" }.ObjectToByteArray());
            File.Delete(Path.Combine(GlobalObjects.GetDatabasePath(), "URLS.bin"));
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main"))
            {
                // The scanner reads value names lowercased, and Mono's registry tells case apart.
                oKey.SetValue("start page", "http://bad.example/home");
                oKey.SetValue("search page", "http://www.good.example/");
            }

            cMalwareScanner oScanner = new cMalwareScanner { bIsScan_BrowserThreat = true, bIsScan_InternetExplorer = true };
            oScanner.StartMalwareSection();

            Assert.Contains(oScanner.LsFoundData, x => x.oSecurityScanResult.nMalwareId == 9 && x.oSecurityScanResult.oRegistryItem.sRegistryValueName == "start page");
            Assert.DoesNotContain(oScanner.LsFoundData, x => x.oSecurityScanResult.oRegistryItem.sRegistryValueName == "search page");
        }

        [Fact]
        public void DefinitionListsAreReadFromTheTablesTheirScanTypesName()
        {
            PlantSecurityDb("CREATE TABLE regkeyvalues (Value TEXT); INSERT INTO regkeyvalues VALUES ('HKCU\\Software\\Bad');", null);

            List<string> lsRegKeyVals = null;
            Assert.True(new cDataLoader().FilldataFromDB<string>(ref lsRegKeyVals, eSecScanType.RegKeyVal, false));
            Assert.Equal(new List<string> { @"HKCU\Software\Bad" }, lsRegKeyVals);
        }

        [Fact]
        public void AnIgnoredDriverIsSavedUntilTheSettingsPageRemovesItsRow()
        {
            DriverClassLibrary oDrivers = new DriverClassLibrary();
            oDrivers.DriverList = new List<DriverInformation> { new DriverInformation { DriverId = 3, DriverName = "Net", IsOutdated = true } };
            Assert.Equal(1, oDrivers.OutdatedDriversCount);
            Assert.True(oDrivers.AddDriverToIgnoreList(3));
            Assert.False(oDrivers.AddDriverToIgnoreList(3));
            Assert.Equal(1, oDrivers.IgnoredDriversCount);
            // Read back as DriverClassLibrary.LoadDriverList reads the list.
            ICollection<DriverInformation> lsSaved = null;
            Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc<DriverInformation>(ref lsSaved, GlobalObjects.GetDriverScanResultPath()));
            Assert.True(lsSaved.Single(d => d.DriverId == 3).IsIgnored);
            // The settings page sends the row of the ignored list.
            Assert.True(oDrivers.RemoveDriversFromIgnoreList(new List<int> { 0 }));
            Assert.Empty(oDrivers.IgnoredDrivers);
        }

        /// <summary>
        /// ManualDriverUpdateViewModel's install-only run, with the prompt for unsigned drivers answered no.
        /// </summary>
        [Fact]
        public void UnsignedDriversAreAllSkippedWhenTheUserDeclinesThem()
        {
            // The file set aside for the run, in the Windows folder.
            string sWindows = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Environment.SetEnvironmentVariable("SystemRoot", sWindows);
            File.WriteAllText(Path.Combine(sWindows, "drvload.exe"), "x");
            DriverClassLibrary oDrivers = DriversWithPackages(new DriverInformation { DriverId = 31, DriverName = "Cam" }, new DriverInformation { DriverId = 32, DriverName = "Mic" });
            oDrivers.DriverInstallUntrusted += (nUntrusted, nTrusted) => { oDrivers.InstallUntrustedDrivers = false; oDrivers.InstallUntrustedConfirmed = true; };
            List<int> lsTried = new List<int>();
            oDrivers.DriverInstallProgress += (nPos, nTotal, sName, eStage, nPercent, nDriverId, lSize, lDone, nRetry, nError) => { if (nDriverId != 0) lsTried.Add(nDriverId); };
            BackgroundWorker oWorker = null;
            oDrivers.InstallSelectedDrivers(new List<int> { 31, 32 }, false, true, ref oWorker);
            Assert.Empty(lsTried);
            Assert.Equal(new[] { "drvload.exe" }, Directory.GetFiles(sWindows).Select(Path.GetFileName));
        }

        [Fact]
        public void DriversSharingADriverKeyAreInstalledInOneRun()
        {
            string sKey = @"{4d36e96f-e325-11ce-bfc1-08002be10318}\0001";
            // The pack was installed before: its date is the one both drivers offer.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\JALVEMEX_Driverpack\" + sKey, "InstallationDate", "20261101");
            DateTime oDate = new DateTime(2026, 11, 1);
            DriverClassLibrary oDrivers = DriversWithPackages(new DriverInformation { DriverId = 33, DriverName = "Pad", DriverKey = sKey, bTrustedPublisher = true, AvailableDate = oDate },
                new DriverInformation { DriverId = 34, DriverName = "Pen", DriverKey = sKey, bTrustedPublisher = true, AvailableDate = oDate });
            BackgroundWorker oWorker = null;
            Assert.True(oDrivers.InstallSelectedDrivers(new List<int> { 33, 34 }, false, true, ref oWorker));
        }

        /// <summary>
        /// Each driver's package in its folder under the install path, as a finished download leaves it.
        /// </summary>
        private static DriverClassLibrary DriversWithPackages(params DriverInformation[] arrDrivers)
        {
            GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup = false;
            GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateSystemRestore = false;
            foreach (DriverInformation oDriver in arrDrivers)
            {
                InstallCard oCard = new InstallCard(oDriver, GlobalObjects.GetInstallTempPath());
                Directory.CreateDirectory(oCard.GetDownloadFolder());
                File.WriteAllText(Path.Combine(oCard.GetDownloadFolder(), oCard.GetFileName()), "package");
            }
            return new DriverClassLibrary { DriverList = arrDrivers.ToList() };
        }

        /// <summary>
        /// WindowBackupDriverViewModel hands the chosen drivers to BackupSelectedDrivers;
        /// WindowRestoreDriverViewModel lists every backup.xml under the backup folder by its date.
        /// </summary>
        [Fact]
        public void DriverBackupIndexIsReadBackWhereTheRestoreLooks()
        {
            string sBackupFolder = Path.Combine(Path.GetTempPath(), "EngineJoins" + Guid.NewGuid().ToString("N"));
            GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder = sBackupFolder;
            GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsCreateFullDriverBackup = true;
            DriverClassLibrary oDrivers = new DriverClassLibrary();
            DriverInformation oDriver = new DriverInformation { DriverId = 5, DriverName = "Disk", InstalledInf = Path.GetTempFileName(), IsConnected = true };
            oDrivers.DriverList = new List<DriverInformation> { oDriver };
            BackgroundWorker oWorker = null;

            // With no 7zr.exe the archive can't be made: the driver counts as failed and no index is written.
            oDrivers.BackupSelectedDrivers(ref oWorker, new List<DriverInformation> { oDriver }, false);
            Assert.Empty(Directory.GetFiles(sBackupFolder, "backup.xml", SearchOption.AllDirectories));

            // 7zr.exe, which DriverHelper starts by bare name, as a script first on PATH that writes the archive.
            string sBin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(sBin, "7zr.exe"), "#!/bin/sh\n: > \"$3\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + sBin + "/7zr.exe").WaitForExit();
            string sPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", sBin + ":" + sPath);
            int nFailed = 0;
            oDrivers.BackupComplete += (nCount, sDate, nFail, nDone, bAbort) => nFailed = nFail;
            try
            {
                oDrivers.BackupSelectedDrivers(ref oWorker, new List<DriverInformation> { oDriver }, false);
                Assert.Equal(0, nFailed);
                // A backup folder that can't be made (here: below a file) fails the driver.
                GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverBackupFolder = Path.Combine(oDriver.InstalledInf, "x");
                oDrivers.BackupSelectedDrivers(ref oWorker, new List<DriverInformation> { oDriver }, false);
                Assert.Equal(1, nFailed);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", sPath);
            }

            string sIndex = Assert.Single(Directory.GetFiles(Path.Combine(sBackupFolder, "Backup"), "backup.xml", SearchOption.AllDirectories));
            Backup oBackup = new Backup();
            Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref oBackup, sIndex));
            Assert.Equal(Path.GetFileName(Path.GetDirectoryName(sIndex)), oBackup.BackupDate);
            Assert.Equal("Disk", oDriver.DriverName);
        }

        private static void PlantSecurityDb(string sSql, byte[] arrBlob)
        {
            File.Delete(GlobalObjects.GetSecurityDBPath());
            cSQliteCore oCore = new cSQliteCore();
            oCore.CreateConnection(GlobalObjects.GetSecurityDBPath());
            using (SQLiteCommand oCmd = new SQLiteCommand(sSql, oCore.DatabaseConnection))
            {
                oCmd.Parameters.AddWithValue("@p", arrBlob);
                oCmd.ExecuteNonQuery();
            }
            oCore.DatabaseConnection.Close();
        }
    }
}
