/*
 * Reads the screen's horizontal DPI through one desktop Graphics object and converts sizes between
 * that DPI and a reference DPI. The static constructor runs first and compares DpiX against the
 * 96, 120, 144 and 168 steps, setting oDPIScalling and fAppDPI. The conversion methods scale by
 * the ratio of graphics.DpiX to fAppDPI, to 96, or to a DPI the caller passes. The double-valued
 * ones log any exception through Trace and return the input unchanged. cDPIDecorator reads
 * oDPIScalling when it loads, so that classification decides which offset its layout scale gets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

namespace JALVEMEX.DPI
{
    public class cDPIHelper
    {
        /// <summary>
        /// Graphics for the desktop (a zero window handle), created in the static constructor and
        /// read by every conversion for its DpiX.
        /// </summary>
        public static Graphics graphics;
        /// <summary>
        /// Reference DPI for the parameterless conversions and IsDPIChanged: 96 on a 96 DPI screen
        /// and 120 on any other.
        /// </summary>
        public static float fAppDPI;
        public static float fNormalDPI;
        public static float fScal125DPI;
        public static float fScal150DPI;
        public static float fScal175DPI;
        /// <summary>
        /// Stays None only if reading DpiX throws.
        /// </summary>
        public static eDPIScalling oDPIScalling;

        static cDPIHelper()
        {
            graphics = Graphics.FromHwnd(IntPtr.Zero);
            fAppDPI = 96;
            fNormalDPI = 96;
            fScal125DPI = 120;
            fScal150DPI = 144;
            fScal175DPI = 168;
            oDPIScalling = eDPIScalling.None;

            try
            {
                // These are exact float comparisons, so a 110 DPI screen falls through to
                // ScallingCustom.
                if (graphics.DpiX == fNormalDPI)
                {
                    fAppDPI = fNormalDPI;
                    oDPIScalling = eDPIScalling.Scalling100;
                }
                else if (graphics.DpiX == fScal125DPI)
                {
                    fAppDPI = fScal125DPI;
                    oDPIScalling = eDPIScalling.Scalling125;
                }
                else if (graphics.DpiX == fScal150DPI)
                {
                    fAppDPI = fScal125DPI;
                    oDPIScalling = eDPIScalling.Scalling150;
                }
                else if (graphics.DpiX == fScal175DPI)
                {
                    fAppDPI = fScal125DPI;
                    oDPIScalling = eDPIScalling.Scalling175;
                }
                else
                {
                    fAppDPI = fScal125DPI;
                    oDPIScalling = eDPIScalling.ScallingCustom;
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
        }
        /// <summary>
        /// Win32 call that marks the process DPI-aware, so the system reports the real DPI instead
        /// of virtualizing 96.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
        public static extern bool SetProcessDPIAware();

        /// <summary>
        /// Scales from the given DPI to the screen's: 100 at DPI 96 on a 144 screen gives 150. A
        /// DPI of 0 yields infinity rather than an exception.
        /// </summary>
        public static double GetDPIIndependent(double value, double DPI)
        {
            double dValue = value;
            try
            {
                value = value * (graphics.DpiX / DPI);
                dValue = value;
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return dValue;
        }

        /// <summary>
        /// Inverse of the two-argument GetDPIIndependent: 150 at DPI 96 on a 144 screen gives 100.
        /// </summary>
        public static double GetDPIDependent(double value, double DPI)
        {
            double dValue = value;
            try
            {
                value = value * (DPI / graphics.DpiX);
                dValue = value;
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return dValue;
        }

        /// <summary>
        /// Scales against a fixed 96 whatever fAppDPI is: 10 on a 120 screen gives 12.5.
        /// </summary>
        public static double CBDPIIndependent(double value)
        {
            double dValue = value;
            try
            {
                value = value * (graphics.DpiX / fNormalDPI);
                dValue = value;
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return dValue;
        }

        /// <summary>
        /// On a 144 screen fAppDPI is 120, so 100 becomes 120. On a 96 or 120 screen the value
        /// comes back unchanged.
        /// </summary>
        public static double GetDPIIndependent(double value)
        {
            double dValue = value;
            try
            {
                value = value * (graphics.DpiX / fAppDPI);
                dValue = value;
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return dValue;
        }

        public static double GetDPIDependent(double value)
        {
            double dValue = value;
            try
            {
                value = value * (fAppDPI / graphics.DpiX);
                dValue = value;
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return dValue;
        }

        public static float GetDPIDependentSize(double dSize)
        {
            float fValue = 12;
            try
            {
                fValue = (float)dSize;

                // Example: 12 on a 144 screen becomes 12 × 120 / 144 = 10.
                fValue = (float)GetDPIDependent(dSize);
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return fValue;
        }

        public static int GetDPIDependentSizeInt(double dSize)
        {
            int iValue = 12;
            try
            {
                iValue = Convert.ToInt32(dSize);

                // Convert.ToInt32 rounds half to even, so 15 on a 144 screen gives 12.5 and then
                // 12. An out-of-range or NaN value throws OverflowException, and the earlier
                // iValue is returned.
                iValue = Convert.ToInt32(GetDPIDependent(dSize));
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return iValue;
        }

        public static bool IsDPIChanged()
        {
            bool bIsDpiChanged = false;
            try
            {
                // At 144 or 168 DPI fAppDPI is 120, so this returns true there.
                if (fAppDPI == graphics.DpiX)
                    bIsDpiChanged = false;
                else
                    bIsDpiChanged = true;
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
            return bIsDpiChanged;
        }

        public enum eDPIScalling
        {
            None,
            Scalling100,
            Scalling125,
            Scalling150,
            Scalling175,
            ScallingCustom
        }
    }

    /// <summary>
    /// Once loaded, sets its own LayoutTransform to a scale taken from its presentation source's
    /// device transform, adjusted by cDPIHelper's classification.
    /// </summary>
    public class cDPIDecorator : Decorator
    {
        public cDPIDecorator() : base()
        {
            try
            {
                this.Loaded += new RoutedEventHandler(OnLoaded);
                this.Unloaded -= new RoutedEventHandler(OnLoaded);
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (e != null)
                    e.Handled = true;

                // If the element is not connected to a presentation source, nothing changes.
                var source = PresentationSource.FromVisual(this);
                if (source != null && source.CompositionTarget != null)
                {
                    // M11 and M22 are device pixels per device-independent unit, e.g. 1.25 at 120
                    // DPI.
                    Matrix m = source.CompositionTarget.TransformToDevice;
                    ScaleTransform dpiTransform = null;

                    if (cDPIHelper.oDPIScalling == cDPIHelper.eDPIScalling.Scalling100)
                    {
                        // The inverse cancels the system scaling; at 96 DPI M11 is 1.0, so the
                        // scale is 1.0.
                        dpiTransform = new ScaleTransform(1.0 / m.M11, 1.0 / m.M22);
                    }
                    else if (cDPIHelper.oDPIScalling == cDPIHelper.eDPIScalling.ScallingCustom)
                    {
                        // Example: M11 of 1.1 gives 0.909 + 0.10 ≈ 1.009.
                        double dX = (1.0 / m.M11) + 0.10;
                        double dY = (1.0 / m.M22) + 0.10;
                        dpiTransform = new ScaleTransform(dX, dY);
                    }
                    else
                    {
                        // Example: at 144 DPI M11 is 1.5, giving 0.667 + 0.15 ≈ 0.817.
                        double dX = (1.0 / m.M11) + 0.15;
                        double dY = (1.0 / m.M22) + 0.15;
                        dpiTransform = new ScaleTransform(dX, dY);
                    }
                    
                    if (dpiTransform.CanFreeze)
                    {
                        // A frozen transform can't be modified afterwards, and WPF need not track
                        // changes to it.
                        dpiTransform.Freeze();
                    }

                    // LayoutTransform changes the size the element takes in layout, unlike
                    // RenderTransform.
                    this.LayoutTransform = dpiTransform;
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
        }
    }
}
