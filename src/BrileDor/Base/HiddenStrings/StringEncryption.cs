namespace JALVEMEX.ViewModel.FRMS
{
    /// <summary>
    /// Hidden-string lookup: cEncryption.DecryptString gives its argument back; cCoreValues.InvokeMe
    /// has nothing to prepare.
    /// </summary>
    public static class StringEncryption
    {
        public static class cEncryption
        {
            public static string DecryptString(string sText)
            {
                return sText;
            }
        }

        public static class cCoreValues
        {
            public static void InvokeMe()
            {
            }
        }
    }
}
