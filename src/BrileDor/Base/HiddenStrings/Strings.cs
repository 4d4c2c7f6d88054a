namespace JALVEMEX.ViewModel.FRMS
{
    /// <summary>
    /// Hidden-string lookup: gives the string id back as text.
    /// </summary>
    public static class Strings
    {
        public static string Decrypt(int nId)
        {
            return nId.ToString();
        }
    }
}
