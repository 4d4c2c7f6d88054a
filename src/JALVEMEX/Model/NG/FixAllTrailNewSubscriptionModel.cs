/*
 * Two window models supply the localized text, phone number, colour strings and flags that a bound
 * nag window reads, one for a phone-number variant and one for a trial/expired variant. Each
 * property setter stores its value and then raises OnPropertyChanged with the property's own name,
 * so bindings refresh on every assignment. All work happens in the constructors: they fill every
 * property in a fixed order from StringLoader, GlobalObjects and App.oAPPDiscount, overwriting
 * some defaults when a condition holds. Any exception stops initialization where it happened and
 * is only logged, so the object is still created.
 */
using System;
using System.Text;
using JALVEMEX.ViewModel;
using BrileDor.Base;

namespace JALVEMEX.Model.NG
{
    /// <summary>
    /// Model for the variant that shows a phone number. Its header and points come from the
    /// "CleanPCSlow"/"CleanPostTrial1Phone" string keys. Nothing in it depends on license expiry.
    /// </summary>
    public class FixAllTrailNagPhoneNoModel : cBaseWindowModel
    {
        /// <summary>
        /// The backing field for IsShowLinqButton. The names differ, so anything that reads or
        /// writes the field directly is changing IsShowLinqButton.
        /// </summary>
        bool _IsFixedButtonVisiable;
        

        /// <summary>
        /// The binding name passed to OnPropertyChanged is "IsShowLinqButton", not the field's
        /// name. Renaming the property without updating that string would stop change notifications
        /// from reaching the view.
        /// </summary>
        public bool IsShowLinqButton
        {
            get { return _IsFixedButtonVisiable; }
            set { _IsFixedButtonVisiable = value; OnPropertyChanged("IsShowLinqButton"); }
        }

