namespace BrileDor.SecBase
{
    /// <summary>
    /// Hidden-string lookup: gives its argument back.
    /// </summary>
    public static class StringEncoderDecoder
    {
        public static string Decode(string sText)
        {
            return sText;
        }
    }
}
