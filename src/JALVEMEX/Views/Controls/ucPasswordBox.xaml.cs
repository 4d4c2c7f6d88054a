/*
 * Attached properties that let a PasswordBox's password be bound as a string. Attach subscribes
 * the box's PasswordChanged event, and Password holds the bindable copy. When the user types,
 * PasswordChanged copies the box's text into Password with IsUpdating raised, so the change
 * callback does not write the same value back into the box. A value set from outside, with the
 * flag down, is written into the box.
 */
using System.Security;
using System.Windows.Controls;
using System.Windows;

namespace JALVEMEX.Views.Controls
{
    public static class PasswordHelper
    {
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }        
        /// <summary>
        /// The default is an empty string, so the callback first runs when a binding or setter
        /// supplies a different value.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
           global::Obfuscation.StringDecoder.Decode(unchecked(1556276151 + 1841624845) ^ -897102326), typeof(string), typeof(PasswordHelper), new FrameworkPropertyMetadata(string.Empty,
                OnPasswordPropertyChanged));
        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }
         
        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }
        private static readonly DependencyProperty IsUpdatingProperty =
          DependencyProperty.RegisterAttached(global::Obfuscation.StringDecoder.Decode(2119296919 ^ 2119267173), typeof(bool), typeof(PasswordHelper));
        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }
        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
          global::Obfuscation.StringDecoder.Decode(71668496 ^ 1421187247 ^ 1357946717), typeof(bool), typeof(PasswordHelper), new PropertyMetadata(false, 
          Attach));

        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.PasswordBox Rpause = sender as System.Windows.Controls.PasswordBox;
            // Unsubscribing around the write stops Rpause.Password from re-entering
            // PasswordChanged. Re-adding the handler afterwards also subscribes boxes on which
            // Attach was never set.
            Rpause.PasswordChanged -= PasswordChanged;
            if (!GetIsUpdating(Rpause))
            {
                Rpause.Password = (string)e.NewValue;
            }
            Rpause.PasswordChanged += PasswordChanged;
        }
        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.PasswordBox passwordBox = sender as System.Windows.Controls.PasswordBox;
            if (passwordBox == null) return;
            // The old and new flags are checked separately, so going from true to false
            // unsubscribes once and going from false to true subscribes once.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }
            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.PasswordBox dPassBox = sender as System.Windows.Controls.PasswordBox;
            // The flag is raised only around SetPassword, so the resulting change callback skips
            // writing back into the box.
            SetIsUpdating(dPassBox, true);
            SetPassword(dPassBox, dPassBox.Password);
            SetIsUpdating(dPassBox, false);
        }
    }

}
