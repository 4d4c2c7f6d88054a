/*
 * Builds a status text for a multi-binding from a scan status and a scan completion level. It
 * returns the string StringLoader gives for an enum member's title, and "N/A" when no branch sets
 * a text.
 */
using System.Windows.Data;
using System;
using System.Text;
using System.Windows.Resources;
using System.Resources;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.Utils
{
    public class MultiStringStatusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { string strStatus = "N/A";
           // A null value array yields this key string itself rather than text looked up through
           // StringLoader.
           if (values == null) return "IDS_ENUM_REALTIME_PROTECTION_STATUS_INCOMPLETE";
           // With two or more values, the first must be an eScanStatus and the second an
           // eScanCompletedlevel, otherwise the result stays N/A.
           if (values.Length > 1)
          { if (values[0] is cUIEnum.eScanStatus && values[1] is cUIEnum.eScanCompletedlevel && values[0] is cUIEnum.eScanStatus)
             { cUIEnum.eScanStatus scanStatus = (cUIEnum.eScanStatus)values[0];
                // Example: the values { ScanCompletedFound, High } give the text for High's title
                // from eScanCompletedlevel, while NotStarted, ScanStarted and CleanStarted give
                // their own status title.
                switch (scanStatus)
                { case   cUIEnum.eScanStatus.NotStarted:
                        strStatus =  StringLoader.GetString(EnumHelper.TitleOf(cUIEnum.eScanStatus.NotStarted));
                        break;
                    case   cUIEnum.eScanStatus.ScanStarted:
                    case   cUIEnum.eScanStatus.CleanStarted:
                       strStatus = StringLoader.GetString(EnumHelper.TitleOf(scanStatus));
                       break;
                    case  cUIEnum.eScanStatus.ScanCompletedFound:
                        strStatus = StringLoader.GetString(EnumHelper.TitleOf((cUIEnum.eScanCompletedlevel)values[1]));
                       break;
                }
            }
           }
           else if (values.Length != 0)
                 {
                     if (values[0] is Enum)
                      { var statusString = StringLoader.GetString(EnumHelper.TitleOf((Enum)values[0]));
                      }
                 }
            return strStatus;
            
          }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

}
