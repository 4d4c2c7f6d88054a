namespace JALVEMEX.ViewsModel.Utils
{
    /// <summary>
    /// Hidden-string lookup: gives the string id back as text.
    /// </summary>
    public static class VBConversions
    {
        public static string ToString(int nId)
        {
            return nId.ToString();
        }
    }
}
