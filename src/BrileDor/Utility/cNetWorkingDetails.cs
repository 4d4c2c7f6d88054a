/*
 * A serializable record of five string values for one network entry, each behind a plain get/set
 * property. cHardwareDetails holds these in a list, one instance per entry.
 */
using System;
namespace BrileDor.Utility
{
    [Serializable]
    public class cNetWorkingDetails
    {
        string _netConnectionId;
        string _productName;
        string _serviceName;
        string _manufacturer;
        /// <summary>
        /// Stored as free text, with no check on separators, length or case, so two equal addresses
        /// may compare unequal as strings.
        /// </summary>
        string _macAddress;
        public string NetConnectionID
        {
            get { return _netConnectionId; }
            set { _netConnectionId = value; }
        }
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }
        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }
        public string MAC_Address
        {
            get { return _macAddress; }
            set { _macAddress = value; }
        }
    }
}
