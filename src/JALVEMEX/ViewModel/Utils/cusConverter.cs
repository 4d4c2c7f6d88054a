/*
 * WPF value converters that turn bound values, mostly enum states and counts, into display text or
 * color strings. The text converters build a resource key, either from the binding parameter or
 * from EnumHelper's TitleOf, DescriptionOf or GeneralOf on an enum. They look that key up through
 * StringLoader and may fill a {0} placeholder in the result. The color converters map
 * eScanCleanLevel, eScanCompletedlevel, scan-status and startup enums to "#AARRGGBB" strings;
 * cColorSetter picks its mapping from an eColorType parameter. Most of them catch exceptions and
 * return fallback text or a color, and every ConvertBack except cEnumValueConverter's returns
 * null.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using System.Windows;
using BrileDor.Utility;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.Utils
{
    /// <summary>
    /// Produces localized text whose resource key is either the converter parameter or, with no
    /// parameter, the enum value's title key.
    /// </summary>
    public class cStringConverter:IValueConverter    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string parameter is taken as the resource key. An int, Int64 or enum value then
            // fills the {0} placeholder of the looked-up template.
            if (parameter != null && parameter is string)
            {
                try
                {
                    // An Int64 goes through NativeWin32Calls.GetFormattedSize before being
                    // formatted in, and an int goes in through ToString. For example, int 5 with a
                    // template containing {0} gives that template with 5 in place of {0}.
                    if (value is int || value is Int64) return string.Format(StringLoader.GetString(parameter.ToString()), value is Int64 ? NativeWin32Calls.GetFormattedSize((long)value) : value.ToString());
                    else if (value is Enum) return string.Format(StringLoader.GetString(parameter.ToString()), (int)value);
                    else return StringLoader.GetString(parameter.ToString());
                }
                catch (Exception) { return "string Key not Identified"  +(parameter!=null ? parameter.ToString():null); }
            }
            else if (parameter == null && value != null && value is Enum)
            {
                // With no parameter, only enum values are handled. Any other value, or a
                // non-string parameter, falls through to "No Key".
                return StringLoader.GetString(EnumHelper.TitleOf(value as Enum));
            }
            else return "No Key";
        }
        /// <summary>
        /// One-way only: returning null sends nothing back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }      
    }
    /// <summary>
    /// Converts an enum to one of its EnumHelper keys or texts. It also accepts a plain int and
    /// reads it as an eScanCompletedlevel.
    /// </summary>
    public class cEnumStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Enum)
            {
                try
                {
                    // The parameter selects what to return. 1 gives the localized title, 2 the
                    // localized description, 3 the raw description, 4 the localized general text
                    // and 5 the raw general text.
                    if (parameter != null)
                    {
                        int index = 1;
                        // TryParse writes 0 into index when parsing fails. A non-numeric parameter
                        // therefore reaches the default case and returns "No Key" rather than
                        // falling back to the title.
                        Int32.TryParse(parameter.ToString(), out index);

                        switch (index)
                        {
                            case 1:
                                return StringLoader.GetString(EnumHelper.TitleOf(value as Enum));
                            case 2:
                                return StringLoader.GetString(EnumHelper.DescriptionOf(value as Enum));
                            case 3:
                                return EnumHelper.DescriptionOf(value as Enum);
                            case 4:
                                return StringLoader.GetString(EnumHelper.GeneralOf(value as Enum));
                            case 5:
                                return EnumHelper.GeneralOf(value as Enum);
                            default:
                                return "No Key";
                        }
                    }
                    // Without a parameter the localized title is returned, which is the same as
                    // parameter 1.
                    return StringLoader.GetString(EnumHelper.TitleOf(value as Enum));
                }
                catch (Exception) { return "string Key not Identified"; }
                
            }
            
            // A boxed int never reaches this point as an Enum, so it is read here as the numeric
            // value of eScanCompletedlevel.
            if (value != null && value is int)
            {
                try
                {
                    // Unboxing a boxed int to an int-backed enum succeeds even when the number
                    // matches no member. EnumHelper then receives an undefined value, and if it
                    // throws the catch returns the fallback text.
                    cUIEnum.eScanCompletedlevel e = (cUIEnum.eScanCompletedlevel)value;
                    return StringLoader.GetString(EnumHelper.TitleOf(e));
                }
                catch (Exception) { return "string Key not Identified"; }
            }
            return "No Key";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// Turns an eScanCleanLevel, given as the enum or as its int value, into localized text with a
    /// percentage filled in for some levels.
    /// </summary>
    public class cScanCleanStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // && binds tighter than ||, so the test reads as (value != null && value is Enum) ||
            // value is int. In effect any enum or any boxed int passes.
            if (value!=null && value is Enum || value is int)
            {
                try
                {
                    // The unbox to eScanCleanLevel throws for values it cannot convert. The outer
                    // catch then returns "string Key not Identified".
                    cUIEnum.eScanCleanLevel s = (cUIEnum.eScanCleanLevel)value;
                    
                    string ans = StringLoader.GetString(EnumHelper.TitleOf(s));

                    if (parameter != null)
                    {
                        try
                        {
                            // Convert.ToInt32 accepts a numeric string or a number. Parameter 1
                            // switches to the description key, and any other number keeps the
                            // title.
                            if (System.Convert.ToInt32(parameter) == 1)
                            {
                                ans = StringLoader.GetString(EnumHelper.DescriptionOf(s));
                            }
                        }
                        catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
                       
                    }

                    // Trial scan and trial clean levels put 25 into the template's {0}, while the
                    // full and registered levels put in 100. The remaining levels use the text
                    // unformatted. For example, TrialScanned with a template containing {0} yields
                    // that text with 25 in its place.
                    switch (s)
                    {
                        case cUIEnum.eScanCleanLevel.TrialScanned:
                            ans = string.Format(ans, 25);
                            break;
                        case cUIEnum.eScanCleanLevel.TrialFullScanned:
                            ans = string.Format(ans, 100);
                            break;
                        case cUIEnum.eScanCleanLevel.RegisterScanned:
                            ans = string.Format(ans, 100);
                            break;
                        case cUIEnum.eScanCleanLevel.TrialCleanCompleted:
                            ans = string.Format(ans, 25);
                            break;
                        case cUIEnum.eScanCleanLevel.TrialFullCleanCompleted:
                            ans = string.Format(ans, 100);
                            break;
                        case cUIEnum.eScanCleanLevel.RegisterCleanCompleted:
                            ans = string.Format(ans, 100);
                            break;
                        case cUIEnum.eScanCleanLevel.None:
                            break;
                        case cUIEnum.eScanCleanLevel.NotScanned:
                            break;
                        case cUIEnum.eScanCleanLevel.NoItemFound:
                            break;
                        case cUIEnum.eScanCleanLevel.NoItemFullFound:
                            break;
                    }
                    // A template with no placeholder comes back unchanged from string.Format. A
                    // placeholder index above {0} throws and is caught below.
                    return ans;
                }
                catch (Exception) { return "string Key not Identified"; }

            }
            else return "No Key";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// Maps eScanCleanLevel to an ARGB color string. None and NotScanned share one color, the
    /// no-item and trial-clean levels share another, and the three scanned levels share a third.
    /// </summary>
    public class cScanCleanColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Enum || value is int)
            {
                try
                {
                    cUIEnum.eScanCleanLevel s = (cUIEnum.eScanCleanLevel)value;

                    switch (s)
                    {
                        case cUIEnum.eScanCleanLevel.None:
                            return "#ffbcbcbc";
                        case cUIEnum.eScanCleanLevel.NotScanned:
                            return "#ffbcbcbc";
                        case cUIEnum.eScanCleanLevel.NoItemFound:
                        case cUIEnum.eScanCleanLevel.NoItemFullFound:
                            return "#ff42c629";
                        case cUIEnum.eScanCleanLevel.TrialScanned:
                        case cUIEnum.eScanCleanLevel.TrialFullScanned:
                        case cUIEnum.eScanCleanLevel.RegisterScanned:
                            return "#ffc62929";
                        case cUIEnum.eScanCleanLevel.TrialCleanCompleted:
                        case cUIEnum.eScanCleanLevel.TrialFullCleanCompleted:
                            return "#ff42c629";
                        case cUIEnum.eScanCleanLevel.RegisterCleanCompleted:
                            return "#ff02e9dc";
                    }
                    // A numeric value that is not a listed member, for example an int outside the
                    // enum, gets the same color as None.
                    return "#ffbcbcbc";
                }
                catch (Exception) { return "#ffffffff"; }

            }
            else return "#ffffffff";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// Same input handling as cScanCleanColorConverter but with a separate palette. Here None and
    /// NotScanned share the fallback color used for bad input.
    /// </summary>
    public class cOnlyScanColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Enum || value is int)
            {
                try
                {
                    cUIEnum.eScanCleanLevel s = (cUIEnum.eScanCleanLevel)value;

                    switch (s)
                    {
                        case cUIEnum.eScanCleanLevel.None:
                            return "#ffffffff";
                        case cUIEnum.eScanCleanLevel.NotScanned:
                            return "#ffffffff";
                        case cUIEnum.eScanCleanLevel.NoItemFound:
                        case cUIEnum.eScanCleanLevel.NoItemFullFound:
                            return "#ff7d7c7c";
                        case cUIEnum.eScanCleanLevel.TrialScanned:
                        case cUIEnum.eScanCleanLevel.TrialFullScanned:
                        case cUIEnum.eScanCleanLevel.RegisterScanned:
                            return "#ffc62929";
                        case cUIEnum.eScanCleanLevel.TrialCleanCompleted:
                        case cUIEnum.eScanCleanLevel.TrialFullCleanCompleted:
                            return "#ff3ebc00";
                        case cUIEnum.eScanCleanLevel.RegisterCleanCompleted:
                            return "#ff02e9dc";
                    }
                    // Unlisted numeric values get a color distinct from every listed case.
                    return "#ff79807e";
                }
                catch (Exception) { return "#ffffffff"; }

            }
            else return "#ffffffff";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// A third palette for eScanCleanLevel. Unlike the two above, None and NotScanned get different
    /// colors here.
    /// </summary>
    public class cScanColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Enum || value is int)
            {
                try
                {
                    cUIEnum.eScanCleanLevel s = (cUIEnum.eScanCleanLevel)value;

                    switch (s)
                    {
                        case cUIEnum.eScanCleanLevel.None:
                            return "#ffbcbcbc";
                        case cUIEnum.eScanCleanLevel.NotScanned:
                            return "#ffffffff";
                        case cUIEnum.eScanCleanLevel.NoItemFound:
                        case cUIEnum.eScanCleanLevel.NoItemFullFound:
                            return "#ff5e5d5d";
                        case cUIEnum.eScanCleanLevel.TrialScanned:
                        case cUIEnum.eScanCleanLevel.TrialFullScanned:
                        case cUIEnum.eScanCleanLevel.RegisterScanned:
                            return "#ffca4f4f";
                        case cUIEnum.eScanCleanLevel.TrialCleanCompleted:
                        case cUIEnum.eScanCleanLevel.TrialFullCleanCompleted:
                            return "#ff5abc39";
                        case cUIEnum.eScanCleanLevel.RegisterCleanCompleted:
                            return "#ff02e9dc";
                    }
                    // Reached only for values outside the listed members.
                    return "#ff605f5f";
                }
                catch (Exception) { return "#ffffffff"; }

            }
            else return "#ffffffff";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Maps eScanCleanLevel to a percentage given as a string. Trial scans give "25" and full or
    /// registered scans "100". None also gives "100", and every other level gives "0".
    /// </summary>
    public class cScanCleanPercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Enum || value is int)
            {
                try
                {
                    cUIEnum.eScanCleanLevel s = (cUIEnum.eScanCleanLevel)value;

                    // A default is present, so every unboxable value returns from this switch.
                    // Only a failed unbox reaches the catch.
                    switch (s)
                    {
                        case cUIEnum.eScanCleanLevel.None:
                            return "100";
                        case cUIEnum.eScanCleanLevel.NotScanned:
                            return "0";
                        case cUIEnum.eScanCleanLevel.NoItemFullFound:
                            return "0";
                        case cUIEnum.eScanCleanLevel.NoItemFound:
                            var rs=BrileDor.Base.GlobalObjects.LicManager.regDetails.RegStatus;
                            return "0";
                        case cUIEnum.eScanCleanLevel.TrialScanned:
                            // Matches the 25 that cScanCleanStringConverter formats into the
                            // TrialScanned text, so the number and the wording agree.
                            return "25";
                        case cUIEnum.eScanCleanLevel.TrialFullScanned:
                            return "100";
                        case cUIEnum.eScanCleanLevel.RegisterScanned:
                            return "100";
                        case cUIEnum.eScanCleanLevel.TrialCleanCompleted:
                            return "0";
                        case cUIEnum.eScanCleanLevel.TrialFullCleanCompleted:
                            return "0";
                        case cUIEnum.eScanCleanLevel.RegisterCleanCompleted:
                            return "0";
                        default: return "0";
                    }
                }
                catch (Exception) { return "0"; }

            }
            else return "0";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Converts in both directions between an enum and its underlying integer. The direction
    /// depends on whether the binding's target type is an enum.
    /// </summary>
    public class cEnumValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value returns null, which the binding treats as its own null result.
            if (value == null)
                return null;

            // When the target is an enum type, Enum.ToObject builds the member from an integral
            // value. For example, 2 with an enum target gives the member whose numeric value is 2,
            // even if none is declared.
            if (targetType.IsEnum)
                return Enum.ToObject(targetType, value);

            // When the source is an enum, it is changed to its underlying integral type. This
            // makes an int-backed member with value 3 the Int32 3.
            if (value.GetType().IsEnum)
                return System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));

            // Values that are neither integral for an enum target nor enums themselves return
            // null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack reuses Convert with the source property's type as targetType. The same
            // two rules therefore turn an int back into the source enum.
            return Convert(value, targetType, parameter, culture);
        }
    }
    /// <summary>
    /// Chooses an ARGB color string for a value. An eColorType passed as the converter parameter
    /// decides how the value is read.
    /// </summary>
    public class cColorSetter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // val stays 0 unless the value is a boxed int, so enum values score as 0 in the
            // count-based branches.
            int val = 0;
            // Starts as the empty string, and branches that match nothing leave it that way.
            // WebRadio and CleanPercent, for example, always return "".
            string ans = string.Empty;
            try
            {
                if (value is int)
                {
                    val = (int)value;
                }
                // The parameter must be an actual eColorType value. A plain string parameter fails
                // this test and uses the else branch.
                if (parameter != null && parameter is eColorType)
                {
                    eColorType enumValue = (eColorType)parameter;
                    switch (enumValue)
                    {
                        case eColorType.WebRadio:
                        case eColorType.CleanPercent:
                            break;
                        case eColorType.Image:
                            { ans = val > 0 ? "#ffCA4F4F" : "#ffEFEFF5"; break; }
                        case eColorType.Count:
                            { ans = val > 0 ? "#ffFF515A" : "#ff9C9A9C"; break; }
                        case eColorType.Content:
                            { ans = val > 0 ? "#ffFF4245" : "#ffBCBCBC"; break; }
                        case eColorType.Level:
                            {
                                // A value that is not an eScanStatus gets the fixed color below.
                                // eScanStatus members not listed here leave ans empty.
                                if (value != null && value is cUIEnum.eScanStatus)
                                {
                                    switch ((cUIEnum.eScanStatus)value)
                                    {
                                        case cUIEnum.eScanStatus.NotStarted:
                                            { ans = "#55ffffff"; break; }
                                        case cUIEnum.eScanStatus.ScanStarted:
                                        case cUIEnum.eScanStatus.CleanStarted:
                                            { ans = "#5610EA1D"; break; }
                                        case cUIEnum.eScanStatus.ScanCompletedFound:
                                            { ans = "#ff42c629"; break; }
                                    }
                                }
                                else ans = "#ff6F6C6F";
                                break;
                            }
                        case eColorType.Percent:
                            {
                                // An int is accepted and read as the numeric value of
                                // eScanCompletedlevel. Numbers that match no listed member leave
                                // ans empty.
                                if (value != null && (value is cUIEnum.eScanCompletedlevel || value is int))
                                {
                                    cUIEnum.eScanCompletedlevel ob = (cUIEnum.eScanCompletedlevel)value;
                                    switch (ob)
                                    {
                                        case cUIEnum.eScanCompletedlevel.None:
                                            ans = "#ff3A383A";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.NoImpact:
                                            ans = "#ff0F0D0F";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.Low:
                                            ans = "#FFac8037";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.Moderate:
                                            ans = "#ffFF9800";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.High:
                                            ans = "#FF5A0C0C";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.Severe:
                                            ans = "#ffFF4245";
                                            break;

                                    }

                                }
                                break;
                            }
                        case eColorType.ScanPercent:
                            {
                                // Same input rule as Percent but with a lighter palette for each
                                // eScanCompletedlevel.
                                if (value != null && (value is cUIEnum.eScanCompletedlevel || value is int))
                                {
                                    cUIEnum.eScanCompletedlevel ob = (cUIEnum.eScanCompletedlevel)value;
                                    switch (ob)
                                    {
                                        case cUIEnum.eScanCompletedlevel.None:
                                            ans = "#ffB7D9A9";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.NoImpact:
                                            ans = "#ff92c463";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.Low:
                                            ans = "#ffB1E7B8";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.Moderate:
                                            ans = "#ffe7885f";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.High:
                                            ans = "#ffac4241";
                                            break;
                                        case cUIEnum.eScanCompletedlevel.Severe:
                                            ans = "#ffca4f4f";
                                            break;

                                    }

                                }
                                break;
                            }
                        case eColorType.Startup:
                            {
                                // The default is set before the switch, so other value types and
                                // unlisted eScanStatus members keep this color.
                                ans = "#ff7f7a8f";
                                if (value != null && value is BrileDor.StartupManager.eScanStatus)
                                {
                                    switch ((BrileDor.StartupManager.eScanStatus)value)
                                    {
                                        case BrileDor.StartupManager.eScanStatus.None:
                                        case BrileDor.StartupManager.eScanStatus.NotScanned:
                                            ans = "#ff2f2d2f";
                                            break;
                                        case BrileDor.StartupManager.eScanStatus.Clean:
                                            ans = "#ffa5a5a8";
                                            break;
                                        case BrileDor.StartupManager.eScanStatus.Infected:
                                            ans = "#ffc74f4f";
                                            break;
                                    }

                                }
                                break;

                            }
                        case eColorType.StartupImpact:
                            {
                                // The default is set before the switch, so any non-matching value
                                // or unlisted impact keeps this color.
                                ans = "#ffC74F4F";
                                if (value != null && value is BrileDor.StartupManager.eStartupImpact)
                                {
                                    switch ((BrileDor.StartupManager.eStartupImpact)value)
                                    {
                                        case BrileDor.StartupManager.eStartupImpact.None:
                                            ans = "#ffBcBcBc";
                                            break;
                                        case BrileDor.StartupManager.eStartupImpact.Low:
                                            ans = "#ff79807e";
                                            break;
                                        case BrileDor.StartupManager.eStartupImpact.Medium:
                                            ans = "#ff9d622e";
                                            break;
                                        case BrileDor.StartupManager.eStartupImpact.High:
                                            ans = "#ffac4544";
                                            break;
                                    }

                                }
                                break;

                            }
                        default:
                            { ans = val > 0 ? "#ffFF515A" : "#ff484848"; break; }
                    }
                }
                else
                {
                    // With no usable eColorType parameter, only the int count is used: above zero
                    // gives the first color, zero or a non-int value the second.
                    ans = val > 0 ? "#ffCA4F4F" : "#ffA2A4A4";
                }

            }
            catch (Exception ex)
            {
                // On any failure the exception is logged with the fallback color string as its
                // message, and that color is returned.
                ans = "#ff609237";
                GlobalObjects.AppLogger.LogException("#ff609237", ex);
            }
            return ans;
        }

        /// <summary>
        /// One-way converter: nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
