/*
 * Sends a serial key to an activation URL and returns the parsed reply along with a
 * transport-level result. IsValidSerial and ActivateSerial both delegate to SendReq, which builds
 * the body through GetRegKeyInput, posts it as JSON and deserializes the reply into cRetModel. The
 * service's own verdict stays inside that model, while the returned eRetVal only says whether the
 * exchange worked.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using System.IO;
using BrileDor.Base;
using BrileDor.Utility;


namespace JALVEMEX.UIClasses
{
  public class cActManager
  {
    internal CEnumServ.eRetVal IsValidSerial(string ActURL, string strSerial, out cRetModel SerialDetail)
    {
      cRetModel retModel = null;
      CEnumServ.eRetVal eRetVal = CEnumServ.eRetVal.FailedUnknown;
      try
      {
        // SendReq catches its own exceptions, so this catch runs only if SendReq's logging throws;
        // the result is then FailedUnknown with a null SerialDetail.
        retModel = this.SendReq(ActURL, strSerial, out eRetVal);
        SerialDetail = retModel;
        return eRetVal;
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(FuncLog.Me, ex);
        SerialDetail = retModel;
        return eRetVal;
      }
      finally
      {
      }
    }

    /// <summary>
    /// Same steps as IsValidSerial; whether the endpoint validates or activates depends only on the
    /// URL the caller passes.
    /// </summary>
    internal CEnumServ.eRetVal ActivateSerial(string ActURL, string strSerial, out cRetModel RetData)
    {
      CEnumServ.eRetVal eRetVal = CEnumServ.eRetVal.FailedUnknown;
      cRetModel retModel = null;
      try
      {
        retModel = this.SendReq(ActURL, strSerial, out eRetVal);
        RetData = retModel;
        return eRetVal;
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(FuncLog.Me, ex);
        RetData = retModel;
        return eRetVal;
      }
      finally
      {
      }
    }

    private cRetModel SendReq(string ActURL, string strSerial, out CEnumServ.eRetVal RetCode)
    {
      cRetModel RetModel = null;
      try
      {
        RetModel = new cRetModel();
        // Placeholder reply: if the request fails, the caller gets this model with ret 3 and no
        // SerialInfo instead of null.
        RetModel.RetCode = new int?(3);
        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(ActURL);
        request.ContentType = "application/json";
        request.Method = "POST";
        using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
          streamWriter.Write(JsonConvert.SerializeObject(this.GetRegKeyInput(strSerial)));
        using (StreamReader streamReader = new StreamReader(request.GetResponse().GetResponseStream()))
        {
          RetModel = JsonConvert.DeserializeObject<cRetModel>(streamReader.ReadToEnd());
          // Success means only that a reply was read and parsed; a JSON body of null leaves
          // RetModel null here.
          RetCode = CEnumServ.eRetVal.Success;
        }
      }
      catch (WebException ex)
      {
        // Every WebException becomes NoInternet, including HTTP error statuses, which GetResponse
        // raises as ProtocolError.
        RetCode = CEnumServ.eRetVal.NoInternet;
        if (ex.Status == WebExceptionStatus.ProtocolError)
          GlobalObjects.AppLogger.WriteLogVerbose("{0}{1}", ex.ToString(), ex.Status);
        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
      }
      catch (Exception ex)
      {
        RetCode = CEnumServ.eRetVal.FailedUnknown;
        GlobalObjects.AppLogger.LogException(FuncLog.Me, ex);
      }
      return RetModel;
    }

    private cRegKeyInput GetRegKeyInput(string RegKey)
    {
      cRegKeyInput cRegKeyInput = null;
      try
      {
        cRegKeyInput = new cRegKeyInput();
        cRegKeyInput.pid = Convert.ToString(Convert.ToInt32((object) ePro.AppRegistrationKeyId));
        cRegKeyInput.srl = RegKey;
        cRegKeyInput.mcacrc = Convert.ToString(NativeWin32Calls.GetMACAddress().GetCrcInt64());
        cRegKeyInput.insdt = 1;
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(FuncLog.Me, ex);
      }
      return cRegKeyInput;
    }
  }
}
