// Stand-in for the program's web servers, which can't be had here: one HttpListener that answers
// the requests the program sends, on the paths its settings (src/App.config) name. This file holds
// the listener, the file server (update manifests and packages, the action-centre list, the
// AppEsteem JSON files, driver packages; GET with "Range: bytes=N-" as DownloadManager resumes)
// and the country-code and IP-address services (CountryCodeUrl, IpAddressFinderUrl).
// LicenceService.cs and DriverService.cs hold the other services.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BrileDor.DriverEngine.Helper;

namespace ServiceStandIn
{
    public partial class StandInServer : IDisposable
    {
        #region Members

        private readonly string sServedFolder;
        private readonly string sCountryCode;
        private readonly CryptographyHelper oCryptographyHelper;
        private HttpListener oListener;

        // Request paths, read from the settings the program reads them from.
        private readonly string sLicencePath = PathOfSetting("0A0D2160");
        private readonly string sCountryCodePath = PathOfSetting("CountryCodeUrl");
        private readonly string sIpAddressPath = PathOfSetting("IpAddressFinderUrl");
        private readonly string sDriverPath = PathOfSetting("getDriverV2") + "GetCommonDrivers";
        private readonly string sBackupDriverPath = PathOfSetting("getBackupDriverV2") + "GetCommonDrivers";
        private readonly string sDeviceLogPath = PathOfSetting("ApiUrl") + "DeviceLog/PostDevice";

        #endregion

        /// <summary>
        /// Serves sServedFolder and answers the country-code service with sCountryCode; the driver
        /// service encrypts with the CryptographyKey setting, as the program does.
        /// </summary>
        public StandInServer(string sServedFolder, string sCountryCode)
        {
            this.sServedFolder = Path.GetFullPath(sServedFolder);
            this.sCountryCode = sCountryCode;
            oCryptographyHelper = new CryptographyHelper(ConfigurationManager.AppSettings["CryptographyKey"]);
        }

        private static string PathOfSetting(string sKey)
        {
            return new Uri(ConfigurationManager.AppSettings[sKey]).AbsolutePath;
        }

        #region Listener

        public void Start(IEnumerable<string> lsPrefixes)
        {
            oListener = new HttpListener();
            foreach (string sPrefix in lsPrefixes)
                oListener.Prefixes.Add(sPrefix);
            oListener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (oListener.IsListening)
            {
                HttpListenerContext oContext;
                try { oContext = oListener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(oContext));
            }
        }

        public void Dispose()
        {
            oListener?.Close();
        }

        private void Answer(HttpListenerContext oContext)
        {
            HttpListenerRequest oRequest = oContext.Request;
            HttpListenerResponse oResponse = oContext.Response;
            string sPath = oRequest.Url.AbsolutePath;
            try
            {
                if (oRequest.HttpMethod == "POST" && (sPath == sLicencePath + "FindRegStatusNew" || sPath == sLicencePath + "SerialInstallNew"))
                    AnswerLicence(oRequest, oResponse);
                else if (oRequest.HttpMethod == "POST" && (sPath == sDriverPath || sPath == sBackupDriverPath))
                    AnswerDrivers(oRequest, oResponse);
                else if (oRequest.HttpMethod == "POST" && sPath == sDeviceLogPath)
                    AnswerDeviceLog(oRequest, oResponse);
                else if (oRequest.HttpMethod == "GET" && sPath == sCountryCodePath)
                    WriteText(oResponse, 200, sCountryCode);
                else if (oRequest.HttpMethod == "GET" && sPath == sIpAddressPath)
                    WriteText(oResponse, 200, oRequest.RemoteEndPoint.Address.ToString());
                else if (oRequest.HttpMethod == "GET")
                    AnswerFile(oRequest, oResponse);
                else
                    WriteText(oResponse, 405, "Method not allowed");
            }
            catch (Exception ex)
            {
                // A request the stand-in cannot read (bad JSON, bad cipher text, bad XML).
                try { WriteText(oResponse, 400, ex.Message); } catch (Exception) { }
            }
            Console.WriteLine("{0} {1} {2} -> {3}", DateTime.Now.ToString("HH:mm:ss"), oRequest.HttpMethod, oRequest.Url.PathAndQuery, oResponse.StatusCode);
        }

        #endregion

        #region Files

        /// <summary>
        /// The file under the served folder at the request's path; a missing file gives 404. A
        /// "Range: bytes=N-" header gives the rest of the file from byte N (206).
        /// </summary>
        private void AnswerFile(HttpListenerRequest oRequest, HttpListenerResponse oResponse)
        {
            string sFile = ServedFile(oRequest.Url.AbsolutePath);
            if (sFile == null)
            {
                WriteText(oResponse, 404, "Not found");
                return;
            }
            byte[] aData = File.ReadAllBytes(sFile);
            long nStart = 0;
            string sRange = oRequest.Headers["Range"];
            if (sRange != null)
            {
                Match oMatch = Regex.Match(sRange, @"^bytes=(\d+)-$");
                if (!oMatch.Success || (nStart = long.Parse(oMatch.Groups[1].Value)) > 0 && nStart >= aData.Length)
                {
                    oResponse.AddHeader("Content-Range", "bytes */" + aData.Length);
                    WriteText(oResponse, 416, "Range not satisfiable");
                    return;
                }
                oResponse.StatusCode = 206;
                oResponse.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", nStart, aData.Length - 1, aData.Length));
            }
            oResponse.ContentType = "application/octet-stream";
            oResponse.ContentLength64 = aData.Length - nStart;
            oResponse.OutputStream.Write(aData, (int)nStart, (int)(aData.Length - nStart));
            oResponse.Close();
        }

        /// <summary>
        /// Full path of the served file at a URL path, or null when there is none (or the path
        /// leaves the served folder).
        /// </summary>
        private string ServedFile(string sUrlPath)
        {
            string sFile = Path.GetFullPath(Path.Combine(sServedFolder, Uri.UnescapeDataString(sUrlPath).TrimStart('/')));
            return sFile.StartsWith(sServedFolder + Path.DirectorySeparatorChar) && File.Exists(sFile) ? sFile : null;
        }

        #endregion

        #region Helpers

        private static string ReadBody(HttpListenerRequest oRequest)
        {
            using (StreamReader oReader = new StreamReader(oRequest.InputStream, Encoding.UTF8))
                return oReader.ReadToEnd();
        }

        private static void WriteText(HttpListenerResponse oResponse, int nStatus, string sText, string sContentType = "text/plain")
        {
            byte[] aData = Encoding.UTF8.GetBytes(sText);
            oResponse.StatusCode = nStatus;
            oResponse.ContentType = sContentType + "; charset=utf-8";
            oResponse.ContentLength64 = aData.Length;
            oResponse.OutputStream.Write(aData, 0, aData.Length);
            oResponse.Close();
        }

        #endregion
    }
}
