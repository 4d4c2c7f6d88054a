/*
 * Fetches two JSON definition lists, a certificate list and a scheme list, and refreshes each
 * local copy from a configured URL at most once a day when a connection is available. It then
 * turns the local file into a cAppEsteemJsonResults holding deduplicated product names, company
 * names, certificate issuers and subjects, file paths, folder paths and MD5 hashes. Each fetch
 * runs the freshness check, the download, the cleanup of a failed download and then parsing, in
 * that order. One DownloadManager field serves both downloads and is what CancelDefinitionDownload
 * signals. Exceptions are logged and swallowed at every level, so one bad entry is skipped while
 * the rest are still read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrileDor.Upgrader;
using BrileDor.Utility;

namespace BrileDor.Base.AppEstmApi
{
    public class cAppEsteemAPI
    {
        /// <summary>
        /// Both fetch methods download through this one instance, so CancelDefinitionDownload
        /// reaches the same object that does the downloading.
        /// </summary>
        DownloadManager m_objDLManager = null;
        public cAppEsteemAPI()
        {
            try
            {
                
                m_objDLManager = new DownloadManager();
                
            }
            catch (Exception e)
            {
                // A failed construction is only logged and leaves m_objDLManager null.
                // CancelDefinitionDownload checks for null; a later download attempt would throw
                // and be caught by the fetch method's own handler.
                GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.BaseClassName, e);
            }
        }

        /// <summary>
        /// Refreshes the certificate file if it is missing or at least a day old, then parses
        /// whatever file is on disk. When offline, or when the URL key is empty, the existing local
        /// file is parsed unchanged. If an exception occurs, the caller gets whatever TempObject
        /// held at that point.
        /// </summary>
        internal cAppEsteemJsonResults GetAppEsteemJsonObject()
        {
            cAppEsteemJsonResults TempObject = null;
            try
            {
                TempObject = new cAppEsteemJsonResults();
                eDownloadStatus eStatus = eDownloadStatus.NotStarted;
                // The connection is checked first, so when offline the short-circuit skips both
                // the file-age check and the download.
                if (NativeWin32Calls.IsConnectionAvailable() &&  DownloadNewAppEsteemDefinition())
                {
                    string sPath = GlobalObjects.GetKeyFromConfig<string>(cAppEsteemAPI_Constants.AppEsteemDefnUrl);
                   
                    if (!(string.IsNullOrEmpty(sPath)))
                    {
                        eStatus = m_objDLManager.DownloadFileFromURL(sPath, GlobalObjects.GetAppEsteemJsonPath());
                        // Deleting here also removes the previous copy, because the download
                        // targets the same path. The parse below then finds no file and returns a
                        // result with nothing added, and the next call retries because the file is
                        // missing.
                        if(eStatus != eDownloadStatus.Success)
                        {
                            cFileSystemHelper.DeleteFile(GlobalObjects.GetAppEsteemJsonPath());
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose(cAppEsteemAPI_Constants.DownloadDef_Status, new object[] { eStatus.ToString() });
                    }
                }
                // Parsing runs whether or not a download happened, so an up-to-date or offline
                // local copy is still used.
                TempObject = ProcessAppEsteemJson(GlobalObjects.GetAppEsteemJsonPath());
                return TempObject;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.GetAppEsteemJsonObjectMethod, e);
                return TempObject;
            }
            finally
            {
                // Clearing the local here does not change the value the return statement has
                // already produced. FlushMemory runs after every fetch, whether it succeeded or
                // not.
                TempObject = null;
                MemoryManagement.FlushMemory();
            }
        }
        

        /// <summary>
        /// Follows the same sequence as GetAppEsteemJsonObject, but for the scheme list, with its
        /// own URL key, local path, age check and parser.
        /// </summary>
        internal cAppEsteemJsonResults GetAppEsteemDecepterObject()
        {
            cAppEsteemJsonResults TempObject = null;
            try
            {
                TempObject = new cAppEsteemJsonResults();
                eDownloadStatus eStatus = eDownloadStatus.NotStarted;
                if (NativeWin32Calls.IsConnectionAvailable() && DownloadNewAppEsteemDecepter())
                {
                    string sPath = GlobalObjects.GetKeyFromConfig<string>(cAppEsteemAPI_Constants.AppEsteemDecepterUrl);
                    if (!string.IsNullOrEmpty(sPath))
                    {
                        eStatus = m_objDLManager.DownloadFileFromURL(sPath, GlobalObjects.GetAppEsteemDecepterJsonPath());
                        if(eStatus != eDownloadStatus.Success)
                        {
                            // As with the certificate file, a failed download removes the only
                            // local copy, so this call yields a result with nothing added.
                            cFileSystemHelper.DeleteFile(GlobalObjects.GetAppEsteemDecepterJsonPath());
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose(cAppEsteemAPI_Constants.DownloadDef_Status, new object[] { eStatus.ToString() });
                    }
                }
                TempObject = ProcessAppEsteemDecepterJson(GlobalObjects.GetAppEsteemDecepterJsonPath());
                return TempObject;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.GetAppEsteemDecepterMethod, e);
                return TempObject;
            }
            finally
            {
                TempObject = null;
                MemoryManagement.FlushMemory();
            }
        }
      

        /// <summary>
        /// Reads the certificate file and collects fields from every FileLocation of each
        /// certificate whose Confid is "1". A missing file gives the new result with nothing added.
        /// Text fields are added trimmed, and only when the untrimmed value is not already in its
        /// list. File paths are lowercased and rewritten before being stored. Each path's folder,
        /// with a trailing separator, is also stored unless it matches a search directory.
        /// </summary>
        private cAppEsteemJsonResults ProcessAppEsteemJson(string sJSONFile)
        {
            cEnvironmetPath objPath = null;
            AppEsteemJSON objAES = null;
            cAppEsteemJsonResults objSigDefModel = null;
            List<string> listSysDrive = null;
            string sPath = string.Empty;
            try
            {
                objSigDefModel = new cAppEsteemJsonResults();
                if (cFileSystemHelper.FileExistsManaged(sJSONFile))
                {
                    objAES = new AppEsteemJSON();
                    // If reading or deserializing throws, the outer catch logs it and returns the
                    // result with nothing added.
                    objAES = JsonConvert.DeserializeObject<AppEsteemJSON>(File.ReadAllText(sJSONFile));
                    if (objAES.Certificates != null)
                    {
                        // The search directories are lowercased once per file, so the folder
                        // comparison below compares lowercase values on both sides.
                        listSysDrive = cFileSystemHelper.GetSearchDirectoryList(false).Select(X => X.ToLower()).ToList();
                        // All serves as a loop here. Every lambda returns true, so no certificate
                        // or location ends the walk early, and each has its own try so a failure
                        // is logged and skipped.
                        objAES.Certificates
                    .Where(AES => !string.IsNullOrEmpty(AES.Confid) && AES.Confid.ToLower() == "1")
                    .All(AES =>
                    {
                        try
                        {
                            // A new path helper is created for each certificate and shared by all
                            // of its locations.
                            objPath = new cEnvironmetPath();
                            AES.FileLocation.All(FL =>
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(FL.ProductName)
                                && !objSigDefModel.lstProductName.Contains(FL.ProductName))
                                    {
                                        objSigDefModel.lstProductName.Add(((string)FL.ProductName).Trim());
                                    }

                                    if (!string.IsNullOrEmpty(FL.CompanyName)
                                        && !objSigDefModel.lstCompanyName.Contains(FL.CompanyName))
                                    {
                                        objSigDefModel.lstCompanyName.Add(((string)FL.CompanyName).Trim());
                                    }

                                    if (!string.IsNullOrEmpty(FL.IssuedBy)
                                        && !objSigDefModel.lstDigitalCertIssuer.Contains(FL.IssuedBy))
                                    {
                                        objSigDefModel.lstDigitalCertIssuer.Add(((string)FL.IssuedBy).Trim());
                                    }

                                    if (!string.IsNullOrEmpty(FL.IssuedTo)
                                        && !objSigDefModel.lstDigitalCertIssuedTo.Contains(FL.IssuedTo))
                                    {
                                        objSigDefModel.lstDigitalCertIssuedTo.Add(((string)FL.IssuedTo).Trim());
                                    }

                                    if (GlobalObjects.IsValidPath(FL.FileName)
                                        && !objSigDefModel.lstFilepath.Contains(FL.FileName))
                                    {
                                        try
                                        {
                                            // Lowercasing first lets the %systemdrive% and
                                            // %systemroot% matches below be written in lowercase
                                            // only.
                                            sPath = FL.FileName.ToLower().Trim();
                                            // Environment variables are expanded only on X86. On
                                            // other platforms the lowercase path keeps its %...%
                                            // tokens.
                                            if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                                            {
                                                objPath.checkEnvironmentVar(FL.FileName);
                                                sPath = Environment.ExpandEnvironmentVariables(sPath);
                                            }
                                            if (sPath.Contains(@"%systemdrive%\users") || sPath.Contains(@"%systemdrive%/users"))
                                            {
                                                sPath = sPath.Replace(@"%systemdrive%\users", Environment.UserName.ToLower()).Replace(@"%systemdrive%/users", Environment.UserName.ToLower());
                                            }
                                            else if (sPath.Contains(@"%systemroot%\users") || sPath.Contains(@"%systemroot%/users"))
                                            {
                                                sPath = sPath.Replace(@"%systemroot%\users", Environment.UserName.ToLower()).Replace(@"%systemroot%/users", Environment.UserName.ToLower());
                                            }
                                            // The file path is stored before its folder is
                                            // derived, so a failure in the folder step still keeps
                                            // the file path.
                                            objSigDefModel.lstFilepath.Add(sPath);
                                            // GetDirectoryName drops the file name; for example,
                                            // "c:\app\x.exe" gives "c:\app". A null result, as for
                                            // a root path, makes ToLower throw, and the
                                            // surrounding catch logs it.
                                            sPath = System.IO.Path.GetDirectoryName(sPath).ToLower();
                                            if (!listSysDrive.Contains(sPath))
                                            {
                                                // A stored folder always ends with the BackSlash
                                                // constant. A folder equal to a search directory is
                                                // never stored.
                                                sPath = sPath + cAppEsteemAPI_Constants.BackSlash;
                                                if (!objSigDefModel.lstFolderPath.Contains(sPath))
                                                {
                                                    objSigDefModel.lstFolderPath.Add(sPath);
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessJsonMethod, e);
                                        }
                                    }
                                    // Hashes are collected for every location, whether or not its
                                    // path is valid. They are trimmed and lowercased, so the
                                    // duplicate check does not depend on case.
                                    sPath = FL.MD5Hash == null ? string.Empty : FL.MD5Hash.Trim().ToLower();
                                    if (!string.IsNullOrEmpty(sPath) && !objSigDefModel.lstMd5Hash.Contains(sPath))
                                    {
                                        objSigDefModel.lstMd5Hash.Add(sPath);
                                    }

                                }
                                catch (Exception e)
                                {
                                    GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessJsonMethod, e);
                                }
                                return true;
                            });
                        }
                        catch (Exception e)
                        {
                            GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessJsonMethod, e);
                        }
                        return true;
                    });
                    }
                }
                // Returned even when the file was missing or had no certificates, so the normal
                // path hands back an object rather than null.
                return objSigDefModel;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessJsonMethod, e);
                return objSigDefModel;
            }
            finally
            {
                objSigDefModel = null;
                objAES = null;
                listSysDrive = null;
            }
        }

        /// <summary>
        /// Performs the same extraction as ProcessAppEsteemJson, but over Schemes instead of
        /// Certificates and with no Confid filter. A scheme is skipped only when IsTalSource()
        /// returns "no" in any letter case.
        /// </summary>
        private cAppEsteemJsonResults ProcessAppEsteemDecepterJson(string sJSONFile)
        {
            cEnvironmetPath objPath = null;
            AppEsteemDecepterJSON objAES = null;
            cAppEsteemJsonResults objSigDefModel = null;
            List<string> listSysDrive = null;
            string sPath = string.Empty;
            try
            {
                objSigDefModel = new cAppEsteemJsonResults();
                if (cFileSystemHelper.FileExistsManaged(sJSONFile))
                {
                    objAES = new AppEsteemDecepterJSON();
                    objAES = JsonConvert.DeserializeObject<AppEsteemDecepterJSON>(File.ReadAllText(sJSONFile));
                    if (objAES.Schemes != null)
                    {
                        listSysDrive = cFileSystemHelper.GetSearchDirectoryList(false).Select(X => X.ToLower()).ToList();
                        objAES.Schemes
                    .All(AES =>
                    {
                        try
                        {
                            // Returning true skips this scheme without ending the All walk over
                            // the remaining schemes.
                            if (!string.IsNullOrEmpty(AES.IsTalSource()) && AES.IsTalSource().ToUpper() == "NO")
                            {
                                return true;
                            }
                            objPath = new cEnvironmetPath();
                            AES.FileLocation.All(FL =>
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(FL.ProductName)
                                && !objSigDefModel.lstProductName.Contains(FL.ProductName))
                                    {
                                        objSigDefModel.lstProductName.Add(((string)FL.ProductName).Trim());
                                    }

                                    if (!string.IsNullOrEmpty(FL.CompanyName)
                                        && !objSigDefModel.lstCompanyName.Contains(FL.CompanyName))
                                    {
                                        objSigDefModel.lstCompanyName.Add(((string)FL.CompanyName).Trim());
                                    }

                                    if (!string.IsNullOrEmpty(FL.IssuedBy)
                                        && !objSigDefModel.lstDigitalCertIssuer.Contains(FL.IssuedBy))
                                    {
                                        objSigDefModel.lstDigitalCertIssuer.Add(((string)FL.IssuedBy).Trim());
                                    }

                                    if (!string.IsNullOrEmpty(FL.IssuedTo)
                                        && !objSigDefModel.lstDigitalCertIssuedTo.Contains(FL.IssuedTo))
                                    {
                                        objSigDefModel.lstDigitalCertIssuedTo.Add(((string)FL.IssuedTo).Trim());
                                    }

                                    if (GlobalObjects.IsValidPath(FL.FileName)
                                        && !objSigDefModel.lstFilepath.Contains(FL.FileName))
                                    {
                                        try
                                        {
                                            sPath = FL.FileName.ToLower().Trim();
                                            if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                                            {
                                                objPath.checkEnvironmentVar(FL.FileName);
                                                sPath = Environment.ExpandEnvironmentVariables(sPath);
                                            }
                                            if (sPath.Contains(@"%systemdrive%\users") || sPath.Contains(@"%systemdrive%/users"))
                                            {
                                                sPath = sPath.Replace(@"%systemdrive%\users", Environment.UserName.ToLower()).Replace(@"%systemdrive%/users", Environment.UserName.ToLower());
                                            }
                                            else if (sPath.Contains(@"%systemroot%\users") || sPath.Contains(@"%systemroot%/users"))
                                            {
                                                sPath = sPath.Replace(@"%systemroot%\users", Environment.UserName.ToLower()).Replace(@"%systemroot%/users", Environment.UserName.ToLower());
                                            }
                                            objSigDefModel.lstFilepath.Add(sPath);
                                            // Derives folders the same way as the certificate
                                            // parser. Failures here are logged under the scheme
                                            // parser's method name.
                                            sPath = System.IO.Path.GetDirectoryName(sPath).ToLower();
                                            if (!listSysDrive.Contains(sPath))
                                            {
                                                sPath = sPath + cAppEsteemAPI_Constants.BackSlash;
                                                if (!objSigDefModel.lstFolderPath.Contains(sPath))
                                                {
                                                    objSigDefModel.lstFolderPath.Add(sPath);
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessDepterJSONMethod, e);
                                        }
                                    }
                                    sPath = FL.MD5Hash == null ? string.Empty : FL.MD5Hash.Trim().ToLower();
                                    if (!string.IsNullOrEmpty(sPath) && !objSigDefModel.lstMd5Hash.Contains(sPath))
                                    {
                                        objSigDefModel.lstMd5Hash.Add(sPath);
                                    }

                                }
                                catch (Exception e)
                                {
                                    GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessDepterJSONMethod, e);
                                }
                                return true;
                            });
                        }
                        catch (Exception e)
                        {
                            GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessDepterJSONMethod, e);
                        }
                        return true;
                    });
                    }
                }
                return objSigDefModel;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.ProcessDepterJSONMethod, e);
                return objSigDefModel;
            }
            finally
            {
                objSigDefModel = null;
                objAES = null;
                listSysDrive = null;
            }
        }

        /// <summary>
        /// Returns true when the certificate file is missing, when checking it throws, or when its
        /// last write is at least one whole day old. TimeSpan.Days truncates, so a file written 23
        /// hours ago gives 0 and is kept, while one written 25 hours ago gives 1 and triggers a
        /// download.
        /// </summary>
        private bool DownloadNewAppEsteemDefinition()
        {
            bool bDownload = false;
            try
            {
                string sPath = GlobalObjects.GetAppEsteemJsonPath();
                if (cFileSystemHelper.FileExistsManaged(sPath))
                {
                    System.IO.FileInfo objF = new System.IO.FileInfo(sPath);
                   
                    if( DateTime.Now.Subtract(objF.LastWriteTime).Days > 0)
                    {bDownload = true; }

                    objF = null;
                }
                else { bDownload = true; }

            }
            catch (Exception e) { bDownload = true; GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.CheckDefnFileDate, e); }
            return bDownload;
        }
        /// <summary>
        /// Applies the same rule as DownloadNewAppEsteemDefinition to the scheme file's path, using
        /// its own log key.
        /// </summary>
        private bool DownloadNewAppEsteemDecepter()
        {
            bool bDownload = false;
            try
            {
                string sPath = GlobalObjects.GetAppEsteemDecepterJsonPath();
                if (cFileSystemHelper.FileExistsManaged(sPath))
                {
                    System.IO.FileInfo objF = new System.IO.FileInfo(sPath);

                    if (DateTime.Now.Subtract(objF.LastWriteTime).Days > 0)
                    { bDownload = true; }

                    objF = null;
                }
                else { bDownload = true; }

            }
            catch (Exception e) { bDownload = true; GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.CheckDecepterFileDate, e); }
            return bDownload;
        }
        /// <summary>
        /// Sets StopDownload on the shared manager; how a running download reacts depends on
        /// DownloadManager. Nothing happens if the manager was never created.
        /// </summary>
        internal void CancelDefinitionDownload()
        {
            try
            {
                if (m_objDLManager != null)
                {
                    m_objDLManager.StopDownload = true;
                }
            }
            catch (Exception e) { GlobalObjects.AppLogger.LogException(cAppEsteemAPI_Constants.AppEsteemCancelMethod, e); }
        }
    }
}
