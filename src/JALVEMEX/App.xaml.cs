using System.Windows;

namespace JALVEMEX
{
    /// <summary>
    /// The program's start: the WPF application that owns the main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
