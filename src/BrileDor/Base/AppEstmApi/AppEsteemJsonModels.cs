using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrileDor.Base.AppEstmApi
{
    /// <summary>
    /// Root of the certified-apps definition file (AppEsteemDefnUrl, saved to
    /// GetAppEsteemJsonPath): the list of certificates. Keys are camelCase like the other
    /// AppEsteem models; a missing key leaves the member null.
    /// </summary>
    public class AppEsteemJSON
    {
        [JsonProperty("certificates")]
        public List<AppEsteemCertified> Certificates { set; get; }
    }

    /// <summary>
    /// Root of the deceptor list file (AppEsteemDecepterUrl, saved to
    /// GetAppEsteemDecepterJsonPath): the list of deceptor schemes.
    /// </summary>
    public class AppEsteemDecepterJSON
    {
        [JsonProperty("schemes")]
        public List<AppEsteemDeceptor> Schemes { set; get; }
    }

    /// <summary>
    /// One certified app: Confid "1" means the certificate is in force, and FileLocation lists
    /// the files it covers.
    /// </summary>
    public class AppEsteemCertified
    {
        [JsonProperty("confid")]
        public string Confid { set; get; }

        [JsonProperty("fileLocation")]
        public List<AppEsteemFileInfo> FileLocation { set; get; }
    }

    /// <summary>
    /// One deceptor scheme and the files it covers; a scheme whose isTalSource is "no" is left
    /// out of the deceptor list.
    /// </summary>
    public class AppEsteemDeceptor
    {
        [JsonProperty("isTalSource")]
        public string TalSource { set; get; }

        [JsonProperty("fileLocation")]
        public List<AppEsteemFileInfo> FileLocation { set; get; }

        public string IsTalSource()
        {
            return TalSource;
        }
    }

    /// <summary>
    /// One file of a certified app or deceptor: the version-info names, the signing certificate's
    /// issuer and subject, the file path (environment variables allowed) and its MD5.
    /// </summary>
    public class AppEsteemFileInfo
    {
        [JsonProperty("productName")]
        public string ProductName { set; get; }

        [JsonProperty("companyName")]
        public string CompanyName { set; get; }

        [JsonProperty("issuedBy")]
        public string IssuedBy { set; get; }

        [JsonProperty("issuedTo")]
        public string IssuedTo { set; get; }

        [JsonProperty("fileName")]
        public string FileName { set; get; }

        [JsonProperty("md5Hash")]
        public string MD5Hash { set; get; }
    }

    /// <summary>
    /// The "containsInfo" block of a file check answer (FileCheckResult, FileDeceptorResult).
    /// Nothing reads its content, so it declares no keys.
    /// </summary>
    public class AppEsteemContainsInfo
    {
    }
}
