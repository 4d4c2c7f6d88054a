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
    }
}
