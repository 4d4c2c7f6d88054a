using System;
using BrileDor.DriverEngine;

namespace BrileDor
{
    /// <summary>
    /// Device helpers the driver engine shares: the text of a device's registry property.
    /// </summary>
    public static class CoreCommonClass
    {
        #region Device properties

        public static string GetRegistryProperty(IntPtr hDeviceInfoSet, ref SetupAPIDriver.SP_DEVINFO_DATA oDeviceInfoData, SetupAPIDriver.RegPropertyType eProperty)
        {
            return DriverClassLibrary.GetDeviceRegistryProperty(hDeviceInfoSet, ref oDeviceInfoData, eProperty);
        }

        #endregion
    }
}
