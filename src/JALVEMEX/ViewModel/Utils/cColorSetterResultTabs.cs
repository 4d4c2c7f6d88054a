/*
 * Chooses either a color or a level text for a result tab from an integer count, depending on
 * which of its two bindable properties is set. Deriving from Freezable lets MaxColor and MaxText
 * be dependency properties that XAML can bind while the converter sits in resources. MaxColor
 * takes precedence when both are set. When neither is set, or the value is not an int, an empty
 * string is returned.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Markup;

using System.Resources;
using System.Windows.Resources;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.Utils
{
    public class cColorSetterResultTabs : Freezable, IValueConverter
    {
        public static readonly DependencyProperty MaxColorProperty =
            DependencyProperty.Register("MaxColor", typeof(string), typeof(cColorSetterResultTabs));

        public static readonly DependencyProperty MaxTextProperty =
           DependencyProperty.Register("MaxText", typeof(int?), typeof(cColorSetterResultTabs));

        public string MaxColor
        {
            get { return (string)GetValue(MaxColorProperty); }
            set { SetValue(MaxColorProperty, value); }
        }

        public int? MaxText
        {
            get { return (int?)GetValue(MaxTextProperty); }
            set { SetValue(MaxTextProperty, value); }
        }

        /// <summary>
        /// Freezable requires this override so WPF can create fresh instances when it clones the
        /// converter.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new cColorSetterResultTabs();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string ret = string.Empty;
            try
            {
                if (this.MaxColor != null && value != null && value is int)
                {
                    // A count of zero uses the theme's description text color resource instead of
                    // MaxColor.
                    if ((int)value == 0) return App.Current.FindResource(cThemeResourceKey.Color_Text_Description);
                    return this.MaxColor;
                }
                else if (this.MaxText != null && value != null && value is int)
                {
                    // MaxText holds the numeric value of an eScanCompletedlevel member, so for
                    // example 75 becomes High.
                    cUIEnum.eScanCompletedlevel level = (cUIEnum.eScanCompletedlevel)this.MaxText.Value;
                    // Example: MaxText 75 with a count of 3 gives the text for High's title. A
                    // count of 0 or below always gives Low's text, whatever MaxText is.
                    if ((int)value > 0)
                    {
                        return StringLoader.GetString(EnumHelper.TitleOf(level));
                    }
                    else
                    {
                        return StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eScanCompletedlevel.Low));
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors such as a missing theme resource are logged and shown as N/A.
                ret = "N/A";
                GlobalObjects.AppLogger.LogException("cColorSetterResultTabs.Convert" , ex);
            }
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
