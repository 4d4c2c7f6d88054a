/*
 * Downloads update packages and other files over HTTP, resumes partial files, retries failed
 * attempts and can check the result against an MD5 hash. DownloadResumableFileWithRetry calls the
 * four-argument DownloadResumableFile in a loop and sorts each returned status into retry or stop.
 * Both DownloadResumableFile overloads look at any existing local file and choose between
 * appending from its length and starting over. They then stream the body to disk in chunks of up
 * to 1,024,000 bytes and raise the progress and completion events. All download loops share the
 * StopDownload and PauseDownload flags, which are checked between chunks, so another thread can
 * pause or stop a transfer in progress. The other helpers read a page as text, get an uncached
 * response, find the remote length for the resume decision, and return a status code.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using BrileDor.Base;
using BrileDor.Utility;
using System.Windows.Forms;

namespace BrileDor.Upgrader
{
    /// <summary>
    /// Manages the downloading of a list of files
    /// </summary>
    public class DownloadManager
    {
        #region Events

        /// <summary>
        /// Raised by both DownloadResumableFile overloads when bRaiseEvents is true, before the
        /// local file is checked, so it fires even when the file turns out to be complete already.
        /// </summary>
        public event delDownloadInitiated DownloadInitiated;
        /// <summary>
        /// Receives (total, bytes so far) after each chunk and (total, total) once at the end, also
        /// after a stop. On the already-complete path total is still 0, so handlers get (0, 0).
        /// </summary>
        public event delDownloadProgress DownloadProgress;
        /// <summary>
        /// Raised from the finally block of both DownloadResumableFile overloads whatever
        /// bRaiseEvents says. It also fires on the early Success return, because a return inside
        /// try still runs finally.
        /// </summary>
        public event delDownloadCompleted DownloadCompleted;
        /// <summary>
        /// Raised by the retry loop with a one-based attempt number, after the status of that
        /// attempt is known.
        /// </summary>
        public event delDownloadRetry DownloadRetry;

        public delegate void delDownloadInitiated(cUpgrade oUpdate);
        public delegate void delDownloadProgress(long totalFileSize, long downloadFileSize);
        public delegate void delDownloadCompleted(cUpgrade oUpdate, eDownloadStatus DownloadStatus);
        public delegate void delDownloadRetry(cUpgrade oUpdate, eDownloadStatus DownloadStatus, int retryCount);

        #endregion Events

        #region Properties

        /// <summary>
        /// Read before each retry and after each chunk. Nothing in this class clears it, so once
        /// set it also ends later calls after their first chunk until a caller resets it.
        /// </summary>
        public bool StopDownload { get; set; }
        /// <summary>
        /// Checked only after a chunk has been written, so a pause takes effect one chunk late.
        /// While set, the loop sleeps in 250 ms steps and keeps the connection and the file open.
        /// </summary>
        public bool PauseDownload { get; set; }

        #endregion Properties

        #region Member functions

        /// <summary>
        /// Returns null instead of throwing when any step fails; the exception is logged. A timeout
        /// of zero or less leaves the request's default timeout. The caller owns a non-null
        /// response and must close it.
        /// </summary>
        public WebResponse GetWebResponseNoCache(Uri uri, int nMilliSecTimeOut)
        {
            WebResponse webResponse = null;
            try
            {
                WebRequest webRequest = WebRequest.Create(uri);
                webRequest.Proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings(); ;
                if (nMilliSecTimeOut > 0)
                {
                    webRequest.Timeout = nMilliSecTimeOut;
                }

                // NoCacheNoStore makes the request skip any cached copy and keeps the response out
                // of the cache, so a changed page is seen at once.
                System.Net.Cache.HttpRequestCachePolicy httpRequestCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                webRequest.CachePolicy = httpRequestCachePolicy;
                webResponse = webRequest.GetResponse();

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in GetWebResponseNoCache", ex);
            }
            return webResponse;
        }

        /// <summary>
        /// Returns true with the whole body in PageContent. On failure it returns false, and
        /// PageContent is left as string.Empty. A null response from GetWebResponseNoCache becomes
        /// a NullReferenceException here, and that exception takes the false path.
        /// </summary>
        public bool DownloadWebPage(string Url, out string PageContent)
        {
            PageContent = string.Empty;
            WebResponse objWebResponse = null;
            Stream objReceiveStream = null;
            StreamReader objReceivedStreamReader = null;
            try
            {
                // A timeout of 0 tells GetWebResponseNoCache to keep the default request timeout.
                objWebResponse = GetWebResponseNoCache(new System.Uri(Url), 0);
                objReceiveStream = objWebResponse.GetResponseStream();
                // StreamReader with no encoding argument decodes as UTF-8 unless a byte order mark
                // says otherwise.
                objReceivedStreamReader = new StreamReader(objReceiveStream);

                PageContent = objReceivedStreamReader.ReadToEnd();
                
                return true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DownloadFileFromURLToStream failed on " + Url, ex);
                return false;
            }
            finally
            {
                // Each object is closed in the reverse order of opening, and only if it was
                // created before a failure.
                if (objReceivedStreamReader != null)
                    objReceivedStreamReader.Close();
                if (objReceiveStream != null)
                    objReceiveStream.Close();
                if (objWebResponse != null)
                    objWebResponse.Close();
            }
        }
        /// <summary>
        /// Makes up to MaxRetryDownload + 1 attempts and returns the status of the last attempt.
        /// For example, with a limit of 2 it tries attempts 0, 1 and 2. A negative limit runs no
        /// attempt and returns NotStarted. A null oUpdate returns Failed without raising any event.
        /// </summary>
        public eDownloadStatus DownloadResumableFileWithRetry(cUpgrade oUpdate, bool bRaiseEvents = true, bool bVerifyHash = true, bool bDriverUpdate = false)
        {

            eDownloadStatus DownloadStatus = eDownloadStatus.NotStarted;
            int RetryCount = 0;
            try
            {
                int RetryLimit = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.MaxRetryDownload;

                // Checked inside the try so that a failure reading the retry limit from settings
                // is still logged rather than thrown.
                if (oUpdate == null)
                {
                    DownloadStatus = eDownloadStatus.Failed;
                    return DownloadStatus;
                }

                
                for (RetryCount = 0; RetryCount <= RetryLimit; RetryCount++)
                {
                    // A stop that was requested before this attempt ends the loop without a
                    // further try. DownloadStatus keeps the result of the previous attempt, or
                    // NotStarted if no attempt has run yet.
                    if (StopDownload) break;
                    
                    GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("Bjw/tX0GZHuSWHwtgXogoMnrwCDkEq5kvQtcwrBkVkW4tNQ39eYBTed1VXm/tCDPSTDIR2JiPt2l6YCL3cMIwQ=="), RetryCount, oUpdate.UpgradeUrl);

                    bool bRetryDownload = true;
                    // Passing all four arguments binds to the overload that has the driver
                    // throttle, the proxy and the remote-size check.
                    DownloadStatus = DownloadResumableFile(oUpdate, bRaiseEvents, bVerifyHash, bDriverUpdate);
                    switch (DownloadStatus)
                    {
                        // These results will not change on a new attempt: a completed or verified
                        // file, an abort, or a failure that is not a network or IO fault.
                        case eDownloadStatus.NotStarted:
                        case eDownloadStatus.Success:
                        case eDownloadStatus.Failed:
                        case eDownloadStatus.DownloadAborted:
                            bRetryDownload = false;
                            break;
                        // Transient network and disk faults, and a hash mismatch, get another
                        // attempt after a 5 second pause. The next attempt resumes from the bytes
                        // already on disk.
                        case eDownloadStatus.PartialDownload:
                        case eDownloadStatus.FailedNoInternet:
                        case eDownloadStatus.FailedNoInternetProtocalErr:
                        case eDownloadStatus.FailedInternetTimedOut:
                        case eDownloadStatus.FailedNoInternetUnknown:
                        case eDownloadStatus.IOErr:
                            bRetryDownload = true;
                            System.Threading.Thread.Sleep(5000);
                            break;
                        default:
                            bRetryDownload = false;
                            break;
                    }
                    // The early break is skipped on the last pass. With a limit of 2, a Success on
                    // attempt 2 still raises DownloadRetry with count 3 before the loop ends by
                    // its own condition.
                    if (!bRetryDownload || StopDownload)
                    {
                        if (RetryCount < RetryLimit) break;
                    }
                    // Reached after every retryable result, and also on the last pass whatever the
                    // result was.
                    if (DownloadRetry != null)
                    {
                        DownloadRetry(oUpdate, DownloadStatus, RetryCount + 1);
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("1NTfgEfGeGeMsC7y21QOTYvumW0sL/jQl8TsDhK3XjwDSTQ5GX2+yb1lJN7fvqAiAyoVcz6rgg3xYIZ3D2FTfg=="), RetryCount, oUpdate.UpgradeUrl, DownloadStatus);
                }
            }
            catch (Exception ex)
            {
                // The logged retry count and URL are the values at the moment the exception was
                // thrown.
                GlobalObjects.AppLogger.LogException(string.Format(__ControlExtensions.decryptValue("pPe4UDoNdHW0Xd1EZwYch84GBlglhX1ChAwjOaQon+Sj/s0sUULLjGVeuaAYRRBdm4wMiDBsdA+sasnCjm1wpuUzIppoJ0xOmEIUB7EfHgc="), RetryCount, oUpdate.UpgradeUrl), ex);
            }
            return DownloadStatus;
        }

        /// <summary>
        /// Downloads a resumable file
        /// </summary>
        /// <param name="oUpdate">Passed Package to be downloaded</param>
        /// <returns>Status of the download</returns>
        public eDownloadStatus DownloadResumableFile(cUpgrade oUpdate, bool bRaiseEvents = true, bool bVerifyHash = false, bool bDriverUpdate = false)
        {
            // Resumes into oUpdate.LocalSavePath from the length of the file already there. The
            // resume is allowed only when that length is below the remote size that
            // GetResumableFileSize reports. When bDriverUpdate is set, each chunk may be delayed.
            // Network failures are mapped to specific statuses that the retry wrapper retries, and
            // IO failures become IOErr.
            eDownloadStatus DownloadStatus = eDownloadStatus.NotStarted;

            try
            {
                long totalFileSize = 0;
                int bytesToRead = 1024;
                // 1024 × 1000 = 1,024,000 bytes per read, slightly less than 1 MiB.
                bytesToRead *= 1000; //If 1MB
                long startFrom = 0;

                //Open the file to download the package              
                FileStream fileWriteStream = null;
                // Declared outside the inner try so that the finally block can close it on every
                // path.
                HttpWebResponse serverStreamResponse = null;

                try
                {
                    if (bRaiseEvents && DownloadInitiated != null)
                    {
                        DownloadInitiated(oUpdate);
                    }


                    //Check if a package has already been partially downloaded. If so, get the length and try to resume download
                    if (File.Exists(oUpdate.LocalSavePath))
                    {
                        // The current file length is the resume offset. When hashing is on, an
                        // exact MD5 match compared in lower case ends the call as Success with no
                        // network traffic.
                        FileInfo fInfo = new FileInfo(oUpdate.LocalSavePath);
                        startFrom = fInfo.Length;
                        if (bVerifyHash)
                        {
                            //Check for hash validation
                            DownloadStatus = (ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ? eDownloadStatus.Success : eDownloadStatus.PartialDownload;
                        }
                    }

                    //No need to download if already have the file 
                    if (DownloadStatus == eDownloadStatus.Success)
                    {
                        if( bRaiseEvents && DownloadProgress != null)
                        {
                            DownloadProgress(totalFileSize, totalFileSize);
                        }
                        return DownloadStatus;
                    }

                    // The verbose log of the delay value has its own empty catch, so a failure
                    // while building the message cannot end the download.
                    try
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("b0gcLguSueTUthPmVmx3bQfIBVl3MAC7fKtDaI37B/aHAD0W0AN+nObew9ifIFieMleAUYb4R4pnWZyoG6gyyA==") + GlobalObjects.GetDriverDownloadTime().ToString());
                    }
                    catch (Exception)
                    { 
                    }


                    /// Prepare to download
                    IWebProxy proxy = GlobalObjects.GENERAL_SETTINGS.LoadProxySettings();



                    //Check if we fetch a full length or partial depending upon startFrom
                    if (startFrom > 0 && startFrom < GetResumableFileSize(oUpdate.UpgradeUrl, proxy))
                    {
                        // Appends only when some bytes exist and they are fewer than the remote
                        // size. For example, 300,000 bytes on disk of 1,000,000 gives an append
                        // that resumes at offset 300,000.
                        fileWriteStream = new FileStream(oUpdate.LocalSavePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    }
                    else
                    {
                        // A file of equal or greater length, an empty file, or a remote size of 0
                        // from a failed lookup all truncate the file and restart at offset 0.
                        fileWriteStream = new FileStream(oUpdate.LocalSavePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                        startFrom = 0;
                    }
                    

                    // Open a connection to the url of the file to be downloaded
                    HttpWebRequest httpRequestStream;
                    httpRequestStream = (HttpWebRequest)WebRequest.Create(oUpdate.UpgradeUrl);
                    
                    httpRequestStream.Proxy = proxy;
                    // The range is always sent, so a fresh download asks for bytes from 0 onward.
                    httpRequestStream.AddRange((int)startFrom);
        
         
                    serverStreamResponse = (HttpWebResponse)httpRequestStream.GetResponse();
                    Stream serverStreamRead = serverStreamResponse.GetResponseStream();

                    //Get the file size from response header
                    totalFileSize = serverStreamResponse.ContentLength + startFrom;

                    // Read once for registered users. The unregistered branch below calls
                    // GetDriverDownloadTime again for each chunk.
                    int timeToDelay = GlobalObjects.GetDriverDownloadTime();

                    int nReadLength; //Actual length of the downloaded buffer
                    byte[] downBuffer = new byte[bytesToRead];
                    // Starting at startFrom makes progress include the bytes already on disk, so a
                    // resumed download reports 300,000 of 1,000,000 before its first new chunk.
                    long downloadInProgress = startFrom;
                    while ((nReadLength = serverStreamRead.Read(downBuffer, 0, downBuffer.Length)) > 0)
                    {
                        /// 
                        /// If Driver Update: Introduced the Delay so that User Internet can be slow

                        if (bDriverUpdate)
                        {
                            // For driver downloads, unregistered installs always sleep before
                            // writing each chunk. Registered installs sleep only when
                            // IsAccelerateDownloadSpeed is off.
                            if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                            {
                                Thread.Sleep(GlobalObjects.GetDriverDownloadTime());
                            }
                            else
                            {
                                if (!GlobalObjects.GENERAL_SETTINGS.oDriverSetting.IsAccelerateDownloadSpeed)
                                {
                                    Thread.Sleep(timeToDelay);
                                }
                            }                            
                        }                       
                        //Write to file
                        fileWriteStream.Write(downBuffer, 0, nReadLength);

                        //Calculate and update progress
                        downloadInProgress += nReadLength;
                        if ( bRaiseEvents && DownloadProgress != null)
                        {
                            DownloadProgress(totalFileSize, downloadInProgress);
                        }

                        // The sleep loop holds this thread until another thread clears
                        // PauseDownload.
                        while (PauseDownload)
                        {
                            Thread.Sleep(250);
                        }

                        // A stop leaves the partial file on disk, and a later call can resume from
                        // its length.
                        if (StopDownload) break; //exit loop early, so far Download is successful
                    }
                    // The file is closed before hashing so that the written bytes are flushed and
                    // counted. The second Close in finally does nothing on an already closed
                    // stream.
                    fileWriteStream.Close();
                    serverStreamResponse.Close();

                    // When hashing is on, the hash alone decides the result. A stopped download
                    // therefore returns PartialDownload, not DownloadAborted, unless the bytes
                    // written so far already match.
                    if (bVerifyHash)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("T1WhYgxS2lLfOEE985MSfA01bP6A0GXDIKlrcLAVmmKJq1UpEmhxH63528OlDaFM+XJIrZlWPHjU2w24PUEaiQ=="), ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(), oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);
                        DownloadStatus = (ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ? eDownloadStatus.Success : eDownloadStatus.PartialDownload;
                        // On a mismatch the hash is computed and compared once more, and that
                        // second result is final.
                        if (DownloadStatus == eDownloadStatus.PartialDownload)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("KMO7HO689PJClxCBgqaf24+QokSYebtVAqSSO8Ad5JbYVvIA/aNBzL1eEQoDyqv5csmTANFY7BTtityzaJ/Vg=="), ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(), oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);
                            DownloadStatus = (ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ? eDownloadStatus.Success : eDownloadStatus.PartialDownload;
                        }

                    }
                    else if (StopDownload)
                    {
                        DownloadStatus = eDownloadStatus.DownloadAborted;
                    }
                    else
                    {
                        DownloadStatus = eDownloadStatus.Success;
                    }


                    // The final progress event reports completion with (total, total) on every
                    // path that reaches this line, including an abort.
                    if ( bRaiseEvents && DownloadProgress != null)
                    {
                        DownloadProgress(totalFileSize, totalFileSize);
                    }
                }
                catch (WebException wex)
                {
                    // A network failure not named below is retried as an unknown one.
                    DownloadStatus = eDownloadStatus.FailedNoInternetUnknown;
                    // GetResponse reports HTTP error statuses, such as 404, as ProtocolError. A
                    // range that starts past the end of the file also produces an HTTP error here.
                    if (wex.Status == WebExceptionStatus.ProtocolError)
                    {
                        DownloadStatus = eDownloadStatus.FailedNoInternetProtocalErr;
                    }
                    else if (
                                wex.Status == WebExceptionStatus.ProxyNameResolutionFailure ||
                                wex.Status == WebExceptionStatus.MessageLengthLimitExceeded                                
                            )
                    {
                        //Cannot Download: Retry
                    }
                    else  if(wex.Status == WebExceptionStatus.ConnectFailure || wex.Status == WebExceptionStatus.CacheEntryNotFound || wex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        DownloadStatus = eDownloadStatus.FailedNoInternet;
                    }
                    else if (wex.Status == WebExceptionStatus.UnknownError)
                    {
                        DownloadStatus = eDownloadStatus.FailedNoInternetUnknown;
                    }
                    else if (wex.Status == WebExceptionStatus.Timeout)
                    {
                        DownloadStatus = eDownloadStatus.FailedInternetTimedOut;
                    }
                    
                    GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("ZXOMGKKUX8ESKFI61YlLFlCLTGYHg9VfCk2+J79r5EzHUPDZN4uq8PFxQ7yAC7ZV"), wex);

                }
                catch (IOException ioex)
                {
                    GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("dHdw9XuAa44XuWAtB0Zv6mtT/IBV478nmPjeF0rsksNK4Jpo3UZD4+ayQcBFuxgQ"), ioex);
                    DownloadStatus = eDownloadStatus.IOErr;
                }

                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("XRdQzP25lDvw6XbNL00/uvW/Zk/zdi5peFYILfWT6IpxjxK/TXZt7ZPAXm4cwD4nPczCWsdT71Rx413gOWvEJ7RhTzWsZfKaxCzPDN1UQ5Y="), ex);
                    DownloadStatus = eDownloadStatus.Failed;
                }
                finally
                {
                    // The file is closed before the completion log line hashes it, so the logged
                    // MD5 covers everything written.
                    if (fileWriteStream != null)
                        fileWriteStream.Close();
                    if (DownloadCompleted != null)
                    {
                        // The completion log hashes the file even when hashing is off. An
                        // exception here stops DownloadCompleted from firing and is caught by the
                        // outer catch.
                        GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("WAeO7UvdDxVZbb2Bx6QRXuCLHnrfr4X+DzY9aF0imN9YZKsiOgQwMomZz2V/yuy3OHj3DfDNCjbgtnjoU7nEDA=="), ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(), oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);
                        DownloadCompleted(oUpdate, DownloadStatus);
                    }
                    // The response stays open until the DownloadCompleted handlers return.
                    if (serverStreamResponse != null)
                        serverStreamResponse.Close();
                }
            }
            catch (Exception ex)
            {
                // Catches what escapes the inner finally. The returned status is whatever the
                // inner code had set before.
                GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("8t/H7oQjK1/1bp9AUON/jq8lkQTzyWD/eJ68zdwivkhobYxkTW+U//WX87ImlNwpeIT8EbhRQrFjgS5oyiJAHMIZKebfNN765+0QPJMim3k="), ex);
            }
            return DownloadStatus;

        }

        /// <summary>
        /// Downloads a resumable file. It can be resumed if something goes wrong (like network error) and provides hash identification to see the file has been downloaded properly
        /// </summary>
        /// <param name="oUpdate">Passed Package to be downloaded</param>
        /// <returns>Status of the download</returns>
        public eDownloadStatus DownloadResumableFile(cUpgrade oUpdate, bool bRaiseEvents = true, bool bVerifyHash = false)
        {
            // A call with exactly three arguments binds here, because C# prefers the overload that
            // needs no default filled in. Unlike the four-argument version, this one sets no
            // proxy, so the default web proxy applies. It resumes against oUpdate.FileLength
            // instead of a remote size lookup and does not throttle. It reports progress relative
            // to the requested range and maps every exception to Failed.
            eDownloadStatus DownloadStatus = eDownloadStatus.NotStarted;

            try
            {
                long totalFileSize = 0;
                int bytesToRead = 1024;
                bytesToRead *= 1000; //If 1MB
                long startFrom = 0;

                //Open the file to download the package              
                FileStream fileWriteStream = null;
                HttpWebResponse serverStreamResponse = null;

                try
                {
                    if (bRaiseEvents && DownloadInitiated != null)
                    {
                        DownloadInitiated(oUpdate);
                    }

                    //Check if a package has already been partially downloaded. If so, get the length and try to resume download
                    if (System.IO.File.Exists(oUpdate.LocalSavePath))
                    {
                        FileInfo fInfo = new FileInfo(oUpdate.LocalSavePath);
                        startFrom = fInfo.Length;
                        // As in the other overload, only an MD5 match skips the download, and an
                        // existing file without hashing goes on to the length comparison.
                        if (bVerifyHash)
                        {
                            //Check for hash validation
                            DownloadStatus = (ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ? eDownloadStatus.Success : eDownloadStatus.PartialDownload;
                        }
                    }

                    //No need to download if already have the file 
                    if (DownloadStatus == eDownloadStatus.Success)
                    {
                        if ( bRaiseEvents && DownloadProgress != null)
                        {
                            DownloadProgress(totalFileSize, totalFileSize);
                        }
                        return DownloadStatus;
                    }

                    /// Prepare to download

                    //Check if we fetch a full length or partial depending upon startFrom
                    if (startFrom > 0 && startFrom < oUpdate.FileLength)
                    {
                        fileWriteStream = new FileStream(oUpdate.LocalSavePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    }
                    else
                    {
                        fileWriteStream = new FileStream(oUpdate.LocalSavePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                        startFrom = 0;
                    }
                    // Open a connection to the url of the file to be downloaded
                    HttpWebRequest httpRequestStream;
                    httpRequestStream = (HttpWebRequest)WebRequest.Create(oUpdate.UpgradeUrl);        

                    // The range always starts at startFrom, which is 0 for a fresh download.
                    httpRequestStream.AddRange((int)startFrom);
                    serverStreamResponse = (HttpWebResponse)httpRequestStream.GetResponse();
                    Stream serverStreamRead = serverStreamResponse.GetResponseStream();

                    //Get the file size from response header
                    totalFileSize = serverStreamResponse.ContentLength;

                    int nReadLength; //Actual length of the downloaded buffer
                    byte[] downBuffer = new byte[bytesToRead];
                    long downloadInProgress = 0;
                    while ((nReadLength = serverStreamRead.Read(downBuffer, 0, downBuffer.Length)) > 0)
                    {
                        //Write to file
                        fileWriteStream.Write(downBuffer, 0, nReadLength);
                        downloadInProgress += nReadLength;

                        //Calculate and update progress
                        if ( bRaiseEvents && DownloadProgress != null)
                        {
                            DownloadProgress(totalFileSize, downloadInProgress);
                        }

                        while (PauseDownload)
                        {
                            Thread.Sleep(250);
                        }

                        if (StopDownload) break; //exit loop early, so far Download is successful
                    }
                    // The file is closed before the pause and the hash so that the hash reads the
                    // complete file.
                    fileWriteStream.Close();

                    //Wait for handle to close before validation.
                    Thread.Sleep(2000);

                    // When hashing is on, the hash decides the result over StopDownload, as in the
                    // other overload.
                    if (bVerifyHash)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("jrCvQkU/GAGcw1rHa1TOzABI7YP3/5/q2Esvxo8c9CS5UxmimaOqNbmZ399hYIWbrXW82i9PT2zHcRfZck8yCg=="), ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(), oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);

                        DownloadStatus = (ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ? eDownloadStatus.Success : eDownloadStatus.PartialDownload;
                        if (DownloadStatus == eDownloadStatus.PartialDownload)
                        {
                            Thread.Sleep(2000);
                            GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("d7KKK4sOUIpxUxbYot/toV1/iihsVGAM10x03iOS1L3+g06x/Y7YZBLcUq77zcaKovGHVBgNgQEkAS7lB/Q6BQ=="), ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(), oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);
                            DownloadStatus = (ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower() == oUpdate.Md5Hash.ToLower()) ? eDownloadStatus.Success : eDownloadStatus.PartialDownload;
                        }

                    }
                    else if (StopDownload)
                    {
                        DownloadStatus = eDownloadStatus.DownloadAborted;
                    }
                    else
                    {
                        DownloadStatus = eDownloadStatus.Success;
                    }


                    if ( bRaiseEvents && DownloadProgress != null)
                    {
                        DownloadProgress(totalFileSize, totalFileSize);
                    }
                }

                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("VzUpQwTgIvzmjtBNaw8dr42hZFv+5ljer2P/8+KBrlAYieEE5XwifCEDiVPvS3kM"), ex);
                    DownloadStatus = eDownloadStatus.Failed;
                }
                finally
                {
                    // Here the response is closed before the DownloadCompleted handlers run, which
                    // is the reverse of the order in the other overload.
                    if (fileWriteStream != null)
                        fileWriteStream.Close();
                    if (serverStreamResponse != null)
                        serverStreamResponse.Close();
                    if (DownloadCompleted != null)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("LYhUDAS4HY8ZD/nR4HTxEwGIJzP5FYDT9A6paF1sDNQY5ygwj9GWOhY1DLC6TvcnT82xM55YdnM79FdiJVTpfA=="), ControlExtensions.GetMD5Hash(oUpdate.LocalSavePath).ToLower(), oUpdate.Md5Hash.ToLower(), oUpdate.LocalSavePath, DownloadStatus);
                        DownloadCompleted(oUpdate, DownloadStatus);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("BWE8rNJf4mhWqbIOfwT3LfSieix8gRDogU9itRhIGA+0gkIvVkLtK6jU6O8YqNP09RExaZY3GhQ+JDnBaI4cZA=="), ex);
            }
            return DownloadStatus;
        }

        /// <summary>
        /// Downloads a file to a location
        /// </summary>
        /// <param name="sDownloadUrl">The URL of the file</param>
        /// <param name="sDownloadLocation">The local path to save the file to</param>
        /// <returns>Status of the download</returns>
        public eDownloadStatus DownloadFileFromURL(string sDownloadUrl, string sDownloadLocation)
        {
            // Always downloads the whole file again. The existing file is truncated by
            // FileMode.Create and the range starts at 0. No events are raised and no hash is
            // checked. The call returns Success, DownloadAborted when StopDownload ends the loop,
            // or Failed on any exception.
            eDownloadStatus DownloadStatus = eDownloadStatus.NotStarted;
            int bytesToRead = 1024;
            bytesToRead *= 1000; //If 1MB
            long startFrom = 0;

            //Open the file to download the package              
            FileStream fileWriteStream = null;
            HttpWebResponse serverStreamResponse = null;

            try
            {
                //Check if a package has already been partially downloaded. If so, get the length
                if (System.IO.File.Exists(sDownloadLocation))
                {
                    // The length is read, but startFrom is reset to 0 before the request is made.
                    FileInfo fInfo = new FileInfo(sDownloadLocation);
                    startFrom = fInfo.Length;
                }

                //No need to download if already have the file 
                if (DownloadStatus == eDownloadStatus.Success)
                {
                    return DownloadStatus;

                }

                /// Prepare to download

                fileWriteStream = new FileStream(sDownloadLocation, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                startFrom = 0;

                // Open a connection to the url of the file to be downloaded
                HttpWebRequest httpRequestStream;
                httpRequestStream = (HttpWebRequest)WebRequest.Create(sDownloadUrl);

                // The range starts at 0, so the server sends the full body.
                httpRequestStream.AddRange((int)startFrom);
                serverStreamResponse = (HttpWebResponse)httpRequestStream.GetResponse();
                Stream serverStreamRead = serverStreamResponse.GetResponseStream();

                //Get the file size from response header
                long totalFileSize = serverStreamResponse.ContentLength;

                int nReadLength; //Actual length of the downloaded buffer
                byte[] downBuffer = new byte[bytesToRead];
                long downloadInProgress = 0;
                // The bytes are counted but not reported, because this method raises no progress
                // events.
                while ((nReadLength = serverStreamRead.Read(downBuffer, 0, downBuffer.Length)) > 0)
                {
                    //Write to file
                    fileWriteStream.Write(downBuffer, 0, nReadLength);
                    downloadInProgress += nReadLength;

                    while (PauseDownload)
                    {
                        Thread.Sleep(250);
                    }

                    // A stop leaves a partial file at sDownloadLocation and gives DownloadAborted.
                    if (StopDownload) break; //exit loop early, so far Download is successful
                }
                // The file is closed before the 1 second pause. The finally block closes the file
                // and the response on every path.
                fileWriteStream.Close();

                //Wait for handle to close before validation.
                Thread.Sleep(1000);

                if (StopDownload)
                {
                    DownloadStatus = eDownloadStatus.DownloadAborted;
                }
                else
                {
                    DownloadStatus = eDownloadStatus.Success;
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("Co/sRxhPLdVq2z40w3Jcc8icrYeAIeZbCS2x1QQTs6G9MbnSSLidbWIRaHDV6qKJ"), ex);
                DownloadStatus = eDownloadStatus.Failed;
            }
            finally
            {
                if (fileWriteStream != null)
                    fileWriteStream.Close();
                if (serverStreamResponse != null)
                    serverStreamResponse.Close();
            }

            return DownloadStatus;

        }

        /// <summary>
        /// Sends a request with the proxy the caller gives, reads one response header and parses it
        /// as an int. It returns 0 if the request fails, the header is missing or the value does
        /// not parse. A value above int.MaxValue does not parse either, and the resulting 0 makes
        /// the caller restart from offset 0.
        /// </summary>
        public int GetResumableFileSize(string url, IWebProxy proxy)
        {
            int FileLength = 0;
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("CfG2sk+VIfoP3fMdQg/O91x0olz/ya/yK6TsMlR9uURvCmXt9x6tvO6fjSs7F0mj"));

                var webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.Proxy = proxy;
                webRequest.Method = __ControlExtensions.decryptValue("28euPB58nToVJfOb1BF8UA==");

                // The using block closes the response after the header has been read, so the body
                // is never read.
                using (var webResponse = webRequest.GetResponse())
                {
                    int length;
                    if (int.TryParse(webResponse.Headers.Get(__ControlExtensions.decryptValue("KLs9yqW3SfSqldDE3a0Tr0OIy5y6TbHq5F4ZeNivuYH7Ko+IxDMLWw==")), out length))
                    {
                        FileLength = length;
                    }
                }
                GlobalObjects.AppLogger.WriteLogVerbose(__ControlExtensions.decryptValue("65gezRH4g1dN45ExhY5V5WXPrak0Igl1EcvWKP2v4KNvppPa5n9Hp/Xk64zQHuNT"));

            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("6Kumx2MddyQqQLbUBFiyvyN4AfcF7KO/StAWs8nXl86z4DhHYph973oXhwNk2OA3OGkhVUhV46Wk2D/Nh/4Nmw=="), exp);
            }


            return FileLength;

        }
        /// <summary>
        /// Gets HTTP status code for a given webpage
        /// </summary>
        public HttpStatusCode GetHttpStatusCode(String sWebURL)
        {
            // Returns the status of a successful response. GetResponse throws for HTTP error
            // statuses, so every failure, including a 500 response or a failed host lookup, is
            // logged and reported as 404.
            try
            {
                // No proxy is set, so the default web proxy applies, and the response body is not
                // read.
                var request = (HttpWebRequest)WebRequest.Create(sWebURL);
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode;
                }
            }
            catch(Exception exp)
            {
                // 404 is returned for every exception, whatever the server sent or whether it was
                // reached at all.
                int HttpStatusCode = 404;
                GlobalObjects.AppLogger.LogException(__ControlExtensions.decryptValue("dIoOit2lDAzMCB4wX1xrhQPcCUFVOJbzDn8icJ7QUlyzOylCu8ou2Kna+o7UvHHjaM5GP7w28d9CIP+vIv4GZg=="), exp);                
                return (HttpStatusCode)HttpStatusCode;
            }
            finally
            {
                
            }
        }
        #endregion Member Functions
    }
}
