using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor;
using BrileDor.Base;
using BrileDor.NagBase;
using Microsoft.Win32;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// What the windows' view models hand to the engine: the manual clean worker and the main
    /// window's nag decision (the driver backup and the restore window's listing are in
    /// EngineJoinsTests).
    /// </summary>
    [Collection("Global")]
    public class WindowsJobsTests
    {
        public WindowsJobsTests()
        {
            Environment.SetEnvironmentVariable("SystemRoot", @"C:\Windows");
            Environment.SetEnvironmentVariable("windir", @"C:\Windows");
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", @"C:\Program Files (x86)");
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
            // The value that was already gone still takes a progress step, but nothing was deleted,
            // so it is not reported as cleaned.
            Assert.Equal(3, lstProgress.Count);
            Assert.Contains(lstProgress, X => X.Contains("already"));
            Assert.Equal(new[] { 1, 1, 0 }, lstResult.Select(X => X.Cleaned));
            Assert.Equal(0, lstScanResult[2].Cleaned);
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
