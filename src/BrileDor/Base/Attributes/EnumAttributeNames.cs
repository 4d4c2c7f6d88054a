/// <summary>
/// Title is also put on enums outside the engine's namespaces, so it stands in the global namespace.
/// </summary>
internal class TitleAttribute : BrileDor.Base.Attributes.EnumTitleAttribute
{
    public TitleAttribute(string value) : base(value) { }
}

namespace BrileDor
{
    /// <summary>
    /// The short names the enums are marked with. Each one is read back through EnumHelper by the
    /// attribute it derives from: titles by TitleOf (the description where a field has no title),
    /// descriptions and subtitles by DescriptionOf,
    /// icons, gifs and tip keys by GeneralOf, action labels by URLOf.
    /// </summary>
    internal class DescriptionAttribute : BrileDor.Base.Attributes.EnumDescriptionAttribute
    {
        public DescriptionAttribute(string value) : base(value) { }
    }

    internal class FontIconAttribute : BrileDor.Base.Attributes.EnumGeneralAttribute
    {
        public FontIconAttribute(string value) : base(value) { }
    }

    internal class CGifsAttribute : BrileDor.Base.Attributes.EnumGeneralAttribute
    {
        public CGifsAttribute(string value) : base(value) { }
    }

    internal class LicenseAgreementKeysAttribute : BrileDor.Base.Attributes.EnumGeneralAttribute
    {
        public LicenseAgreementKeysAttribute(string value) : base(value) { }
    }

    internal class cEnumKeyValuePairAttribute : BrileDor.Base.Attributes.EnumURLAttribute
    {
        public cEnumKeyValuePairAttribute(string value) : base(value) { }
    }
}

namespace BrileDor.Base
{
    internal class LocalizedTitleAttribute : BrileDor.Base.Attributes.EnumTitleAttribute
    {
        public LocalizedTitleAttribute(string value) : base(value) { }
    }

    internal class LocalizedSubtitleAttribute : BrileDor.Base.Attributes.EnumDescriptionAttribute
    {
        public LocalizedSubtitleAttribute(string value) : base(value) { }
    }
}
