namespace BrileDor.Base
{
    /// <summary>
    /// Hidden-string lookup: gives its argument back.
    /// </summary>
    public static class Base64Util
    {
        public static string Decode(string sText)
        {
            return sText;
        }
    }
}
