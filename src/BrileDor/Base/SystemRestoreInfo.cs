/*
 * Holds one restore point's values in plain settable properties, with no checks or logic of its
 * own.
 */
namespace BrileDor.Base
{
    public class SystemRestoreInfo
    {
        public uint SequenceNumber { get; set; }
        public string sRestorePointName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nothing here keeps this text in step with dtRestorePointCreatedOn.
        /// </summary>
        public string Date { get; set; }
        public System.DateTime dtRestorePointCreatedOn { get; set; }
        public string Type { get; set; }
        public bool IsSelected { get; set; }
    }
}
