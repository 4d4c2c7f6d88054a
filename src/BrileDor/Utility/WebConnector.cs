/*
 * A generic JSON-over-HTTP client. Each call opens a fresh cWebClient, sets its caching, and calls
 * one URL formatted from a base address, a function name and extra parameters. It turns a
 * non-empty reply into TOutput through Json.NET, or into a raw string. The eRESTFunctions
 * overloads take the base address from ServiceManager._webAddress; the others take it from the
 * caller. Exceptions raised inside the request are caught, logged and reported through eError,
 * bStatus, or a null or empty result. Every method logs its exit in a finally block.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Management;
using System.Net;
using System.Security.Policy;
using System.Text;
using JALVEMEX.UIClasses;
using BrileDor.Base;
using BrileDor.Utility;
using static JALVEMEX.UIClasses.CEnumServ;
using System.Net.Cache;
using System.Linq;

namespace BrileDor.Utility
{
    /// <summary>
    /// TOutput is limited to classes so a result can start as null and stay null when the reply is
    /// empty or the call fails.
    /// </summary>
    public class WebConnector<TInput, TOutput> where TOutput : class
    {
        /// <summary>
        /// Serializes clsObj to JSON, uploads it, and deserializes a non-empty reply. eError
        /// becomes Success only when the upload and the parse both finish. Any WebException becomes
        /// NoInternet and sets bInternetFailureOccured, while any other caught exception leaves
        /// FailedUnknown. The flag is passed by ref but reset to false on entry, so its incoming
        /// value is ignored.
        /// </summary>
        public TOutput PostDataToWeb(eRESTFunctions FunctionName, TInput clsObj, string sOtherParams, out eRetVal eError, ref bool bInternetFailureOccured)
        {
            TOutput oOutput = null;
            eError = eRetVal.FailedUnknown;
            bInternetFailureOccured = false;
            try
            {
                // This runs outside the inner try, so a null clsObj throws a
                // NullReferenceException that leaves the method once the finally block has logged.
                Type t = clsObj.GetType();
                using (cWebClient client = new cWebClient())
                {

                    try
                    {
                        // NoCacheNoStore sends every call to the server and keeps replies out of
                        // the local cache, so repeated calls see fresh results.
                        HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);

                        client.CachePolicy = noCachePolicy;
                        client.Headers[Base.GlobalObjects.Get_Kz17en("3D4A2072051439053F5C25534C2C5538093910")] = Base.GlobalObjects.Get_Kz17en("415C0E2B1E1B64154A284A0B5F030E5E18");

                        // 180000 ms is 3 minutes, replacing cWebClient's 120000 ms default. It
                        // takes effect when UploadData creates the request.
                        client.Timeout = 180000;
                        MemoryStream msOutput = new MemoryStream();

                        JsonSerializer serializer = new JsonSerializer();

                        JsonTextWriter jwOutputClasses = new JsonTextWriter(new StreamWriter(msOutput));

                        serializer.Serialize(jwOutputClasses, clsObj);
                        // Flush moves the JSON buffered in the StreamWriter into msOutput; without
                        // it, ToArray could return an empty or cut-off body.
                        jwOutputClasses.Flush();
                        msOutput.Position = 0;

                        // The URL comes from a format string filled with the base address, the
                        // enum member's name and sOtherParams. UploadData blocks until a reply
                        // arrives or the timeout fires.
                        byte[] response = client.UploadData(string.Format(Base.GlobalObjects.Get_Kz17en("221A172C0F1D52272F142A0D15045E313E2C5C2E"), ServiceManager._webAddress, FunctionName, sOtherParams), Base.GlobalObjects.Get_Kz17en("1B4E00583C414C573C59596B"), msOutput.ToArray());

                        // An empty body leaves oOutput null but still counts as Success.
                        if (response.Length > 0)
                        {
                            using (var reader = new StreamReader(new MemoryStream(response)))
                            {
                                // A malformed reply throws into the general catch, leaving oOutput
                                // null and eError at FailedUnknown.
                                oOutput = JsonConvert.DeserializeObject<TOutput>(reader.ReadToEnd());
                            }
                        }
                        if (msOutput != null)
                        {
                            msOutput.Dispose();
                        }
                        noCachePolicy = null;
                        eError = eRetVal.Success;
                    }
                    catch (WebException webEx)
                    {
                        bInternetFailureOccured = true;
                        // Both branches give NoInternet, even for ProtocolError, where the server
                        // did answer with an error status such as 404 or 500. That case differs
                        // only by the extra exception log.
                        if (webEx.Status == WebExceptionStatus.ProtocolError)
                        {
                            GlobalObjects.AppLogger.LogException(Base.GlobalObjects.Get_Kz17en("4548520A686D4A2072"), webEx);
                            eError = eRetVal.NoInternet;
                        }
                        else
                        {
                            eError = eRetVal.NoInternet;
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("11200C13412A1D270623111A4C190A1B1538"), webEx.ToString(), webEx.Status);
                    }
                    catch (Exception exp)
                    {
                        // Non-network failures, such as JSON errors, clear the flag so callers can
                        // tell them from connectivity problems.
                        bInternetFailureOccured = false;
                        GlobalObjects.AppLogger.LogException("", exp);
                    }
                }
            }
            finally
            {
                // This also runs when a null clsObj makes the exception escape, logging the
                // function name with the eError value at that point.
                GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("1525002E38013E2C1A59161E345D0C09650021270C14241A2B1E492313245D131F37260C067F060C016B") + FunctionName.ToString() + Base.GlobalObjects.Get_Kz17en("0B28200C150F1830243911302415177F") + eError.ToString());
            }
            return oOutput;
        }

        /// <summary>
        /// The GET counterpart of the first PostDataToWeb. It downloads through the system proxy
        /// and deserializes a non-empty reply. It reports Success only once the download and parse
        /// finish. Every WebException becomes NoInternet, and other exceptions leave FailedUnknown,
        /// logged only as verbose text. It has no internet-failure flag, and cWebClient's 120000 ms
        /// default timeout applies.
        /// </summary>
        public TOutput GetDataFromWeb(eRESTFunctions FunctionName, string sOtherParams, out eRetVal eError)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("050F5E3D0F0E530B2B520D2A2B4800482F4A172A21144E0A40010800263B6521330C53") + FunctionName.ToString() + Base.GlobalObjects.Get_Kz17en("2C4811565D27053F153A") + sOtherParams);

            TOutput oOutput = null;
            eError = eRetVal.FailedUnknown;
            try
            {
                using (cWebClient client = new cWebClient())
                {
                    try
                    {
                        // GetSystemWebProxy picks up the machine's configured proxy settings; the
                        // POST methods do not set Proxy.
                        client.Proxy = HttpWebRequest.GetSystemWebProxy();
                        HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        client.CachePolicy = noCachePolicy;
                        // sOtherParams goes into the URL exactly as given, because string.Format
                        // does no escaping, so the caller must encode query values.
                        byte[] response = client.DownloadData(string.Format(Base.GlobalObjects.Get_Kz17en("56683569776A26716A3B6D566C3D2E6C2F2A5C31"), ServiceManager._webAddress, FunctionName, sOtherParams));
                        MemoryStream retStream = null;
                        if (response.Length > 0)
                        {
                            retStream = new MemoryStream(response);
                            using (var reader = new StreamReader(retStream))
                            {
                                oOutput = JsonConvert.DeserializeObject<TOutput>(reader.ReadToEnd());
                            }
                        }
                        if (retStream != null)
                        {
                            // retStream was already closed by the reader's using block, but
                            // MemoryStream.ToArray still returns its contents after closing. The
                            // log decodes the bytes as ASCII, so non-ASCII characters show as '?'
                            // there, while the parsed value, read as UTF-8 by StreamReader, keeps
                            // them.
                            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("0634300D632E5E237A1D432B6F021514731E1E11301258"), System.Text.Encoding.ASCII.GetString(retStream.ToArray()));
                        }
                        response = null;
                        if (retStream != null)
                        {
                            // Calling Dispose again on an already closed MemoryStream is allowed.
                            retStream.Dispose();
                        }
                        noCachePolicy = null;
                        eError = eRetVal.Success;
                    }
                    catch (WebException webEx)
                    {
                        if (webEx.Status == WebExceptionStatus.ProtocolError)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("1D2A424F1B182A244B0E140C0E112061"), webEx.ToString(), webEx.Status);
                            // Both branches map to NoInternet; ProtocolError only adds a log line
                            // that carries the status.
                            eError = eRetVal.NoInternet;
                        }
                        else
                        {
                            eError = eRetVal.NoInternet;
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose(webEx.ToString());
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("2A5068072B077625662732461F652077601332344B60213A2872226220295C334B5C32611335396E36") + FunctionName.ToString() + Base.GlobalObjects.Get_Kz17en("010407554A3708494B0F0A225A13341333106E3312") + eError.ToString());
            }
            return oOutput;
        }

        /// <summary>
        /// This overload takes an explicit service URL and function name and reports no status. A
        /// null result therefore covers a failure, an empty body and a JSON null alike. Caching,
        /// proxy and timeout behave as in the eRESTFunctions GET overload.
        /// </summary>
        public TOutput GetDataFromWeb(string sServiceURL, string sFunctionName, string sOtherParams)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("0712144C1A102C54120E150D1A152953094D0C06211656062D121B0015550C39140C561C3C1D4D432F") + sFunctionName + Base.GlobalObjects.Get_Kz17en("1A601E0656063F103E12121033115C311F41102E4426") + sOtherParams);
           

            TOutput oOutput = null;
          
            try
            {
                using (cWebClient client = new cWebClient())
                {
                    try
                    {
                        client.Proxy = HttpWebRequest.GetSystemWebProxy();
                        HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                        client.CachePolicy = noCachePolicy;
                        byte[] response = client.DownloadData(string.Format(Base.GlobalObjects.Get_Kz17en("09105B3C3F2E4E333545291A31025F473E761A17296F16437D1A03761D6E046F00653804741E6C14"), sServiceURL, sFunctionName, sOtherParams));
                        MemoryStream retStream = null;
                        if (response.Length > 0)
                        {
                            retStream = new MemoryStream(response);
                            using (var reader = new StreamReader(retStream))
                            {
                                oOutput = JsonConvert.DeserializeObject<TOutput>(reader.ReadToEnd());
                            }
                        }
                        if (retStream != null)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("0E514A631F7B12741E135101695B54521E4B464A2A5938505544064E0D19460C1F005C3B"), System.Text.Encoding.ASCII.GetString(retStream.ToArray()));
                        }
                        response = null;
                        if (retStream != null)
                        {
                            retStream.Dispose();
                        }
                        noCachePolicy = null;
                    }
                    catch (WebException webEx)
                    {
                        // WebExceptions are only logged here; the caller just receives null.
                        if (webEx.Status == WebExceptionStatus.ProtocolError)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("1E514355486247544B160F2239031A31"), webEx.ToString(), webEx.Status);
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose(webEx.ToString());
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("2D0F294418233809602F232041242F1302590911192621063C3B74566F250C500B42141B2F0C4E46") + sFunctionName + Base.GlobalObjects.Get_Kz17en("01017E6711050067454D5B"));
            }
            return oOutput;
        }


        /// <summary>
        /// Returns the body as a string without deserializing it, or string.Empty when any
        /// exception is caught. Unlike the other methods it uses CacheIfAvailable, so a cached
        /// response may come back without contacting the server.
        /// </summary>
        public string GetDataFromWebJsonNet(string sServiceURL, string sFunctionName, string sOtherParams)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("0712144C1A102C54120E150D1A152953094D0C06211656062D121B0015550C39140C561C3C1D4D432F") + sFunctionName + Base.GlobalObjects.Get_Kz17en("4C6269031E75217C022B2B06666E7B4E465411044B535A5F5B5B5A075E5018036C") + sOtherParams);

            string oOutput = string.Empty;
            try
            {
                using (cWebClient client = new cWebClient())
                {
                    try
                    {
                        client.Proxy = HttpWebRequest.GetSystemWebProxy();
                        HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.CacheIfAvailable);
                        client.CachePolicy = noCachePolicy;

                        // DownloadString decodes the body itself, so no MemoryStream or length
                        // check is needed; an empty body simply returns an empty string.
                        oOutput = client.DownloadString(string.Format(Base.GlobalObjects.Get_Kz17en("09105B3C3F2E4E333545291A31025F473E761A17296F16437D1A03761D6E046F00653804741E6C14"), sServiceURL, sFunctionName, sOtherParams));

                        noCachePolicy = null;
                    }
                    catch (WebException webEx)
                    {
                        if (webEx.Status == WebExceptionStatus.ProtocolError)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("18270D09364745454C06154D4F430E21"), webEx.ToString(), webEx.Status);
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose(webEx.ToString());
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(ex.ToString());
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("6B1108547426074F41311815302B1803244F74125A6F3E044C2E2E1A01222F") + sFunctionName + Base.GlobalObjects.Get_Kz17en("54033B272E505436066C75174246282B2C3C53010F69095F6220107507686C1A3870042E371E456777407531213D02730475013D0626"));
            }
            return oOutput;
        }
       
        /// <summary>
        /// Takes explicit URL parts and reports through bStatus: true once the upload and parse
        /// finish, false on any caught exception. bStatus is not assigned before the inner try, so
        /// if clsObj is null, the escaping exception leaves the caller's value unchanged, and the
        /// finally block logs that value.
        /// </summary>
        public TOutput PostDataToWeb(string sServiceURL, string sFunctionName, TInput clsObj, string sOtherParams, ref bool bStatus)
        {
            TOutput oOutput = null;

            try
            {
                Type t = clsObj.GetType();
                using (cWebClient client = new cWebClient())
                {

                    try
                    {
                        HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);

                        client.CachePolicy = noCachePolicy;
                        client.Headers[Base.GlobalObjects.Get_Kz17en("05110364081D50183E381B")] = Base.GlobalObjects.Get_Kz17en("6E0F0451062C1335001302054E670B481865390C013B5B3F1A1E0F2B5324");

                        // The 3-minute timeout matches the other POST overload.
                        client.Timeout = 180000;
                        MemoryStream msOutput = new MemoryStream();

                        JsonSerializer serializer = new JsonSerializer();

                        JsonTextWriter jwOutputClasses = new JsonTextWriter(new StreamWriter(msOutput));

                        serializer.Serialize(jwOutputClasses, clsObj);
                        jwOutputClasses.Flush();
                        msOutput.Position = 0;

                        // The whole request body is logged, decoded as ASCII, before it is sent.
                        GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("402E1A2C562F3501582F584E5D074D292A2D03645C3842703A5237711B23350E19290C585A6D"), System.Text.Encoding.ASCII.GetString(msOutput.ToArray()));
                        byte[] response = client.UploadData(string.Format(Base.GlobalObjects.Get_Kz17en("09105B3C3F2E4E333545291A31025F473E761A17296F16437D1A03761D6E046F00653804741E6C14"), sServiceURL, sFunctionName, sOtherParams), Base.GlobalObjects.Get_Kz17en("1B4E00583C414C573C59596B"), msOutput.ToArray());

                        // An empty reply leaves oOutput null while bStatus still becomes true.
                        if (response.Length > 0)
                        {
                            using (var reader = new StreamReader(new MemoryStream(response)))
                            {
                                oOutput = JsonConvert.DeserializeObject<TOutput>(reader.ReadToEnd());
                            }
                        }
                        if (msOutput != null)
                        {
                            msOutput.Dispose();
                        }
                        noCachePolicy = null;
                        bStatus = true;
                    }
                    catch (WebException webEx)
                    {
                        // Every WebException, including server error statuses, sets false, with
                        // the status written to the verbose log.
                        bStatus = false;
                        GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("3859302B11192E700C3F00190F026A5C363F5C112E0E286011192828153A22301D"), webEx.ToString(), webEx.Status);
                    }
                    catch (Exception exp)
                    {
                        bStatus = false;
                        GlobalObjects.AppLogger.LogException("", exp);
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose(Base.GlobalObjects.Get_Kz17en("3F1A385D573A3C21276C10132A1C5E61605344330B4C083B64260C48534F0C2315631F535D325F47") + sFunctionName + Base.GlobalObjects.Get_Kz17en("5B1C61516C5E5B30685C5F58363A1B216908202B06041E3A24165D3B5A623854525B5F0D5B6620530C44272620283C0E") + bStatus.ToString());
            }
            return oOutput;
        }
    }
}
