/*
 * Serializable holder of three strings for a maximum size, a current size and a status. It has no
 * constructor, so each property is null until it is assigned.
 */
using System;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.ServiceProcess;
using Newtonsoft.Json;
using System.Management;
using BrileDor.Base;

namespace BrileDor.Utility
{
    [Serializable]
    public class cRegistryDetails
    {
        private string _strMaxSize;
        private string _strCurrentSize;
        private string _status;

        public string strMaxSize { get => _strMaxSize; set => _strMaxSize = value; }
        public string strCurrentSize { get => _strCurrentSize; set => _strCurrentSize = value; }
        public string status { get => _status; set => _status = value; }
    }
}
