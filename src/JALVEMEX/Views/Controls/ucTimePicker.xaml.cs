/*
 * Shows a time of day as separate hour, minute, second and optional AM/PM fields and lets the user
 * edit it with digit keys, arrow keys and step buttons. The instance's DateTime value is the
 * working copy: digit entry and stepping change it, then write it back as text to CustomDateTime,
 * whose change callback redraws every field. Toggle buttons mark which field is being edited; the
 * Enable handlers check exactly one of them, recolour the fields and move focus to it. When a
 * watermark text is set, a time equal to DateTime.MinValue hides the time grid and shows the
 * watermark instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics;
using System.Data.OleDb;
using BrileDor.Utility;
using BrileDor.Base;

namespace JALVEMEX.Views.Controls
{
    public partial class ucTimePicker : UserControl
    {
        /// <summary>
        /// Held per instance, so each ucTimePicker reads and writes its own value.
        /// DateTime.MinValue stands for "no time set" and is what makes the watermark show.
        /// </summary>
        private DateTime dtmTime = DateTime.MinValue;
        /// <summary>
        /// Also per instance. It holds this instance's IsAmPm value, and its key navigation,
        /// stepping and display read it.
        /// </summary>
        private bool IsAmPmSet = true;
        /// <summary>
        /// Shared by all instances; these are the only texts written into the AM/PM field.
        /// </summary>
        private static string AM = "AM", PM = "PM";
        /// <summary>
        /// Created in SetInitialValues. The Enable handlers give _hrColor to the selected field's
        /// text and _arColor to the others, so both must exist before any field is selected.
        /// </summary>
        private SolidColorBrush _hrColor, _arColor;


        #region #---Properties----
        /// <summary>
        /// Turns the AM/PM field and its navigation stop on or off; the change callback copies the
        /// value into IsAmPmSet, which the rest of the code reads.
        /// </summary>
        public bool IsAmPm
        {
            get { return (bool)GetValue(IsAmPmProperty); }
            set { SetValue(IsAmPmProperty, value); }
        }

        /// <summary>
        /// Defaults to true. As with any dependency property default, the callback does not run for
        /// it, so IsAmPmSet starts true from its own initialiser.
        /// </summary>
        public static readonly DependencyProperty IsAmPmProperty = DependencyProperty.Register("IsAmPm", typeof(bool), typeof(ucTimePicker), new UIPropertyMetadata(true, OnpaIsAmPmChanged));

        private static void OnpaIsAmPmChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The cast throws if the property is ever attached to another type; the catch only
                // traces it.
                ucTimePicker _set = (ucTimePicker)d;
                // Copies the new value into this instance's flag. It is used the next time the
                // instance draws or handles keys.
                _set.IsAmPm = (bool)e.NewValue;
                // Writing IsAmPm back with the value it already holds raises no second change, so
                // the callback does not loop. The fields are not redrawn here; the AM/PM grid's
                // visibility follows only on the next CustomDateTime change.
                _set.IsAmPmSet = _set.IsAmPm;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);

            }
            finally
            {

            }


        }

        /// <summary>
        /// Text shown in place of the time while no time is set. Null or empty turns the watermark
        /// behaviour off, both here and in the CustomDateTime callback.
        /// </summary>
        public string WaterMarkTextString
        {
            get { return (string)GetValue(WaterMarkTextProperty); }
            set { SetValue(WaterMarkTextProperty, value); }
        }

        /// <summary>
        /// Defaults to null, so a picker with no watermark never hides its time grid because of an
        /// empty value.
        /// </summary>
        public static readonly DependencyProperty WaterMarkTextProperty = DependencyProperty.Register("WaterMarkTextString", typeof(string), typeof(ucTimePicker), new UIPropertyMetadata(null, OnpaWaterMarkTextChanged));

        private static void OnpaWaterMarkTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ucTimePicker _set = null;
            try
            {
                _set = (ucTimePicker)d;
                _set.WaterMarkTextString = (string)e.NewValue;
                // The watermark text block is updated even when the new text is empty; only the
                // visibility switch below depends on it being non-empty.
                _set.txtWatermark.Text = _set.WaterMarkTextString;

                if (!string.IsNullOrEmpty(_set.WaterMarkTextString))
                {
                    // A non-empty watermark resets the instance's value to "no time set", so the
                    // watermark is what shows first.
                    _set.dtmTime = DateTime.MinValue;
                    // Because dtmTime was just set to MinValue, this test is true on every path
                    // through this block, so setting a watermark always shows the watermark grid.
                    if (_set.dtmTime == DateTime.MinValue)
                    {
                        _set.grdTime.Visibility = System.Windows.Visibility.Hidden;
                        _set.grdWatermark.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        _set.grdWatermark.Visibility = System.Windows.Visibility.Hidden;
                        _set.grdTime.Visibility = System.Windows.Visibility.Visible;
                    }
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                _set = null;
            }


        }

        /// <summary>
        /// The time as text. It is the public value of the picker, and writing it is how both
        /// outside code and this control's own edits redraw the fields.
        /// </summary>
        public string CustomDateTime
        {
            get { return (string)GetValue(CustomDateTimeProperty); }
            set { SetValue(CustomDateTimeProperty, value); }
        }

        /// <summary>
        /// The default is the text of DateTime.MinValue in the current culture. As a default it
        /// triggers no callback, so the fields keep their initial XAML text until a value is first
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty CustomDateTimeProperty = DependencyProperty.Register("CustomDateTime", typeof(string), typeof(ucTimePicker), new UIPropertyMetadata(DateTime.MinValue.ToString(), OnpaCustomDateTimeChanged));

        /// <summary>
        /// Redraws the display from the new text. Parsing comes first, then one of two formatting
        /// branches, then the watermark or time grid is chosen. An exception from parsing or
        /// formatting is only traced, which leaves the earlier field text in place.
        /// </summary>
        private static void OnpaCustomDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucTimePicker _set = null;
            try
            {
                _set = (ucTimePicker)d;
                _set.CustomDateTime = (string)e.NewValue;
                // The text is turned into the instance's DateTime before anything is drawn. Every
                // field below reads from this one value.
                _set.dtmTime = _set.CustomDateTime.GetStringToDateTime();
                if (_set.IsAmPmSet)
                {
                    _set.grdAmPm.Visibility = System.Windows.Visibility.Visible;
                    // In AM/PM mode each part is formatted with the Constants formats, turned into
                    // a number and formatted again, so hours, minutes and seconds share the same
                    // int_format padding.
                    _set.txtHours.Text = Convert.ToInt32(_set.dtmTime.ToString(Constants.hh_format)).ToString(Constants.int_format);
                    _set.txtMinuts.Text = Convert.ToInt32(_set.dtmTime.ToString(Constants.mm_format)).ToString(Constants.int_format);
                    _set.txtSeconds.Text = Convert.ToInt32(_set.dtmTime.ToString(Constants.ss_format)).ToString(Constants.int_format);
                    // Uses the fractional hour count. For example, 13:05 gives about 13.08, which
                    // is over 12, so PM is shown; 09:00 gives 9, so AM is shown.
                    if (_set.dtmTime.TimeOfDay.TotalHours > 12)
                        _set.txtAmPm.Text = PM;
                    else
                        _set.txtAmPm.Text = AM;
                }
                else
                {
                    _set.grdAmPm.Visibility = System.Windows.Visibility.Hidden;
                    // In 24-hour mode the DateTime parts are printed directly, so 21:07:03 shows
                    // hour 21, minute 7 and second 3 in int_format.
                    _set.txtHours.Text = _set.dtmTime.Hour.ToString(Constants.int_format);
                    _set.txtMinuts.Text = _set.dtmTime.Minute.ToString(Constants.int_format);
                    _set.txtSeconds.Text = _set.dtmTime.Second.ToString(Constants.int_format);
                }
                // Only applies when a watermark is set. Without one, the grids keep whatever
                // visibility they already have, which SetInitialValues sets to the time grid.
                if (!string.IsNullOrEmpty(_set.WaterMarkTextString))
                {
                    if (_set.dtmTime == DateTime.MinValue)
                    {
                        _set.grdTime.Visibility = System.Windows.Visibility.Hidden;
                        _set.grdWatermark.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        _set.grdWatermark.Visibility = System.Windows.Visibility.Hidden;
                        _set.grdTime.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                _set = null;
            }


        }

        /// <summary>
        /// Colour given as a string that ColorConverter accepts. It sets the colons, the fields and
        /// the watermark, but not the up and down glyphs.
        /// </summary>
        public string ForgroundColorCode
        {
            get { return (string)GetValue(ForgroundColorProperty); }
            set { SetValue(ForgroundColorProperty, value); }
        }

        /// <summary>
        /// The default string matches the brush that SetInitialValues applies, so an unset property
        /// and the constructor agree.
        /// </summary>
        public static readonly DependencyProperty ForgroundColorProperty = DependencyProperty.Register("ForgroundColorCode", typeof(string), typeof(ucTimePicker), new UIPropertyMetadata("#FF061A75", OnpaColorChanged));

        private static void OnpaColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            try
            {
                ucTimePicker _set = (ucTimePicker)d;
                _set.ForgroundColorCode = (string)e.NewValue;

                // A string that ColorConverter cannot read throws here; the catch traces it, and
                // no element gets the new colour.
                SolidColorBrush _blColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(_set.ForgroundColorCode));
                _set.txtColon1.Foreground = _blColor;
                _set.txtColon2.Foreground = _blColor;
                // These field colours hold only until a field is selected. The Enable handlers
                // then overwrite them with _hrColor and _arColor.
                _set.txtHours.Foreground = _blColor;
                _set.txtMinuts.Foreground = _blColor;
                _set.txtSeconds.Foreground = _blColor;
                _set.txtAmPm.Foreground = _blColor;
                _set.txtWatermark.Foreground = _blColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {

            }

        }
        #endregion

        public ucTimePicker()
        {

            try
            {
                // Must run first, because every step below and SetInitialValues touch named XAML
                // elements that exist only after it.
                this.InitializeComponent();
                // Starts this instance's value at the current time, so the first step or digit
                // works from now and not from "no time set".
                dtmTime = DateTime.Now;
                // Handles KeyDown for the whole control, so arrow and digit keys work while focus
                // is on any of the field toggles.
                this.KeyDown += (s, e) => ChangeSelectionByKey(s, e);
                SetInitialValues();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);

            }
            finally
            {

            }

        }

        /// <summary>
        /// Applies the starting colours and shows the time grid. It also builds the two selection
        /// brushes that every Enable handler relies on.
        /// </summary>
        void SetInitialValues()
        {
            try
            {
                SolidColorBrush _blColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF061A75"));
                txtColon1.Foreground = _blColor;
                txtColon2.Foreground = _blColor;
                txtHours.Foreground = _blColor;
                txtMinuts.Foreground = _blColor;
                txtSeconds.Foreground = _blColor;
                txtAmPm.Foreground = _blColor;
                txtWatermark.Foreground = _blColor;

                txtUp.Foreground = _blColor;
                txtDown.Foreground = _blColor;
                // The time grid starts visible; only a watermark with an unset time later swaps it
                // for the watermark grid.
                grdTime.Visibility = System.Windows.Visibility.Visible;
                grdWatermark.Visibility = System.Windows.Visibility.Hidden;

                _hrColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                _arColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFB2C3E3"));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Translates key presses into edits. Digits go to KeybordControll, Left and Right move the
        /// selection in a ring, and Up and Down step the selected field.
        /// </summary>
        private void ChangeSelectionByKey(object sender, KeyEventArgs e)
        {
            try
            {
                // Top-row and keypad digits are both accepted. The switch only turns the key into
                // its number 0 to 9.
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    switch (e.Key)
                    {
                        case Key.D0:
                        case Key.NumPad0:
                            KeybordControll(0);
                            break;
                        case Key.D1:
                        case Key.NumPad1:
                            KeybordControll(1);
                            break;
                        case Key.D2:
                        case Key.NumPad2:
                            KeybordControll(2);
                            break;
                        case Key.D3:
                        case Key.NumPad3:
                            KeybordControll(3);
                            break;
                        case Key.D4:
                        case Key.NumPad4:
                            KeybordControll(4);
                            break;
                        case Key.D5:
                        case Key.NumPad5:
                            KeybordControll(5);
                            break;
                        case Key.D6:
                        case Key.NumPad6:
                            KeybordControll(6);
                            break;
                        case Key.D7:
                        case Key.NumPad7:
                            KeybordControll(7);
                            break;
                        case Key.D8:
                        case Key.NumPad8:
                            KeybordControll(8);
                            break;
                        case Key.D9:
                        case Key.NumPad9:
                            KeybordControll(9);
                            break;
                    }
                }
                else if (e.Key == Key.Left)
                {

                    // Left moves backwards through Hours, Minutes, Seconds and AM/PM, wrapping
                    // from Hours to the last field. The AM/PM stop is skipped when IsAmPmSet is
                    // false, so Hours then wraps to Seconds.
                    if (tbHours.IsChecked == true)
                    {
                        // When no toggle is checked, none of these branches match and Left does
                        // nothing.
                        if (IsAmPmSet)
                            btnAmPmEnable(null, null);
                        else
                            btnSecondsEnable(null, null);
                    }
                    else if (tbMinuts.IsChecked == true)
                    {
                        btnHoursEnable(null, null);
                    }
                    else if (tbSeconds.IsChecked == true)
                    {
                        btnMinutsEnable(null, null);
                    }
                    else if (tbAmPm.IsChecked == true)
                    {
                        btnSecondsEnable(null, null);
                    }

                }
                else if (e.Key == Key.Right)
                {
                    // Right moves forward through the same ring; from Seconds it goes to AM/PM
                    // only in AM/PM mode, otherwise back to Hours.
                    if (tbHours.IsChecked == true)
                    {
                        btnMinutsEnable(null, null);
                    }
                    else if (tbMinuts.IsChecked == true)
                    {
                        btnSecondsEnable(null, null);
                    }
                    else if (tbSeconds.IsChecked == true)
                    {
                        if (IsAmPmSet)
                            btnAmPmEnable(null, null);
                        else
                            btnHoursEnable(null, null);
                    }
                    else if (tbAmPm.IsChecked == true)
                    {
                        btnHoursEnable(null, null);
                    }

                }
                else if (e.Key == Key.Up)
                {
                    // Up and Down reuse the button handlers with null arguments; neither handler
                    // reads its sender or event args.
                    btnIncrement(null, null);
                }
                else if (e.Key == Key.Down)
                {
                    btnDecrement(null, null);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Types a digit into the selected field, two-digit style. If the field already holds a
        /// one-digit value, the new digit is appended; otherwise the digit starts the field over.
        /// When the AM/PM toggle is selected, no field changes, but the value is still written
        /// back.
        /// </summary>
        private void KeybordControll(int iKey)
        {
            try
            {
                if (tbHours.IsChecked == true)
                {
                    // A two-digit hour starts over. For example, with hour 14, pressing 3 gives
                    // hour 3.
                    if (dtmTime.Hour > 9)
                    {
                        dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, iKey, dtmTime.Minute, dtmTime.Second);
                    }
                    else
                    {
                        // Appends to a one-digit hour. With hour 2, pressing 1 gives 21; pressing
                        // 5 gives 25, which is over 23, so the hour becomes 5 instead. The hour is
                        // always taken in 24-hour terms, even in AM/PM mode.
                        int iH = dtmTime.Hour * 10 + iKey;
                        if (iH > 23)
                            dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, iKey, dtmTime.Minute, dtmTime.Second);
                        else
                            dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, iH, dtmTime.Minute, dtmTime.Second);
                    }
                    // Focus is queued at ContextIdle rather than set now, so it lands after the
                    // current key event finishes and the toggle keeps the keyboard for the next
                    // digit.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbHours.Focus();
                    }));
                }
                else if (tbMinuts.IsChecked == true)
                {
                    // The same append-or-restart rule as for hours, capped at 59. With minute 4,
                    // pressing 2 gives 42; pressing 7 gives 47; with minute 6, pressing 7 gives
                    // 67, which is over 59, so the minute becomes 7.
                    if (dtmTime.Minute > 9)
                    {
                        dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, dtmTime.Hour, iKey, dtmTime.Second);
                    }
                    else
                    {
                        int iH = dtmTime.Minute * 10 + iKey;
                        if (iH > 59)
                            dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, dtmTime.Hour, iKey, dtmTime.Second);
                        else
                            dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, dtmTime.Hour, iH, dtmTime.Second);
                    }
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbMinuts.Focus();
                    }));
                }
                else if (tbSeconds.IsChecked == true)
                {
                    // Seconds follow the same rule. A second value of 0 counts as one digit, so
                    // typing 3 then 0 from 0 gives 3, then 30.
                    if (dtmTime.Second > 9)
                    {
                        dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, dtmTime.Hour, dtmTime.Minute, iKey);
                    }
                    else
                    {
                        int iH = dtmTime.Second * 10 + iKey;
                        if (iH > 59)
                            dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, dtmTime.Hour, dtmTime.Minute, iKey);
                        else
                            dtmTime = new DateTime(dtmTime.Year, dtmTime.Month, dtmTime.Day, dtmTime.Hour, dtmTime.Minute, iH);
                    }
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbSeconds.Focus();
                    }));
                }
                // Writing CustomDateTime runs OnpaCustomDateTimeChanged, which redraws hours,
                // minutes, seconds and AM/PM from this instance's value. This is the only refresh
                // after an edit.
                CustomDateTime = dtmTime.GetDateTimeToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Steps the selected field up by one unit, or by 12 hours for AM/PM. If nothing is
        /// selected it selects Hours first. Carries go into the next larger unit, so 10:59 plus one
        /// minute gives 11:00.
        /// </summary>
        private void btnIncrement(object sender, RoutedEventArgs e)
        {
            try
            {
                // Must run before the branch tests so that a press with nothing selected still
                // steps something, namely the hour.
                ChecckTimeItemsIsChecked();
                if (tbHours.IsChecked == true)
                {
                    // Replaces DateTime.MinValue with midnight today before stepping, so the value
                    // moves from a real date and a step back from the lowest date cannot go out of
                    // range.
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    // Crossing midnight changes the date as well: 23:00 plus one hour is 00:00 on
                    // the next day.
                    dtmTime = dtmTime.AddHours(1);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbHours.Focus();
                    }));
                }
                else if (tbMinuts.IsChecked == true)
                {
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    dtmTime = dtmTime.AddMinutes(1);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbMinuts.Focus();
                    }));
                }
                else if (tbSeconds.IsChecked == true)
                {
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    dtmTime = dtmTime.AddSeconds(1);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbSeconds.Focus();
                    }));
                }
                else if (tbAmPm.IsChecked == true && IsAmPmSet)
                {
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    dtmTime = dtmTime.AddHours(12);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbAmPm.Focus();
                    }));
                }

                // Written even when no branch matched, which then only redraws the current value.
                CustomDateTime = dtmTime.GetDateTimeToString();

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Mirrors btnIncrement with negative steps. For example, 00:00 minus one minute gives
        /// 23:59 on the previous day.
        /// </summary>
        private void btnDecrement(object sender, RoutedEventArgs e)
        {
            try
            {
                ChecckTimeItemsIsChecked();
                if (tbHours.IsChecked == true)
                {
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    dtmTime = dtmTime.AddHours(-1);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbHours.Focus();
                    }));
                }
                else if (tbMinuts.IsChecked == true)
                {
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    dtmTime = dtmTime.AddMinutes(-1);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbMinuts.Focus();
                    }));
                }
                else if (tbSeconds.IsChecked == true)
                {
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    dtmTime = dtmTime.AddSeconds(-1);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbSeconds.Focus();
                    }));
                }
                else if (tbAmPm.IsChecked == true && IsAmPmSet)
                {
                    dtmTime = ReturnDateTimeValue(dtmTime);
                    // Takes 12 hours off. For example, 21:00 goes to 09:00 on the same day, while
                    // 09:00 goes to 21:00 on the day before.
                    dtmTime = dtmTime.AddHours(-12);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbAmPm.Focus();
                    }));

                }

                CustomDateTime = dtmTime.GetDateTimeToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }

        }


        /// <summary>
        /// Makes Hours the only checked field and highlights its text. The other three toggles are
        /// cleared first so that the first-match tests in the key and step handlers see only one
        /// field.
        /// </summary>
        private void btnHoursEnable(object sender, RoutedEventArgs e)
        {
            try
            {
                tbMinuts.IsChecked = false;
                tbSeconds.IsChecked = false;
                tbAmPm.IsChecked = false;
                tbHours.IsChecked = true;
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    tbHours.Focus();
                }));
                txtHours.Foreground = _hrColor;
                txtMinuts.Foreground = _arColor;
                txtSeconds.Foreground = _arColor;
                txtAmPm.Foreground = _arColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Only dims the hour text; it leaves the check state and the other fields' colours alone.
        /// </summary>
        private void btnHoursDisable(object sender, RoutedEventArgs e)
        {
            try
            {
                txtHours.Foreground = _arColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same pattern as btnHoursEnable for the minute field.
        /// </summary>
        private void btnMinutsEnable(object sender, RoutedEventArgs e)
        {
            try
            {
                tbHours.IsChecked = false;
                tbSeconds.IsChecked = false;
                tbAmPm.IsChecked = false;
                tbMinuts.IsChecked = true;
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    tbMinuts.Focus();
                }));
                txtHours.Foreground = _arColor;
                txtMinuts.Foreground = _hrColor;
                txtSeconds.Foreground = _arColor;
                txtAmPm.Foreground = _arColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        private void btnMinutsDisable(object sender, RoutedEventArgs e)
        {
            try
            {
                txtMinuts.Foreground = _arColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same pattern for the seconds field; Left and Right also reach it as the fallback when
        /// there is no AM/PM stop.
        /// </summary>
        private void btnSecondsEnable(object sender, RoutedEventArgs e)
        {
            try
            {
                tbHours.IsChecked = false;
                tbMinuts.IsChecked = false;
                tbAmPm.IsChecked = false;
                tbSeconds.IsChecked = true;
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    tbSeconds.Focus();
                }));
                txtHours.Foreground = _arColor;
                txtMinuts.Foreground = _arColor;
                txtSeconds.Foreground = _hrColor;
                txtAmPm.Foreground = _arColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        private void btnSecondsDisable(object sender, RoutedEventArgs e)
        {
            try
            {
                txtSeconds.Foreground = _arColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Checks and highlights AM/PM. It does not look at IsAmPmSet; only the key navigation
        /// decides whether this stop is reachable.
        /// </summary>
        private void btnAmPmEnable(object sender, RoutedEventArgs e)
        {
            try
            {
                tbHours.IsChecked = false;
                tbMinuts.IsChecked = false;
                tbSeconds.IsChecked = false;
                tbAmPm.IsChecked = true;
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    tbAmPm.Focus();
                }));
                txtHours.Foreground = _arColor;
                txtMinuts.Foreground = _arColor;
                txtSeconds.Foreground = _arColor;
                txtAmPm.Foreground = _hrColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        private void btnAmPmDisable(object sender, RoutedEventArgs e)
        {
            try
            {
                txtAmPm.Foreground = _arColor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Makes sure a field is selected before a step. If no counted toggle is checked, it checks
        /// Hours and queues focus to it. It does not recolour the fields.
        /// </summary>
        private void ChecckTimeItemsIsChecked()
        {
            try
            {
                bool bFound = false;
                // In AM/PM mode all four toggles count. In 24-hour mode a checked AM/PM toggle is
                // not counted, so Hours is checked as well and, being tested first, is the field
                // that gets stepped.
                if (IsAmPmSet)
                {
                    bFound = Convert.ToBoolean(tbHours.IsChecked);
                    if (!bFound)
                        bFound = Convert.ToBoolean(tbMinuts.IsChecked);
                    if (!bFound)
                        bFound = Convert.ToBoolean(tbSeconds.IsChecked);
                    if (!bFound)
                        bFound = Convert.ToBoolean(tbAmPm.IsChecked);
                }
                else
                {
                    bFound = Convert.ToBoolean(tbHours.IsChecked);
                    if (!bFound)
                        bFound = Convert.ToBoolean(tbMinuts.IsChecked);
                    if (!bFound)
                        bFound = Convert.ToBoolean(tbSeconds.IsChecked);
                }
                if (!bFound)
                {
                    tbHours.IsChecked = true;
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                    {
                        tbHours.Focus();
                    }));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Passes a real value through unchanged. DateTime.MinValue becomes today's date with
        /// MinValue's time of 00:00:00, so the "no time set" value starts stepping from midnight
        /// today.
        /// </summary>
        private DateTime ReturnDateTimeValue(DateTime dt)
        {
            if (dt == DateTime.MinValue)
                return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, dt.Hour, dt.Minute, dt.Second);
            else
                return dt;
        }

        /// <summary>
        /// A thin wrapper over the DateTime constructor, which throws ArgumentOutOfRangeException
        /// for any part outside its valid range.
        /// </summary>
        private DateTime SetDateTime(int year, int month, int day, int hour, int min, int sec)
        {
            return new DateTime(year, month, day, hour, min, sec);
        }
    }
}
