/*
 * Gathers the state of one project run: JSON-mapped lists of samples, sources, sample files and
 * image files, plus many scalar settings, URLs and progress counters. Only the lists and the
 * public name property are visible to Json.NET. Every other value sits in a private field behind a
 * Get/Set method pair, which the serializer does not read. Callers must therefore set that scalar
 * state in memory after loading, and a JSON round trip loses it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ProjectData
{
    class ProjectState
    {
        /// <summary>
        /// Stays null until it is assigned or filled by deserialization. A JSON document without
        /// this key leaves it null, so callers must check for null before iterating.
        /// </summary>
        [JsonProperty("samples")]
        public List<SampleData.Sample> Samples { get; set; }
        [JsonProperty("sources")]
        public List<BrileDor.Base.AppEstmApi.Source> Sources { get; set; }
        /// <summary>
        /// The attribute still binds to SampleFiles despite the blank line, because an attribute
        /// applies to the next declaration.
        /// </summary>
        [JsonProperty("sampleFiles")]

        public List<string> SampleFiles { get; set; }

        /// <summary>
        /// The element type is object, so Json.NET fills this list with its own token objects, such
        /// as JObject or JValue, rather than a concrete class. Consumers must cast or inspect each
        /// element, and NonDeceptorImageFiles below works the same way.
        /// </summary>
        [JsonProperty("imageFiles")]
        public List<object> ImageFiles { get; set; }
        [JsonProperty("nonDeceptorImageFiles")]
        public List<object> NonDeceptorImageFiles { get; set; }

        private string checkImages;
        public string GetCheckImages() { return checkImages; }
        public void SetCheckImages(string value) { checkImages = value; }

        private string sampleIndex;
        public string GetSampleIndex() { return sampleIndex; }
        public void SetSampleIndex(string value) { sampleIndex = value; }

        private string storeUrl;
        public string GetStoreUrl() { return storeUrl; }
        public void SetStoreUrl(string value) { storeUrl = value; }

        private string pollinVersion;
        public string GetPollinVersion() { return pollinVersion; }
        public void SetPollinVersion(string value) { pollinVersion = value; }

        private string projectName;
        /// <summary>
        /// Unlike its neighbours, this is a public property with no JsonProperty attribute. Under
        /// default Json.NET settings it is written and read under the key "name", spelled exactly
        /// as declared.
        /// </summary>
        public string name { get { return projectName; } set { projectName = value; } }

        private string projectTitle;
        public string GetProjectTitle() { return projectTitle; }
        public void SetProjectTitle(string value) { projectTitle = value; }

        private string prefix;
        public string GetPrefix() { return prefix; }
        public void SetPrefix(string value) { prefix = value; }

        private string suffix;
        public string GetSuffix() { return suffix; }
        public void SetSuffix(string value) { suffix = value; }

        private string projectRoot;
        public string GetProjectRoot() { return projectRoot; }
        public void SetProjectRoot(string value) { projectRoot = value; }

        private string resRoot;
        public string GetResRoot() { return resRoot; }
        public void SetResRoot(string value) { resRoot = value; }

        private string appIconPath;
        public string GetAppIconPath() { return appIconPath; }
        public void SetAppIconPath(string value) { appIconPath = value; }

        private string source1;
        public string GetSource1() { return source1; }
        public void SetSource1(string value) { source1 = value; }

        private string vt1Url;
        public string GetVt1Url() { return vt1Url; }
        public void SetVt1Url(string value) { vt1Url = value; }

        private string ssUrl;
        public string GetSsUrl() { return ssUrl; }
        public void SetSsUrl(string value) { ssUrl = value; }

        private string ssVerUrl;
        public string GetSsVerUrl() { return ssVerUrl; }
        public void SetSsVerUrl(string value) { ssVerUrl = value; }

        private string releaseVerUrl;
        public string GetReleaseVerUrl() { return releaseVerUrl; }
        public void SetReleaseVerUrl(string value) { releaseVerUrl = value; }

        /// <summary>
        /// Holds DateTime.MinValue until SetProcessingBeginRaw is called, so an unset start time
        /// reads as that minimum value rather than as a missing value.
        /// </summary>
        private DateTime processingBeginRaw;
        public DateTime GetProcessingBeginRaw() { return processingBeginRaw; }
        public void SetProcessingBeginRaw(DateTime value) { processingBeginRaw = value; }

        private bool ssIsReady;
        public bool GetSsIsReady() { return ssIsReady; }
        public void SetSsIsReady(bool value) { ssIsReady = value; }

        /// <summary>
        /// Kept as a string, unlike the int sequence indexes below, so any numeric conversion is up
        /// to the caller.
        /// </summary>
        private string resumeApiIndex;
        public string GetResumeApiIndex() { return resumeApiIndex; }
        public void SetResumeApiIndex(string value) { resumeApiIndex = value; }

        /// <summary>
        /// This field and the two int fields after it start at 0. Their setters store any int
        /// unchanged, including negative values or a percentage above 100, and nothing here keeps
        /// the three values in step with each other.
        /// </summary>
        private int startSeqIndex;
        public int GetStartSeqIndex() { return startSeqIndex; }
        public void SetStartSeqIndex(int value) { startSeqIndex = value; }

        private int lastReqSeqIndex;
        public int GetLastReqSeqIndex() { return lastReqSeqIndex; }
        public void SetLastReqSeqIndex(int value) { lastReqSeqIndex = value; }

        private int percentComplete;
        public int GetPercentComplete() { return percentComplete; }
        public void SetPercentComplete(int value) { percentComplete = value; }

        private string verUrl;
        public string GetVerUrl() { return verUrl; }
        public void SetVerUrl(string value) { verUrl = value; }

        private string eeUrl;
        public string GetEeUrl() { return eeUrl; }
        public void SetEeUrl(string value) { eeUrl = value; }
    }
}
