/*
 * Reads a base service address from configuration into a static field that WebConnector also
 * reads. It then builds endpoint URLs by appending an eRESTFunctions member name to that address,
 * and hands each URL and key to a status check or an activation call. Exceptions are logged, and
 * the caller gets eRetVal.FailedUnknown with a null oRetModel.
 */
using Newtonsoft.Json;
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using System.Xml.Serialization;
using JALVEMEX.UIClasses;
using BrileDor.Base;
using BrileDor.Utility;
using static JALVEMEX.UIClasses.CEnumServ;

namespace BrileDor.Utility
{
    public class ServiceManager : cActManager
    {
        /// <summary>
        /// This field is static, so all instances and WebConnector share one value. Each
        /// construction overwrites it, and it stays empty until a config read succeeds.
        /// WebConnector's eRESTFunctions overloads build their URLs from it, so a ServiceManager
        /// must be constructed before them.
        /// </summary>
        internal static string _webAddress = "";

        public ServiceManager()
        {
            try
            {
                // If the config lookup throws, the field keeps its previous value, which is empty
                // on the first run.
                _webAddress = GlobalObjects.GetKeyFromConfig<String>(Base.GlobalObjects.Get_Kz17en("0A0D2160"));
            }
            catch (Exception eX)
            {
                GlobalObjects.AppLogger.LogException(Base.GlobalObjects.Get_Kz17en("4D5C7E6E"), eX);
            }
        }
        public eRetVal GetActivationStatus(Base.ePro ProductId, String sKey, out cRetModel oRetModel)
        {
            eRetVal eError = eRetVal.FailedUnknown;
            oRetModel = null;
            try
            {
                // The enum member's name is appended with no separator, so the configured address
                // must already end the way the endpoint path needs.
                string sServiceName = _webAddress + eRESTFunctions.FindRegStatusNew.ToString();
                eError = IsValidSerial(sServiceName, sKey, out oRetModel);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Base.GlobalObjects.Get_Kz17en("C6953B65"), ex);
            }
            return eError;
        }

        public eRetVal InstallKey(Base.ePro ProductId, String sKey, int nInstallDays, out cRetModel oRetModel)
        {
            eRetVal eError = eRetVal.FailedUnknown;
            oRetModel = null;
            try
            {
                string sServiceName = _webAddress + eRESTFunctions.SerialInstallNew.ToString();
                eError = ActivateSerial(sServiceName, sKey, out oRetModel);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Base.GlobalObjects.Get_Kz17en("1B190360"), ex);
            }
            return eError;
        }
    }
}