        string _PhoneNumber;
        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; OnPropertyChanged("PhoneNumber"); }
        }

        string _Header;
        public string Header
        {
            get { return _Header; }
            set { _Header = value; OnPropertyChanged("Header"); }
        }

        string _HeaderText1;
        public string HeaderText1
        {
            get { return _HeaderText1; }
            set { _HeaderText1 = value; OnPropertyChanged("HeaderText1"); }
        }

        string _HeaderText2;
        public string HeaderText2
        {
            get { return _HeaderText2; }
            set { _HeaderText2 = value; OnPropertyChanged("HeaderText2"); }
        }

        string _HeaderText3;
        public string HeaderText3
        {
            get { return _HeaderText3; }
            set { _HeaderText3 = value; OnPropertyChanged("HeaderText3"); }
        }
        
        string _FreeVersionText;
        public string FreeVersionText
        {
            get { return _FreeVersionText; }
            set { _FreeVersionText = value; OnPropertyChanged("FreeVersionText"); }
        }

        string _ProVersionText;
        public string ProVersionText
        {
            get { return _ProVersionText; }
            set { _ProVersionText = value; OnPropertyChanged("ProVersionText"); }
        }

        string _Point1Text;
        public string Point1Text
        {
            get { return _Point1Text; }
            set { _Point1Text = value; OnPropertyChanged("Point1Text"); }
        }
        string _Point2Text;
        public string Point2Text
        {
            get { return _Point2Text; }
            set { _Point2Text = value; OnPropertyChanged("Point2Text"); }
        }
        string _Point3Text;
        public string Point3Text
        {
            get { return _Point3Text; }
            set { _Point3Text = value; OnPropertyChanged("Point3Text"); }
        }

        string _Point4Text;
        public string Point4Text
        {
            get { return _Point4Text; }
            set { _Point4Text = value; OnPropertyChanged("Point4Text"); }
        }
        string _Point5Text;
        public string Point5Text
        {
            get { return _Point5Text; }
            set { _Point5Text = value; OnPropertyChanged("Point5Text"); }
        }

        string _AlreadyHaveKey;
        public string AlreadyHaveKey
        {
            get { return _AlreadyHaveKey; }
            set { _AlreadyHaveKey = value; OnPropertyChanged("AlreadyHaveKey"); }
        }

        string _FixAll;
        public string FixAll
        {
            get { return _FixAll; }
            set { _FixAll = value; OnPropertyChanged("FixAll"); }
        }

        string _CleanManually;
        public string CleanManually
        {
            get { return _CleanManually; }
            set { _CleanManually = value; OnPropertyChanged("CleanManually"); }
        }
        string _AlreadyHaveKeyForeground;
        public string AlreadyHaveKeyForeground
        {
            get { return _AlreadyHaveKeyForeground; }
            set { _AlreadyHaveKeyForeground = value; OnPropertyChanged("AlreadyHaveKeyForeground"); }
        }

        /// <summary>
        /// Fills the properties in a fixed order. Each later assignment can overwrite an earlier
        /// default: ProVersionText when a discount exists, and AlreadyHaveKeyForeground in the
        /// AppEsteem flow.
        /// </summary>
        public FixAllTrailNagPhoneNoModel()
       {
            // The whole body sits in one try block. If, for example, StringLoader throws on the
            // Point3 key, the properties assigned before it keep their values and every later one
            // stays null.
            try
            {
                IsShowLinqButton = false;
                // The phone number is read once here. The model does not pick up later changes
                // from GlobalObjects unless PhoneNumber is set again.
                PhoneNumber= GlobalObjects.GetPhoneNo();
               
                Header = StringLoader.GetString("CleanPCSlowHeader");
                FreeVersionText = StringLoader.GetString("FreeVersionText");
                ProVersionText = StringLoader.GetString("ProVersionText");

                // The discount is cast to int and compared with 0. A value of 0 keeps the plain
                // ProVersionText, while any other value, negative included, switches to the
                // formatted special text.
                if ((int)App.oAPPDiscount.AppDiscount != 0)
                {
                     // The integer discount becomes argument {0} of the "ProVersionSpecialText"
                     // template. With a discount of 25, the template's placeholder receives 25.
                     ProVersionText = string.Format(StringLoader.GetString("ProVersionSpecialText"), (int) App.oAPPDiscount.AppDiscount);
        }
                Point1Text = StringLoader.GetString("CleanPostTrial1Phone");
                Point2Text = StringLoader.GetString("CleanPCSlowPoint2");
                Point3Text = StringLoader.GetString("CleanPCSlowPoint3");
                Point4Text = StringLoader.GetString("CleanPCSlowPoint3b");
                Point5Text = StringLoader.GetString("CleanPCSlowPoint4");

                AlreadyHaveKey = StringLoader.GetString("AlrdyHvKey");
                FixAll = StringLoader.GetString("HeadFixAll");
                CleanManually = StringLoader.GetString("BackToPCResult");
                // The default colour is an ARGB hex string for the view to convert. It is assigned
                // first so the AppEsteem check below only needs to overwrite it, not choose
                // between two values.
                AlreadyHaveKeyForeground = "#FF00ADEF";

                        
                // In the AppEsteem flow the link colour is replaced. The same override value is
                // used in FixAllTrailNagModel.
                if (GlobalObjects.IsAppEsteemFlow())
                {

                    AlreadyHaveKeyForeground = "#FFE73F87";
                }
            }

            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers never see a construction
                // failure.
                GlobalObjects.AppLogger.LogException("FixAllTrailNewSubscriptionModel", ex);

            }
        }

    }
    /// <summary>
    /// Model for the fix-all nag. Its header, pro-version text and main button label depend on
    /// whether the registration has expired.
    /// </summary>
    public class FixAllTrailNagModel : cBaseWindowModel
    {
        bool _IsFixedButtonVisiable;
        public bool IsShowLinqButton
        {
            get { return _IsFixedButtonVisiable; }
            set { _IsFixedButtonVisiable = value; OnPropertyChanged("IsShowLinqButton"); }
        }

        string _Header;
        public string Header
        {
            get { return _Header; }
            set { _Header = value; OnPropertyChanged("Header"); }
        }

        string _HeaderText1;
        public string HeaderText1
        {
            get { return _HeaderText1; }
            set { _HeaderText1 = value; OnPropertyChanged("HeaderText1"); }
        }

        string _HeaderText2;
        public string HeaderText2
        {
            get { return _HeaderText2; }
            set { _HeaderText2 = value; OnPropertyChanged("HeaderText2"); }
        }

        string _HeaderText3;
        public string HeaderText3
        {
            get { return _HeaderText3; }
            set { _HeaderText3 = value; OnPropertyChanged("HeaderText3"); }
        }

        string _HeaderDesc;
        public string HeaderDesc
        {
            get { return _HeaderDesc; }
            set { _HeaderDesc = value; OnPropertyChanged("HeaderDesc"); }
        }

        string _FreeVersionText;
        public string FreeVersionText
        {
            get { return _FreeVersionText; }
            set { _FreeVersionText = value; OnPropertyChanged("FreeVersionText"); }
        }

        string _ProVersionText;
        public string ProVersionText
        {
            get { return _ProVersionText; }
            set { _ProVersionText = value; OnPropertyChanged("ProVersionText"); }
        }

        string _Point1Text;
        public string Point1Text
        {
            get { return _Point1Text; }
            set { _Point1Text = value; OnPropertyChanged("Point1Text"); }
        }
        string _Point2Text;
        public string Point2Text
        {
            get { return _Point2Text; }
            set { _Point2Text = value; OnPropertyChanged("Point2Text"); }
        }
        string _Point3Text;
        public string Point3Text
        {
            get { return _Point3Text; }
            set { _Point3Text = value; OnPropertyChanged("Point3Text"); }
        }

        string _Point4Text;
        public string Point4Text
        {
            get { return _Point4Text; }
            set { _Point4Text = value; OnPropertyChanged("Point4Text"); }
        }
        string _Point5Text;
        public string Point5Text
        {
            get { return _Point5Text; }
            set { _Point5Text = value; OnPropertyChanged("Point5Text"); }
        }

        string _AlreadyHaveKey;
        public string AlreadyHaveKey
        {
            get { return _AlreadyHaveKey; }
            set { _AlreadyHaveKey = value; OnPropertyChanged("AlreadyHaveKey"); }
        }

        string _FixAll;
        public string FixAll
        {
            get { return _FixAll; }
            set { _FixAll = value; OnPropertyChanged("FixAll"); }
        }

        string _CleanManually;
        public string CleanManually
        {
            get { return _CleanManually; }
            set { _CleanManually = value; OnPropertyChanged("CleanManually"); }
        }
        /// <summary>
        /// The constructor never assigns this property, so it stays null unless set from outside.
        /// </summary>
        string _BackToResultForeground;
        public string BackToResultForeground
        {
            get { return _BackToResultForeground; }
            set { _BackToResultForeground = value; OnPropertyChanged("BackToResultForeground"); }
        }

        string _AlreadyHaveKeyForeground;
        public string AlreadyHaveKeyForeground
        {
            get { return _AlreadyHaveKeyForeground; }
            set { _AlreadyHaveKeyForeground = value; OnPropertyChanged("AlreadyHaveKeyForeground"); }
        }

        

        /// <summary>
        /// The constructor reads GlobalObjects.LicManager.regDetails.IsExprired three separate
        /// times. If that value changed mid-construction, the header, pro text and button label
        /// could disagree.
        /// </summary>
        public FixAllTrailNagModel()
        {
            try
            {
                IsShowLinqButton = false;
                // An expired registration gets the "FixAllHeaderExpired" header. Otherwise
                // "FixAllHeader" is used.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    Header = StringLoader.GetString("FixAllHeaderExpired");
                }
                else
                {
                    Header = StringLoader.GetString("FixAllHeader");
                }
                
                // HeaderDesc does not depend on expiry and is always loaded from the same key.
                HeaderDesc= StringLoader.GetString("FixAllHeaderDesc");
                
                FreeVersionText = StringLoader.GetString("FreeVersionText");
                ProVersionText = StringLoader.GetString("ProVersionText");

                // The raw discount is logged verbosely before the zero check, so a value of 0
                // still appears in the log.
                GlobalObjects.AppLogger.WriteLogVerbose("ProVersionText : " + App.oAPPDiscount.AppDiscount.ToString(), new object[0]);
                // A discount of 0 keeps the "ProVersionText" string loaded above. The
                // expiry-specific templates are consulted only for a nonzero integer discount.
                if ((int)App.oAPPDiscount.AppDiscount != 0)
                {
                    // For a nonzero discount, expiry decides which template gets the number. A
                    // discount of 40 on an expired registration formats
                    // "FixAllAfterTrialSpecialText" with 40, while an active one formats
                    // "ProVersionSpecialText" with 40.
                    if(GlobalObjects.LicManager.regDetails.IsExprired)
                    {
                        ProVersionText = string.Format(StringLoader.GetString("FixAllAfterTrialSpecialText"), (int)App.oAPPDiscount.AppDiscount);
                    }
                    else {
                        ProVersionText = string.Format(StringLoader.GetString("ProVersionSpecialText"), (int)App.oAPPDiscount.AppDiscount);
                    }
                    
                }
                Point1Text = StringLoader.GetString("FixAllPoint1");
                Point2Text = StringLoader.GetString("FixAllPoint2");
                Point3Text = StringLoader.GetString("FixAllPoint3");
                Point4Text = StringLoader.GetString("FixAllPoint4");
                Point5Text = StringLoader.GetString("FixAllPoint5");

                AlreadyHaveKey = StringLoader.GetString("AlrdyHvKey");
                // The main button text also follows expiry: "FixAndDontShow" when expired,
                // "FixAll" otherwise.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    FixAll = StringLoader.GetString("FixAndDontShow");
                } else { 
                    FixAll = StringLoader.GetString("FixAll");
                }
                CleanManually = StringLoader.GetString("CleanManually");
                // This class starts from a different default link colour than
                // FixAllTrailNagPhoneNoModel. The AppEsteem override below is the same in both.
                AlreadyHaveKeyForeground = "#FF6C69E3";

                // The override runs last, so in the AppEsteem flow it wins over the default
                // regardless of expiry.
                if (GlobalObjects.IsAppEsteemFlow())
                {

                    AlreadyHaveKeyForeground = "#FFE73F87";
                }
            }

            catch (Exception ex)
            {
                // The source string given to LogException is the same one the other class uses, so
                // entries from both constructors carry an identical tag.
                GlobalObjects.AppLogger.LogException("FixAllTrailNewSubscriptionModel", ex);

            }
        }

    }
}
