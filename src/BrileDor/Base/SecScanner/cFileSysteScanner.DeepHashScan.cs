using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BrileDor.Utility;

namespace BrileDor.Base.SecScanner
{
	public partial class cFileSysteScanner
	{
		/// <summary>
		/// Both strings get the same suffix, so this is an ends-with test. "c:\a\b.exe" with
		/// "b.exe" matches, but "b.ex" does not, because "b.exFileName" is not in
		/// "c:\a\b.exeFileName". An empty value always matches. A null argument becomes just the
		/// suffix instead of throwing.
		/// </summary>
		private bool IsFileNameContainValue(string source, string value)
		{
			bool isContained = false;
			try
			{
				source += "FileName";
				value += "FileName";
				isContained = source.Contains(value);

				return isContained;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("isFileContainValue issue", ex);
				return isContained;
			}
		}

		/// <summary>
		/// Every entry is stored lower-case, so callers must lower-case paths or names before
		/// comparing against these lists.
		/// </summary>
		private void PrepareListForScannerScreenShot()
		{
			try
			{
				pI6tJu612aA = new List<string>();
				MMbtJ8SfXXv = new List<string>();


				// On a machine where SystemRoot is unset, the literal %SystemRoot% text stays in
				// the path and simply never matches.
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\temp").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\tmp").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporary Internet Files").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Recent").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\history").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Location History").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\cookies").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Cache").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Startup").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporario").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporales").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Templader").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporare").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Fichiers Internet Temporaires").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporanea").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Tymczasowy").ToLower());
				pI6tJu612aA.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporary").ToLower());

				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office15\startup").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office12\startup").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office11\startup").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office10\startup").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office14\startup").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office13\startup").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office15\xlstart").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office12\xlstart").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office11\xlstart").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office10\xlstart").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office14\xlstart").ToLower());
				pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office13\xlstart").ToLower());


				// The x86 Program Files locations are added only on 64-bit systems. On 32-bit
				// systems the list above already covers the single Program Files folder.
				if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
				{
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office15\startup").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office12\startup").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office11\startup").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office15\xlstart").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office12\xlstart").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office11\xlstart").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office10\startup").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office14\startup").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office13\startup").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office10\xlstart").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office14\xlstart").ToLower());
					pI6tJu612aA.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office13\xlstart").ToLower());
				}


				MMbtJ8SfXXv.Add("msedge".ToLower());
				MMbtJ8SfXXv.Add("firefox".ToLower());
				MMbtJ8SfXXv.Add("chrome".ToLower());
				MMbtJ8SfXXv.Add("bravesoftware".ToLower());
				MMbtJ8SfXXv.Add("qqbrowser".ToLower());
				MMbtJ8SfXXv.Add("QQBrowserTemp".ToLower());
				MMbtJ8SfXXv.Add("Opera Software".ToLower());
				MMbtJ8SfXXv.Add("UCBrowser".ToLower());
				MMbtJ8SfXXv.Add("360安全浏览器11久久网".ToLower());
				MMbtJ8SfXXv.Add("360安全浏览器13锐维网".ToLower());
				MMbtJ8SfXXv.Add("360安全浏览器10殇冥网".ToLower());
				MMbtJ8SfXXv.Add("SogouExplorer".ToLower());
				MMbtJ8SfXXv.Add("The World".ToLower());
				MMbtJ8SfXXv.Add("Opera Mini for Android".ToLower());
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("PrepareListForScannerScreenShot issue", ex);
			}
		}

		/// <summary>
		/// Returns the lower-case 32-character hex MD5, or null when the file is at or over
		/// MAX_FILE_SIZE_TO_SCAN, cannot be opened, or cannot be read.
		/// </summary>
		private string GetMD5HashResultForFilesOnlyOneTime(string filePath)
		{
			string result = null;
			try
			{
				// FileShare.ReadWrite lets files that other processes hold open for writing still
				// be hashed.
				using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					// The limit is strict here: a file exactly MAX_FILE_SIZE_TO_SCAN bytes long is
					// not hashed, unlike GetFileMd5Hash, which uses <=.
					if (stream.Length < GlobalObjects.MAX_FILE_SIZE_TO_SCAN)
					{
						using (MD5 md5 = new MD5CryptoServiceProvider())
						{
							byte[] hash = md5.ComputeHash(stream);
							stream.Close();
							// 16 hash bytes at two hex digits each give 32 characters; 33 leaves
							// one spare.
							StringBuilder stringBuilder = new StringBuilder(33);
							for (int i = 0; i < hash.Length; i++)
							{
								stringBuilder.Append(hash[i].ToString("x2"));
							}
							hash = null;
							result = stringBuilder.ToString();
						}
					}
					stream.Close();
				}
				return result;
			}
			catch (IOException)
			{
				return result;
			}
			catch (UnauthorizedAccessException)
			{
				return result;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("GetMD5HashResultForFilesOnlyOneTime issue", ex);
				return result;
			}
		}

		/// <summary>
		/// The stop flag is checked only after each full pass, so a stop request takes effect at
		/// the next pass boundary, not mid-pass.
		/// </summary>
		private void InstalledMicrosoftDeepScan()
		{
			rr scanScope = new rr();
			scanScope.JrbiSCAReWP = this;
			scanScope.vVHiSQpJGat = null;
			scanScope.OJwiSc8aMco = null;
			List<string> compressFiles = null;
			try
			{
				rs stopScope = new rs();
				stopScope.fmbiS8J16lD = scanScope;
				GlobalObjects.AppLogger.WriteLogVerbose("InstalledMicrofost deep scan start " + DateTime.Now.ToString());
				stopScope.ILMiSuu2ewn = false;
				if (C5jtJydmy5m.Count > 0)
				{
					rt hashScope = new rt();
					hashScope.GRPiS9fwhoE = stopScope;
					hashScope.u8MiSS0MhdX = 0L;
					// The hash database is downloaded only when it is missing or empty. A
					// populated dictionary from an earlier scan is reused as is.
					if (SIEtJQITZpc == null || SIEtJQITZpc.Count == 0)
					{
						SIEtJQITZpc = new Dictionary<int, List<long>>();
						cUpdates.LoadTable(ref SIEtJQITZpc, cEnumsAll.eDatabaseUpdateTables.Md5Hash);
					}
					// If the download yields nothing, the whole scan is skipped, and the finally
					// block still logs the end.
					if (SIEtJQITZpc.Count > 0)
					{
						ru fileScope = new ru();
						fileScope.f7eiSemUynr = hashScope;
						// The folder and browser lists must be rebuilt before the file pass that
						// follows.
						PrepareListForScannerScreenShot();
						jawt3R6EWJ3();
						fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco = new List<string>();
						compressFiles = new List<string>();
						fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.vVHiSQpJGat = new List<long>();
						SIEtJQITZpc.All((KeyValuePair<int, List<long>> g) => fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.ql8iSwAa4aQ(g));
						// Except keeps only entries not already taken from the database, so the
						// merged list has no duplicates from bd1tJF8SOrk. Clearing the source
						// afterwards means a second run does not merge them again.
						fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.vVHiSQpJGat.AddRange(bd1tJF8SOrk.Except(fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.vVHiSQpJGat));
						bd1tJF8SOrk.Clear();
						// Sorting happens once, after every addition. Anything appended later
						// would leave the list unsorted.
						fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.vVHiSQpJGat.Sort();
						MemoryManagement.FlushMemory();
						C5jtJydmy5m.All((KeyValuePair<string, List<string>> g) => fileScope.f7eiSemUynr.GRPiS9fwhoE.XbPiSsYEifu(g));
						if (fileScope.f7eiSemUynr.GRPiS9fwhoE.ILMiSuu2ewn)
						{
							return;
						}
						// Archives are moved to their own list before the RemoveAll filter below,
						// so that filter never drops them and they are not hashed in the ordinary
						// pass.
						if (GlobalObjects.GENERAL_SETTINGS.ScanCompressFile)
						{
							compressFiles.AddRange(fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco.Where((string g) => fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.HVMiSrkIvqr(g)));
							fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco = fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco.Except(compressFiles).ToList();
						}
						fileScope.dfqiSJjm2ZU = "";
						GlobalObjects.AppLogger.WriteLogVerbose("InstalledMicrofost deep scan id: " + fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco.Count().ToString());
						fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco.RemoveAll(delegate(string g)
						{
							return fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.HU2iSyLB6Eh(g);
						});
						GlobalObjects.AppLogger.WriteLogVerbose("Microfost Installed deep scan File Count: " + fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco.Count().ToString());
						MemoryManagement.FlushMemory();
						fileScope.m6GiS3PO4u7 = 0;
						if (fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco.Count > 0)
						{
							// All stops at the first false that GR6iSou2HPo returns, so the
							// remaining files are not visited.
							fileScope.f7eiSemUynr.GRPiS9fwhoE.fmbiS8J16lD.OJwiSc8aMco.All((string g) => fileScope.GR6iSou2HPo(g));
						}
						if (fileScope.f7eiSemUynr.GRPiS9fwhoE.ILMiSuu2ewn)
						{
							return;
						}
						GlobalObjects.AppLogger.WriteLogVerbose("FSC: Installed Microsoft deep scan special file " + compressFiles.Count().ToString());
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("DownloadUnKnowMd5Scan issue", ex);
				return;
			}
			finally
			{
				scanScope.vVHiSQpJGat = null;
				scanScope.OJwiSc8aMco = null;
				compressFiles = null;
				MemoryManagement.FlushMemory();
				GlobalObjects.AppLogger.WriteLogVerbose("InstalledMicrofost deep scan end " + DateTime.Now.ToString());
			}
		}

		/// <summary>
		/// Any exception from the OneDrive check is logged and treated as "not a OneDrive path".
		/// </summary>
		private bool IsOneDriveFilePath(string filePath)
		{
			bool result = false;
			try
			{
				if (cOneDriveUtils.IsOneDriveFilePath(filePath))
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("IsOneDriveFilePath issue", ex);
			}
			return result;
		}

		/// <summary>
		/// Builds the result through RDeiS2AaFbQ for each file. On an exception the partial list
		/// gathered so far is returned.
		/// </summary>
		private List<string> FindFileFromFolderArray(List<string> files, List<string> folders)
		{
			rw folderScope = new rw();
			folderScope.x8TiSPH1dir = folders;
			folderScope.lstResult = null;
			try
			{
				folderScope.lstResult = new List<string>();
				files.All((string v) => folderScope.RDeiS2AaFbQ(v));
				return folderScope.lstResult;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("FindFileFromFolderArray issue", ex);
				return folderScope.lstResult;
			}
			finally
			{
				// Only the holder's field is cleared. The caller keeps the list that was already
				// returned.
				folderScope.lstResult = null;
			}
		}

		/// <summary>
		/// Same pattern as FindFileFromFolderArray, with a single file name tested against each
		/// entry in files.
		/// </summary>
		private List<string> FindFileFromFileArray(string fileName, List<string> files)
		{
			ry fileScope = new ry();
			fileScope.LtMiS7GlW04 = fileName;
			fileScope.lstResult = null;
			try
			{
				fileScope.lstResult = new List<string>();
				files.All((string v) => fileScope.G6viSlAjfkq(v));
				return fileScope.lstResult;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("FindFileFromFileArray issue", ex);
				return fileScope.lstResult;
			}
			finally
			{
				fileScope.lstResult = null;
			}
		}

		/// <summary>
		/// Same suffix trick as IsFileNameContainValue: value must occur at the end of source, and
		/// an empty value always matches.
		/// </summary>
		private bool IsFileUrlContainValue(string source, string value)
		{
			bool result = false;
			try
			{
				source += "FileURL";
				value += "FileURL";
				int position = source.IndexOf(value);
				if (position > -1)
				{
					result = true;
				}
				return result;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("isFileContainValue issue", ex);
				return result;
			}
		}

		/// <summary>
		/// Returns an empty string, not null, for missing files, files over the size limit, or
		/// failures. A file exactly at MAX_FILE_SIZE_TO_SCAN is hashed.
		/// </summary>
		private string GetFileMd5Hash(string filePath)
		{
			string result = "";
			try
			{
				if (cFileSystemHelper.FileExistsManaged(filePath) && new FileInfo(filePath).Length <= GlobalObjects.MAX_FILE_SIZE_TO_SCAN)
				{
					result = ControlExtensions.GetMD5HashResult(filePath);
				}
				return result;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("GetFileMd5Hash issue", ex);
				return result;
			}
		}

		private void AddScanResult(eSubTypes subType, BrileDor.SecBase.eSecScanType secScanType, eBaseSections baseSection, cEnumsAll.eScanItemType scanItemType, cEnumsAll.eScanSection scanSection, cEnumsAll.eDatabaseUpdateTables subScanSection, int resultIndex, string location, string md5)
		{
			cSecurityScanResult scanResult = null;
			try
			{
				scanResult = new cSecurityScanResult();
				scanResult.oSubTypes = subType;
				scanResult.oSecScanType = secScanType;
				scanResult.oBaseSections = baseSection;
				scanResult.oScanSection = scanSection;
				scanResult.oSubScanSection = subScanSection;
				scanResult.oScanItemType = scanItemType;
				// The stored location is lower-cased for comparisons, while sDisplayLocation keeps
				// the original casing for display.
				scanResult.sItemLocation = location.ToLower();
				scanResult.sItemMd5 = md5;
				scanResult.sDisplayLocation = location;
				NotifyFoundStatus(resultIndex, scanResult);
				return;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("AddScanResult issue", ex);
				return;
			}
			finally
			{
				scanResult = null;
			}
		}

		/// <summary>
		/// Records one file extracted from an archive under the archive's own location. The hash
		/// comes from the extracted copy, so that copy must still exist when this is called, or
		/// sItemMd5 is empty.
		/// </summary>
		private void AddCompressFileScanResult(eSubTypes subType, BrileDor.SecBase.eSecScanType secScanType, eBaseSections baseSection, cEnumsAll.eScanItemType scanItemType, cEnumsAll.eScanSection scanSection, cEnumsAll.eDatabaseUpdateTables subScanSection, int resultIndex, string location, string extractedFilePath, string guid)
		{
			cSecurityScanResult scanResult = null;
			try
			{
				scanResult = new cSecurityScanResult();
				scanResult.sGuid = guid;
				scanResult.oSubTypes = subType;
				scanResult.oSecScanType = secScanType;
				scanResult.oBaseSections = baseSection;
				scanResult.oScanSection = scanSection;
				scanResult.oSubScanSection = subScanSection;
				scanResult.oScanItemType = scanItemType;
				scanResult.sItemLocation = location.ToLower();
				scanResult.IsCompressFile = true;
				scanResult.sItemMd5 = GetFileMd5Hash(extractedFilePath);
				// Example: location "C:\Data\pack.zip" with extracted file "...\tmp\setup.exe"
				// displays as "C:\Data\pack.zip-setup.exe".
				scanResult.sDisplayLocation = string.Format("{0}-{1}", location, Path.GetFileName(extractedFilePath));
				NotifyFoundStatus(resultIndex, scanResult);
				return;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("AddCompressFileScanResult issue", ex);
				return;
			}
			finally
			{
				scanResult = null;
			}
		}

		/// <summary>
		/// The stop flag is checked before the first step and again between the two steps, so a
		/// stop requested during HsKt3YkiEYg skips InstalledMicrosoftDeepScan.
		/// </summary>
		internal void InitializeDownloader()
		{
			try
			{
				if (bIsScanStop)
				{
					return;
				}
				HsKt3YkiEYg();
				if (!bIsScanStop)
				{
					InstalledMicrosoftDeepScan();
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("InitializeDownloader", ex);
			}
		}
	}
}
