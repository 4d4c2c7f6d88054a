namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// Hidden-string store: gives the string id back as text.
    /// </summary>
    public static class ProtectedStrings
    {
        public static class Store
        {
            public static string Get(int nId)
            {
                return nId.ToString();
            }
        }
    }
}
