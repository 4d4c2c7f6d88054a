namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Hidden-string lookup: gives its argument back.
    /// </summary>
    public static class StringCipher
    {
        public static string Decipher(string sText)
        {
            return sText;
        }
    }
}
