/*
 * Holds one app's certification record as it is read from or written to JSON through
 * Newtonsoft.Json. Each property is bound to a camelCase key by its JsonProperty attribute. The
 * class has no logic of its own: every member is a plain auto-property, so any checking or
 * conversion of these values happens wherever the object is filled or read.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;

using System.Windows.Media.Animation;
using System.Windows.Controls;

using System.Windows.Shell;
using System.Windows.Controls.Primitives;

using BrileDor.Base.AppEstmApi;
using System.Media;
using BrileDor.Base;

namespace StorePlugin
{
    /// <summary>
    /// With no access modifier, the class is internal to its assembly.
    /// </summary>
    class AppCertificationInfo
    {
        /// <summary>
        /// With default serializer settings, a key that is absent from the JSON leaves its list
        /// null rather than empty, so callers should test for null before they enumerate.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("samples")]
        public IList<SampleData.Sample> Samples { get; set; }
        [Newtonsoft.Json.JsonProperty("sources")]
        public IList<Source> Sources { get; set; }

        [Newtonsoft.Json.JsonProperty("sampleFiles")]
        public IList<String> SampleFiles { get; set; }

        [Newtonsoft.Json.JsonProperty("imageFiles")]
        public IList<String> ImageFiles { get; set; }

        /// <summary>
        /// Date-like values stay as strings here and are not parsed into date types, so any
        /// ordering or expiry check has to parse them first.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("lastUpdate")]
        public String LastUpdate { get; set; }
        [Newtonsoft.Json.JsonProperty("appID")]
        public String AppID { get; set; }
        [Newtonsoft.Json.JsonProperty("guid")]
        public String Guid { get; set; }

        [Newtonsoft.Json.JsonProperty("appVersion")]
        public String AppVersion { get; set; }
        [Newtonsoft.Json.JsonProperty("sealStatus")]
        public String SealStatus { get; set; }

        [Newtonsoft.Json.JsonProperty("vendorKey")]
        public String VendorKey { get; set; }

        [Newtonsoft.Json.JsonProperty("vendorName")]
        public String VendorName { get; set; }

        [Newtonsoft.Json.JsonProperty("appName")]
        public String AppName { get; set; }
        [Newtonsoft.Json.JsonProperty("certificationDate")]
        public String CertificationDate { get; set; }
        [Newtonsoft.Json.JsonProperty("certificationExpires")]
        public String CertificationExpires { get; set; }
        [Newtonsoft.Json.JsonProperty("firstVersionCertified")]
        public String FirstVersionCertified { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public String Type { get; set; }
        [Newtonsoft.Json.JsonProperty("category")]
        public String Category { get; set; }

        [Newtonsoft.Json.JsonProperty("targetOS")]
        public String TargetOS { get; set; }
        [Newtonsoft.Json.JsonProperty("targetBrowser")]
        public String TargetBrowser { get; set; }
        [Newtonsoft.Json.JsonProperty("targetCustomer")]
        public String TargetCustomer { get; set; }
        [Newtonsoft.Json.JsonProperty("ageAppropriate")]
        public String AgeAppropriate { get; set; }
        [Newtonsoft.Json.JsonProperty("monetization")]
        public String Monetization { get; set; }
        [Newtonsoft.Json.JsonProperty("valueProposition")]
        public String ValueProposition { get; set; }
        [Newtonsoft.Json.JsonProperty("registeredAdNetworks")]
        public String RegisteredAdNetworks { get; set; }
        [Newtonsoft.Json.JsonProperty("registeredAffiliateNetworks")]
        public String RegisteredAffiliateNetworks { get; set; }
        [Newtonsoft.Json.JsonProperty("registeredCallCenters")]
        public String RegisteredCallCenters { get; set; }
        [Newtonsoft.Json.JsonProperty("disclosureCustomerSupport")]
        public String DisclosureCustomerSupport { get; set; }
        [Newtonsoft.Json.JsonProperty("disclosureReturnPolicy")]
        public String DisclosureReturnPolicy { get; set; }
        [Newtonsoft.Json.JsonProperty("disclosureTrafficPolicy")]
        public String DisclosureTrafficPolicy { get; set; }

        /// <summary>
        /// Value-typed properties fall back to false or 0 when their key is missing, so a missing
        /// key looks the same as an explicit false or 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("notDistributed")]
        public Boolean NotDistributed { get; set; }

        [Newtonsoft.Json.JsonProperty("familyName")]
        public String FamilyName { get; set; }

        /// <summary>
        /// Counts and sort positions are plain ints with no range checks, so negative values are
        /// accepted as they come.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("numInFamily")]
        public int NumInFamily { get; set; }
        [Newtonsoft.Json.JsonProperty("numInAppID")]
        public int NumInAppID { get; set; }
        [Newtonsoft.Json.JsonProperty("sortOrder")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Typed as Object, this takes whatever JSON value appears: a primitive such as a string or
        /// number, or a JToken for nested objects and arrays.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sortstring")]
        public Object SortString { get; set; }

        /// <summary>
        /// Unlike NotDistributed, this flag is held as a string, so callers must interpret its text
        /// themselves.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isNotShownOnWebsite")]
        public String IsNotShownOnWebsite { get; set; }
    }

}
