using System;
using System.Collections.Generic;
using System.IO;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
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
        public void TheDriverLinkQueryGivesEachParameterUnderItsOwnName()
        {
            Dictionary<string, string> dictQuery = new DriverHelper().ParseQueryString2("?file=net%20card.exe&category=network&amp%3bosversion=10");
            Assert.Equal(new Dictionary<string, string> { { "file", "net card.exe" }, { "category", "network" }, { "amp%3bosversion", "10" } }, dictQuery);
        }
    }
}
