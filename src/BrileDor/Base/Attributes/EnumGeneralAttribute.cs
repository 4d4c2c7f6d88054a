/*
 * Attribute holding one constructor-set string that EnumHelper.GeneralOf returns in place of an
 * enum member's name.
 */
using System;

namespace BrileDor.Base.Attributes
{
    internal class EnumGeneralAttribute : Attribute
    {
        private string _value;

        public EnumGeneralAttribute(string value)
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
