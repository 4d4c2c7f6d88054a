/*
 * Carries descriptive text about a store for Newtonsoft.Json to read or write. Every field,
 * including lastUpdate, stays a plain string that is never parsed or checked.
 */
using Newtonsoft.Json;

namespace DestinationData
{
    class StoreInfo
    {
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }
        [JsonProperty("lastUpdate")]
        public string LastUpdate { get; set; }
        [JsonProperty("storePrefix")]
        public string StorePrefix { get; set; }
        [JsonProperty("usageInfo")]
        public string UsageInfo { get; set; }
        [JsonProperty("website")]
        public string Website { get; set; }
        [JsonProperty("seeAlso")]
        public string SeeAlso { get; set; }
    }
}
