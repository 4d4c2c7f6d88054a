using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.Upgrader;
using BrileDor.Utility;
using JALVEMEX.UIClasses;
using JOVeF9ieGdOoZdieyk5M;
using ServiceStandIn;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// The jobs that talk to a server, run through the engine as the view models call it, against
    /// the stand-in server started on a port of this test's own and a folder of its own.
    /// </summary>
    [Collection("Global")]
    public class ServerJobsTests : IDisposable
    {
        private readonly string sFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "standin_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string sServer;
        private readonly StandInServer oServer;

        public ServerJobsTests()
        {
            TcpListener oFree = new TcpListener(IPAddress.Loopback, 0);
            oFree.Start();
            int nPort = ((IPEndPoint)oFree.LocalEndpoint).Port;
            oFree.Stop();
            sServer = "http://127.0.0.1:" + nPort + "/";

            // The program reads its server addresses from ConfigurationManager.AppSettings: point
            // them at this test's port. Mono builds that collection anew on every read from the
            // configuration it has loaded; .NET Framework keeps one read-only collection.
            NameValueCollection oSettings = ConfigurationManager.AppSettings;
            object oSystem = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Configuration oLoaded = oSystem.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(oSystem) as Configuration;
            if (oLoaded == null)
                typeof(NameObjectCollectionBase).GetField("_readOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(oSettings, false);
            foreach (string sKey in oSettings.AllKeys)
            {
                string sValue = Regex.Replace(oSettings[sKey], @"^http://127\.0\.0\.1:\d+/", sServer);
                if (oLoaded != null)
                    oLoaded.AppSettings.Settings[sKey].Value = sValue;
                else
                    oSettings[sKey] = sValue;
            }

            // The main window fills the hardware details from WMI, which Mono hasn't; the update
            // manifests are parsed with them.
            if (GlobalObjects.oHardwareDetails == null)
                GlobalObjects.oHardwareDetails = new cHardwareDetails { OS = "Windows 10 Pro", ComputerName = "DESKTOP" };

            oServer = new StandInServer(sFolder, "de");
            oServer.Start(new[] { sServer });
        }

        public void Dispose()
        {
            oServer.Dispose();
            Directory.Delete(sFolder, true);
        }

        private void Serve(string sPath, string sText)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(sFolder, sPath)));
            File.WriteAllText(Path.Combine(sFolder, sPath), sText);
        }

        private static string Md5Of(byte[] aData)
        {
            using (var oMd5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(oMd5.ComputeHash(aData)).Replace("-", "").ToLower();
        }

        /// <summary>
        /// A database update manifest for a package of the next definitions version (zipped, or
        /// broken), installed as UpgraderViewModel does: download, and on Success
        /// InstallUpdates(upgrade). Gives the install result, the version offered and the version
        /// read back; the shared definitions database is put back afterwards.
        /// </summary>
        private bool UpdateDatabase(bool bBroken, out int nVersion, out int nVersionRead)
        {
            byte[] aBefore = File.Exists(GlobalObjects.GetSecurityDBPath()) ? File.ReadAllBytes(GlobalObjects.GetSecurityDBPath()) : null;
            nVersion = new cDataLoader().GetDatabaseVersion() + 1;
            string sKey = "db_" + Guid.NewGuid().ToString("N") + ".zip", sDb = Path.Combine(sFolder, "Security.db");
            try
            {
                using (SQLiteConnection oConnection = new SQLiteConnection("Data Source=" + sDb))
                {
                    oConnection.Open();
                    new SQLiteCommand("CREATE TABLE t(x); PRAGMA user_version = " + nVersion, oConnection).ExecuteNonQuery();
                }
                using (ZipArchive oZip = new ZipArchive(File.Create(Path.Combine(sFolder, sKey)), ZipArchiveMode.Create))
                using (Stream oEntry = oZip.CreateEntry(GlobalObjects.GetSecurityDBName()).Open())
                    oEntry.Write(File.ReadAllBytes(sDb), 0, (int)new FileInfo(sDb).Length);
                byte[] aPackage = File.ReadAllBytes(Path.Combine(sFolder, sKey));
                if (bBroken)
                    File.WriteAllBytes(Path.Combine(sFolder, sKey), aPackage.Take(aPackage.Length / 2).ToArray());
                Serve("update/update.xml", "<UDETAILS><NCONF><UpdateUrl>" + sServer + sKey + "</UpdateUrl><Md5Hash>" + Md5Of(aPackage) +
                    "</Md5Hash><UpdateName>Definitions</UpdateName><UpdateType>DataBaseUpdate</UpdateType><UpdateVersion>" + nVersion +
                    "</UpdateVersion><FileLength>" + aPackage.Length + "</FileLength><Key>" + sKey + "</Key><IsCompressed>true</IsCompressed></NCONF></UDETAILS>");

                UpgradeManager oManager = new UpgradeManager();
                Assert.Equal(eUpgradeStats.DBAvailable, oManager.CheckForUpdates(false, true));
                bool bInstalled = false;
                oManager.DownloadCompleted += (oUpgrade, eStatus) => bInstalled = eStatus == eDownloadStatus.Success && oManager.InstallUpdates(oUpgrade);
                oManager.DownloadUpdates(false);
                nVersionRead = new cDataLoader().GetDatabaseVersion();
                return bInstalled;
            }
            finally
            {
                if (aBefore != null)
                    File.WriteAllBytes(GlobalObjects.GetSecurityDBPath(), aBefore);
                else
                    File.Delete(GlobalObjects.GetSecurityDBPath());
            }
        }

        /// <summary>
        /// ActivateNowViewModel's worker installs the key through UIGlobalObjects.LicMWeb, on the
        /// state a fresh install has.
        /// </summary>
        [Fact]
        public void ActivationOfAWellFormedKeyIsRefusedAndTheStateStays()
        {
            RegDetails oBefore = GlobalObjects.LicManager.regDetails;
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eRegStats.Trial, InstallDate = DateTime.Now };
            try
            {
                Assert.Equal(CEnumServ.ESerialStats.InvalidSerial, new LCMWeb().InstallActivationKeyOnline("AB12C-3DE45-FGH67-JK89L", ePro.AppRegistrationKeyId));
                Assert.Equal(eRegStats.Trial, GlobalObjects.LicManager.regDetails.RegStatus);
                Assert.Null(GlobalObjects.LicManager.regDetails.ActivationKey);

                // The main window's status check of the stored key, with the server stopped.
                oServer.Dispose();
                Assert.Equal(CEnumServ.ESerialStats.NoConnection, new LCMWeb().GetActivationStatusOnline());
                Assert.Equal(eRegStats.Trial, GlobalObjects.LicManager.regDetails.RegStatus);
            }
            finally
            {
                GlobalObjects.LicManager.regDetails = oBefore;
            }
        }

        [Fact]
        public void AManifestNamingANewerVersionIsReportedAsAnUpdate()
        {
            Version oCurrent = new Version(GlobalObjects.GetApplicationVersion());
            // Only the second update address answers: the first one that does is used.
            string sManifest = "<UDETAILS><NCONF><UpdateUrl>" + sServer + "setup.exe</UpdateUrl><UpdateType>ApplicationUpdate</UpdateType><UpdateVersion>" +
                new Version(oCurrent.Major + 1, 0, 0, 0) + "</UpdateVersion><Key>setup.exe</Key>{0}</NCONF></UDETAILS>";
            // Held back while the capping file of the day is there.
            Serve("update/update2.xml", string.Format(sManifest, "<CAP><ISCAP>true</ISCAP><CAPTXT>" + sServer + "cap{0}.txt</CAPTXT></CAP>"));
            Serve("cap" + DateTime.Now.ToString("yyyyMMdd") + ".txt", "");

            UpgradeManager oManager = new UpgradeManager();
            for (int i = 0; i < 2; i++)
                Assert.Equal(eUpgradeStats.UptoDate, oManager.CheckForUpdates(false, false));
            // The next check is answered, not left waiting for a connection the capping checks hold.
            Serve("update/update2.xml", string.Format(sManifest, ""));
            Assert.Equal(eUpgradeStats.AppAvailable, oManager.CheckForUpdates(false, true));
            Assert.Equal(sServer + "setup.exe", oManager.LsUpdatesToDownload.Single().UpgradeUrl);
        }

        [Fact]
        public void ADatabasePackageIsDownloadedInstalledAndItsVersionReadBack()
        {
            Assert.True(UpdateDatabase(false, out int nVersion, out int nVersionRead));
            Assert.Equal(nVersion, nVersionRead);
        }

        [Fact]
        public void ABrokenDatabasePackageIsRefused()
        {
            Assert.False(UpdateDatabase(true, out int nVersion, out int nVersionRead));
            Assert.NotEqual(nVersion, nVersionRead);
        }

        [Fact]
        public void TheToolboxOffersAreListed()
        {
            File.Delete(GlobalObjects.GetACTXMlPath());
            Serve("actioncenter/act.xml", "<ACTDetails><LsItems><ACTitem><ProductID>7</ProductID><ProductName>Disk Tidy</ProductName></ACTitem>" +
                "<ACTitem><ProductID>8</ProductID><ProductName>Photo Fixer</ProductName></ACTitem></LsItems></ACTDetails>");

            cActCenterDetails oOffers = new UpgradeManager().GetDownloadedActData();
            Assert.Equal(new[] { "Disk Tidy", "Photo Fixer" }, oOffers.LsItems.Select(x => x.ProductName));
        }

        [Fact]
        public void TheCountryCodeAndItsPhoneAreStored()
        {
            // No country code kept from an earlier run; the installer left a phone for "de".
            GlobalObjects.SetCommonRegValue<string>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48856203), "", Microsoft.Win32.RegistryValueKind.String);
            GlobalObjects.SetCommonRegValue<string>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-631119090 ^ 631089581) + "de", "+49 30 123456", Microsoft.Win32.RegistryValueKind.String);

            new cParamManager().SetCountryCodeAndPhoneFromWeb();

            Assert.Equal("de", GlobalObjects.GetCommonRegValue<string>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34591552), ""));
            Assert.Equal("+49 30 123456", GlobalObjects.GetCommonRegValue<string>(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1681861111 >> 5 ^ 52676497), ""));
        }

        [Fact]
        public void TheDriverInstallLogIsUploaded()
        {
            File.WriteAllText(GlobalObjects.GetInstallLogPath(), "install log");
            new DriverClassLibrary().UploadDriverLogs();
            Assert.Equal("install log", File.ReadAllText(Directory.GetFiles(Path.Combine(sFolder, "devicelogs")).Single()));
        }

        [Fact]
        public void ADownloadStoppedMidwayIsReportedAsAborted()
        {
            Serve("driver.cab", new string('d', 8000000));
            string sSave = Path.Combine(sFolder, "saved.cab");
            DownloadManager oDownloader = new DownloadManager();
            oDownloader.DownloadProgress += (nTotal, nDone) => oDownloader.StopDownload = true;
            Assert.Equal(eDownloadStatus.DownloadAborted, oDownloader.DownloadResumableFile(new cUpgrade { UpgradeUrl = sServer + "driver.cab", LocalSavePath = sSave, Md5Hash = "" }, true, false, false));
            Assert.True(new FileInfo(sSave).Length < 8000000);
        }

        [Fact]
        public void ADownloadWhoseConnectionClosesUnansweredIsTriedAgain()
        {
            // A server of this test's own: it closes the first connection without an answer and answers the next.
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            new Thread(() =>
            {
                try
                {
                    oListener.AcceptTcpClient().Close();
                    using (TcpClient oClient = oListener.AcceptTcpClient())
                    {
                        StreamReader oRequest = new StreamReader(oClient.GetStream());
                        while (oRequest.ReadLine() != "") { }
                        byte[] aAnswer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 6\r\nConnection: close\r\n\r\ndriver");
                        oClient.GetStream().Write(aAnswer, 0, aAnswer.Length);
                    }
                    oListener.Stop();
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();

            string sSave = Path.Combine(sFolder, "saved.cab");
            cUpgrade oUpgrade = new cUpgrade { UpgradeUrl = "http://127.0.0.1:" + ((IPEndPoint)oListener.LocalEndpoint).Port + "/driver.cab", LocalSavePath = sSave, Md5Hash = "" };
            Assert.Equal(eDownloadStatus.Success, new DownloadManager().DownloadResumableFileWithRetry(oUpgrade, true, false));
            Assert.Equal("driver", File.ReadAllText(sSave));
        }

        [Fact]
        public void WithTheServerStoppedEachJobTakesItsNoConnectionPath()
        {
            oServer.Dispose();
            Assert.Equal(eUpgradeStats.UptoDate, new UpgradeManager().CheckForUpdates(false, true));
            File.Delete(GlobalObjects.GetACTXMlPath());
            Assert.Null(new UpgradeManager().GetDownloadedActData());
        }
    }
}
