/*
 * Numbers purchase plans from None at 0 to Free at 5, each tagged with display text.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JALVEMEX.Views.Controls;
using JALVEMEX.ViewModel.UC;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Threading;
using JALVEMEX.Views.Splash;

namespace JALVEMEX.ViewModel
{
	public enum AppPurchasePlan
	{
		/// <summary>
		/// None's Description reads Premium, the same as Premium's.
		/// </summary>
		[Description("Premium"), Title("None")]
		None = 0,
		[Description("Premium"), Title("Premium")]
		Premium = 1,
		[Description("Standard"), Title("Standard")]
		Standard = 2,
		[Description("Basic"), Title("Basic")]
		Basic = 3,
		[Description("Premium Plus"), Title("Premium_Plus")]
		PremiumPlus = 4,
		/// <summary>
		/// Free carries exactly the attributes of Basic, so only the value 5 tells them apart.
		/// </summary>
		[Description("Basic"), Title("Basic")]
		Free = 5,
	}
}
