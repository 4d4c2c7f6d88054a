namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// Hidden-string lookup: gives the text id back as text.
    /// </summary>
    public static class clsLanguage
    {
        public static string GetText(int nId)
        {
            return nId.ToString();
        }
    }
}
