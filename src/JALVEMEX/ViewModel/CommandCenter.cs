namespace JALVEMEX.ViewModel
{
    /// <summary>
    /// Holder of shared view-model commands, imported with "using static" by
    /// JALVEMEX_App/Base/eFieldType.cs; no command is read from it yet.
    /// </summary>
    public static class CommandCenter
    {
    }
}
