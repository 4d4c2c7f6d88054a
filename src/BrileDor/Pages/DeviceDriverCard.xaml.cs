using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using TAFactory.IconPack;
using BrileDor.Utility;

namespace BrileDor.Pages
{
}
