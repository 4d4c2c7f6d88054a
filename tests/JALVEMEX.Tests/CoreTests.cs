using System;
using System.Collections.Generic;
using System.IO;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;
using BrileDor.Settings;
using BrileDor.Utility;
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

        [Fact]
        public void ANestedFileIsFoundAgainWhenItsArchiveWasUnpackedBefore()
        {
            // What a first request for drv.exe\a.inf leaves behind: the package unpacked into out, and
            // the nested archive drv.exe into out/drv. The archiver itself doesn't start under Mono.
            string sFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string sPackage = Path.Combine(sFolder, "pkg.exe"), sOut = Path.Combine(sFolder, "out");
            File.WriteAllText(sPackage, "");
            Directory.CreateDirectory(Path.Combine(sOut, "drv"));
            File.WriteAllText(Path.Combine(sOut, "drv.exe"), "");
            File.WriteAllText(Path.Combine(sOut, "drv", "a.inf"), "");
            try
            {
                MagicalFileEngine oEngine = new MagicalFileEngine("a.inf", sPackage, sOut);
                Assert.True(oEngine.ExpandZipSFXFile("drv.exe\\a.inf"));
                Assert.Equal(Path.Combine(sOut, "drv", "a.inf"), Assert.Single(oEngine.GetDecompressFiles()));
            }
            finally
            {
                Directory.Delete(sFolder, true);
            }
        }
    }
}
