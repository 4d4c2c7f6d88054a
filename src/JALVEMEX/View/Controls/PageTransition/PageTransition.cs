using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using JALVEMEX.Views;

namespace JALVEMEX.View.Controls.PageTransition
{
}
