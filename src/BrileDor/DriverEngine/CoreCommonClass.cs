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

        /// <summary>
        /// The property as text (at most 1024 bytes are read); empty when the device has no such
        /// property.
        /// </summary>
        public static string GetRegistryProperty(IntPtr hDeviceInfoSet, ref SetupAPIDriver.SP_DEVINFO_DATA oDeviceInfoData, SetupAPIDriver.RegPropertyType eProperty)
        {
            string sValue = string.Empty;
            try
            {
                SetupAPIDriver.DATA_BUFFER oBuffer = new SetupAPIDriver.DATA_BUFFER();
                if (SetupAPIDriver.SetupDiGetDeviceRegistryProperty(hDeviceInfoSet, ref oDeviceInfoData, eProperty, IntPtr.Zero, ref oBuffer, 1024, 0))
                {
                    sValue = oBuffer.Buffer;
                }
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("CoreCommonClass.GetRegistryProperty", ex);
            }
            return sValue;
        }

        #endregion
    }
}
