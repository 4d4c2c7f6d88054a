using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrileDor.Shield;
using BrileDor.Shields;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// The recycle-bin shield as cShields drives it (StartMonitering, ApplicationEventFound,
    /// StopMonitering). Its folders come from the NTFS/FAT drives and the user's SID, which Linux
    /// has not, so each test plants the folders it watches.
    /// </summary>
    public class TrayJobsTests : IDisposable
    {
        private readonly string sRoot = Path.Combine(Path.GetTempPath(), "TrayJobs_" + Guid.NewGuid().ToString("N"));
        private readonly ConcurrentQueue<string> qReported = new ConcurrentQueue<string>();

        public TrayJobsTests()
        {
            Directory.CreateDirectory(sRoot);
        }

        public void Dispose()
        {
            Directory.Delete(sRoot, true);
        }

        private cRecycleBinMonitor NewMonitor(params string[] sFolders)
        {
            cRecycleBinMonitor oMonitor = new cRecycleBinMonitor();
            List<cFolderMonitorDetails> lsFolders = new List<cFolderMonitorDetails>();
            foreach (string sFolder in sFolders)
            {
                lsFolders.Add(new cFolderMonitorDetails { sFolderPath = sFolder });
            }
            typeof(cRecycleBinMonitor).GetField("listFolderResoursesMonitor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(oMonitor, lsFolders);
            oMonitor.ApplicationEventFound += sPath => qReported.Enqueue(sPath);
            return oMonitor;
        }

        private static void Call(cRecycleBinMonitor oMonitor, string sMethod)
        {
            typeof(cRecycleBinMonitor).GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oMonitor, null);
        }

        /// <summary>
        /// What the shell does on a delete: the file is moved into the bin folder as $R... and
        /// its $I... information file is written beside it.
        /// </summary>
        private string DeleteIntoBin(string sBin, string sName)
        {
            string sFile = Path.Combine(sRoot, sName + ".txt");
            File.WriteAllText(sFile, "deleted");
            string sInBin = Path.Combine(sBin, "$R" + sName + ".txt");
            File.Move(sFile, sInBin);
            File.WriteAllText(Path.Combine(sBin, "$I" + sName + ".txt"), sFile);
            return sInBin;
        }

        private bool WaitFor(string sPath)
        {
            for (int i = 0; i < 100; i++)
            {
                if (qReported.Contains(sPath))
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void RecycleBinMonitorReportsAFileDeletedIntoItsFolder()
        {
            string sBin = Directory.CreateDirectory(Path.Combine(sRoot, "$Recycle.Bin", "S-1-5-21-1000")).FullName;
            cRecycleBinMonitor oMonitor = NewMonitor(sBin);
            Call(oMonitor, "StartMonitering");

            string sInBin = DeleteIntoBin(sBin, "AB12CD");

            Assert.True(WaitFor(sInBin), "reported: " + string.Join(", ", qReported));
            Call(oMonitor, "StopMonitering");
        }

        [Fact]
        public void StoppedRecycleBinMonitorIsSilent()
        {
            string sBin = Directory.CreateDirectory(Path.Combine(sRoot, "bin")).FullName;
            cRecycleBinMonitor oMonitor = NewMonitor(sBin);
            Call(oMonitor, "StartMonitering");
            Call(oMonitor, "StopMonitering");

            DeleteIntoBin(sBin, "EF34GH");
            Thread.Sleep(2000);

            Assert.Empty(qReported);
        }

        [Fact]
        public void AWatchedFolderThatDoesNotExistIsSkippedAndTheOthersStillReport()
        {
            string sMissing = Path.Combine(sRoot, "no such drive", "$Recycle.Bin");
            string sBin = Directory.CreateDirectory(Path.Combine(sRoot, "bin")).FullName;
            cRecycleBinMonitor oMonitor = NewMonitor(sMissing, sBin);
            Call(oMonitor, "StartMonitering");

            string sInBin = DeleteIntoBin(sBin, "IJ56KL");

            Assert.True(WaitFor(sInBin));
            Assert.False(Directory.Exists(sMissing));
            Call(oMonitor, "StopMonitering");
        }
    }
}
