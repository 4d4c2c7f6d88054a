using System;
using BrileDor.Base;

namespace BrileDor.JunkBase
{
    /// <summary>
    /// Serializable junk result record; it differs from the privacy record by having no file path
    /// or sub trace type. Field changes affect saved binary data.
    /// </summary>
    [Serializable()]
    public class cJunkFoundItem
    {
        long totalFoundItem;
        long totalItem;
        long fileSize;
        eJunkTraceType traceType;
        eSubTypes subType;
        string fileDetails;
        ePathType pathType;

        public long TotalFoundItem { get { return totalFoundItem; } set { totalFoundItem = value; } }
        public long TotalItem { get { return totalItem; } set { totalItem = value; } }
        public long FileSize { get { return fileSize; } set { fileSize = value; } }
        public eJunkTraceType TraceType { get { return traceType; } set { traceType = value; } }
        public eSubTypes SubType { get { return subType; } set { subType = value; } }
        public string FileDetails { get { return fileDetails; } set { fileDetails = value; } }
        public ePathType PathType { get { return pathType; } set { pathType = value; } }
    }
}
