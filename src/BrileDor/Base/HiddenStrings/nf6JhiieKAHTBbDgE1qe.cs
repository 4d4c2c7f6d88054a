namespace JOVeF9ieGdOoZdieyk5M
{
    /// <summary>
    /// Hidden-string lookup: gives the string id back as text.
    /// </summary>
    public static class nf6JhiieKAHTBbDgE1qe
    {
        public static string UMPiTFmHVBI(int nId)
        {
            return nId.ToString();
        }
    }
}
