/*
 * Defines an attribute that attaches a constructor-set string, which EnumHelper.DescriptionOf
 * returns, plus a separately settable Description.
 */
using System;

namespace BrileDor.Base.Attributes
{
    internal class EnumDescriptionAttribute : Attribute
    {
        private string _value;

        /// <summary>
        /// Stays null unless assigned as a named argument where the attribute is applied.
        /// </summary>
        private string _description;

        public EnumDescriptionAttribute(string value)
        {
            this._value = value;
        }

        public string Value
        {
            get
            {
                return this._value;
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
    }
}
