/*
 * Request body for the activation call; Newtonsoft serializes it under the public property names
 * pid, srl, mcacrc and insdt. cActManager.GetRegKeyInput fills pid from a numeric product key id,
 * srl from the serial, mcacrc from a CRC of the MAC address as a decimal string, and insdt with 1.
 */
using System;

namespace JALVEMEX.UIClasses
{
    [Serializable]
    public class cRegKeyInput
    {
        private string _pid;
        private string _Serial;
        private string _MacCrc;
        private int _InsDbCond;

        public string pid
        {
            get
            {
                return this._pid;
            }
            set
            {
                this._pid = value;
            }
        }

        public string srl
        {
            get
            {
                return this._Serial;
            }
            set
            {
                this._Serial = value;
            }
        }

        public string mcacrc
        {
            get
            {
                return this._MacCrc;
            }
            set
            {
                this._MacCrc = value;
            }
        }

        public int insdt
        {
            get
            {
                return this._InsDbCond;
            }
            set
            {
                this._InsDbCond = value;
            }
        }
    }
}
