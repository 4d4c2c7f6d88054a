/*
 * Defines how one backed-up driver is stored as XML. XmlSerializer writes it as a "Driver"
 * element, and every property becomes an attribute, several under names that differ from the
 * property names. The constructor gives each field a non-null starting value, so a new instance
 * can be serialized right away.
 */
using System;
using System.Xml.Serialization;

namespace BrileDor.DriverEngine
{
    [Serializable]
    [XmlType("Driver")]
    public class BackupDriver
    {
        /// <summary>
        /// Strings start as empty rather than null, because XmlSerializer leaves out null
        /// attributes but writes empty ones, and code reading a new instance never meets null. ID
        /// is not set here and keeps the int default of 0.
        /// </summary>
        public BackupDriver()
        {
            DriverName = string.Empty;
            CatgryDesc = string.Empty;
            Provider = string.Empty;
            HardwareId = string.Empty;
            InfFile = string.Empty;
            DriverDate = string.Empty;
            DriverVersion = string.Empty;
            ClassGUID = string.Empty;
            BkpFolder = string.Empty;
            DriverKey = string.Empty;
            InstId = string.Empty;
            Index = 0;
            bDriverOutDate = false;
        }
        /// <summary>
        /// The XML names are the stored format: renaming a property is harmless, but changing a
        /// string such as "Category_Desc" or "Iid" stops previously saved files from mapping back
        /// onto these properties.
        /// </summary>
        [XmlAttribute("Name")]
        public string DriverName { get; set; }

        [XmlAttribute("Category_Desc")]
        public string CatgryDesc { get; set; }

        [XmlAttribute("Provider")]
        public string Provider { get; set; }

        [XmlAttribute("InfFile")]
        public string InfFile { get; set; }

        [XmlAttribute("HardwareId")]
        public string HardwareId { get; set; }

        [XmlAttribute("Date")]
        public string DriverDate { get; set; }

        [XmlAttribute("Version")]
        public string DriverVersion { get; set; }

        [XmlAttribute("ClassGUID")]
        public string ClassGUID { get; set; }

        [XmlAttribute("Index")]
        public int Index { get; set; }

        [XmlAttribute("BkpFolder")]
        public string BkpFolder { get; set; }

        [XmlAttribute("DriverKey")]
        public string DriverKey { get; set; }

        /// <summary>
        /// Written as "true" or "false" in the OutDate attribute.
        /// </summary>
        [XmlAttribute("OutDate")]
        public bool bDriverOutDate { get; set; }

        [XmlAttribute("Iid")]
        public string InstId { get; set; }

        /// <summary>
        /// Id (DriverId) of the backed-up driver in the scan's driver list.
        /// </summary>
        [XmlAttribute("Id")]
        public int ID { get; set; }
    }
}
