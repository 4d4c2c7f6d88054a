/*
 * Maps a category name string to an icon font value by asking the driver scanner held by the main
 * window's view model. Non-string or null input gives an empty string, and any exception during
 * the lookup gives an error text.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media.Effects;

using System.Globalization;
using BrileDor.Base;
using JALVEMEX.ViewModel.FRMS;

namespace JALVEMEX.ViewModel.Utils
{
    public class cCategoryIconStringFont : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is string)
            {
                try
                {
                    // Relies on the main window's DataContext being a MainWindowViewModel whose
                    // scanner objects already exist, and any failed cast or null along this chain
                    // lands in the catch below.
                    return ((MainWindowViewModel)App.oMainWindowReference.DataContext).
                        oMainScanner.oDriverScanner.GetCategoryIconFont(value.ToString());
                }
                catch (Exception)
                { return "Erorr!"; }
            }
            else
            {   return ""; }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
 
    }
}
