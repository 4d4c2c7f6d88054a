namespace JALVEMEX.ViewModel.FRMS
{
    /// <summary>
    /// Hidden-string lookup: gives its argument back.
    /// </summary>
    public static class Encrypter
    {
        public static string Decrypt(string sText)
        {
            return sText;
        }
    }
}
