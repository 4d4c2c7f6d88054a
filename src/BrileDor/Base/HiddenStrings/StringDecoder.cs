namespace Obfuscation
{
    /// <summary>
    /// Hidden-string lookup: gives the string id back as text.
    /// </summary>
    public static class StringDecoder
    {
        public static string Decode(int nId)
        {
            return nId.ToString();
        }
    }
}
