/*
 * Gathers files from a folder tree and scans them against a sorted list of signature values loaded
 * from the Md5Hash table, as one part of cFileSysteScanner. InitializeDownloader builds the tree
 * and then runs InstalledMicrosoftDeepScan. That method loads the table if needed, merges in the
 * extra hashes, collects files through a chain of scope objects, sets archives aside, drops
 * skipped files and scans the rest. The scope objects lead back to this scanner and share the
 * signature list, the file list and a stop flag, which is checked after collection and again after
 * scanning. The helper methods hash single files, filter path lists and build results that are
 * passed to NotifyFoundStatus.
 */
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
		/// Both strings get the same marker appended, so the test is whether value occurs in source
		/// followed by that marker. In practice this means source ends with value. For source
		/// "c:\dir\a.exe" and value "a.exe", "a.exeFileName" is found; value "dir" gives
		/// "dirFileName", which is absent. An empty or null value always matches, because null
		/// concatenates as an empty string.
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

		private void PrepareListForScannerScreenShot()
		{
			try
			{
				// Both lists are recreated on every call, so a repeated call replaces them rather
				// than extending them.
				lDeepScanFolders = new List<string>();
				lBrowserFolderNames = new List<string>();


				// Every entry is stored lowercased. If SystemRoot is not defined,
				// ExpandEnvironmentVariables leaves the token in the path as written.
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\temp").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\tmp").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporary Internet Files").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Recent").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\history").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Location History").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\cookies").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Cache").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Startup").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporario").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporales").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Templader").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporare").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Fichiers Internet Temporaires").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporanea").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Tymczasowy").ToLower());
				lDeepScanFolders.Add(System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temporary").ToLower());

				// These are the Office startup and xlstart folders for versions 10 to 15 under the
				// native Program Files folder.
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office15\startup").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office12\startup").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office11\startup").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office10\startup").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office14\startup").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office13\startup").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office15\xlstart").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office12\xlstart").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office11\xlstart").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office10\xlstart").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office14\xlstart").ToLower());
				lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), @"microsoft office\office13\xlstart").ToLower());


				// On a 64-bit platform the same twelve Office folders are added again under the
				// 32-bit Program Files folder.
				if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
				{
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office15\startup").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office12\startup").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office11\startup").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office15\xlstart").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office12\xlstart").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office11\xlstart").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office10\startup").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office14\startup").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office13\startup").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office10\xlstart").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office14\xlstart").ToLower());
					lDeepScanFolders.Add(System.IO.Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), @"microsoft office\office13\xlstart").ToLower());
				}


				// Browser folder names are also stored lowercased; ToLower leaves the Chinese
				// names unchanged.
				lBrowserFolderNames.Add("msedge".ToLower());
				lBrowserFolderNames.Add("firefox".ToLower());
				lBrowserFolderNames.Add("chrome".ToLower());
				lBrowserFolderNames.Add("bravesoftware".ToLower());
				lBrowserFolderNames.Add("qqbrowser".ToLower());
				lBrowserFolderNames.Add("QQBrowserTemp".ToLower());
				lBrowserFolderNames.Add("Opera Software".ToLower());
				lBrowserFolderNames.Add("UCBrowser".ToLower());
				lBrowserFolderNames.Add("360安全浏览器11久久网".ToLower());
				lBrowserFolderNames.Add("360安全浏览器13锐维网".ToLower());
				lBrowserFolderNames.Add("360安全浏览器10殇冥网".ToLower());
				lBrowserFolderNames.Add("SogouExplorer".ToLower());
				lBrowserFolderNames.Add("The World".ToLower());
				lBrowserFolderNames.Add("Opera Mini for Android".ToLower());
			}
			catch (Exception ex)
			{
				// A failure keeps whatever entries were added before it, because both lists were
				// already replaced.
				GlobalObjects.AppLogger.LogException("PrepareListForScannerScreenShot issue", ex);
			}
		}

		private string GetMD5HashResultForFilesOnlyOneTime(string filePath)
		{
			string result = null;
			try
			{
				// FileShare.ReadWrite lets the file be read while another process holds it open
				// for writing.
				using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					// Only files strictly smaller than MAX_FILE_SIZE_TO_SCAN are hashed, and
					// larger ones return null. GetFileMd5Hash differs: it accepts a file of
					// exactly that size and returns an empty string instead of null.
					if (stream.Length < GlobalObjects.MAX_FILE_SIZE_TO_SCAN)
					{
						using (MD5 md5 = new MD5CryptoServiceProvider())
						{
							byte[] hash = md5.ComputeHash(stream);
							stream.Close();
							// The 16-byte MD5 digest becomes 32 lowercase hex characters, two per
							// byte through "x2"; for example, byte 0x0A becomes "0a".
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
				// Locked, missing or inaccessible files return null without a log entry; only
				// other exceptions are logged.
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

		private void InstalledMicrosoftDeepScan()
		{
			// Each scope object points to the next one out, from FileHashScope through
			// FileCrcScope and FolderCollectScope to this DeepScanScope, which refers back to the
			// scanner. The lambdas below reach the shared lists through that chain.
			DeepScanScope scanScope = new DeepScanScope();
			scanScope.oScanner = this;
			scanScope.lSignatures = null;
			scanScope.lFilesToHash = null;
			List<string> compressFiles = null;
			try
			{
				FolderCollectScope stopScope = new FolderCollectScope();
				stopScope.scanScope = scanScope;
				GlobalObjects.AppLogger.WriteLogVerbose("InstalledMicrofost deep scan start " + DateTime.Now.ToString());
				stopScope.bIsStopped = false;
				// Nothing is scanned while dDeepScanTree is empty.
				if (dDeepScanTree.Count > 0)
				{
					FileCrcScope hashScope = new FileCrcScope();
					hashScope.stopScope = stopScope;
					hashScope.lFileCrc = 0L;
					// The signature table is loaded once and reused on later runs. If loading
					// still yields no entries, the whole scan is skipped.
					if (dHashSignatures == null || dHashSignatures.Count == 0)
					{
						dHashSignatures = new Dictionary<int, List<long>>();
						cUpdates.LoadTable(ref dHashSignatures, cEnumsAll.eDatabaseUpdateTables.Md5Hash);
					}
					if (dHashSignatures.Count > 0)
					{
						FileHashScope fileScope = new FileHashScope();
						fileScope.hashScope = hashScope;
						// PrepareListForScannerScreenShot and LoadDeceptorHashes run here, before
						// the signature merge below reads lDeceptorHashes.
						PrepareListForScannerScreenShot();
						LoadDeceptorHashes();
						fileScope.hashScope.stopScope.scanScope.lFilesToHash = new List<string>();
						compressFiles = new List<string>();
						fileScope.hashScope.stopScope.scanScope.lSignatures = new List<long>();
						// Flattens the groups of the table into lSignatures. All goes on only
						// while AddSignatures returns true, so a false return leaves the remaining
						// groups out.
						dHashSignatures.All((KeyValuePair<int, List<long>> g) => fileScope.hashScope.stopScope.scanScope.AddSignatures(g));
						// Except keeps only entries not already taken from the database, so the
						// merged list has no duplicates from lDeceptorHashes. Clearing the source
						// afterwards means a second run does not merge them again.
						fileScope.hashScope.stopScope.scanScope.lSignatures.AddRange(lDeceptorHashes.Except(fileScope.hashScope.stopScope.scanScope.lSignatures));
						lDeceptorHashes.Clear();
						// Sorted ascending after the merge, so database hashes and extra hashes
						// form one ordered list.
						fileScope.hashScope.stopScope.scanScope.lSignatures.Sort();
						MemoryManagement.FlushMemory();
						// Collects files from each folder entry of the tree. If a stop is set
						// during collection, the method ends here, and the finally block still
						// releases the lists.
						dDeepScanTree.All((KeyValuePair<string, List<string>> g) => fileScope.hashScope.stopScope.AddFolderFiles(g));
						if (fileScope.hashScope.stopScope.bIsStopped)
						{
							return;
						}
						if (GlobalObjects.GENERAL_SETTINGS.ScanCompressFile)
						{
							// Except returns distinct elements, so besides removing the archives
							// it also collapses duplicate paths in lFilesToHash. Within this
							// method the archives are only counted in the log line below.
							compressFiles.AddRange(fileScope.hashScope.stopScope.scanScope.lFilesToHash.Where((string g) => fileScope.hashScope.stopScope.scanScope.IsArchiveFile(g)));
							fileScope.hashScope.stopScope.scanScope.lFilesToHash = fileScope.hashScope.stopScope.scanScope.lFilesToHash.Except(compressFiles).ToList();
						}
						fileScope.sFileMd5 = "";
						GlobalObjects.AppLogger.WriteLogVerbose("InstalledMicrofost deep scan id: " + fileScope.hashScope.stopScope.scanScope.lFilesToHash.Count().ToString());
						// Files accepted by IsSkippedFile are removed between the two count log
						// lines, so comparing the two counts shows how many were skipped.
						fileScope.hashScope.stopScope.scanScope.lFilesToHash.RemoveAll(delegate(string g)
						{
							return fileScope.hashScope.stopScope.scanScope.IsSkippedFile(g);
						});
						GlobalObjects.AppLogger.WriteLogVerbose("Microfost Installed deep scan File Count: " + fileScope.hashScope.stopScope.scanScope.lFilesToHash.Count().ToString());
						MemoryManagement.FlushMemory();
						fileScope.nCheckedFiles = 0;
						if (fileScope.hashScope.stopScope.scanScope.lFilesToHash.Count > 0)
						{
							// All stops at the first false that ScanFile returns, so the
							// remaining files are not visited.
							fileScope.hashScope.stopScope.scanScope.lFilesToHash.All((string g) => fileScope.ScanFile(g));
						}
						if (fileScope.hashScope.stopScope.bIsStopped)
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
				// Runs on every exit, including the early returns, so the large lists are dropped
				// before FlushMemory.
				scanScope.lSignatures = null;
				scanScope.lFilesToHash = null;
				compressFiles = null;
				MemoryManagement.FlushMemory();
				GlobalObjects.AppLogger.WriteLogVerbose("InstalledMicrofost deep scan end " + DateTime.Now.ToString());
			}
		}

		/// <summary>
		/// Wraps cOneDriveUtils.IsOneDriveFilePath so that an exception is logged and reported as
		/// false.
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
		/// Builds the result through AddIfInFolders for each file. On an exception the partial list
		/// gathered so far is returned.
		/// </summary>
		private List<string> FindFileFromFolderArray(List<string> files, List<string> folders)
		{
			FolderFilter folderScope = new FolderFilter();
			folderScope.lstFolders = folders;
			folderScope.lstResult = null;
			try
			{
				folderScope.lstResult = new List<string>();
				// All visits the files in order and stops at the first false from AddIfInFolders.
				// A null files list makes All throw, and the catch then returns the empty list.
				files.All((string v) => folderScope.AddIfInFolders(v));
				return folderScope.lstResult;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("FindFileFromFolderArray issue", ex);
				return folderScope.lstResult;
			}
			finally
			{
				// The return value is taken before this runs, so the caller keeps the list;
				// clearing the field only drops the scope's own reference.
				folderScope.lstResult = null;
			}
		}

		/// <summary>
		/// Follows the same pattern as FindFileFromFolderArray, passing each path to
		/// AddIfNameMatches with sFileName. After an exception it logs and returns the matches
		/// gathered so far.
		/// </summary>
		private List<string> FindFileFromFileArray(string fileName, List<string> files)
		{
			FileNameFilter fileScope = new FileNameFilter();
			fileScope.sFileName = fileName;
			fileScope.lstResult = null;
			try
			{
				fileScope.lstResult = new List<string>();
				files.All((string v) => fileScope.AddIfNameMatches(v));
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
		/// Uses the same marker suffix test as IsFileNameContainValue. IndexOf with a string
		/// argument compares using the current culture, whereas Contains compares ordinally, so the
		/// two methods can differ for some characters.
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

		private string GetFileMd5Hash(string filePath)
		{
			string result = "";
			try
			{
				// Returns an empty string when the file is missing or larger than
				// MAX_FILE_SIZE_TO_SCAN; otherwise hashing goes through
				// ControlExtensions.GetMD5HashResult.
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

		/// <summary>
		/// Packs the classification values and the location into a cSecurityScanResult and hands it
		/// to NotifyFoundStatus under resultIndex.
		/// </summary>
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
				// sItemLocation gets the lowercased path and sDisplayLocation keeps the original
				// casing. A null location throws here, and that is logged with nothing reported.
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
		/// Works like AddScanResult but for a file taken from an archive. The result carries the
		/// guid, is flagged IsCompressFile, and is hashed from the extracted copy rather than from
		/// the archive.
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
				// If the extracted file is gone or too large, GetFileMd5Hash gives an empty string
				// and the result is still reported.
				scanResult.sItemMd5 = GetFileMd5Hash(extractedFilePath);
				// Joins the archive path and the entry name: "C:\dl\a.zip" with "C:\tmp\x\b.exe"
				// gives "C:\dl\a.zip-b.exe".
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
		/// stop requested during BuildDeepScanTree skips InstalledMicrosoftDeepScan.
		/// </summary>
		internal void InitializeDownloader()
		{
			try
			{
				if (bIsScanStop)
				{
					return;
				}
				// BuildDeepScanTree runs first because InstalledMicrosoftDeepScan scans nothing
				// while dDeepScanTree is empty.
				BuildDeepScanTree();
				if (!bIsScanStop)
				{
					InstalledMicrosoftDeepScan();
				}
			}
			catch (Exception ex)
			{
				// An exception from either step is logged here and not rethrown.
				GlobalObjects.AppLogger.LogException("InitializeDownloader", ex);
			}
		}
	}
}
