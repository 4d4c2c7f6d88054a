using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using BrileDor.Base;
using BrileDor.DBObjects;
using BrileDor.Settings;
using Xunit;

namespace JALVEMEX.Tests
{
    [Collection("Global")]
    public class CoreTests
    {
        [Fact]
        public void GeneralSettingsWrittenComeBackFromTheRegistry()
        {
            GeneralSettings oSettings = new GeneralSettings();
            oSettings.AutoScan = true;
            oSettings.PlaySound = false;
            oSettings.CurrentLanguage = new LanguageSettings { ShortNameAbv = "de", eLangId = cEnumsAll.LangId.German_Standard };
            oSettings.SetGeneralSettings();

            GeneralSettings oRead = new GeneralSettings();
            Assert.True(oRead.AutoScan);
            Assert.False(oRead.PlaySound);
            Assert.Equal("de", oRead.LangAbv);
            Assert.Equal((int)cEnumsAll.LangId.German_Standard, oRead.LangID);
        }

        [Fact]
        public void ConfigKeysAreReadFromAppConfig()
        {
            Assert.Equal(2, GlobalObjects.GetKeyFromConfig<int>("ValidUrlNo"));
            Assert.StartsWith("http://127.0.0.1", GlobalObjects.GetKeyFromConfig<string>("ACT_URL"));
            Assert.Null(GlobalObjects.GetKeyFromConfig<string>("NoSuchKey"));
        }

        [Fact]
        public void LanguageStringsLoadFromTheLanguageDatabase()
        {
            string sLangDb = GlobalObjects.GetLangDB();
            File.Move(sLangDb, sLangDb + ".shipped");
            try
            {
                cSQliteCore oCreate = new cSQliteCore();
                oCreate.CreateConnection(sLangDb);
                using (SQLiteCommand oCmd = new SQLiteCommand("CREATE TABLE STRINGS (CID TEXT, KEY_ID TEXT, TEXT TEXT);" +
                    "INSERT INTO STRINGS VALUES ('en', 'IDS_SCAN_NOW', ' Scan now '), ('en', 'IDS_SCAN_NOW', 'second'), ('de', 'IDS_SCAN_NOW', 'Jetzt scannen');",
                    oCreate.DatabaseConnection))
                {
                    oCmd.ExecuteNonQuery();
                }
                Assert.Equal(3, oCreate.getScalar("SELECT COUNT(*) FROM STRINGS"));
                oCreate.DatabaseConnection.Close();

                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = new LanguageSettings { IniFileName = "en" };
                Assert.True(new StringLoader().GetStringsFromDb());

                Assert.Equal("Scan now", StringLoader.GetString("IDS_SCAN_NOW"));
                Assert.Equal("TEXT PENDING", StringLoader.GetString("IDS_MISSING"));
            }
            finally
            {
                File.Delete(sLangDb);
                File.Move(sLangDb + ".shipped", sLangDb);
            }
        }

        [Fact]
        public void MissingLanguageDatabaseIsNotCreatedAndLoadsNothing()
        {
            string sLangDb = GlobalObjects.GetLangDB();
            File.Move(sLangDb, sLangDb + ".shipped");
            try
            {
                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = new LanguageSettings { IniFileName = "en" };

                Assert.False(new StringLoader().GetStringsFromDb());
                Assert.False(File.Exists(sLangDb));
            }
            finally
            {
                File.Move(sLangDb + ".shipped", sLangDb);
            }
        }

        [Fact]
        public void IniStringsAreReadBySectionAndKey()
        {
            string sIni = Path.GetTempFileName();
            File.WriteAllText(sIni, "; comment\r\n[Main]\r\nsource = web\r\ncampaign=spring=1\r\n[Other]\r\nkey=x\r\n[main]\r\nsource=again\r\n");
            cIniReader oIni = new cIniReader(sIni);

            Assert.Equal(new List<string> { "Main", "Other" }, oIni.GetAllSections());
            Dictionary<string, string> dictMain = StringLoader.FetchStringsFromINIOther(oIni, "MAIN");
            Assert.Equal("web", dictMain["SOURCE"]);
            Assert.Equal("spring=1", dictMain["CAMPAIGN"]);
            Assert.Equal("x", StringLoader.FetchStringsFromINIOther(oIni)["KEY"]);
            Assert.Empty(StringLoader.FetchStringsFromINIOther(new cIniReader(sIni + ".missing")));
        }
    }
}
