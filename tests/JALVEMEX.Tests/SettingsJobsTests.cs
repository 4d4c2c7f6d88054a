using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrileDor;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.DriverEngine.Helper;
using BrileDor.SecBase;
using BrileDor.Settings;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// What the settings window's save workers hand to the engine, read back as the program does.
    /// </summary>
    [Collection("Global")]
    public class SettingsJobsTests
    {
        [Fact]
        public void SavedPagesComeBackInANewGeneralSettings()
        {
            GeneralSettings oSettings = GlobalObjects.GENERAL_SETTINGS;
            // SaveGenSettings: the general page's flags and language.
            oSettings.TurnOffNotification = true;
            oSettings.DeviceDetectedShow = true;
            oSettings.AutoScan = true;
            oSettings.PlaySound = false;
            oSettings.CurrentLanguage = new LanguageSettings { ShortNameAbv = "de", eLangId = cEnumsAll.LangId.German_Standard };
            oSettings.SetGeneralSettings();
            // SaveScanSettings: one entry per option, as Set*ScanOption leaves the groups' members; a
            // security area carries the sub type the scanner pairs with it.
            Assert.True(oSettings.SetScanSettings(new List<Scan_Type_Results> {
                new Scan_Type_Results { MainCatagory = eBaseSections.Security_Browsers, SubCatagory = eSubTypes.Sec_IE, SecSubCatagory = eSecScanType.IEUrls, SelectedState = false },
                new Scan_Type_Results { MainCatagory = eBaseSections.Disk_Junk_Cleaner, SubCatagory = eSubTypes.Disk_TempFiles, SelectedState = true } }));
            // SaveDriverSettings with SaveMalwareSettings.
            oSettings.oDriverSetting.DriverDownloadFolder = "D:\\Drivers";
            oSettings.oDriverSetting.IsCreateSystemRestore = false;
            Assert.True(oSettings.SetDriverSettings(oSettings.oDriverSetting));
            oSettings.oMalwareSettings.IsDeepScan = true;
            oSettings.SetMalwareSettings(oSettings.oMalwareSettings);
            // SaveUpdateSettings with a proxy.
            oSettings.oUpdateSettings.UseProxy = true;
            oSettings.oUpdateSettings.IPAddress = "127.0.0.1";
            oSettings.oUpdateSettings.Port = 3128;
            oSettings.oUpdateSettings.UseAuthenication = true;
            oSettings.oUpdateSettings.UserName = "proxyuser";
            Assert.True(oSettings.SetUpdateSettings(oSettings.oUpdateSettings));

            GeneralSettings oRead = new GeneralSettings();
            oRead.GetAllSettings();
            Assert.True(oRead.TurnOffNotification && oRead.DeviceDetectedShow && oRead.AutoScan);
            Assert.False(oRead.PlaySound);
            Assert.Equal("de", oRead.LangAbv);
            Assert.Equal((int)cEnumsAll.LangId.German_Standard, oRead.LangID);
            // Found by its sub type, as the next scan's IsChecked finds it.
            Assert.False(oRead.LsScanSettings.Single(x => x.SubCatagory == eSubTypes.Sec_IE && x.SecSubCatagory == eSecScanType.IEUrls).SelectedState);
            Assert.True(oRead.LsScanSettings.Single(x => x.SubCatagory == eSubTypes.Disk_TempFiles).SelectedState);
            Assert.Equal("D:\\Drivers", oRead.oDriverSetting.DriverDownloadFolder);
            Assert.False(oRead.oDriverSetting.IsCreateSystemRestore);
            Assert.True(oRead.oMalwareSettings.IsDeepScan);
            Assert.Equal("127.0.0.1", oRead.oUpdateSettings.IPAddress);
            Assert.Equal(3128, oRead.oUpdateSettings.Port);
            Assert.Equal("proxyuser", oRead.oUpdateSettings.UserName);
            Assert.NotNull(oRead.LoadProxySettings());
        }

        [Fact]
        public void ATakenRegistryBackupIsListedRestoredAndDeleted()
        {
            // reg.exe and cmd.exe, which cRegBackup starts by bare name here, as two scripts first on PATH.
            string sBin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(sBin, "reg.exe"), "#!/bin/sh\ncase \"$1\" in\n export) printf '[%s]\\n' \"$2\" > \"$3\";;\n import) cat \"$2\" >> \"$(dirname \"$0\")/imported\";;\nesac\n");
            File.WriteAllText(Path.Combine(sBin, "cmd.exe"), "#!/bin/sh\ncat \"$3\" \"$5\" > \"$6\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + sBin + "/reg.exe " + sBin + "/cmd.exe").WaitForExit();
            string sPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", sBin + ":" + sPath);
            try
            {
                Assert.True(GlobalObjects.oRegBackup.TakeRegistryBackup());

                // As the settings page's LstRegBkup lists them.
                RegBackupDetails oBackup = GlobalObjects.oRegBackup.GetEsixtingBackupDetails().First();
                Assert.True(File.Exists(oBackup.BackupCompressedFullPath));

                Assert.True(GlobalObjects.oRegBackup.RestoreBackup(oBackup));
                string sImported = File.ReadAllText(Path.Combine(sBin, "imported"));
                Assert.Contains(@"[HKEY_LOCAL_MACHINE\SOFTWARE\SytaZa]", sImported);
                Assert.Contains(@"[HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\SytaZa]", sImported);

                Assert.True(GlobalObjects.oRegBackup.DeleteBackup(oBackup));
                Assert.DoesNotContain(GlobalObjects.oRegBackup.GetEsixtingBackupDetails(), x => x.CompressedFileName == oBackup.CompressedFileName);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", sPath);
            }
        }

        [Fact]
        public void EnglishStringsComeFromTheShippedLanguageDatabase()
        {
            GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = new LanguageSettings { eLangId = cEnumsAll.LangId.English, IniFileName = "Eng_UK.ini" };
            Assert.True(new StringLoader().GetStringsFromDb());

            // Mixed-case keys are found, as the callers write them.
            Assert.Equal("There is not enough free space on disk C:.", string.Format(StringLoader.GetString("strNoSpaceInDisk"), "C:"));
            // The scheduled scan task runs the program with this text as its argument.
            Assert.Equal(GlobalObjects.CMDLINE_SILENT_AUTORUN, StringLoader.GetString("strTSArgument"));
            // Texts come back without their surrounding spaces.
            Assert.Equal("can be freed", StringLoader.GetString("s2171"));
            Assert.Equal("TEXT PENDING", StringLoader.GetString("strNoSuchKeyAnywhere"));
        }
    }
}
