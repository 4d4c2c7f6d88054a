using System;

namespace BrileDor.Utility
{
    /// <summary>
    /// Bit flags with the names and values of the Win32 execution-state flags, combined with
    /// bitwise OR.
    /// </summary>
    [Flags]
    public enum EXECUTION_STATE : uint
    {
        ES_AWAYMODE_REQUIRED = 0x00000040,
        /// <summary>
        /// The high bit fits only because the underlying type is uint.
        /// </summary>
        ES_CONTINUOUS = 0x80000000,
        ES_DISPLAY_REQUIRED = 0x00000002,
        ES_SYSTEM_REQUIRED = 0x00000001,
    }
}
