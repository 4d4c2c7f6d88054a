namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// The Firefox browser whose profiles the Firefox search scan walks; the scan only creates
    /// it and reads nothing from it.
    /// </summary>
    public class cFirefox
    {
    }
}
