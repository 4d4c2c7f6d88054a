namespace BrileDor.Base
{
    /// <summary>
    /// Hidden-string lookup: Language._ gives its argument back.
    /// </summary>
    public static class Enflawer
    {
        public static class Language
        {
            public static string _(string sId)
            {
                return sId;
            }
        }
    }
}
