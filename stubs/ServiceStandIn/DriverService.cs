// Stand-in for the driver service: POST getDriverV2/getBackupDriverV2 + "GetCommonDrivers", JSON
// {"Drivers": "<cipher text>"} encrypted as GlobalObjects.CryptographyHelper does with the
// CryptographyKey setting; the plain text is the SystemDrivers request <di><ds><d h="hardware id"
// c="compatible id" .../></ds></di>. Each device is looked up, by its hardware id, else by its
// compatible id, in the catalogue of newer drivers "drivercatalogue.xml" in the served folder
// (<ds><d h="id the driver is for" dt v p f cf u tp/></ds>, u a path under the served folder). The
// answer, encrypted the same way, holds the matching entries in the form DriverClassLibrary.LatestDrivers.cs
// reads (<ds><d i dt v r p f cf u m tp h c/></ds>): r the rank of the match as GetScanCompatId
// reads it (0: the first hardware id, 2000: the first compatible id), u the package's URL on this
// server, m its MD5. Also stands in for ApiUrl + "DeviceLog/PostDevice":
// it keeps the uploaded install log under "devicelogs" in the served folder and answers JSON.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIn
{
    public partial class StandInServer
    {
        private void AnswerDrivers(HttpListenerRequest oRequest, HttpListenerResponse oResponse)
        {
            string sCipherText = (string)JObject.Parse(ReadBody(oRequest))["Drivers"];
            XElement oDevices = XDocument.Parse(oCryptographyHelper.DecryptText(sCipherText.Trim('"'))).Root.Element("ds");
            string sCatalogue = Path.Combine(sServedFolder, "drivercatalogue.xml");
            XElement oCatalogue = File.Exists(sCatalogue) ? XDocument.Load(sCatalogue).Root : new XElement("ds");
            string sServer = oRequest.Url.GetLeftPart(UriPartial.Authority) + "/";

            XElement oReply = new XElement("ds");
            foreach (XElement oDevice in oDevices.Elements("d"))
            {
                int nRank = 0;
                XElement oEntry = FindDriver(oCatalogue, (string)oDevice.Attribute("h"));
                if (oEntry == null)
                {
                    nRank = 2000;
                    oEntry = FindDriver(oCatalogue, (string)oDevice.Attribute("c"));
                }
                string sPackage = oEntry == null ? null : ServedFile("/" + (string)oEntry.Attribute("u"));
                if (sPackage == null)
                    continue;
                XElement oMatch = new XElement(oEntry);
                oMatch.SetAttributeValue("i", (string)oDevice.Attribute("i"));
                oMatch.SetAttributeValue("r", nRank.ToString("D8"));
                oMatch.SetAttributeValue("h", (string)oDevice.Attribute("h"));
                oMatch.SetAttributeValue("c", (string)oDevice.Attribute("c"));
                oMatch.SetAttributeValue("u", sServer + ((string)oEntry.Attribute("u")).TrimStart('/'));
                using (MD5 oMd5 = MD5.Create())
                    oMatch.SetAttributeValue("m", BitConverter.ToString(oMd5.ComputeHash(File.ReadAllBytes(sPackage))).Replace("-", "").ToLower());
                oReply.Add(oMatch);
            }
            JObject oAnswer = new JObject { ["Drivers"] = oCryptographyHelper.EncryptText(oReply.ToString(SaveOptions.DisableFormatting)) };
            WriteText(oResponse, 200, oAnswer.ToString(Newtonsoft.Json.Formatting.None), "application/json");
        }

        private static XElement FindDriver(XElement oCatalogue, string sId)
        {
            return string.IsNullOrEmpty(sId) ? null : oCatalogue.Elements("d").FirstOrDefault(x => string.Equals((string)x.Attribute("h"), sId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Takes the file of the multipart upload (WebClient.UploadFile) and keeps it; the answer
        /// names where it was kept.
        /// </summary>
        private void AnswerDeviceLog(HttpListenerRequest oRequest, HttpListenerResponse oResponse)
        {
            byte[] aBody;
            using (MemoryStream oBody = new MemoryStream())
            {
                oRequest.InputStream.CopyTo(oBody);
                aBody = oBody.ToArray();
            }
            // Latin-1 keeps one character per byte, so offsets in the text are offsets in the body.
            string sBody = Encoding.GetEncoding(28591).GetString(aBody);
            string sBoundary = "--" + Regex.Match(oRequest.ContentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            int nPart = sBody.IndexOf(sBoundary + "\r\n", StringComparison.Ordinal);
            int nData = nPart < 0 ? -1 : sBody.IndexOf("\r\n\r\n", nPart, StringComparison.Ordinal) + 4;
            int nEnd = nData < 4 ? -1 : sBody.IndexOf("\r\n" + sBoundary, nData, StringComparison.Ordinal);
            string sFileName = nEnd < 0 ? "" : Path.GetFileName(Regex.Match(sBody.Substring(nPart, nData - nPart), "filename=\"([^\"]*)\"").Groups[1].Value);
            if (sFileName == "")
                throw new InvalidDataException("No file in the upload");

            string sKept = "devicelogs/" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + sFileName;
            Directory.CreateDirectory(Path.Combine(sServedFolder, "devicelogs"));
            File.WriteAllBytes(Path.Combine(sServedFolder, sKept), aBody.Skip(nData).Take(nEnd - nData).ToArray());
            WriteText(oResponse, 200, new JObject { ["Drivers"] = sKept }.ToString(Newtonsoft.Json.Formatting.None), "application/json");
        }
    }
}
