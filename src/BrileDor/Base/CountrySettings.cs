/*
 * Holds a country code and a country name as two settable strings.
 */
namespace BrileDor.Base
{
    public class CountrySettings
    {
        public string sCoutnryCode { get; set; }
        public string sCountryName { get; set; }
    }
}
