using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using BrileDor.Base;
using BrileDor;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
namespace JALVEMEX.ViewModel.Dialogs
{
    public class OfferAppDialogViewModel : cBaseWindowModel
    {
        //Please do not change this to auto property like {get;set;}, It will conflict with multilanguage.
        ActDisplayModelBase _oProduct;

        public bool bIsAccept;
        // this variable use for save property value "(bool) Do not not show again"
        bool _IsDoNotShowAgain = false;
        /// <summary>
        /// Do not not show again in feature.
        /// </summary>
        public bool IsDoNotShowAgain
        {
            get
            {
                return _IsDoNotShowAgain;
            }
            set
            {
                _IsDoNotShowAgain = value;
                OnPropertyChanged("IsDoNotShowAgain");
            }
        }
        // this variable use for save data with property "(string) DisplayIcon"
        string DisplayIcon_Value = string.Empty;
        /// <summary>
        /// show image icon in xaml
        /// </summary>
        public string DisplayIcon
        {
            get
            {
                return DisplayIcon_Value;
            }
            set
            {
                DisplayIcon_Value = value;
                OnPropertyChanged("DisplayIcon");
            }
        }
        // this variable use for save data with property "(string) Title"
        string Title_Value = string.Empty;
        /// <summary>
        /// Title, show title of program in xaml
        /// </summary>
        public string Title
        {
            get
            {
                return Title_Value;
            }
            set
            {
                Title_Value = value;
                OnPropertyChanged("Title");
            }
        }
        // this variable use for save data with property "(string) Description"
        string Description_Value = string.Empty;
        /// <summary>
        /// Description, Benefit points of product, show in Ui
        /// </summary>
        public string Description
        {
            get
            {
                return Description_Value;
            }
            set
            {

                Description_Value = value;
                OnPropertyChanged("Description");
            }
        }
        // this variable use for save Description2 with properties 
        string Description2_Value = string.Empty;
        public string Description2
        {
            get
            {
                return Description2_Value;
            }
            set
            {
                Description2_Value = value;
                OnPropertyChanged("Description2");
            }
        }
        // this variable use for save Decription3
        string Decription3_Value = string.Empty;
        public string Decription3
        {
            get
            {
                return Decription3_Value;
            }
            set
            {
                Decription3_Value = value;
                OnPropertyChanged("Decription3");
            }
        }
        // this variable use for save Decription4        
        string Decription4_Value = string.Empty;
        public string Decription4
        {
            get
            {
                return Decription4_Value;
            }
            set
            {
                Decription4_Value = value;
                OnPropertyChanged("Decription4");
            }
        }
        /// <summary>
        /// Accept command of window
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                // Each read of this property builds a new command object. Its enabled state comes
                // from the base class CanExecute flag, as it does for every command here.
                return new DelegateCommand(AcceptWindow_Click, AcceptWindow_Action);
            }
        }
        /// <summary>
        /// Cancel Command of window
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(CancelWindow_Click, CancelWindow_Action);
            }
        }
        /// <summary>
        /// Website command of window
        /// </summary>
        public ICommand WebsiteCommand
        {
            get
            {
                return new DelegateCommand(Website_Click, Website_Action);
            }
        }
        /// <summary>
        /// Eula command of window
        /// </summary>
        public ICommand EulaCommand
        {
            get
            {
                return new DelegateCommand(Eula_Click, Eula_Action);
            }
        }
        /// <summary>
        /// Privacy Policy command of window
        /// </summary>
        public ICommand PrivacyPolicyCommand
        {
            get
            {
                return new DelegateCommand(PrivacyPolicy_Click, PrivacyPolicy_Action);
            }
        }
        /// <summary>
        /// Close command of window
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new DelegateCommand(Close_Window_Click, Close_Window_Action);
            }
        }
        /// <summary>
        /// Constructor of class OfferAppDialogViewModel
        /// </summary>
        public OfferAppDialogViewModel()
        {
            try
            {
                // These values are shown only if SetData is never called, because SetData
                // overwrites Title, Description and Description2.
                Title = "Nitro Pro 9";
                Description = "Get 14-day free trial. editing PDFs and automatically converting to Word, \n\t\tExcel and PowerPoint is now easier than ever.";
                // The line stored in Description2 comes from the string resources, so it follows
                // the chosen language, unlike the two literal lines above.
                Description2 = StringLoader.GetString("window_title_no_thanks_i_do_not_want_it");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialogViewModel_Constructor", ex);
            }
        }
        /// <summary>
        /// This methods will be execred when click on "close" button
        /// </summary>
        /// <param name="obj">is a window object.</param>
        private void Close_Window_Click(object obj)
        {
            // A local copy of the parameter is captured by the close lambda, which runs through
            // the UI dispatcher.
            object objClose = obj;
            try
            {
                if (objClose is Window)
                {
                    // The close is routed through the application dispatcher so it runs on the UI
                    // thread even if the command is invoked from elsewhere.
                    cUIThread.UIThread(Application.Current.Dispatcher, ()=>((Window)objClose).Close());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialog_Close_Window_Click", ex);
            }
        }
        /// <summary>
        /// This method will ask to install current product
        /// </summary>
        /// <param name="obj">is a window object.</param>
        private void AcceptWindow_Click(object obj)
        {
            object objAcceptWindow_Click = obj;
            try
            {
                // Only a Window parameter is closed. Any other value, including null, is skipped
                // without error.
                if (objAcceptWindow_Click is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () => ((Window)objAcceptWindow_Click).Close());
                }
                // The flag is set whether or not the parameter was a Window, so the caller sees
                // acceptance even when nothing was closed. It stays true once set, because no
                // other path in this class resets it.
                bIsAccept = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialog_AcceptWindow_Click", ex);
            }
        }
        /// <summary>
        /// Close window when clcik on "Cancel button"
        /// </summary>
        /// <param name="obj">is a window object.</param>
        private void CancelWindow_Click(object obj)
        {
            object objCancelWindow_Click = obj;
            try
            {
                // The exclusion is saved only on Cancel, and only when the box is ticked and
                // SetData has supplied a product. Accept and Close never record it. This step has
                // its own try so that a failed save is logged and the window still closes.
                if (IsDoNotShowAgain && _oProduct!=null)
                {
                    GlobalObjects.UpdateOfferExclusionProduct(_oProduct.ProductId);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialog_CancelWindow_Click", ex);
            }
            // This is kept apart from the exclusion step above so that an exception there cannot
            // stop the dialog from closing.
            try
            {
                if (objCancelWindow_Click is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () => ((Window)objCancelWindow_Click).Close());

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialog_Close_Window_Click", ex);
            }
        }
        /// <summary>
        /// Open website url in web browser
        /// </summary>
        /// <param name="obj">is a window object.</param>
        private void Website_Click(object obj)
        {
            try
            {
                // An empty or null product link falls back to the application's general web URL.
                // Any exception from starting the browser is logged and not rethrown.
                if (!string.IsNullOrEmpty(_oProduct.SWebsite))
                {
                    System.Diagnostics.Process.Start(_oProduct.SWebsite);
                }
                else
                {
                    System.Diagnostics.Process.Start(GlobalObjects.GetURLWeb());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialog_Website_Click", ex);
            }
        }
        /// <summary>
        /// Open Eula url website in web browser
        /// </summary>
        /// <param name="obj">is a window object.</param>
        private void Eula_Click(object obj)
        {
            try
            {
                // This uses the same fallback rule as the website link, but falls back to the
                // application's licence agreement URL.
                if (!string.IsNullOrEmpty(_oProduct.SEula))
                {
                    System.Diagnostics.Process.Start(_oProduct.SEula);
                }
                else
                {
                    System.Diagnostics.Process.Start(GlobalObjects.GetLicenseAggrementURL());
                }
                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialog_Eula_Click", ex);
            }
        }
        /// <summary>
        /// Open privacy Policy url in web browser
        /// </summary>
        /// <param name="obj">is a window object.</param>
        private void PrivacyPolicy_Click(object obj)
        {
            try
            {
                // This uses the same fallback rule as the website link, but falls back to the
                // application's privacy policy URL.
                if (!string.IsNullOrEmpty(_oProduct.SPrivacyPolicy))
                {
                    System.Diagnostics.Process.Start(_oProduct.SPrivacyPolicy);
                }
                else
                {
                    System.Diagnostics.Process.Start(GlobalObjects.GetPrivacyPolicyURL());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferAppDialog_PrivacyPolic_Click", ex);
            }
        }
        internal void SetData(ActDisplayModelBase oProduct)
        {
            try
            {

                // The product is kept for the link commands and the exclusion on Cancel. It
                // replaces the defaults set in the constructor. Decription3 and Decription4 are
                // not touched here, and DisplayIcon is set only here, so it stays empty until this
                // runs.
                _oProduct = oProduct;
                Title = oProduct.ProductName;
                Description = oProduct.DescHead1;
                Description2 = oProduct.DescHead2;
                DisplayIcon = oProduct.DisplayIcon;
            }
            catch (Exception ex)
            {
                // If assignment fails partway, the fields set before the failure keep their new
                // values and the rest keep their previous ones.
                GlobalObjects.AppLogger.LogException("SetData", ex);
            }
        }
        /// <summary>
        /// Every command in this dialog shares the single CanExecute flag, so all buttons are
        /// enabled or disabled together.
        /// </summary>
        private bool AcceptWindow_Action(object obj)
        {
            return CanExecute;
        }
        private bool CancelWindow_Action(object obj)
        {
            return CanExecute;
        }
        private bool Website_Action(object obj)
        {
            return CanExecute;
        }
        private bool Eula_Action(object obj)
        {
            return CanExecute;
        }
        private bool PrivacyPolicy_Action(object obj)
        {
            return CanExecute;
        }
        private bool Close_Window_Action(object obj)
        {
            return CanExecute;
        }
    }
}
