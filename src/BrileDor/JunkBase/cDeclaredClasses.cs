/*
 * Defines data types for recycle-bin entries and for two kinds of scan definitions, plus a scanner
 * that lists what the shell namespace holds. LoadDeletedItems clears DeletedItems, runs
 * ReadRecycleBinItems on its own STA thread and waits for it to finish. The reader builds one
 * cDeletedRecycleBinItem for each entry it can read, and it sizes real folders with the recursive
 * GetDirectorySize. Each failure is logged and skips only the entry that failed. The scan-item
 * classes are property bags whose FileDetailsName combines a trace value with a CRC of their
 * identifying fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using JOVeF9ieGdOoZdieyk5M;
using BrileDor.Base;
using BrileDor.Utility;

namespace BrileDor.JunkBase
{
	/// <summary>
	/// sRecycleBinPath is the item's path as the shell reports it; sDeletedPath is built by the
	/// scanner from an extended shell property and the item's name; nDeletedPathSize is in bytes,
	/// and for a measured folder it covers the whole tree.
	/// </summary>
	[Serializable]
	public class cDeletedRecycleBinItem
	{
		private string _deletedPath;

		private string _recycleBinPath;

		private long _deletedPathSize;

		private bool _isFolder;

		public string sDeletedPath
		{
			get
			{
				return _deletedPath;
			}
			set
			{
				_deletedPath = value;
			}
		}

		public string sRecycleBinPath
		{
			get
			{
				return _recycleBinPath;
			}
			set
			{
				_recycleBinPath = value;
			}
		}

		public long nDeletedPathSize
		{
			get
			{
				return _deletedPathSize;
			}
			set
			{
				_deletedPathSize = value;
			}
		}

		public bool IsFolder
		{
			get
			{
				return _isFolder;
			}
			set
			{
				_isFolder = value;
			}
		}
	}
}
namespace BrileDor.JunkBase
{
	internal class cRecycleBinScanner
	{
		public List<cDeletedRecycleBinItem> DeletedItems;

		public void LoadDeletedItems()
		{
			try
			{
				DeletedItems = new List<cDeletedRecycleBinItem>();
				// Join blocks this call until the reader finishes, so DeletedItems is complete on
				// return; ReadRecycleBinItems catches its own exceptions, so they never reach this
				// thread.
				Thread thread = new Thread(ReadRecycleBinItems);
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
				thread.Join();
				Trace.WriteLine(DeletedItems);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447346535), ex);
			}
		}

		public void ReadRecycleBinItems()
		{
			try
			{
				Shell32.Folder folder = new Shell32.ShellClass().NameSpace(10);
				Shell32.FolderItems items = folder.Items();
				for (int i = 0; i < items.Count; i++)
				{
					cDeletedRecycleBinItem cDeletedRecycleBinItem = null;
					try
					{
						cDeletedRecycleBinItem = new cDeletedRecycleBinItem();
						Shell32.FolderItem2 folderItem = (Shell32.FolderItem2)items.Item(i);
						string text = folderItem.Name;
						// The property value is used as a directory and combined with the name, so
						// an item named a.txt with value C:\Docs gives C:\Docs\a.txt.
						string text2 = Convert.ToString(folderItem.ExtendedProperty(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1909236742 << 6 ^ 1932506488)));
						cDeletedRecycleBinItem.sRecycleBinPath = folderItem.Path;
						cDeletedRecycleBinItem.sDeletedPath = Path.Combine(text2, text);
						cDeletedRecycleBinItem.IsFolder = false;
						// An entry is added only after its size is known, so a failure while
						// sizing drops just that entry.
						if (folderItem.IsFolder)
						{
							DirectoryInfo dirInfo = null;
							try
							{
								// A folder entry whose path is really a file keeps the shell's
								// reported size; otherwise the directory is measured on disk and
								// marked IsFolder.
								if (File.Exists(cDeletedRecycleBinItem.sRecycleBinPath))
								{
									cDeletedRecycleBinItem.nDeletedPathSize = folderItem.Size;
									DeletedItems.Add(cDeletedRecycleBinItem);
								}
								else
								{
									dirInfo = new DirectoryInfo(cDeletedRecycleBinItem.sRecycleBinPath);
									cDeletedRecycleBinItem.nDeletedPathSize = GetDirectorySize(dirInfo);
									cDeletedRecycleBinItem.IsFolder = true;
									DeletedItems.Add(cDeletedRecycleBinItem);
								}
							}
							catch (Exception ex)
							{
								GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1239071243 + -1590619217) ^ 1464921236), ex);
							}
							finally
							{
								dirInfo = null;
							}
						}
						else
						{
							cDeletedRecycleBinItem.nDeletedPathSize = folderItem.Size;
							DeletedItems.Add(cDeletedRecycleBinItem);
						}
					}
					catch (Exception ex2)
					{
						// An error on one item is logged and the loop continues with the next
						// index.
						GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1624869494), ex2);
					}
					finally
					{
						cDeletedRecycleBinItem = null;
					}
				}
			}
			catch (Exception ex3)
			{
				GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-418358953 ^ -417927349), ex3);
			}
		}

		/// <summary>
		/// Sums the length of every file in the tree, depth first: a folder with files of 10 and 20
		/// bytes and one subfolder holding 5 bytes gives 35. It has no catch, so an access error in
		/// any subfolder passes up to ReadRecycleBinItems.
		/// </summary>
		public long GetDirectorySize(DirectoryInfo dirInfo)
		{
			long num = 0L;
			FileInfo[] files = dirInfo.GetFiles();
			foreach (FileInfo fileInfo in files)
			{
				num += fileInfo.Length;
			}
			DirectoryInfo[] directories = dirInfo.GetDirectories();
			foreach (DirectoryInfo dirInfo2 in directories)
			{
				num += GetDirectorySize(dirInfo2);
			}
			return num;
		}
	}
}
namespace BrileDor.JunkBase
{
	public class cPrivacyScanItem
	{
		private eSubTypes _subType;

		private ePrivacyTraceType _traceType;

		private eSubPrivacyTraceType _subTraceType;

		private ePathType _pathType;

		private string _pathToScan;

		private bool _scanRecursive;

		private string _extensionToScan;

		private string _sqliteTableNames;

		private string _sqliteColumns;

		public eSubTypes SubType
		{
			get
			{
				return _subType;
			}
			set
			{
				_subType = value;
			}
		}

		public ePrivacyTraceType TraceType
		{
			get
			{
				return _traceType;
			}
			set
			{
				_traceType = value;
			}
		}

		public eSubPrivacyTraceType SubTraceType
		{
			get
			{
				return _subTraceType;
			}
			set
			{
				_subTraceType = value;
			}
		}

		public ePathType PathType
		{
			get
			{
				return _pathType;
			}
			set
			{
				_pathType = value;
			}
		}

		public string PathToScan
		{
			get
			{
				return _pathToScan;
			}
			set
			{
				_pathToScan = value;
			}
		}

		public bool ScanRecursive
		{
			get
			{
				return _scanRecursive;
			}
			set
			{
				_scanRecursive = value;
			}
		}

		public string ExtensionToScan
		{
			get
			{
				return _extensionToScan;
			}
			set
			{
				_extensionToScan = value;
			}
		}

		public string SqliteTableNames
		{
			get
			{
				return _sqliteTableNames;
			}
			set
			{
				_sqliteTableNames = value;
			}
		}

		public string SqliteColumns
		{
			get
			{
				return _sqliteColumns;
			}
			set
			{
				_sqliteColumns = value;
			}
		}

		public string FileDetailsName
		{
			get
			{
				// Equal SubType, TraceType and PathToScan values give the same CRC, so one scan
				// definition always maps to the same name, with SubTraceType formatted in
				// directly.
				return string.Format(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1554250450 ^ -814536462 ^ -1814666156), SubTraceType, ControlExtensions.GetCrcUInt64(SubType.ToString() + TraceType + PathToScan));
			}
		}
	}
}
namespace BrileDor.JunkBase
{
	public class cJunkScanItem
	{
		private eSubTypes _subType;

		private eJunkTraceType _traceType;

		private ePathType _pathType;

		private string _pathToScan;

		private bool _scanRecursive;

		private string _extensionToScan;

		public eSubTypes SubType
		{
			get
			{
				return _subType;
			}
			set
			{
				_subType = value;
			}
		}

		public eJunkTraceType TraceType
		{
			get
			{
				return _traceType;
			}
			set
			{
				_traceType = value;
			}
		}

		public ePathType PathType
		{
			get
			{
				return _pathType;
			}
			set
			{
				_pathType = value;
			}
		}

		public string PathToScan
		{
			get
			{
				return _pathToScan;
			}
			set
			{
				_pathToScan = value;
			}
		}

		public bool ScanRecursive
		{
			get
			{
				return _scanRecursive;
			}
			set
			{
				_scanRecursive = value;
			}
		}

		public string ExtensionToScan
		{
			get
			{
				return _extensionToScan;
			}
			set
			{
				_extensionToScan = value;
			}
		}

		public string FileDetailsName
		{
			get
			{
				// Here the CRC covers only SubType and PathToScan, and TraceType is passed as a
				// separate format argument.
				return string.Format(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1909236742 << 6 ^ 1932507124), TraceType, BrileDor.Utility.ControlExtensions.GetCrcUInt64(SubType + PathToScan));
			}
		}
	}
}
