/*
 * Slides user controls in and out of host content controls in the main window by animating their
 * height, and tracks whether one is showing. Hide picks a margin mode and a target, then
 * MakePrevious looks up a grid and a content control by name, sizes the control, hosts it and runs
 * a half-second height storyboard. PreviousUserControlShown reads back the hosted control, and
 * ContainerClose empties the hosts. The wrapper methods near the end forward to MakePrevious. All
 * state sits in static fields, so every caller shares the same flags and height.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JALVEMEX.ViewModel.Utils;
using System.Windows.Media.Animation;
using BrileDor.Base;

namespace JALVEMEX.ViewsModel.Utils
{
	public class cSliderUtils
	{
		/// <summary>
		/// Set true after a slide-in and false after a slide-out or ContainerClose;
		/// IsSlideDialogOpen reports it.
		/// </summary>
		internal static bool IsPrevUserControlDisplayed;
		/// <summary>
		/// When true, Hide and PreviousUserControlShown use the main tab host instead of the
		/// configuration host; ContainerClose resets it to false.
		/// </summary>
		internal static bool IsNotFromContainer;
		/// <summary>
		/// Height of the last slide, reused as the animation end for a slide-in or its start for a
		/// slide-out.
		/// </summary>
		private static double PrevUserControlHeight;
		private static UserControl Container;
		/// <summary>
		/// Subtracted from the grid height when sliding in with any mode other than TopMarginOnly.
		/// </summary>
		internal static double Margin;

		// Methods
		public cSliderUtils()
		{
		}

		/// <summary>
		/// When Container is set, the control slides into it; otherwise the main window's host is
		/// used and the margin mode depends on the control's name.
		/// </summary>
		internal static void Hide(UserControl userControlToHide)
		{
			try
			{
				if (cSliderUtils.Container == null)
				{
					// Controls named after one of the four main-screen values slide in at the full
					// grid height; any other control gets Margin subtracted.
					if ((userControlToHide != null && userControlToHide.Name == cEnumsAll.eMainScreen.ActivateNow.ToString()) || userControlToHide.Name == cEnumsAll.eMainScreen.TrialNag.ToString() || userControlToHide.Name == cEnumsAll.eMainScreen.PurchaseNag.ToString() || userControlToHide.Name == cEnumsAll.eMainScreen.FinishWithPlan.ToString())
					{
						if (cSliderUtils.IsNotFromContainer)
						{
							// With IsNotFromContainer set, the control already hosted in the main
							// tab view, if any, is slid in instead of the one passed.
							UserControl oCurrentUC = cSliderUtils.PreviousUserControlShown();
							if (oCurrentUC != null)
							{
								userControlToHide = oCurrentUC;
							}
						}
						cSliderUtils.MakePrevious(userControlToHide, false, eDiplayMargin.TopMarginOnly, null, true);
					}
					else
					{
						cSliderUtils.MakePrevious(userControlToHide, false, eDiplayMargin.TopBottomMargin, null, false);
					}
				}
				else
				{
					cSliderUtils.MakePrevious(userControlToHide, false, eDiplayMargin.TopMarginOnly, cSliderUtils.Container, false);
				}
			}
			catch (Exception ex)
			{
				// Exceptions that reach this catch are logged and not rethrown.
				GlobalObjects.AppLogger.LogException(VBConversions.ToString(577556579 + 389398100), ex);
			}
		}

		/// <summary>
		/// container defaults to the main window. Clearing Container here means the next Hide call
		/// takes the main-window paths again.
		/// </summary>
		internal static void MakePrevious(UserControl userControlToHide, bool isHiding = false, eDiplayMargin oDiplayMargin = eDiplayMargin.None, FrameworkElement container = null, bool isfromPopupClose = false)
		{
			try
			{
				object oUIgrid = null;
				object oGC = null;
				cSliderUtils.Container = null;
				if (container == null)
				{
					container = App.oMainWindowReference;
				}
				// The name lookups run through the application dispatcher because FindName walks
				// the element tree.
				cUIThread.UIThread(Application.Current.Dispatcher, delegate
				{
					oUIgrid = container.FindName(VBConversions.ToString(1556719394 + 219049097));
					oGC = container.FindName(VBConversions.ToString(1211265192 + 312061544));
				});
				cUIThread.UIThread(Application.Current.Dispatcher, delegate
				{
					// If either lookup fails or returns another type, nothing changes, including
					// IsPrevUserControlDisplayed.
					if (oUIgrid is Grid)
					{
						Grid grid = (Grid)oUIgrid;
						if (oGC is ContentControl)
						{
							// Example: grid height 600 and Margin 40 give 600 for TopMarginOnly
							// and 560 for TopBottomMargin; when hiding, the control's own current
							// height is used.
							if (isHiding)
							{
								cSliderUtils.PrevUserControlHeight = userControlToHide.ActualHeight;
							}
							else if (oDiplayMargin == eDiplayMargin.TopMarginOnly)
							{
								cSliderUtils.PrevUserControlHeight = grid.ActualHeight;
							}
							else
							{
								cSliderUtils.PrevUserControlHeight = grid.ActualHeight - cSliderUtils.Margin;
							}
							// The control gets a fixed height while its host, not the control
							// itself, is animated, so its layout does not shrink during the slide.
							userControlToHide.ClearValue(FrameworkElement.HeightProperty);
							userControlToHide.Height = cSliderUtils.PrevUserControlHeight;
							ContentControl oContentControlPrev = (ContentControl)oGC;
							// Clearing the grid also removes the content control, which is added
							// back once its Content is set, so the grid ends up holding only that
							// host.
							grid.Children.Clear();
							oContentControlPrev.Content = userControlToHide;
							userControlToHide.Visibility = Visibility.Visible;
							DoubleAnimation oDoubleAnimation = new DoubleAnimation();
							if (isHiding)
							{
								oDoubleAnimation.From = cSliderUtils.PrevUserControlHeight;
								oDoubleAnimation.To = 0;
							}
							else
							{
								oDoubleAnimation.From = 0;
								oDoubleAnimation.To = cSliderUtils.PrevUserControlHeight;
							}
							oDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.5));
							// The target is resolved by name in container's name scope when
							// Begin(container) runs, so the content control's name must be
							// registered there.
							Storyboard.SetTargetName(oDoubleAnimation, oContentControlPrev.Name);
							Storyboard.SetTargetProperty(oDoubleAnimation, new PropertyPath(FrameworkElement.HeightProperty));
							grid.Children.Add(oContentControlPrev);
							Storyboard oStoryBoard = new Storyboard();
							oStoryBoard.Children.Add(oDoubleAnimation);
							oStoryBoard.Begin(container);
							// The flag is set as soon as the storyboard starts, not when it
							// finishes.
							cSliderUtils.IsPrevUserControlDisplayed = !isHiding;
						}
					}
				});
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException(VBConversions.ToString(unchecked(988795081 - 1080150797 + -1319358121) ^ -1693472567), ex);
			}
		}

		/// <summary>
		/// Matches the window name case-insensitively. Nothing happens if no window matches, and
		/// SingleOrDefault throws if two windows share the name.
		/// </summary>
		internal static void WindowsClose(string wName)
		{
			try
			{
				cUIThread.UIThread(Application.Current.Dispatcher, delegate
				{
					Window oMainWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault((Window oWindows) => oWindows.Name.ToLower() == wName.ToLower());
					if (oMainWindow != null)
					{
						oMainWindow.Close();
					}
				});
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException(VBConversions.ToString(1028306061 + 262377659 ^ 2092373817), ex);
			}
		}

		/// <summary>
		/// Returns the control hosted in the main tab view when IsNotFromContainer is true, or in
		/// the configuration host otherwise. It returns null when the marker element or the host is
		/// missing.
		/// </summary>
		internal static UserControl PreviousUserControlShown()
		{
			UserControl shownUserControl = null;
			ContentControl oGC = null;
			try
			{
				if (cSliderUtils.IsNotFromContainer)
				{
					cUIThread.UIThread(Application.Current.Dispatcher, delegate
					{
						if (((FrameworkElement)App.oMainWindowReference).FindName("MainTabView") != null)
						{
							oGC = (ContentControl)((FrameworkElement)App.oMainWindowReference).FindName(VBConversions.ToString(1418142058 >> 2 ^ 919164142));
							if (oGC != null)
							{
								shownUserControl = (UserControl)oGC.Content;
							}
						}
					});
				}
				else
				{
					cUIThread.UIThread(Application.Current.Dispatcher, delegate
					{
						if (((FrameworkElement)App.oMainWindowReference).FindName("uc_configuration_view_unlock_now") != null)
						{
							oGC = (ContentControl)((FrameworkElement)App.oMainWindowReference).FindName(VBConversions.ToString(unchecked(-(-8)) ^ 1513921172));
							if (oGC != null)
							{
								shownUserControl = (UserControl)oGC.Content;
							}
						}
					});
				}
				return shownUserControl;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException(VBConversions.ToString(314660945 ^ -1977940155 ^ -1678045972), ex);
				return shownUserControl;
			}
			finally
			{
				// Clearing the locals after the return value has been taken does not change what
				// the caller receives.
				oGC = null;
				shownUserControl = null;
			}
		}

		/// <summary>
		/// A null argument returns before the flags are reset. Otherwise both flags go false first,
		/// so IsSlideDialogOpen is false even if the lookups below fail.
		/// </summary>
		internal static void ContainerClose(UserControl userControlToHide)
		{
			try
			{
				if (userControlToHide == null)
				{
					return;
				}
				object oUIgrid = null;
				object oCC = null;
				object oGC = null;
				object oGCTop = null;
				cSliderUtils.IsNotFromContainer = false;
				cSliderUtils.IsPrevUserControlDisplayed = false;
				cUIThread.UIThread(Application.Current.Dispatcher, delegate
				{
					oUIgrid = App.oMainWindowReference.FindName(VBConversions.ToString(1280323450 << 2 ^ -1450892454));
					oCC = App.oMainWindowReference.FindName(VBConversions.ToString(1844867804 >> 1 ^ 182970150));
					if (oUIgrid is Grid)
					{
						Grid oUIgrid2 = (Grid)oUIgrid;
						if (oCC is ContentControl)
						{
							ContentControl oContentControlcenter = (ContentControl)oCC;
							oUIgrid2.Children.Clear();
							((ContentControl)App.oMainWindowReference.FindName(VBConversions.ToString(827159286 >> 1 ^ 826856040))).Content = null;
						}
					}
					// The top host is emptied the same way as the center host, and only when the
					// grid and the content control have the expected types.
					oGCTop = App.oMainWindowReference.FindName(VBConversions.ToString(407284055 ^ 407560689));
					oGC = App.oMainWindowReference.FindName(VBConversions.ToString(271208763 ^ 271856967));
					if (oGCTop is Grid)
					{
						Grid oUIgrid2 = (Grid)oGCTop;
						if (oGC is ContentControl)
						{
							ContentControl oContentControlTop = (ContentControl)oGC;
							oUIgrid2.Children.Clear();
							((ContentControl)App.oMainWindowReference.FindName(VBConversions.ToString(1495290941 ^ -2035476967 ^ -595511304))).Content = null;
						}
					}
				});
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException(VBConversions.ToString(847412066 >> 1 ^ 361520017 ^ 431528176), ex);
			}
		}

		#region Names the main view model uses

		// Set by the screens that put a further popup over the slide dialog; nothing in this
		// window does, so they stay false.
		internal static bool bIsFurtherPopupShowing;
		internal static bool IsRoundedCornerDialogOpen;

		/// <summary>
		/// True while a slide dialog is shown.
		/// </summary>
		internal static bool IsSlideDialogOpen
		{
			get { return cSliderUtils.IsPrevUserControlDisplayed; }
		}

		/// <summary>
		/// Slides uc in over the main window with the given margin. The upgrade flag, parameter and
		/// overlap setting are the callers' and change nothing in the slide itself.
		/// </summary>
		internal static void ShowSlideDialogWithCustomContent(UserControl uc, bool bUpgradePopup, eDiplayMargin oDiplayMargin, object oParameter = null, bool localSetting = true)
		{
			cSliderUtils.MakePrevious(uc, false, oDiplayMargin, null, false);
		}

		/// <summary>
		/// The control shown in the slide host, or null.
		/// </summary>
		internal static UserControl GetSlideWithBlurUc()
		{
			return cSliderUtils.PreviousUserControlShown();
		}

		/// <summary>
		/// Shows a kept slide control again; null does nothing.
		/// </summary>
		internal static void RestoreSlideDialog(UserControl uc)
		{
			if (uc != null)
			{
				cSliderUtils.MakePrevious(uc, false, eDiplayMargin.TopBottomMargin, null, false);
			}
		}

		/// <summary>
		/// Sizes the shown slide control again after the window changed size.
		/// </summary>
		internal static void UpdateContentPosition(UserControl uc)
		{
			cSliderUtils.MakePrevious(uc, false, eDiplayMargin.TopBottomMargin, null, false);
		}

		/// <summary>
		/// These forward their arguments unchanged, so passing isHiding true slides the control out
		/// to zero height.
		/// </summary>
		internal static void CloseOrHideWarning(UserControl uc, bool isHiding = false, eDiplayMargin oDiplayMargin = eDiplayMargin.None, FrameworkElement container = null, bool isfromPopupClose = false)
		{
			cSliderUtils.MakePrevious(uc, isHiding, oDiplayMargin, container, isfromPopupClose);
		}

		internal static void ShowOrHide(UserControl uc, bool isHiding, eDiplayMargin oDiplayMargin)
		{
			cSliderUtils.MakePrevious(uc, isHiding, oDiplayMargin, null, false);
		}

		#endregion

		/// <summary>
		/// MakePrevious only compares against TopMarginOnly and does not use these numbers as
		/// margins. TopBottomMargin and TopMargin150 share 150 and compare equal, and ScanRunning
		/// takes 151.
		/// </summary>
		public enum eDiplayMargin
		{
			None = 0,
			TopMarginOnly = 110,
			TopBottomMargin = 150,
			TopMargin150 = 150,
			ScanRunning
		}
	}
}
