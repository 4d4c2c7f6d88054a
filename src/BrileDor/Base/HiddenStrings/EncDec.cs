namespace BrileDor.Base
{
    /// <summary>
    /// Hidden-string lookup: gives the text argument back.
    /// </summary>
    public static class EncDec
    {
        public static string getString(int nId, string sText)
        {
            return sText;
        }
    }
}
