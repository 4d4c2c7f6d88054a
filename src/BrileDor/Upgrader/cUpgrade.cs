/*
 * Describes one downloadable update as an XML-serializable record. It covers where to fetch the
 * update, where to save it, its hash, size, type, status, version and install options, plus an
 * optional country list and a nested cCapping block. Only the public properties are serialized,
 * under the element names in their attributes, and these names do not always match the property
 * names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace BrileDor.Upgrader
{
    [Serializable]
    [System.Xml.Serialization.XmlType("UPD")]
    public class cUpgrade
    {
        /// <summary>
        /// The private fields here do not share the property names: UpdateUrl and SavePath back
        /// UpgradeUrl and LocalSavePath, and IsMandatory backs the IsMandtory property.
        /// </summary>
        string UpdateUrl;
        string SavePath;
        string _Md5Hash;
        string _UpdateName;
        BrileDor.Upgrader.eUpgradeType _UpdateType;
        BrileDor.Upgrader.eDownloadStatus _Status;
        bool IsMandatory;
        bool _IsDBUpdate;
        string _UpdateVersion;
        long _FileLength;
        string _Key;
        string _ExeParam;
        bool _IsAfterInstall;
        int _DelayTime;
        bool _IsCompressed;
        bool _isScanAppEstmApi;
        List<string> _lstCCList;
        cCapping _oCapping;

        [System.Xml.Serialization.XmlElement("UpdateUrl")]
        public string UpgradeUrl { get { return UpdateUrl; } set { UpdateUrl = value; } }

        [System.Xml.Serialization.XmlElement("LocalSavePath")]
        public string LocalSavePath { get { return SavePath; } set { SavePath = value; } }

        [System.Xml.Serialization.XmlElement("Md5Hash")]
        public string Md5Hash { get { return _Md5Hash; } set { _Md5Hash = value; } }


        [System.Xml.Serialization.XmlElement("UpdateName")]
        public string UpgradeName { get { return _UpdateName; } set { _UpdateName = value; } }


        /// <summary>
        /// Enum values are written by member name, so renaming a member in eUpgradeType or
        /// eDownloadStatus makes stored documents fail to read.
        /// </summary>
        [System.Xml.Serialization.XmlElement("UpdateType")]
        public BrileDor.Upgrader.eUpgradeType UpdateType { get { return _UpdateType; } set { _UpdateType = value; } }

        [System.Xml.Serialization.XmlElement("Status")]
        public BrileDor.Upgrader.eDownloadStatus Status { get { return _Status; } set { _Status = value; } }

        /// <summary>
        /// Read and written under the element name IsMandtory, so documents must use exactly that
        /// name.
        /// </summary>
        [System.Xml.Serialization.XmlElement("IsMandtory")]
        public bool IsMandtory { get { return IsMandatory; } set { IsMandatory = value; } }

        [System.Xml.Serialization.XmlElement("IsDBUpdate")]
        public bool IsDBUpdate { get { return _IsDBUpdate; } set { _IsDBUpdate = value; } }

        [System.Xml.Serialization.XmlElement("UpdateVersion")]
        public string UpdateVersion { get { return _UpdateVersion; } set { _UpdateVersion = value; } }


        [System.Xml.Serialization.XmlElement("FileLength")]
        public long FileLength { get { return _FileLength; } set { _FileLength = value; } }

        [System.Xml.Serialization.XmlElement("Key")]
        public string Key { get { return _Key; } set { _Key = value; } }

        /// <summary>
        /// IsNullable makes a null value appear as an ExeParams element with xsi:nil set, rather
        /// than being left out.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ExeParams", IsNullable = true)]
        public string ExeParams { get { return _ExeParam; } set { _ExeParam = value; } }

        [System.Xml.Serialization.XmlElement("AfterInstall")]
        public bool IsAfterInstall { get { return _IsAfterInstall; } set { _IsAfterInstall = value; } }

        [System.Xml.Serialization.XmlElement("DelayTime")]
        public int DelayTime { get { return _DelayTime; } set { _DelayTime = value; } }

        [System.Xml.Serialization.XmlElement("IsCompressed")]
        public bool IsCompressed { get { return _IsCompressed; } set { _IsCompressed = value; } }

        [System.Xml.Serialization.XmlElement("IsScnAppEstmApi")]
        public bool IsScanAppEsteemApi { get { return _isScanAppEstmApi; } set { _isScanAppEstmApi = value; } }

        /// <summary>
        /// Each country code is written as its own CCLIST element with no wrapper, so an empty list
        /// and a null one look the same in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CCLIST")]
        public List<string> lstUpdateCountryList { get { return _lstCCList; } set { _lstCCList = value; } }

        [System.Xml.Serialization.XmlElement("CAP")]
        public cCapping oCapping { get { return _oCapping; } set { _oCapping = value; } }
      
    }
}
