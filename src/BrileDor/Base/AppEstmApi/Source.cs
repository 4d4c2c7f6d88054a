/*
 * Describes one entry of a source list as Newtonsoft.Json reads it: how it was found, landing page
 * and direct download link with their WildChar variants, an index, a reference and IPv4 and IPv6
 * addresses, all kept as strings.
 */
using Newtonsoft.Json;

namespace BrileDor.Base.AppEstmApi
{
    //01 Schema für Sourceliste


    class Source  
    {
        [JsonProperty("howFound")]
        public string HowFound { set; get; }

        [JsonProperty("landingPage")]
        public string LandingPage { set; get; }

        [JsonProperty("directDownloadingLink")]
        public string DirectDownloadingLink { set; get; }


        [JsonProperty("landingPageWildChar")]
        public string LandingPageWildChar { set; get; }

       
        [JsonProperty("directDownloadingLinkWildChar")]
        public string DirectDownloadingLinkWildChar { set; get; }

        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("sourceIndex")]
        public string SourceIndex { set; get; }

        [JsonProperty("reference")]
        public string Reference { set; get; }

        [JsonProperty("ipv4")]
        public string Ipv4 { set; get; }

        [JsonProperty("ipv6")]
        public string Ipv6 { set; get; }
    }
}
