namespace JALVEMEX.ViewModel.Utils
{
    /// <summary>
    /// Keys of theme resources looked up with FindResource.
    /// </summary>
    public static class cThemeResourceKey
    {
        public const string Color_Text_Description = "Color_Text_Description";
    }
}
