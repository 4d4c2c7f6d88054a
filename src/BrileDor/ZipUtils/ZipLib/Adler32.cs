/*
 * Computes an Adler-32 checksum over Len bytes of Buffer from Pos, continuing from AdlerValue,
 * whose low 16 bits hold the byte sum and high 16 bits the sum of sums.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System.Data.OleDb;

namespace BrileDor.ZipUtils.ZipLib
{
    public static class Adler32
    {
        public static UInt32 Checksum(UInt32 AdlerValue, byte[] Buffer, int Pos, int Len)
        {
            UInt32 s1 = AdlerValue & 0xFFFF;
            UInt32 s2 = AdlerValue >> 16;

            while (Len > 0)
            {
                // The modulo is deferred for up to 5552 bytes, the most that can be summed before
                // s2 could overflow 32 bits.
                int k = Len < 5552 ? Len : 5552;
                Len -= k;
                while (--k >= 0)
                {
                    s1 += Buffer[Pos++];
                    s2 += s1;
                }
                s1 %= 65521;
                s2 %= 65521;
            }
            return (s2 << 16) | s1;
        }
    }
}
