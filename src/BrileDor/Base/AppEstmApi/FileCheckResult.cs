/*
 * Holds one file-check response as Newtonsoft.Json deserializes it; each property binds to the
 * JSON key named in its attribute, not its C# name, so renaming a property keeps the mapping.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrileDor.Base.AppEstmApi
{
    class FileCheckResult
    {

        [JsonProperty("fileInfo")]
        public AppEsteemFileInfo FileInfo { set; get; }

        [JsonProperty("containsInfo")]
        public AppEsteemContainsInfo ContainsInfo { set; get; }

        [JsonProperty("certifieds")]
        public IList<AppEsteemCertified> Certifieds { set; get; }

        [JsonProperty("deceptors")]
        public IList<AppEsteemDeceptor> Deceptors { set; get; }

        [JsonProperty("version")]
        public string Version { set; get; }
    }
}
