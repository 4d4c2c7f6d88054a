/*
 * Holds the localized labels and display state that the main window binds to, and most setters
 * raise a change notification so bound controls refresh. The constructor first fills the labels
 * through UpdateString. It then copies every configured language from the global settings into
 * LangCollection and picks a language-specific money-back slider image. Text comes from
 * StringLoader keys and product details from GlobalObjects. Failures are logged rather than
 * thrown, so construction still completes with whatever was filled before the error. Footer
 * visibility lives in a nested model that this instance creates and keeps for its whole life.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Windows;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using JALVEMEX.Model.Common;

namespace JALVEMEX.Model.FRMS
{
    public class MainWindowModel : BaseNotifyViewModel
    {
        string recomendClean;
        public string RecommendedText
        {
            get { return recomendClean; }
            set { recomendClean = value; OnPropertyChanged("RecommendedText"); }
        }
        private List<CountryNameModel> countrycollection;
        /// <summary>
        /// The setter raises no change notification, and List&lt;T&gt; does not notify on Add
        /// either, so a view sees the entries only if it reads the list after the constructor has
        /// finished filling it.
        /// </summary>
        public List<CountryNameModel> LangCollection
        {
            get { return countrycollection; }
            set { countrycollection = value; }
        }
        private int _LangIndex;
        public int LangIndex
        {
            get { return _LangIndex; }
            set { _LangIndex = value; OnPropertyChanged("LangIndex"); }
        }
        private string _TestMessage;
        public string TestMessage
        {
            get { return _TestMessage; }
            set { _TestMessage = value; OnPropertyChanged("TestMessage"); }
        }
        private string _AppVersion;
        public string AppVersion
        {
            get { return _AppVersion; }
            set { _AppVersion = value; OnPropertyChanged("AppVersion"); }
        }
        private string _AppWebSite;
        public string AppWebSite
        {
            get { return _AppWebSite; }
            set { _AppWebSite = value; OnPropertyChanged("AppWebSite"); }
        }
        private bool _eIsEnableRightSlider;
        public bool IsEnableRightSlider
        {
            get { return _eIsEnableRightSlider; }
            set { _eIsEnableRightSlider = value; OnPropertyChanged(nameof(IsEnableRightSlider)); }
        }
        private string _sScan_Percentage_Title;
        public string Scan_Percentage_Title
        {
            get { return _sScan_Percentage_Title; }
            set { _sScan_Percentage_Title = value; OnPropertyChanged(nameof(Scan_Percentage_Title)); }
        }   

        private bool _bIsAllowFreeCleaning;
        public bool IsAllowFreeCleaning
        {
            get { return _bIsAllowFreeCleaning; }
            set { _bIsAllowFreeCleaning = value; OnPropertyChanged(nameof(IsAllowFreeCleaning)); }
        }

        private string _sLogoMoneyBack;
        public string SliderMoneyBackLogo
        {
            get { return _sLogoMoneyBack; }
            set { _sLogoMoneyBack = value; OnPropertyChanged("SliderMoneyBackLogo"); }
        }

        private string _sAppName;
        public string AppName
        {
            get { return _sAppName; }       
            set { _sAppName = value; OnPropertyChanged("AppName"); }
        }

        private string _sOverview;
        public string Overview
        {
            get { return _sOverview; }
            set { _sOverview = value; OnPropertyChanged("Overview"); }
        }

        private string _sScan;
        public string Scan
        {
            get { return _sScan; }
            set { _sScan = value; OnPropertyChanged("Scan"); }
        }

        private string _sQuarantine;
        public string Quarantine       
        {
            get { return _sQuarantine; }
            set { _sQuarantine = value; OnPropertyChanged("Quarantine"); }
        }

        private string _privacy;
        public string Privacy
        {
            get { return _privacy; }
            set { _privacy = value; OnPropertyChanged("Privacy"); }
        }

        private string _sSettings;
        public string Settings
        {
            get { return _sSettings; }
            set { _sSettings = value; OnPropertyChanged("Settings"); }
        }

        private string _sActivate;
        public string Activate
        {
            get { return _sActivate; }
            set { _sActivate = value; OnPropertyChanged("Activate"); }
        }
       
        private string _sAbout_us;
        public string About_us
        {
            get { return _sAbout_us; }
            set { _sAbout_us = value; OnPropertyChanged("About_us"); }
        }

        private string oHelp;
        public string Help
        {
            get { return oHelp; }
            set { oHelp = value; OnPropertyChanged("Help"); }
        }
        public bool _bIsButton_Selection_Colour;
        public bool bIsButton_Selection_Colour
        {
            get { return _bIsButton_Selection_Colour; }
            set { _bIsButton_Selection_Colour = value; OnPropertyChanged("bIsButton_Selection_Colour"); }
        }

        private string _CountryImage;
        public string CountryImage
        {
            get { return _CountryImage; }
            set { _CountryImage = value; OnPropertyChanged("CountryImage"); }
        }
        private string _sCountryName;
        public string CountryName
        {
            get { return _sCountryName; }
            set { _sCountryName = value; OnPropertyChanged("CountryName"); }
        }

      
        /// <summary>
        /// The footer of the main window; a finished scan shows it again.
        /// </summary>
        public cFooterModel oFooterModel { get; } = new cFooterModel();

        /// <summary>
        /// Separate notifying model for the footer, so views can bind to its visibility without
        /// going through the window's other properties.
        /// </summary>
        public class cFooterModel : BaseNotifyViewModel
        {
            /// <summary>
            /// Starts true, so the footer is shown until something sets it false.
            /// </summary>
            private bool _bIsFooterVisible = true;
            public bool IsFooterVisible
            {
                get { return _bIsFooterVisible; }
                set { _bIsFooterVisible = value; OnPropertyChanged(nameof(IsFooterVisible)); }
            }

            /// <summary>
            /// Assigns the given value rather than inverting the current one: ToggleFooter(false)
            /// hides the footer and ToggleFooter(true) shows it. The setter does not compare
            /// values, so a notification is raised even when the value is unchanged.
            /// </summary>
            public void ToggleFooter(bool bShow)
            {
                IsFooterVisible = bShow;
            }
        }

        private string _sId;
        public string Id
        {
            get { return _sId; }
            set { _sId = value; OnPropertyChanged("Id"); }
        }


        /// <summary>
        /// Order matters: the labels are filled first, then the language list, the slider flag, the
        /// recommended text and finally the slider image. Everything sits in one try, so an
        /// exception at any step leaves the later properties at their defaults.
        /// </summary>
        public MainWindowModel()
        {
            try
            {                
                // UpdateString has its own catch, so a failing label lookup is logged there and
                // does not prevent the language list below from being built.
                UpdateString();
                LangCollection = new List<CountryNameModel>();
                // All is used only to visit each entry. The lambda always returns true, so All
                // never stops early, and every language setting becomes one CountryNameModel with
                // its enum id cast to int.
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.All(b =>
                {
                    LangCollection.Add(new CountryNameModel()
                    {
                        ID = (int)b.eLangId,
                        CountryLogo = b.sLangIconPath,
                        CountryName = b.FullName,
                        sCulture_Name = b.sCulture_Name
                    });
                    return true;
                });
                IsEnableRightSlider = true;
                // The "- " prefix is joined to the I_RECM_UPDATE template before formatting, so
                // the I_RECM text fills that template's {0}. For example, a template "Update {0}"
                // would give "- Update " followed by the I_RECM text.
                RecommendedText = string.Format("- " + StringLoader.GetString("I_RECM_UPDATE"), StringLoader.GetString("I_RECM"));                
                // Default image, kept when the current language has no short name.
                SliderMoneyBackLogo = "sliders.moneyback.png";
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                {
                    // The short name is lower-cased into the file name, so a short name of "DE"
                    // selects "sliders.moneyback.de.png".
                    SliderMoneyBackLogo = String.Format("sliders.moneyback.{0}.png", GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                }                
                
            }
            catch (Exception ex)
            {
                // Logged under the class name; the exception does not propagate, so callers always
                // receive an instance.
                GlobalObjects.AppLogger.LogException("MainWindowModel", ex);
            }
        }

        /// <summary>
        /// Every assignment goes through a notifying setter, so calling this again pushes the
        /// current strings to any bound controls.
        /// </summary>
        internal void UpdateString()
        {
            try
            {

                AppName = GlobalObjects.GetProductNameDesc();
                Overview = StringLoader.GetString("I_OVERVIEW");
                Scan = StringLoader.GetString("I_SCAN");
                Settings = StringLoader.GetString("I_SETTINGS");
                Help = StringLoader.GetString("I_HELP");               
                Activate = StringLoader.GetString("I_ACTIVATE");                
                // Joins the I_VERSION label and the application version with one space between
                // them.
                AppVersion = String.Format("{0} {1}",StringLoader.GetString("I_VERSION"), GlobalObjects.GetApplicationVersion());
                // The site label is filled with the company name returned by GlobalObjects.
                AppWebSite = GlobalObjects.GetCompanyName();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowModel", ex);
            }
        }
    }
}
