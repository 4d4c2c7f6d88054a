/*
 * Carries a serial status and a return code as two settable properties, and defines the enums that
 * name serial states, key types and service return values for the activation code.
 */
using System.Runtime.Serialization;

namespace JALVEMEX.UIClasses
{
  public class CEnumServ
  {
    private CEnumServ.ESerialStats _SerialStatus;
    private CEnumServ.eRetVal _RetCode;

    [DataMember]
    public CEnumServ.ESerialStats SerialStatus
    {
      get
      {
        return this._SerialStatus;
      }
      set
      {
        this._SerialStatus = value;
      }
    }

    [DataMember]
    public CEnumServ.eRetVal RetCode
    {
      get
      {
        return this._RetCode;
      }
      set
      {
        this._RetCode = value;
      }
    }

    public enum ESerialStats
    {
      None,
      SerialActive,
      SerialActiveSuccess,
      InvalidSerial,
      ExpiredSerial,
      PCLimitExceeded,
      SerialBlkListed,
      NoConnection,
      ActiveSerialAlrdyUsed,
      Unknown,
    }

    public enum eKeyType
    {
      None,
      PaidSubscription,
      FreeSubscription,
      ExtendedSubscription,
    }

    /// <summary>
    /// Numbering starts at 1, so a new CEnumServ holds a RetCode of 0, which matches no member
    /// until it is set.
    /// </summary>
    public enum eRetVal
    {
      Success = 1,
      FailedSqlError = 2,
      FailedUnknown = 3,
      NoInternet = 4,
      KEY_NOT_EXIST = 5,
      InvalidParams = 6,
    }
  }
}
