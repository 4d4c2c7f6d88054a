/*
 * Callback type for any method that takes Bits and Count as ints and returns nothing.
 */
namespace BrileDor.ZipUtils.ZipLib
{
	public delegate void WriteBits(int Bits, int Count);
}
