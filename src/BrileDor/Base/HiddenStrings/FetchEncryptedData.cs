namespace BrileDor.DriverEngine
{
    /// <summary>
    /// Hidden-string lookup: gives its argument back.
    /// </summary>
    public static class FetchEncryptedData
    {
        public static string ByPassSecurity(string sText)
        {
            return sText;
        }
    }
}
