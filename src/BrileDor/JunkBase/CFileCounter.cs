/*
 * Wraps the shell32 calls that query and empty the recycle bin in two classes that differ only in
 * how SHQUERYRBINFO is packed (8 bytes versus 4), and counts the files under a folder tree.
 * FileCounter lists every matching file beneath a root once and keeps their full paths. It then
 * sums their byte lengths in parallel, using interlocked updates so that no increment is lost
 * between threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using JOVeF9ieGdOoZdieyk5M;

namespace BrileDor.JunkBase
{
	public class cRecycleBin
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
		public struct SHQUERYRBINFO
		{
			public int cbSize;

			public ulong i64Size;

			public ulong i64NumItems;
		}

		private enum RecycleFlags : uint
		{
			SHERB_NOCONFIRMATION = 0x1,
			SHERB_NOPROGRESSUI = 0x2,
			SHERB_NOSOUND = 0x4
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, ExactSpelling = false, PreserveSig = true, SetLastError = true, ThrowOnUnmappableChar = true)]
		public static extern int SHQueryRecycleBin([MarshalAs(UnmanagedType.LPTStr)] string pszRootPath, ref SHQUERYRBINFO pSHQueryRBInfo);

		[DllImport("shell32.dll", CharSet = CharSet.None, ExactSpelling = false)]
		private static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, RecycleFlags dwFlags);

		/// <summary>
		/// Passing a null root path targets the bins of all drives, and the no-confirmation flag
		/// stops the shell from showing its prompt.
		/// </summary>
		public static void emptyRecycleBin()
		{
			SHEmptyRecycleBin(IntPtr.Zero, null, RecycleFlags.SHERB_NOCONFIRMATION);
		}
	}
	public class cRecycleBin32Bit
	{
		/// <summary>
		/// With Pack = 4, i64Size sits at offset 4, directly after the 4-byte cbSize; the Pack = 8
		/// layout above pads it to offset 8, so the two structs have different sizes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
		public struct SHQUERYRBINFO
		{
			public int cbSize;

			public ulong i64Size;

			public ulong i64NumItems;
		}

		private enum RecycleFlags : uint
		{
			SHERB_NOCONFIRMATION = 0x1,
			SHERB_NOPROGRESSUI = 0x2,
			SHERB_NOSOUND = 0x4
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern int SHQueryRecycleBin([MarshalAs(UnmanagedType.LPTStr)] string pszRootPath, ref SHQUERYRBINFO pSHQueryRBInfo);

		[DllImport("shell32.dll", CharSet = CharSet.None, ExactSpelling = false)]
		private static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, RecycleFlags dwFlags);

		public static void emptyRecycleBin()
		{
			SHEmptyRecycleBin(IntPtr.Zero, null, RecycleFlags.SHERB_NOCONFIRMATION);
		}
	}
	public class FileCounter
	{
		private readonly int _reserved;

		private long _fileCount = 0L;

		public long _size = 0L;

		private long _directoryCount = 0L;

		public List<string> lsAllFiles;

		public void Count(string rootPath)
		{
			// Searches the whole tree through SearchOption.AllDirectories; Count has no catch, so
			// an exception from GetFiles, such as one caused by an unreadable subfolder, reaches
			// the caller.
			FileInfo[] files = new DirectoryInfo(rootPath).GetFiles(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(90328254 - -89201855 ^ 179355567), SearchOption.AllDirectories);
			lsAllFiles = files.Select((FileInfo x) => x.FullName).ToList();
			Parallel.ForEach(files, CountFile);
		}

		private void CountFile(FileInfo fileInfo)
		{
			// Neither counter is reset in Count, so a second call adds the second tree's totals to
			// the first.
			Interlocked.Increment(ref _fileCount);
			Interlocked.Add(ref _size, fileInfo.Length);
		}
	}
}
