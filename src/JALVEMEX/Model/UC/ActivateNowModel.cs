/*
 * Holds the localised texts and the shield image path for an activation panel as bindable
 * properties. The constructor first calls LoadLanguage, which reads the texts through
 * BrileDor.Base.StringLoader, and then sets ImageSource. LoadLanguage catches and logs its own
 * errors, so a failing string lookup cannot stop the image path from being set. Each setter stores
 * the value and raises PropertyChanged with the property's name, so a bound view refreshes on
 * every assignment.
 */
using System;

namespace JALVEMEX.Model.UC
{
    public class ActivateNowModel : ViewModel.Utils.BaseNotifyViewModel
    {
        private string _Copy_paste_the_serial;
        private string _Then_click_on_activate;
        private string _Click_here_to_paste_the;
        private string _Activate_now;
        private string _Purchase_now;
        /// <summary>
        /// This backing field is public, so writing it directly skips the change notification that
        /// the Your_fully_protected_by setter raises.
        /// </summary>
        public string _Your_fully_protected_by;
        private string _ImageSource;
        private string _ActivateUpgradeToPro;

        public string Copy_paste_the_serial
        {
            get
            {
                return _Copy_paste_the_serial;
            }

            set
            {
                _Copy_paste_the_serial = value;
                // The name passed to OnPropertyChanged must match the property name exactly, or
                // bound controls keep the old text and no error is reported. The setter does no
                // equality check, so assigning the same value still raises the event.
                OnPropertyChanged("Copy_paste_the_serial");
            }
        }
        public string Then_click_on_activate
        {
            get
            {
                return _Then_click_on_activate;
            }

            set
            {
                _Then_click_on_activate = value;
                OnPropertyChanged("Then_click_on_activate");
            }
        }
        public string Click_here_to_paste_the
        {
            get
            {
                return _Click_here_to_paste_the;
            }

            set
            {
                _Click_here_to_paste_the = value;
                OnPropertyChanged("Click_here_to_paste_the");
            }
        }
        public string Activate_now
        {
            get
            {
                return _Activate_now;
            }

            set
            {
                _Activate_now = value;
                OnPropertyChanged("Activate_now");
            }
        }
        public string Purchase_now
        {
            get
            {
                return _Purchase_now;
            }

            set
            {
                _Purchase_now = value;
                OnPropertyChanged("Purchase_now");
            }
        }
        public string Your_fully_protected_by
        {
            get
            {
                return _Your_fully_protected_by;
            }

            set
            {
                _Your_fully_protected_by = value;
                OnPropertyChanged("Your_fully_protected_by");
            }
        }
        /// <summary>
        /// Pack URI into the JALVEMEXApp.Assets assembly. It is kept as a string and resolved by
        /// the binding target.
        /// </summary>
        public string ImageSource
        {
            get
            {
                return _ImageSource;
            }

            set
            {
                _ImageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }
        public string ActivateUpgradeToPro
        {
            get
            {
                return _ActivateUpgradeToPro;
            }

            set
            {
                _ActivateUpgradeToPro = value;
                OnPropertyChanged("ActivateUpgradeToPro");
            }
        }

        public ActivateNowModel()
        {
            try
            {
                LoadLanguage();
                ImageSource = @"/JALVEMEXApp.Assets;component/Images/ShieldCheck.png";
            }
            catch (System.Exception ex)
            {
                // Any exception is logged under the label "Constructor" and swallowed, so the
                // object is still created, possibly without ImageSource set.
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Constructor", ex);
            }
        }
        /// <summary>
        /// Internal, so other code in this assembly can call it again. Each call re-reads the
        /// strings and, through the setters, notifies bound views of the new text.
        /// </summary>
        internal void LoadLanguage()
        {
            try
            {
                // Each key passed to GetString is the same as the name of the property it fills.
                // If any call throws, the later assignments in this block are skipped, while the
                // earlier ones keep their new values.
                Copy_paste_the_serial = BrileDor.Base.StringLoader.GetString("Copy_paste_the_serial");
                Then_click_on_activate = BrileDor.Base.StringLoader.GetString("Then_click_on_activate");
                Activate_now = BrileDor.Base.StringLoader.GetString("Activate_now");
                Purchase_now = BrileDor.Base.StringLoader.GetString("Purchase_now");
                Your_fully_protected_by = BrileDor.Base.StringLoader.GetString("Your_fully_protected_by");
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("LoadLanguage", ex);
            }
        }
    }
}
