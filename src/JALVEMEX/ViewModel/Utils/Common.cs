using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.IO.Compression;
using System.Security.Principal;
using JALVEMEX.Views.Controls;
using JALVEMEX.Views;
using System.Drawing.Imaging;
using System.Drawing;
using System.Management;
using Microsoft.VisualBasic.Devices;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using IWshRuntimeLibrary;
using System.Web;
using System.Windows.Threading;
using System.Drawing.Drawing2D;

namespace JALVEMEX.ViewModel.Utils
{
	public interface ISingleInstanceApp
	{
		bool SignalExternalCommandLineArgs(IList<string> args);
	}
	/// <summary>
	/// This enum shares its name with the one in JALVEMEX.ViewModel.UC but numbers differently, for
	/// example Percent is 5 here and 4 there, so values must not be passed between the two.
	/// </summary>
	public enum eColorType
	{
		Image = 1,
		Count = 2,
		Level = 3,
		Content = 4,
		Percent = 5,
		WebRadio = 6,
		Startup = 7,
		CleanPercent = 8,
		ScanPercent = 9,
		/// <summary>
		/// Values run from 1 to 10 with no gaps; 0 is not a member.
		/// </summary>
		StartupImpact = 10
	}

}
