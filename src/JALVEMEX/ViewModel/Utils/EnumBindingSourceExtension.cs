/*
 * XAML markup extension that returns every value of an enum type, so a list can bind to it. For a
 * Nullable<TEnum> type it returns the same values plus one extra entry at the front.
 */
using System;
using System.Windows.Markup;

namespace JALVEMEX.ViewModel.Utils
{
    public class EnumBindingSourceExtension : MarkupExtension
    {
        private Type _enumType;
        public Type EnumType
        {
            get { return this._enumType; }
            // A non-enum type throws ArgumentException, and a Nullable<T> is checked by its
            // underlying T. Null is accepted here, so a missing type is only caught when
            // ProvideValue runs.
            set
            {
                if (value != this._enumType)
                {
                    if (null != value)
                    {
                        Type enumType = Nullable.GetUnderlyingType(value) ?? value;
                        if (!enumType.IsEnum)
                            throw new ArgumentException("Type must be an Enum.");
                    }

                    this._enumType = value;
                }
            }
        }

        public EnumBindingSourceExtension() { }

        public EnumBindingSourceExtension(Type enumType)
        {
            this.EnumType = enumType;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (null == this._enumType)
                throw new InvalidOperationException("The EnumType must be specified.");

            Type actualEnumType = Nullable.GetUnderlyingType(this._enumType) ?? this._enumType;
            Array enumValues = Enum.GetValues(actualEnumType);

            // A plain enum gets its values array back as is. For a nullable enum the array built
            // below is one longer, and the values are copied from index 1. Index 0 keeps the
            // enum's zero value, so an enum with three members yields four entries.
            if (actualEnumType == this._enumType)
                return enumValues;

            Array tempArray = Array.CreateInstance(actualEnumType, enumValues.Length + 1);
            enumValues.CopyTo(tempArray, 1);
            return tempArray;
        }
    }
}
