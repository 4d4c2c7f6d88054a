/*
 * Holds a drive's capacity, free space and used space in bytes, and derives whole-gigabyte and
 * whole-percentage figures from them on every read. The helpers use integer division, and any
 * failure in them is logged and yields 0.
 */
using System;
using BrileDor.Base;

namespace BrileDor.Utility
{
	public class cSystemDriveSpaces
	{
		private ulong capacity;

		public ulong nCapacity
		{
			get => capacity;
			set => capacity = value;
		}

		private ulong freeSpace;

		public ulong nFreeSpace
		{
			get => freeSpace;
			set => freeSpace = value;
		}

		public ulong nCapacityInGB => ConvertByteToGB(nCapacity);

		/// <summary>
		/// This is a plain field, not derived from capacity and free space, and it holds 1 until a
		/// caller sets it.
		/// </summary>
		public ulong nUsedSpace = 1;

		public ulong nUsedSpaceInGB => ConvertByteToGB(nUsedSpace);

		public ulong nFreeSpaceInGB => ConvertByteToGB(nFreeSpace);

		public int nFreeSpaceInPercentage => CalculatePercentage(nCapacity, nFreeSpace);

		public int nUsedSpaceInPercentage => CalculatePercentage(nCapacity, nUsedSpace);

		private int CalculatePercentage(ulong totalValue, ulong partialValue)
		{
			var flCalculatedPercentage = 0;
			try
			{
				// The result truncates, for example 125 GB free of 500 GB gives 25. A zero total
				// throws DivideByZeroException, which is logged and yields 0.
				flCalculatedPercentage = (int)(partialValue * 100 / totalValue);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in CalculatePercentage Method", ex);
			}

			return flCalculatedPercentage;
		}

		public ulong ConvertByteToGB(ulong nByteData)
		{
			ulong nGBData = 0;
			try
			{
				ulong gbDivider = 1024 * 1024 * 1024;
				// Only whole gigabytes are kept, for example 1,610,612,736 bytes (1.5 GB) gives 1.
				nGBData = nByteData / gbDivider;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in ConvertByteToGB Method", ex);
			}

			return nGBData;
		}

		public ulong ConvertGBToByte(int nGB)
		{
			ulong nByteData = 0;
			try
			{
				ulong gbMultiplier = 1024 * 1024 * 1024;
				nByteData = (ulong)nGB * gbMultiplier;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in ConvertGBToByte Method", ex);
			}

			return nByteData;
		}
	}
}
