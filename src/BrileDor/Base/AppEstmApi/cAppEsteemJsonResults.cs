/*
 * Gathers seven kinds of string values, such as product and company names, certificate fields,
 * paths and MD5 hashes, each in its own list.
 */
using System.Collections.Generic;

namespace BrileDor.Base.AppEstmApi
{
    public class cAppEsteemJsonResults
    {
        public List<string> lstProductName { get; set; }
        public List<string> lstCompanyName { get; set; }
        public List<string> lstDigitalCertIssuer { get; set; }
        public List<string> lstDigitalCertIssuedTo { get; set; }
        public List<string> lstFilepath { get; set; }
        public List<string> lstFolderPath { get; set; }
        public List<string> lstMd5Hash { get; set; }
        /// <summary>
        /// Creating every list here lets a new instance be filled with Add at once, and an unused
        /// list gives Count zero instead of a null reference.
        /// </summary>
        public cAppEsteemJsonResults()
        {
            lstProductName = new List<string>();
            lstCompanyName = new List<string>();
            lstDigitalCertIssuer = new List<string>();
            lstDigitalCertIssuedTo = new List<string>();
            lstFilepath = new List<string>();
            lstFolderPath = new List<string>();
            lstMd5Hash = new List<string>();
        }
    }
}
