/*
 * Data models for list and selection views. ViewDetailItem's Guid, IsSelected and Item setters
 * call OnPropertyChanged from cBaseWindowModel with the property name, so bound views can refresh.
 * Its IsRegistry and sRegLocation, and all of CountryNameModel, are plain properties that raise
 * nothing.
 */
using System;
namespace JALVEMEX.Model.Common
{
    public class ViewDetailItem : JALVEMEX.ViewModel.cBaseWindowModel
    {
        #region Private members (Variables)

        /// <summary>
        /// _Guid and _Item are public, so writing them directly skips the property-change call.
        /// </summary>
        public Guid _Guid;
        bool _IsSelected;
        public string _Item;

        #endregion

        #region Public Properties

        public Guid Guid
        {
            get { return _Guid; }
            set
            {
                this._Guid = value;
                this.OnPropertyChanged("Guid");
            }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                this._IsSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }
        public string Item
        {
            get { return _Item; }
            set
            {
                this._Item = value;
                this.OnPropertyChanged("Item");
            }
        }

        bool _IsRegistry;
        string _sRegLocation;
        /// <summary>
        /// Setting this or sRegLocation raises no notification, so a bound view won't see later
        /// changes.
        /// </summary>
        public bool IsRegistry
        {
            get { return this._IsRegistry; }
            set { this._IsRegistry = value; }
        }

        public string sRegLocation
        {
            get { return this._sRegLocation; }
            set { this._sRegLocation = value; }
        }
        #endregion
    }
    /// <summary>
    /// Plain data holder without change notification; values set after a view reads them aren't
    /// pushed to it.
    /// </summary>
    public class CountryNameModel
    {
        int _ID;
        string _CountryLogo;
        string _CountryName;

        public int ID
        {
            get { return this._ID; }
            set { this._ID = value; }
        }

        public string CountryLogo
        {
            get { return this._CountryLogo; }
            set { this._CountryLogo = value; }
        }

        public string CountryName
        {
            get { return this._CountryName; }
            set { this._CountryName = value; }
        }

        /// <summary>
        /// The culture name of the language (as LanguageSettings.sCulture_Name), by which a chosen
        /// language is matched.
        /// </summary>
        public string sCulture_Name { get; set; }
    }
}
