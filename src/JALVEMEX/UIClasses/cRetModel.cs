/*
 * Parsed activation reply: SerialInfo comes from "SlInf", and RetCode from "ret", which stays 1
 * when absent.
 */
using System;
using Newtonsoft.Json;

namespace JALVEMEX.UIClasses
{
    [Serializable]
    public class cRetModel
    {
        [JsonProperty("SlInf")]
        public cSerialDetail SerialInfo { get; set; }
        [JsonProperty("ret")]
        public int? RetCode { get; set; } = new int? (1);
    }
}
