/*
 * Attribute holding one constructor-set string that EnumHelper.TitleOf returns in place of an enum
 * member's name.
 */
using System;

namespace BrileDor.Base.Attributes
{
    internal class EnumTitleAttribute : Attribute
    {
        private string _value;

        public EnumTitleAttribute(string value)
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
