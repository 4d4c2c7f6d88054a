/*
 * Holds a deceptor-check response that Newtonsoft.Json fills from the keys in the attributes, not
 * the property names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrileDor.Base.AppEstmApi
{
    class FileDeceptorResult
    {

        /// <summary>
        /// Details zur Datei
        /// </summary>
        [JsonProperty("fileInfo")]
        public AppEsteemFileInfo FileInfo { set; get; }

        [JsonProperty("containsInfo")]
        public AppEsteemContainsInfo ContainsInfo { set; get; }

        /// <summary>
        /// No constructor creates this list, so it stays null when the response lacks the key.
        /// </summary>
        [JsonProperty("deceptors")]
        public List<AppEsteemDeceptor> Deceptors { set; get; }

        [JsonProperty("version")]
        public string Version { set; get; }

    }
}
