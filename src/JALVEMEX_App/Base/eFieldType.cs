using System.Resources;
using System.Windows;
using Microsoft.Win32;
using JALVEMEX.View.Controls.PageTransition;
using JALVEMEX.ViewModel;
using JALVEMEX.Views.Pages;
using System.IO.Compression;
using GalaSoft.MvvmLight.Messaging;
using System.Net.Http;
using System.Windows.Interop;
using BrileDor.Base;
using JALVEMEX.Views.Controls.PromotePopup;
using JALVEMEX.View.Views.Pages;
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
using JALVEMEX.Models;
using System.Net.Sockets;
using JALVEMEX_App.Global;
using System.Web;
using JALVEMEX.Views.Splash;
using System.Data.SQLite;
using System.Data.Common;
using Microsoft.Win32.TaskScheduler;
using System.Management;

namespace JALVEMEX_App.Base
{
    /// <summary>
    /// Members carry explicit values 5 and 7, so any code that stores or compares these as integers
    /// depends on those exact numbers; adding members must not reuse them.
    /// </summary>
    enum eFieldType
    {
        Name =5,
        Text =7
    }
}
