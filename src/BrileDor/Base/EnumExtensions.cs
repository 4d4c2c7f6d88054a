using System;

namespace BrileDor.Base
{
    /// <summary>
    /// Small helpers for enum flags and nullable dates: the free-clean section test and the text
    /// form of a date that may be missing (read back with ControlExtensions.GetStringToDateTime).
    /// </summary>
    public static class EnumExtensions
    {
        #region Flags

        /// <summary>
        /// True when every bit of eFlag is set in eValue.
        /// </summary>
        public static bool HasFlag(cEnumsAll.eFreeCleanSection eValue, cEnumsAll.eFreeCleanSection eFlag)
        {
            return (eValue & eFlag) == eFlag;
        }

        #endregion

        #region Dates

        /// <summary>
        /// The date in GlobalObjects.oCultureInfo, or an empty string when there is none.
        /// </summary>
        public static string GetNullDateTimeToString(this DateTime? dtValue)
        {
            return dtValue.HasValue ? dtValue.Value.ToString(GlobalObjects.oCultureInfo) : string.Empty;
        }

        #endregion
    }
}
