using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using BrileDor;
using BrileDor.Base;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// The scan and clean as MainWindowViewModel hands them to the engine: the registry, security,
    /// junk and driver flags set from the saved scan areas as SetScanParams sets them (the view
    /// model itself needs WPF, so the flags are set here), the scanner events its constructor
    /// subscribes, AsyncScan, then the clean the clean worker runs.
    /// </summary>
    [Collection("Global")]
    public class MainWindowJobsTests : IDisposable
    {
        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private readonly RegDetails oRegDetailsBefore = GlobalObjects.LicManager.regDetails;
        private readonly List<Scan_Type_Results> lsScanSettingsBefore = GlobalObjects.GENERAL_SETTINGS.LsScanSettings;
        private readonly string sDir = Path.Combine(Path.GetTempPath(), "mwvm_" + Guid.NewGuid().ToString("N"));
        private readonly List<string> lsReported = new List<string>();
        private readonly List<string> lsCleanEvents = new List<string>();
        private readonly ManualResetEvent oScanComplete = new ManualResetEvent(false);

        public MainWindowJobsTests()
        {
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", @"C:\Program Files (x86)");
            Environment.SetEnvironmentVariable("SystemRoot", @"C:\Windows");
            Environment.SetEnvironmentVariable("windir", @"C:\Windows");
            Directory.CreateDirectory(sDir);
        }

        public void Dispose()
        {
            GlobalObjects.LicManager.regDetails = oRegDetailsBefore;
            GlobalObjects.GENERAL_SETTINGS.LsScanSettings = lsScanSettingsBefore;
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                foreach (string sName in oKey.GetValueNames().Where(n => n.StartsWith("Mwvm")))
                {
                    oKey.DeleteValue(sName);
                }
            }
            Directory.Delete(sDir, true);
        }

        /// <summary>
        /// A scanner wired as the constructor wires it, with the flags SetScanParams reads from the
        /// saved scan areas; only the given area is chosen.
        /// </summary>
        private MainScanner ScannerAsTheMainWindowSetsItUp(eSubTypes eChosen)
        {
            MainScanner oMainScanner = new MainScanner();
            oMainScanner.MainScanInitiated += () => { };
            oMainScanner.RegScanInitiated += () => { };
            oMainScanner.KeyCount += () => { };
            oMainScanner.LabelChange += (sPhase, sLabel, eId, eType) => { };
            oMainScanner.MatchItem += (eRoot, sKey, sValue, sData, eType) => lsReported.Add(sValue);
            oMainScanner.ProcessChange += () => { };
            oMainScanner.CurrentPath += (sHive, sPath) => { };
            oMainScanner.StatusChange += eId => { };
            oMainScanner.RegScanComplete += () => { };
            oMainScanner.SubScanComplete += sId => { };
            oMainScanner.ScanCount += nCount => { };
            oMainScanner.ScanComplete += () => oScanComplete.Set();
            oMainScanner.StartClean += nCount => lsCleanEvents.Add("StartClean " + nCount);
            oMainScanner.StartRegClean += nCount => lsCleanEvents.Add("StartRegClean " + nCount);
            oMainScanner.CleanInProgress += (nCount, oItem) => lsCleanEvents.Add("CleanInProgress " + oItem.Value);
            oMainScanner.RegCleanComplete += bDone => lsCleanEvents.Add("RegCleanComplete");
            oMainScanner.CompleteCleanAll += bDone => lsCleanEvents.Add("CompleteCleanAll");

            // IsChecked: the saved scan areas, taken from the scanner's categories on first use.
            GlobalObjects.GENERAL_SETTINGS.LsScanSettings = oMainScanner.LsCatagory_Relations.Select(x => new Scan_Type_Results
            {
                SuperCatagory = x.SuperCatagory, MainCatagory = x.MainCatagory, SubCatagory = x.SubCatagory, Scan_Id = x.Scan_Id, SelectedState = x.SubCatagory == eChosen
            }).ToList();
            Func<eSubTypes, bool> IsChecked = eType => GlobalObjects.GENERAL_SETTINGS.LsScanSettings.Any(s => s.SubCatagory == eType && s.SelectedState);

            oMainScanner.ScanControl = IsChecked(eSubTypes.Control);
            oMainScanner.ScanUser = IsChecked(eSubTypes.CurrentUser);
            oMainScanner.ScanFile = IsChecked(eSubTypes.FileType_SoftwarePath);
            oMainScanner.ScanFont = IsChecked(eSubTypes.Font);
            oMainScanner.ScanHelp = IsChecked(eSubTypes.Help);
            oMainScanner.ScanSharedDll = IsChecked(eSubTypes.Shared);
            oMainScanner.ScanStartupEntries = IsChecked(eSubTypes.Startup);
            oMainScanner.ScanUninstallStrings = IsChecked(eSubTypes.Uninstall);
            oMainScanner.ScanVDM = IsChecked(eSubTypes.VirtualDev);
            oMainScanner.ScanHistory = IsChecked(eSubTypes.StartMenu_Shortcuts);
            oMainScanner.ScanDeep = IsChecked(eSubTypes.DeepScan);
            oMainScanner.ScanSound = IsChecked(eSubTypes.SoundStart);
            oMainScanner.ScanEmptyValue = true;
            oMainScanner.oSecurityScanner.ScanFolders = oMainScanner.oSecurityScanner.ScanFiles = IsChecked(eSubTypes.Sec_File_Folders);
            oMainScanner.oSecurityScanner.ScanServices = IsChecked(eSubTypes.Sec_Services);
            oMainScanner.oSecurityScanner.ScanProducts = oMainScanner.oSecurityScanner.ScanSoftwares = IsChecked(eSubTypes.Sec_Softwares);
            oMainScanner.oSecurityScanner.ScanRegistryCLSID = oMainScanner.oSecurityScanner.ScanRegistryKeyVal = IsChecked(eSubTypes.Sec_Registry);
            oMainScanner.oSecurityScanner.ScanStartuptasks = IsChecked(eSubTypes.Sec_Startup);
            oMainScanner.oSecurityScanner.ScanFFFiles = oMainScanner.oSecurityScanner.ScanFFExt = IsChecked(eSubTypes.Sec_FF);
            oMainScanner.oSecurityScanner.ScanGCFiles = oMainScanner.oSecurityScanner.ScanGCExt = IsChecked(eSubTypes.Sec_GC);
            oMainScanner.oSecurityScanner.ScanIE = IsChecked(eSubTypes.Sec_IE);
            oMainScanner.JunkScanner.Disk_TempFiles = IsChecked(eSubTypes.Disk_TempFiles);
            oMainScanner.JunkScanner.Disk_System = IsChecked(eSubTypes.Disk_System);
            oMainScanner.oDriverScanner.IsScanDriver = IsChecked(eSubTypes.Driver_Scan);
            return oMainScanner;
        }

        private void PlantRunValues()
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                oKey.SetValue("MwvmMissing", Path.Combine(sDir, "gone", "ghostapp.exe"));
                oKey.SetValue("MwvmEmpty", "");
            }
        }

        private static string[] RunValues()
        {
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(RUN_KEY))
            {
                return oKey.GetValueNames().Where(n => n.StartsWith("Mwvm")).OrderBy(n => n).ToArray();
            }
        }

        private void Scan(MainScanner oMainScanner)
        {
            oMainScanner.AsyncScan();
            Assert.True(oScanComplete.WaitOne(60000), "the scan did not complete");
        }

        [Fact]
        public void ScanReportsPlantedStartupEntriesAndTheCleanWorkerRemovesThem()
        {
            // A fresh install's licence state, as LicenseManager makes it.
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eRegStats.Trial, InstallDate = DateTime.Now };
            PlantRunValues();
            MainScanner oMainScanner = ScannerAsTheMainWindowSetsItUp(eSubTypes.Startup);

            Scan(oMainScanner);

            // A Run value whose program is gone, and an empty one. (A value whose file exists can't be
            // shown kept here: the scanner upper-cases paths, which a case-sensitive file system
            // then doesn't find.)
            Assert.Equal(new[] { "MwvmEmpty", "MwvmMissing" }, lsReported.Where(v => v.StartsWith("Mwvm")).OrderBy(v => v));
            Assert.Equal(new[] { "MwvmEmpty", "MwvmMissing" }, oMainScanner.Data.Where(r => r.Value.StartsWith("Mwvm")).Select(r => r.Value).OrderBy(v => v));

            // CleanWorker_DoWork cleans the chosen sections (All from the Cleaning screen).
            oMainScanner.Data.RemoveAll(r => !r.Value.StartsWith("Mwvm"));
            oMainScanner.ResetScanOptions();
            oMainScanner.ScanAll(cEnumsAll.eFreeCleanSection.All);

            Assert.Empty(RunValues());
            Assert.Equal(new[] { "StartClean 2", "StartRegClean 2" }, lsCleanEvents.Take(2));
            Assert.Contains("RegCleanComplete", lsCleanEvents);
            Assert.Equal("CompleteCleanAll", lsCleanEvents.Last());
        }

        [Fact]
        public void AnAreaLeftOutOfTheScanSettingsIsNotScanned()
        {
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eRegStats.Trial, InstallDate = DateTime.Now };
            PlantRunValues();
            MainScanner oMainScanner = ScannerAsTheMainWindowSetsItUp(eSubTypes.Shared);

            Scan(oMainScanner);

            Assert.DoesNotContain(lsReported, v => v.StartsWith("Mwvm"));
        }

        [Fact]
        public void WithoutTheLicenceDetailsTheScanFailsClosedAndReportsNothing()
        {
            // The activation details come from a registry path built from hidden strings, so they
            // stay null: adding a found item reads them and fails.
            GlobalObjects.LicManager.regDetails = null;
            PlantRunValues();
            MainScanner oMainScanner = ScannerAsTheMainWindowSetsItUp(eSubTypes.Startup);

            Scan(oMainScanner);

            Assert.Empty(lsReported);
            Assert.Equal(2, RunValues().Length);
        }

        [Theory]
        [InlineData(GlobalObjects.CMDLINE_STARTUP + " resultswin")]
        public void CommandLineParamsAreTheArgumentsOfTheMode(string sArgs)
        {
            // A small program started with the mode's arguments prints what GetCommandLineParams
            // returns, as the main window's constructor reads it.
            string sProgram = typeof(GlobalObjects).Assembly.Location;
            string sExe = Path.Combine(Path.GetDirectoryName(sProgram), "mwvm_args_" + Guid.NewGuid().ToString("N") + ".exe");
            CompilerParameters oParams = new CompilerParameters(new[] { "System.dll", "System.Core.dll", sProgram }, sExe) { GenerateExecutable = true };
            CompilerResults oResults = new CSharpCodeProvider().CompileAssemblyFromSource(oParams,
                "class P { static void Main() { System.Console.Write(string.Join(\"|\", BrileDor.Base.GlobalObjects.GetCommandLineParams())); } }");
            Assert.False(oResults.Errors.HasErrors);

            bool bMono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo oStart = new ProcessStartInfo(bMono ? "mono" : sExe, (bMono ? "\"" + sExe + "\" " : "") + sArgs)
            {
                UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = sDir
            };
            using (Process oProcess = Process.Start(oStart))
            {
                string sOut = oProcess.StandardOutput.ReadToEnd();
                oProcess.WaitForExit();
                Assert.Equal(sArgs.Split(' '), sOut.Split('|'));
            }
            File.Delete(sExe);
        }
    }
}
