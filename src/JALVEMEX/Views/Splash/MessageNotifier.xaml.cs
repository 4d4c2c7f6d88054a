/*
 * Classifies a notifier message as success, warning or error, with Success at 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace JALVEMEX.Views.Splash
{
	public enum TypeOfMessage
	{
		Success,
		Warning,
		Error
	}
}
