/*
 * Extension methods that run an action on a WPF dispatcher's thread, either blocking or queued,
 * and raise an element above its sibling panel children.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Threading;

namespace JALVEMEX.ViewModel.Utils
{
	public static class cUIThread
	{
		public static void UIThread(this Dispatcher oDispatcher, Action oAction)
		{
			// Runs inline when already on the dispatcher's thread; otherwise Invoke blocks the
			// caller until the action finishes.
			if( oDispatcher.CheckAccess() )
			{
				oAction();
			}
			else
			{
				oDispatcher.Invoke(oAction);
			}
		}

		public static void UIThreadAsync(this Dispatcher oDispatcher, Action oAction)
		{
			if (oDispatcher.CheckAccess())
			{
				oAction();
			}
			else
			{
				// BeginInvoke queues the action and returns at once, so the caller may continue
				// before it runs.
				oDispatcher.BeginInvoke(oAction);
			}
		}

		public static void UIThread(this Control oDispatcher, Action oAction)
		{
			if (oDispatcher.Dispatcher.CheckAccess())
			{
				oAction();
			}
			else
			{
				oDispatcher.Dispatcher.Invoke(oAction);
			}
		}

		public static void BringToFront(this FrameworkElement element)
		{
			if (element == null)
				return;
			var parent = element.Parent as Panel;
			if (parent == null)
				return;
			// Siblings at z-index 0 and 3 give 3, so the element gets 4; with no siblings the
			// default keeps its own index.
			var maxZ = parent.Children.OfType<UIElement>().Where(x => x != element).Select(x => Panel.GetZIndex(x)).DefaultIfEmpty(Panel.GetZIndex(element) - 1).Max();
			Panel.SetZIndex(element, maxZ + 1);
		}
	}
}
