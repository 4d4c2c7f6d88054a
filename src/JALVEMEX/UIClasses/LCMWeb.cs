using System;
using BrileDor.Base;
using BrileDor.Utility;

namespace JALVEMEX.UIClasses
{
    /// <summary>
    /// The licence as the service sees it: the status of the stored key and the install of a new
    /// key, both asked of the licence service through ServiceManager. A key is stored as registered
    /// only when the service reports it active.
    /// </summary>
    public class LCMWeb
    {
        /// <summary>
        /// The licence details kept by the licence manager.
        /// </summary>
        public RegDetails regDetails
        {
            get { return GlobalObjects.LicManager.regDetails; }
        }

        /// <summary>
        /// Asks the service for the status of the stored key.
        /// </summary>
        public CEnumServ.ESerialStats GetActivationStatusOnline()
        {
            CEnumServ.ESerialStats eStat = CEnumServ.ESerialStats.Unknown;
            try
            {
                cRetModel oRetModel;
                CEnumServ.eRetVal eRetVal = new ServiceManager().GetActivationStatus(ePro.AppRegistrationKeyId, regDetails.ActivationKey, out oRetModel);
                eStat = GetSerialStatus(eRetVal, oRetModel);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LCMWeb.GetActivationStatusOnline", ex);
            }
            return eStat;
        }

        /// <summary>
        /// Installs sKey through the service; when the service reports the key active, the licence
        /// is stored as registered with the key, its activation date and validity.
        /// </summary>
        public CEnumServ.ESerialStats InstallActivationKeyOnline(string sKey, ePro eProductId)
        {
            CEnumServ.ESerialStats eStat = CEnumServ.ESerialStats.Unknown;
            try
            {
                cRetModel oRetModel;
                CEnumServ.eRetVal eRetVal = new ServiceManager().InstallKey(eProductId, sKey, regDetails.DaysInstalled, out oRetModel);
                eStat = GetSerialStatus(eRetVal, oRetModel);
                if (eStat == CEnumServ.ESerialStats.SerialActive || eStat == CEnumServ.ESerialStats.SerialActiveSuccess)
                {
                    RegDetails oRegDetails = regDetails;
                    oRegDetails.ActivationKey = sKey;
                    oRegDetails.RegStatus = eRegStats.Registered;
                    oRegDetails.RegisterDate = oRetModel.SerialInfo.Actdate ?? DateTime.Now;
                    oRegDetails.Validity = oRetModel.SerialInfo.ValidDays ?? 0;
                    GlobalObjects.LicManager.SetActivationDetailsFromReg(oRegDetails);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LCMWeb.InstallActivationKeyOnline", ex);
            }
            return eStat;
        }

        /// <summary>
        /// The key status in a reply; no connection when the service could not be reached, and
        /// Unknown for any other failure or a reply without details.
        /// </summary>
        private static CEnumServ.ESerialStats GetSerialStatus(CEnumServ.eRetVal eRetVal, cRetModel oRetModel)
        {
            if (eRetVal == CEnumServ.eRetVal.NoInternet)
            {
                return CEnumServ.ESerialStats.NoConnection;
            }
            if (eRetVal != CEnumServ.eRetVal.Success || oRetModel == null || oRetModel.SerialInfo == null)
            {
                return CEnumServ.ESerialStats.Unknown;
            }
            return (CEnumServ.ESerialStats)oRetModel.SerialInfo.SerialStatus;
        }
    }
}
