/*
 * Attribute holding one constructor-set string that EnumHelper.URLOf returns in place of an enum
 * member's name.
 */
using System;

namespace BrileDor.Base.Attributes
{
    internal class EnumURLAttribute : Attribute
    {
        private string _value;

        public EnumURLAttribute(string value)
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
    }
}
