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
            // SaveScanSettings: one entry per option, as Set*ScanOption leaves the groups' members.
            Assert.True(oSettings.SetScanSettings(new List<Scan_Type_Results> {
                new Scan_Type_Results { MainCatagory = eBaseSections.Security_Browsers, SecSubCatagory = eSecScanType.IEUrls, SelectedState = false },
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
            Assert.False(oRead.LsScanSettings.Single(x => x.SecSubCatagory == eSecScanType.IEUrls && x.MainCatagory == eBaseSections.Security_Browsers).SelectedState);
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
