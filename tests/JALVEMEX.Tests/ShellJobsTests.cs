using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BrileDor.Base;
using JALVEMEX.UIClasses;
using Xunit;

namespace JALVEMEX.Tests
{
    /// <summary>
    /// The licence as the activation screen and the online check ask it of LicMWeb, on a fresh trial.
    /// </summary>
    [Collection("Global")]
    public class ShellJobsTests : IDisposable
    {
        private const string LICENCE_URL = "http://127.0.0.1:8080/licence/";
        private readonly RegDetails oRegDetailsBefore = GlobalObjects.LicManager.regDetails;

        // Each test begins on the state a fresh install has.
        public ShellJobsTests()
        {
            GlobalObjects.LicManager.regDetails = new RegDetails { RegStatus = eRegStats.Trial, InstallDate = DateTime.Now };
        }

        public void Dispose()
        {
            GlobalObjects.LicManager.regDetails = oRegDetailsBefore;
        }

        [Fact]
        public async Task KeyRefusedByTheServiceLeavesTheTrialAsItWas()
        {
            HttpListener oListener = new HttpListener();
            oListener.Prefixes.Add(LICENCE_URL);
            oListener.Start();
            try
            {
                string sRequest = null;
                Task oServer = Task.Run(() =>
                {
                    HttpListenerContext oContext = oListener.GetContext();
                    sRequest = oContext.Request.Url.AbsolutePath + " " + new StreamReader(oContext.Request.InputStream).ReadToEnd();
                    byte[] arrReply = Encoding.UTF8.GetBytes("{\"ret\":1,\"SlInf\":{\"slst\":3}}");
                    oContext.Response.OutputStream.Write(arrReply, 0, arrReply.Length);
                    oContext.Response.Close();
                });

                CEnumServ.ESerialStats eStat = new LCMWeb().InstallActivationKeyOnline("AB12C-3DE45-FGH67-JK89L", ePro.AppRegistrationKeyId);

                await oServer;
                Assert.Equal(CEnumServ.ESerialStats.InvalidSerial, eStat);
                Assert.StartsWith("/licence/SerialInstallNew", sRequest);
                Assert.Contains("\"srl\":\"AB12C-3DE45-FGH67-JK89L\"", sRequest);
                Assert.Equal(eRegStats.Trial, GlobalObjects.LicManager.regDetails.RegStatus);
                Assert.Null(GlobalObjects.LicManager.regDetails.ActivationKey);
            }
            finally
            {
                oListener.Close();
            }
        }

        [Fact]
        public void StatusWithoutTheServiceIsNoConnection()
        {

            Assert.Equal(CEnumServ.ESerialStats.NoConnection, new LCMWeb().GetActivationStatusOnline());
            Assert.Equal(eRegStats.Trial, GlobalObjects.LicManager.regDetails.RegStatus);
        }
    }
}
