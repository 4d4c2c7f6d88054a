using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using BrileDor;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.StartupManager;
using Microsoft.Win32;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// What the Startup Manager, Add Exclusion and Scan Result screens hand to the engine, on a
    /// fresh trial and on planted registry values, files and a shortcut.
    /// </summary>
    [Collection("Global")]
    public class ScreensJobsTests : IDisposable
    {
        private const string FONTS_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";
        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string APPROVED_RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run";
        private readonly RegDetails oRegDetailsBefore = GlobalObjects.LicManager.regDetails;
        private readonly string sRoot = Path.Combine(Path.GetTempPath(), "ScreensJobs_" + Guid.NewGuid().ToString("N"));

        public ScreensJobsTests()
        {
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", @"C:\Program Files (x86)");
            Environment.SetEnvironmentVariable("SystemRoot", @"C:\Windows");
            Environment.SetEnvironmentVariable("windir", @"C:\Windows");
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eRegStats.Trial, InstallDate = DateTime.Now };
            Directory.CreateDirectory(sRoot);
        }

        public void Dispose()
        {
            GlobalObjects.LicManager.regDetails = oRegDetailsBefore;
            using (RegistryKey oKey = Registry.LocalMachine.OpenSubKey(FONTS_KEY, true))
            {
                foreach (string sName in oKey == null ? new string[0] : oKey.GetValueNames().Where(x => x.StartsWith("Screens ")).ToArray())
                {
                    oKey.DeleteValue(sName);
                }
            }
            Directory.Delete(sRoot, true);
        }

        /// <summary>
        /// A registry scan as the main window starts it (AsyncScan, its events handled), with only
        /// the given sections on; returns the scanner once ScanComplete has come.
        /// </summary>
        private static MainScanner Scan(Action<MainScanner> fnSections)
        {
            MainScanner oScanner = new MainScanner();
            ManualResetEvent evDone = new ManualResetEvent(false);
            oScanner.KeyCount += () => { };
            oScanner.LabelChange += (a, b, c, d) => { };
            oScanner.MatchItem += (a, b, c, d, e) => { };
            oScanner.ProcessChange += () => { };
            oScanner.CurrentPath += (a, b) => { };
            oScanner.StatusChange += a => { };
            oScanner.SubScanComplete += a => { };
            oScanner.ScanCount += a => { };
            oScanner.ScanComplete += () => evDone.Set();
            fnSections(oScanner);
            oScanner.AsyncScan();
            Assert.True(evDone.WaitOne(120000));
            return oScanner;
        }

        /// <summary>
        /// A shell link whose LinkInfo holds sTarget as its local base path.
        /// </summary>
        private static byte[] ShortcutTo(string sTarget)
        {
            MemoryStream oStream = new MemoryStream();
            BinaryWriter oWriter = new BinaryWriter(oStream);
            byte[] arrPath = Encoding.Default.GetBytes(sTarget + "\0");
            oWriter.Write(0x4C);
            oWriter.Write(new byte[16]);
            oWriter.Write(0x2);
            oWriter.Write(new byte[0x4C - 24]);
            oWriter.Write(0x1C + arrPath.Length + 1);
            oWriter.Write(0x1C);
            oWriter.Write(1);
            oWriter.Write(0);
            oWriter.Write(0x1C);
            oWriter.Write(0);
            oWriter.Write(0x1C + arrPath.Length);
            oWriter.Write(arrPath);
            oWriter.Write((byte)0);
            oWriter.Write(0);
            return oStream.ToArray();
        }

        [Fact]
        public void StartupItemsAreListedDisabledEnabledAndDeleted()
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                oKey.SetValue("ScreensApp", "\"C:\\Program Files\\Screens\\app.exe\" /min");
            }
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(APPROVED_RUN_KEY))
            {
                oKey.SetValue("ScreensApp", new byte[] { 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, RegistryValueKind.Binary);
            }
            string sShortcut = Path.Combine(sRoot, "ScreensLink.lnk");
            File.WriteAllBytes(sShortcut, ShortcutTo(@"C:\Tools\screenslink.exe"));

            // The list as Get_StartManagerDetails builds it from the Run keys and a Startup folder
            // (Linux has no Startup folder, so the planted one is read; the task-scheduler part
            // needs Windows and is left out).
            cStartupManager oStartupManager = new cStartupManager(true);
            oStartupManager.oRegistryStartupItem = new cRegistryStartupItem();
            oStartupManager.oStartupFolderStartupItem = new cStartupFolderStartupItem();
            List<cStartupItem> lsItems = new List<cStartupItem>(oStartupManager.oRegistryStartupItem.GetStatupItemsFromReg());
            typeof(cStartupFolderStartupItem).GetMethod("GetSatrtupFolderStartupAppsFromPath", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(oStartupManager.oStartupFolderStartupItem, new object[] { sRoot, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER });
            lsItems.AddRange(oStartupManager.oStartupFolderStartupItem.oStartupCommonFun.listStartupItems);
            oStartupManager.listStartupItems = lsItems;

            cStartupItem oApp = lsItems.Single(x => x.Name == "ScreensApp");
            Assert.Equal(@"C:\Program Files\Screens\app.exe", oApp.Path);
            Assert.Equal("/min", oApp.Args);
            Assert.Equal(eStartupStatus.Enable, oApp.ItemEnabled);
            cStartupItem oLink = lsItems.Single(x => x.Name == "ScreensLink.lnk");
            Assert.Equal(eStartupType.StartupFolder, oLink.StartupType);
            Assert.Equal(@"C:\Tools\screenslink.exe", oLink.Path);

            // The calls StartupManagerViewModel makes once the user has said yes.
            oStartupManager.EnableDisableItem(oApp, true, false, false);
            Assert.Equal(eStartupStatus.Disable, oApp.ItemEnabled);
            Assert.Equal(3, ((byte[])Registry.CurrentUser.OpenSubKey(APPROVED_RUN_KEY).GetValue("ScreensApp"))[0]);

            oStartupManager.EnableDisableItem(oApp, true, false, true);
            Assert.Equal(eStartupStatus.Enable, oApp.ItemEnabled);
            Assert.Equal(2, ((byte[])Registry.CurrentUser.OpenSubKey(APPROVED_RUN_KEY).GetValue("ScreensApp"))[0]);

            oStartupManager.DeleteItem(oApp, true, false);
            Assert.Null(Registry.CurrentUser.OpenSubKey(RUN_KEY).GetValue("ScreensApp"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(APPROVED_RUN_KEY).GetValue("ScreensApp"));

            // Disabling a Startup-folder item keeps its shortcut, so it can be enabled again.
            oStartupManager.EnableDisableItem(oLink, true, false, false);
            Assert.True(File.Exists(sShortcut));

            oStartupManager.DeleteItem(oLink, true, false);
            Assert.False(File.Exists(sShortcut));
        }

        [Fact]
        public void ARegistryKeyExclusionIsLeftOutOfTheNextScan()
        {
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(FONTS_KEY))
            {
                oKey.SetValue("Screens Missing (TrueType)", @"C:\Windows\Fonts\screensmissing.ttf");
            }
            // The common data folder is shared by every run: start without this exclusion.
            GlobalObjects.oRegExclusion.RemoveItemfromExlcusion(@"HKEY_LOCAL_MACHINE\" + FONTS_KEY);
            try
            {
                Assert.Contains(Scan(o => o.ScanFont = true).Data, x => x.Key == FONTS_KEY);

                // The exclusion as AddExclusionViewModel.AddExclusion builds it for a registry key.
                ExclusionItem oItem = new ExclusionItem()
                {
                    RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                    RegKey = FONTS_KEY.ToLower(),
                    isManual = true,
                    IsFolder = false,
                    ExclusionType = eExclusionType.KeyContains,
                    Category = eSubTypes.None,
                };
                Assert.Equal(ExlusionStatus.ItemAdded, GlobalObjects.oRegExclusion.AddItemToExclusion(oItem));
                Assert.Equal(ExlusionStatus.ItemAlreadyExists, GlobalObjects.oRegExclusion.AddItemToExclusion(oItem));

                Assert.DoesNotContain(Scan(o => o.ScanFont = true).Data, x => x.Key == FONTS_KEY);

                // The next start loads the saved list before it asks about keys.
                RegistryExclusion oNext = new RegistryExclusion();
                oNext.GetExclusionList();
                Assert.True(oNext.AddToExcllist(eSubTypes.None, eExclusionType.KeyContains, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, FONTS_KEY));

                // OnDeleteExclusion hands the row's Path (the item's GetString) to the remover.
                GlobalObjects.oRegExclusion.RemoveItemfromExlcusion(new List<string> { oItem.GetString });
                Assert.Contains(Scan(o => o.ScanFont = true).Data, x => x.Key == FONTS_KEY);
            }
            finally
            {
                GlobalObjects.oRegExclusion.RemoveItemfromExlcusion(@"HKEY_LOCAL_MACHINE\" + FONTS_KEY);
            }
        }

        [Fact]
        public void AScansResultsFillTheDetailListsOfTheResultScreen()
        {
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(FONTS_KEY))
            {
                oKey.SetValue("Screens One (TrueType)", @"C:\Windows\Fonts\screensone.ttf");
                oKey.SetValue("Screens Two (TrueType)", @"C:\Windows\Fonts\screenstwo.ttf");
            }
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs"))
            {
                oKey.SetValue(@"C:\Program Files\Screens\screensshared.dll", 1, RegistryValueKind.DWord);
            }
            MainScanner oScanner = Scan(o => { o.ScanFont = true; o.ScanSharedDll = true; });
            List<ScanResult> lsData = oScanner.Data.Where(x => x.Key == FONTS_KEY || x.Key.EndsWith("SharedDLLs")).ToList();

            // ScanResultViewModel hands the Malware view only the security rows.
            Assert.DoesNotContain(lsData, x => oScanner.GetSuperCategoryfomSubCategory(x.SubCategory) == eSuperSections.Security);
            Assert.All(lsData, x => Assert.Equal(eSuperSections.SystemSpeedup, oScanner.GetSuperCategoryfomSubCategory(x.SubCategory)));

            // The registry view takes the findings with no security, driver, junk or privacy item
            // and makes a row of each sub type: two fonts and one shared DLL.
            List<ScanResult> lsRegistry = lsData.Where(GlobalObjects.ScanResultsFilterPredicateRegistry).ToList();
            Assert.Equal(3, lsRegistry.Count);
            Assert.Equal(2, lsRegistry.Count(x => x.SubCategory == eSubTypes.Font));
            Assert.Equal(1, lsRegistry.Count(x => x.SubCategory == eSubTypes.Shared));

            // Nothing of these goes to the junk and privacy view.
            Assert.DoesNotContain(lsData, x => GlobalObjects.ScanResultsFilterPredicateJunk(x) || GlobalObjects.ScanResultsFilterPredicatePrivacy(x));
            Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", true).DeleteValue(@"C:\Program Files\Screens\screensshared.dll");
        }
    }
}
