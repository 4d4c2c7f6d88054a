using BrileDor.DriverEngine.Helper;

namespace BrileDor.Base
{
    /// <summary>
    /// Values the INF copy code of the driver engine shares: the separator of the file names in
    /// an INF value ("a.sys,b.sys") and the helper that resolves INF directory ids to folders.
    /// </summary>
    public static class CommonLibrary
    {
        public static readonly char[] splitChar = new char[] { ',' };

        public static readonly DriverHelper objCloneDriverHelper = new DriverHelper();
    }
}
