/*
 * Holds the paging counters of a query response, which Newtonsoft.Json maps to and from the
 * camelCase keys named in each attribute.
 */
using System;
using Newtonsoft.Json;

namespace Correlation
{
    [Serializable()]
    class QueryResult
    {
        [JsonProperty("querySatisfied")]
        public Boolean QuerySatisfied { get; set; }
        [JsonProperty("returnCount")]
        public int ReturnCount { get; set; }
        [JsonProperty("top")]
        public int Top { get; set; }
        [JsonProperty("skip")]
        public int Skip { get; set; }
        [JsonProperty("queryCount")]
        public int QueryCount { get; set; }
    }
}
