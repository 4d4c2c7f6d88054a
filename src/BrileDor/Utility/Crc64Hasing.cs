using System;

namespace BrileDor.Utility
{
    /// <summary>
    /// CRC-64 (ISO 3309 polynomial, reflected, no final XOR) of a byte array, used by
    /// ControlExtensions to turn strings and files into 64-bit numbers (the machine id sent with a
    /// licence request is the CRC-64 of the MAC address).
    /// </summary>
    public static class Crc64Hasing
    {
        #region Fields

        /// <summary>
        /// x^64 + x^4 + x^3 + x + 1, bit-reversed.
        /// </summary>
        private const ulong ISO_POLYNOMIAL = 0xD800000000000000;

        private static readonly ulong[] arrTable = CreateTable();

        #endregion

        #region Compute

        /// <summary>
        /// Runs the CRC over bytData, starting from ulSeed (0 for a fresh hash, or an earlier
        /// result to continue it).
        /// </summary>
        public static ulong Compute(ulong ulSeed, byte[] bytData)
        {
            ulong ulCrc = ulSeed;
            foreach (byte bytValue in bytData)
            {
                ulCrc = (ulCrc >> 8) ^ arrTable[(ulCrc ^ bytValue) & 0xFF];
            }
            return ulCrc;
        }

        private static ulong[] CreateTable()
        {
            ulong[] arrResult = new ulong[256];
            for (ulong i = 0; i < 256; i++)
            {
                ulong ulEntry = i;
                for (int nBit = 0; nBit < 8; nBit++)
                {
                    ulEntry = (ulEntry & 1) == 1 ? (ulEntry >> 1) ^ ISO_POLYNOMIAL : ulEntry >> 1;
                }
                arrResult[i] = ulEntry;
            }
            return arrResult;
        }

        #endregion
    }
}
