// Stand-in for the licence service (ServiceManager / cActManager.SendReq): POST FindRegStatusNew
// and SerialInstallNew under the licence address, JSON {pid, srl, mcacrc, insdt}. It knows no key,
// so it refuses every key in the form cRetModel reads: {"ret": KEY_NOT_EXIST, "SlInf": {"slst":
// InvalidSerial}}. It never says a key is valid.
using System.IO;
using System.Net;
using JALVEMEX.UIClasses;
using Newtonsoft.Json.Linq;

namespace ServiceStandIn
{
    public partial class StandInServer
    {
        private void AnswerLicence(HttpListenerRequest oRequest, HttpListenerResponse oResponse)
        {
            JObject oInput = JObject.Parse(ReadBody(oRequest));
            foreach (string sField in new[] { "pid", "srl", "mcacrc", "insdt" })
            {
                if (oInput[sField] == null)
                    throw new InvalidDataException("Missing field " + sField);
            }
            JObject oReply = new JObject
            {
                ["ret"] = (int)CEnumServ.eRetVal.KEY_NOT_EXIST,
                ["SlInf"] = new JObject { ["slst"] = (int)CEnumServ.ESerialStats.InvalidSerial }
            };
            WriteText(oResponse, 200, oReply.ToString(Newtonsoft.Json.Formatting.None), "application/json");
        }
    }
}
