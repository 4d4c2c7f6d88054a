/*
 * Describes one sample file with its version strings, MD5, SHA-1 and SHA-256 digests,
 * signing-certificate details and links to a source and a store, each mapped to a JSON key. Every
 * field is a string, including sourceIndex, isInstaller and isRevoked, so any conversion to a
 * number or flag happens in the caller.
 */
using Newtonsoft.Json;

namespace SampleData
{
    class Sample
    {
        [JsonProperty("fileName")]
        public string FileName { get; set; }
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }
        [JsonProperty("productName")]
        public string ProductName { get; set; }
        [JsonProperty("productVersion")]
        public string ProductVersion { get; set; }
        [JsonProperty("fileVersion")]
        public string FileVersion { get; set; }
        /// <summary>
        /// Each digest is kept exactly as supplied, with no check of its length or letter case.
        /// </summary>
        [JsonProperty("hashMD5")]
        public string HashMd5 { get; set; }
        [JsonProperty("hashSHA1")]
        public string HashSha1 { get; set; }
        [JsonProperty("hashSHA256")]
        public string HashSha256 { get; set; }
        [JsonProperty("digitalCertThumbprint")]
        public string DigitalCertThumbprint { get; set; }
        [JsonProperty("digitalCertIssuer")]
        public string DigitalCertIssuer { get; set; }
        [JsonProperty("digitalCertIssuedTo")]
        public string DigitalCertIssuedTo { get; set; }
        [JsonProperty("sourceIndex")]
        public string SourceIndex { get; set; }
        [JsonProperty("isInstaller")]
        public string IsInstaller { get; set; }
        [JsonProperty("isRevoked")]
        public string IsRevoked { get; set; }
        [JsonProperty("storeId")]
        public string StoreId { get; set; }
    }
}
