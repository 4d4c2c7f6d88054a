/*
 * Sends POST requests through WebClientX, a WebClient that applies its Timeout to every request it
 * creates. The generic methods upload either a JSON-serialized object or a file and deserialize a
 * non-empty JSON reply into TOutput, while the string overload returns the raw reply. Each method
 * reports its outcome through an out ServiceReturnCode that becomes NoInternet on any
 * WebException.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using BrileDor.Base;
using System.Net;

namespace BrileDor.Utility
{
    public class NetHelper
    {
        /// <summary>
        /// This function will serialize the clsObj in JSON format,
        /// and will post the string to URL specified using a simple
        /// http POST method
        /// 
        /// The return string is expected to be a JSON string, which will 
        /// be de-serialized to type specified.
        /// </summary>
        /// <typeparam name="TOutput"></typeparam>
        /// <param name="url"></param>
        /// <param name="clsObj"></param>
        /// <returns></returns>
        public TOutput PostDataToWeb<TInput,TOutput>(String url, TInput clsObj, out ServiceReturnCode returnCode) where TOutput:class
        {
            // On any failure, or when the server replies with an empty body, the caller gets null,
            // because TOutput is constrained to a class.
            TOutput returnVal = default(TOutput);
            // Starts as Error so that exceptions other than WebException leave Error, which the
            // finally block logs and the caller sees.
            returnCode = ServiceReturnCode.Error;
            try
            {
                TInput data = clsObj;
                // A null clsObj throws here. The outer try has only a finally, so the exception
                // reaches the caller after the completion log is written.
                Type type = data.GetType();
                using (WebClientX client = new WebClientX())
                {
                    try
                    {
                        client.Proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings();

                        // NoCacheNoStore stops responses from being served from or written to the
                        // local cache, so each POST reaches the server.
                        System.Net.Cache.HttpRequestCachePolicy noCachePolicy =
                            new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

                        client.CachePolicy = noCachePolicy;

                        client.Headers[HttpRequestHeader.ContentType] = "application/json";

                        // 3 * 60 * 1000 = 180000 ms. WebClientX copies this onto each request it
                        // creates, replacing its 120000 ms default.
                        client.Timeout = 3 * 60 * 1000; //3 minute timeout when getting data from server

                        MemoryStream ms = new MemoryStream();
                        JsonSerializer js = new JsonSerializer();
                        // The StreamWriter writes UTF-8 into ms. Flushing the JsonTextWriter
                        // pushes the buffered text into the stream before its bytes are read.
                        JsonTextWriter jw = new JsonTextWriter(new StreamWriter(ms));

                        js.Serialize(jw, data);

                        jw.Flush();
                        ms.Position = 0;
                        // The bytes are decoded as ASCII for the verbose log, so non-ASCII
                        // characters show as '?' in the log only; the body that is sent is
                        // unchanged.
                        GlobalObjects.AppLogger.WriteLogVerbose("[JSON DATA] {0}", Encoding.ASCII.GetString(ms.ToArray()));

                        var resp = client.UploadData(url, "POST", ms.ToArray());
                        if (resp.Length > 0)
                        {
                            using (StreamReader sr = new StreamReader(new MemoryStream(resp)))
                            {
                                // A body that is not valid JSON for TOutput throws here and falls
                                // into the general catch, which leaves returnCode as Error.
                                returnVal = JsonConvert.DeserializeObject<TOutput>(sr.ReadToEnd());
                            }
                        }

                        if (ms != null) ms.Dispose();

                        noCachePolicy = null;
                        returnCode = ServiceReturnCode.Success;
                    }
                    catch (WebException webexc)
                    {
                        // Any WebException, including an HTTP error status, is reported as
                        // NoInternet. Only ProtocolError, where the server answered with an error
                        // status, also goes through LogException.
                        returnCode = ServiceReturnCode.NoInternet;
                        if (webexc.Status == WebExceptionStatus.ProtocolError)
                            GlobalObjects.AppLogger.LogException("POST DATA TO WEB :: ", webexc);

                        GlobalObjects.AppLogger.WriteLogVerbose("[WEB EXCEPTION] {0} Status: [{1}]", webexc.ToString(), webexc.Status);
                    }
                    catch (System.Exception exc)
                    {
                        GlobalObjects.AppLogger.LogException("POST DATA TO WEB :: ", exc);
                    }
                }
            }
            finally
            {
                // Runs on success, on failure and when an exception propagates, so each call
                // writes one verbose completion line with the final return code.
                GlobalObjects.AppLogger.WriteLogVerbose("POST DATA TO WEB :: Completed a POST request. URL=" + url + ", ReturnCode=" + returnCode.ToString());                
            }
            
            return returnVal;
        }

        /// <summary>
        /// Uploads the file at the given path with WebClient.UploadFile, which sends it as a
        /// multipart/form-data body, and then deserializes a non-empty JSON reply. Return codes and
        /// logging follow the same pattern as PostDataToWeb.
        /// </summary>
        public TOutput PostFileToWeb<TOutput>(String url, String file, out ServiceReturnCode returnCode) where TOutput : class
        {
            TOutput returnVal = default(TOutput);
            returnCode = ServiceReturnCode.Error;
            try
            {
                
                using (WebClientX client = new WebClientX())
                {
                    try
                    {
                        client.Proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings();

                        System.Net.Cache.HttpRequestCachePolicy noCachePolicy =
                            new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

                        client.CachePolicy = noCachePolicy;

                        client.Timeout = 10 * 60 * 1000; //10 minute timeout, maybe not reasonable if the upload and saving on the server takes a long time

                        var resp = client.UploadFile(url, "POST", file);
                        if (resp.Length > 0)
                        {
                            using (StreamReader sr = new StreamReader(new MemoryStream(resp)))
                            {
                                returnVal = JsonConvert.DeserializeObject<TOutput>(sr.ReadToEnd());
                            }
                        }

                        noCachePolicy = null;
                        returnCode = ServiceReturnCode.Success;
                    }
                    catch (WebException webexc)
                    {
                        returnCode = ServiceReturnCode.NoInternet;
                        if (webexc.Status == WebExceptionStatus.ProtocolError)
                            GlobalObjects.AppLogger.LogException("POST DATA TO WEB :: ", webexc);

                        GlobalObjects.AppLogger.WriteLogVerbose("[WEB EXCEPTION] {0} Status: [{1}]", webexc.ToString(), webexc.Status);
                    }
                    catch (System.Exception exc)
                    {
                        GlobalObjects.AppLogger.LogException("POST DATA TO WEB :: ", exc);
                    }
                }
            }
            finally
            {
                GlobalObjects.AppLogger.WriteLogVerbose("POST DATA TO WEB :: Completed a POST request. URL=" + url + ", ReturnCode=" + returnCode.ToString());
            }

            return returnVal;
        }


        /// <summary>
        /// Returns the raw reply text instead of a deserialized object. It does not load proxy
        /// settings, and it records failures by appending to PostFileToWebFailures.txt instead of
        /// using the application logger.
        /// </summary>
        public string PostFileToWeb(String url, String file, out ServiceReturnCode returnCode)
        {
            string result = null;
            returnCode = ServiceReturnCode.Error;            
            try
            {                
                using (WebClientX client = new WebClientX())
                {
                    try
                    {
                        System.Net.Cache.HttpRequestCachePolicy noCachePolicy =
                            new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

                        client.CachePolicy = noCachePolicy;

                        client.Timeout = 10 * 60 * 1000; //10 minute timeout, maybe not reasonable if the upload and saving on the server takes a long time

                        var resp = client.UploadFile(url, "POST", file);
                        if(resp.Length > 0)
                        {
                            using (StreamReader sr = new StreamReader(new MemoryStream(resp)))
                            {
                                // StreamReader decodes the reply as UTF-8 unless a byte order mark
                                // says otherwise. An empty reply leaves result as null rather than
                                // an empty string.
                                result = sr.ReadToEnd();
                            }
                        }

                        noCachePolicy = null;
                        returnCode = ServiceReturnCode.Success;
                    }
                    catch (WebException webexc)
                    {
                        returnCode = ServiceReturnCode.NoInternet;
                        // The relative file name resolves against the process's current working
                        // directory, so where this file ends up depends on how the application was
                        // started.
                        File.AppendAllText("PostFileToWebFailures.txt",
                            string.Format( "{0}\r\n{1}\r\n",webexc.ToString(), webexc.Status));
                    }
                    catch(System.Exception exc)
                    {
                        File.AppendAllText("PostFileToWebFailures.txt",
                            string.Format("{0}\r\n", exc.ToString()));
                    }
                }
            }
            catch(System.Exception exc)
            {
                // Catches exceptions that escape the inner try, such as an error while appending
                // in an inner catch. In that case returnCode keeps whatever value was set before
                // the throw.
                File.AppendAllText("PostFileToWebFailures.txt",
                    string.Format("{0}\r\n", exc.ToString()));
            }
            return result;
        }
   
    }
    /// <summary>
    /// WebClient has no timeout property of its own, so this subclass stores one and applies it in
    /// GetWebRequest to each request the client builds.
    /// </summary>
    public class WebClientX : WebClient
    {
        private int _timeout;
        /// <summary>
        /// A default of 120000 ms (two minutes) applies unless the caller sets Timeout before
        /// making a request.
        /// </summary>
        public WebClientX() : this(120000) { }

        public WebClientX(int timeout)
        {
            this.Timeout = timeout;
        }

        public int Timeout {
        get { return _timeout; }
        set { _timeout = value; } 
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request != null)
                request.Timeout = this.Timeout;

            return request;
        }
    }
}
