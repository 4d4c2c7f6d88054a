/*
 * Maps an enum value to strings by reflection: each method finds the enum field named by
 * value.ToString(), reads one attribute kind from it, and returns that attribute's Value. When the
 * attribute is absent, it returns the member name instead. TitleOf first falls back to
 * DescriptionOf.
 */
using System;


namespace BrileDor.Base
{
    public class EnumHelper
    {
        public static string TGenOf<T>(System.Enum value)
        {
            // The found attributes are cast to an EnumGeneralAttribute array, so T must be
            // EnumGeneralAttribute or derived from it.
            var title = (BrileDor.Base.Attributes.EnumGeneralAttribute[])value.GetType().
                GetField(value.ToString()).
                GetCustomAttributes(typeof(T), false);

            if (title.Length > 0)
            {
                return title[0].Value;
            }
            return value.ToString();
        }

        public static string GeneralOf(System.Enum value)
        {
            // value must be a single named member. For an undefined number or a flags combination,
            // ToString names no field, GetField returns null, and the call throws.
            var title = (BrileDor.Base.Attributes.EnumGeneralAttribute[])value.GetType().
                GetField(value.ToString()).
                GetCustomAttributes(typeof(BrileDor.Base.Attributes.EnumGeneralAttribute), false);

            if (title.Length > 0)
            {
                return title[0].Value;
            }
            return value.ToString();
        }

        public static string TitleOf(System.Enum value)
        {
            // Example: a member with only [EnumDescription("x")] gives "x", and one with neither
            // attribute gives its own name.
            var title = (BrileDor.Base.Attributes.EnumTitleAttribute[])value.GetType().
                GetField(value.ToString()).
                GetCustomAttributes(typeof(BrileDor.Base.Attributes.EnumTitleAttribute), false);
            
            if (title.Length > 0)
            {
                return title[0].Value;
            }
            // An enum marked only with Description (table names, cache files, string keys) is
            // read by its description.
            return DescriptionOf(value);
        }

        public static string DescriptionOf(System.Enum value)
        {
            var title = (BrileDor.Base.Attributes.EnumDescriptionAttribute[])value.GetType().
                GetField(value.ToString()).
                GetCustomAttributes(typeof(BrileDor.Base.Attributes.EnumDescriptionAttribute), false);

            if (title.Length > 0)
            {
                return title[0].Value;
            }
            return value.ToString();
        }

        public static string URLOf(System.Enum value)
        {
            var title = (BrileDor.Base.Attributes.EnumURLAttribute[])value.GetType().
                GetField(value.ToString()).
                GetCustomAttributes(typeof(BrileDor.Base.Attributes.EnumURLAttribute), false);

            if (title.Length > 0)
            {
                return title[0].Value;
            }
            return value.ToString();
        }




    }
}
