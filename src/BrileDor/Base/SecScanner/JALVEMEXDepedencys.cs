namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// Fixed settings the security scanner depends on.
    /// </summary>
    public static class JALVEMEXDepedencys
    {
        public static class SecScanner
        {
            public static class properties
            {
                /// <summary>
                /// File name pattern (regular expression) of the executable files the SHA scan
                /// collects.
                /// </summary>
                public static readonly string extensionExescape = GlobalObjects.GetPEFilePattern();
            }
        }
    }
}
