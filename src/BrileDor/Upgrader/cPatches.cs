/*
 * Describes registry changes as XML-serializable data. cPatching holds a list of cRegPatch
 * entries, and each entry names a hive, key, value name, value data, value kind and two flags. The
 * classes only carry values. XmlSerializer maps each public property to the short element name in
 * its attribute, and the private fields are never written directly.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace BrileDor.Upgrader
{
    [Serializable]
    [System.Xml.Serialization.XmlType("PTCH")]
    public class cPatching
    {
        List<cRegPatch> _patches;

        /// <summary>
        /// LSRegPatch has no XmlElement attribute, so it is written as a wrapper element named
        /// after the property, with one RGPCH child per entry.
        /// </summary>
        public List<cRegPatch> LSRegPatch { get { return _patches; }  set { _patches = value; } }
    }

    [Serializable]
    [System.Xml.Serialization.XmlType("RGPCH")]
    public class cRegPatch
    {
        int _patchCounter;
        int _NoOfPatchTimes;
        string _sRegHive;
        string _sRegKey;
        string _sRegValueName;
        object _oRegValueData;
        RegistryValueKind _oRegistryValueKind;
        bool _isCreateNew;
        bool _is32BitView;

        [System.Xml.Serialization.XmlElement("RGId")]
        public int nRegId { get { return _patchCounter; } set { _patchCounter = value; } }

        [System.Xml.Serialization.XmlElement("RGPT")]
        public int NoOfPatchTimes { get { return _NoOfPatchTimes; } set { _NoOfPatchTimes = value; } }

        [System.Xml.Serialization.XmlElement("RGH")]
        public string sRegHive { get { return _sRegHive; } set { _sRegHive = value; } }

        [System.Xml.Serialization.XmlElement("RGK")]
        public string sRegKey { get { return _sRegKey; } set { _sRegKey = value; } }

        [System.Xml.Serialization.XmlElement("RGV")]
        public string sRegValueName { get { return _sRegValueName; } set { _sRegValueName = value; } }

        /// <summary>
        /// Declared as object, so XmlSerializer writes the runtime type of the value in an xsi:type
        /// attribute and uses it to rebuild the value on reading.
        /// </summary>
        [System.Xml.Serialization.XmlElement("RGVD")]
        public object oRegValueData { get { return _oRegValueData; } set { _oRegValueData = value; } }

        [System.Xml.Serialization.XmlElement("RGKD")]
        public RegistryValueKind oRegistryValueKind { get { return _oRegistryValueKind; } set { _oRegistryValueKind = value; } }

        [System.Xml.Serialization.XmlElement("RGCNW")]
        public bool IsCreateNew { get { return _isCreateNew; } set { _isCreateNew = value; } }

        [System.Xml.Serialization.XmlElement("RGVW")]
        public bool Is32BitView { get { return _is32BitView; } set { _is32BitView = value; } }
    }
}
