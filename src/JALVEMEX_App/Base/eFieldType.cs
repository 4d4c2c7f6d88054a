/*
 * Declares an internal two-member enum with fixed values 5 and 7. Because it has no access
 * modifier, it is visible only within its own assembly.
 */
using System.Resources;
using System.Windows;
using Microsoft.Win32;
using JALVEMEX.View.Controls.PageTransition;
using JALVEMEX.ViewModel;
using System.IO.Compression;
using System.Net.Http;
using System.Windows.Interop;
using BrileDor.Base;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Windows.Automation;
using System.Net.NetworkInformation;
using static JALVEMEX.ViewModel.CommandCenter;
using Microsoft.VisualBasic.Devices;
using System.Windows.Threading;
using JALVEMEX.Views;
using System.Security.Cryptography;
using Newtonsoft.Json;
using TAFactory.IconPack;
using System.Net.Sockets;
using System.Web;
using JALVEMEX.Views.Splash;
using System.Data.SQLite;
using System.Data.Common;
using Microsoft.Win32.TaskScheduler;
using System.Management;

namespace JALVEMEX_App.Base
{
    /// <summary>
    /// Only 5 and 7 are named, so the default value 0 or a cast of 6 gives an unnamed value, and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    enum eFieldType
    {
        Name =5,
        Text =7
    }
}
