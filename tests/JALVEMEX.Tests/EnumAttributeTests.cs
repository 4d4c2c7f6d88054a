using BrileDor.Base;
using Xunit;

namespace JALVEMEX.Tests
{
    public class EnumAttributeTests
    {
        [Fact]
        public void TitleAndDescriptionComeFromTheShortAttributeNames()
        {
            Assert.Equal("IDS_TRIAL_VERSION", EnumHelper.TitleOf(eRegStats.Trial));
            Assert.Equal("IDS_DRIVER_DESC", EnumHelper.DescriptionOf(eBaseSections.Driver_Scan_System));
            Assert.Equal("IDS_DRIVER_SUBTITLE", EnumHelper.TitleOf(eBaseSections.Driver_Scan_System));
        }

        [Fact]
        public void TipAndActionKeysAreReadAsGeneralAndUrlTexts()
        {
            Assert.Equal("IDS_HEADER1", EnumHelper.DescriptionOf(cEnumsAll.eCustomToolTipSection.MalwareProtection));
            Assert.Equal("IDS_TIP_DESC1", EnumHelper.GeneralOf(cEnumsAll.eCustomToolTipSection.MalwareProtection));
            Assert.Equal("IDS_FIX_NOW", EnumHelper.URLOf(cEnumsAll.eCustomToolTipSection.MalwareProtection));
        }

        [Fact]
        public void AFieldWithoutTheAttributeGivesItsOwnName()
        {
            Assert.Equal("Trial", EnumHelper.DescriptionOf(eRegStats.Trial));
        }
    }
}
