/*
 * Plain data classes describing one product entry, with texts per language and price descriptions
 * per country, shaped for XmlSerializer through XmlType and XmlElement attributes. A
 * cActCenterItem holds lists of cActTextItem and cPriceDetail objects, and nothing here loads,
 * validates or chooses among them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrileDor.Upgrader
{
    [Serializable()]
    [XmlType("ACTitem")]
    public class cActCenterItem
    {
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        public string IconUrl { get; set; }
        public bool bShowEnglish { get; set; }
        /// <summary>
        /// XmlElement on a list drops the wrapper element, so each string is written as its own
        /// repeated IncSrc element directly inside ACTitem; ExSrc, oslist and exepaths below work
        /// the same way.
        /// </summary>
        [XmlElement("IncSrc")]
        public List<string> InclusioncSrc { get; set; }
        [XmlElement("ExSrc")]
        public List<string> ExclusionSrc { get; set; }

        [XmlElement("oslist")]
        public List<string> LsOSList { get; set; }
        
        [XmlElement("exepaths")]
        public List<string> AppExePathList { get; set; }

        public eNotifyType oNotiferType { get; set; }

        /// <summary>
        /// This list has no XmlElement, so it keeps a wrapper element named LsPriceDetails whose
        /// children are named ACTPD after cPriceDetail's XmlType; TextDetails works the same way
        /// with ACTKV children.
        /// </summary>
        public List<cPriceDetail> LsPriceDetails { get; set; }

        public string DownloadURL { get; set; }
        public string ExeParams { get; set; }
        public bool DownloadURLIsWeb { get; set; }
        public bool BuyNowUrlIsWeb { get; set; }
        public string BuyNowUrl { get; set; }

        public List<cActTextItem> TextDetails { get; set; }
        public string InstalledPath { get; set; }

        public int InstallTypeReg { get; set; }
 
        public string TrackUrl { get; set; }
        public string ProductEula { get; set; }
        public string ProductPrivacy { get; set; }
            
        public string WebsiteUrl { get; set; }
        
    }

    
    /// <summary>
    /// No property here has an XmlElement override, so renaming one changes the element name
    /// XmlSerializer reads and writes.
    /// </summary>
    [Serializable()]
    [XmlType("ACTKV")]
    public class cActTextItem
    {
        public string LangCode { get; set; }
        public string InstalledDesc { get; set; }
        public string NotInstalledDesc { get; set; }
        public string InstalledDesc2 { get; set; }
        public string NotInstalledDesc2 { get; set; }
        public string DlBtnInstalledText { get; set; }
        public string DlBtnNotInstalledText { get; set; }
        public string DlBtnInstalledUrlText { get; set; }
        public string DlBtnNotInstalledUrlText { get; set; }
    }

    [Serializable()]
    [XmlType("ACTPD")]
    public class cPriceDetail
    {
        public string SalePriceDesc { get; set; }
        public string SalePriceFoundDesc { get; set; }
        public string Langcode { get; set; }
        public string CountryCode { get; set; }
    }
}
