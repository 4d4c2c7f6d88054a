using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using TAFactory.IconPack;
using BrileDor.Application;
using BrileDor.Base.DeviceARSC;
using BrileDor.Base.WindowsARSC;
using BrileDor.INI;
using BrileDor.Resources;
using BrileDor.Utility;

namespace BrileDor.Pages
{
}
