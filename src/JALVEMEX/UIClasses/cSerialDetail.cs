/*
 * Serial details inside an activation reply, mapped from short JSON keys by Newtonsoft. Every
 * field except SerialStatus is nullable, so a key missing from the reply stays null, while a
 * missing "slst" leaves SerialStatus at 0.
 */
using Newtonsoft.Json;
using System;

namespace JALVEMEX.UIClasses
{
    [Serializable]
    public class cSerialDetail
    {
        private int _SerialStatus;
        private int? _SerialType;
        private DateTime? _ActDate;
        private int? _ValidDays;
        private int? _MachineCountAct;

        [JsonProperty("slst")]
        public int SerialStatus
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

        [JsonProperty("slty")]
        public int? SerialType
        {
            get
            {
                return this._SerialType;
            }
            set
            {
                this._SerialType = value;
            }
        }

        [JsonProperty("atd")]
        public DateTime? Actdate
        {
            get
            {
                return this._ActDate;
            }
            set
            {
                DateTime? nullable = value;
                // SpecifyKind only relabels the value as UTC without shifting it: 10:00 parsed as
                // Local is stored as 10:00 UTC, so the reply's clock time is kept as is. Null
                // passes through unchanged.
                this._ActDate = nullable.HasValue ? new DateTime?(DateTime.SpecifyKind(nullable.Value, DateTimeKind.Utc)) : value;
            }
        }

        [JsonProperty("vd")]
        public int? ValidDays
        {
            get
            {
                return this._ValidDays;
            }
            set
            {
                this._ValidDays = value;
            }
        }

        [JsonProperty("mct")]
        public int? MachineCountAct
        {
            get
            {
                return this._MachineCountAct;
            }
            set
            {
                this._MachineCountAct = value;
            }
        }
    }
}
