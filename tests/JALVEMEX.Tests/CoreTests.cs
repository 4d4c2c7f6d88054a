using System;
using System.Collections.Generic;
using System.IO;
using BrileDor.Base;
using BrileDor.Settings;
using Xunit;

namespace JALVEMEX.Tests
{
    [Collection("Global")]
    public class CoreTests
    {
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
