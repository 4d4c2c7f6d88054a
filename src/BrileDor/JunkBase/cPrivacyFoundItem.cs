using System;
using BrileDor.Base;

namespace BrileDor.JunkBase
{
    /// <summary>
    /// Serializable so privacy trace results can be stored in binary form. Renaming or retyping
    /// fields can break reading previously saved data.
    /// </summary>
    [Serializable()]
    public class cPrivacyFoundItem
    {
        /// <summary>
        /// Found count kept apart from the total item count, so a trace can report how many of its
        /// items were found.
        /// </summary>
        long totalFoundItem;
        long totalItem;
        long fileSize;
        ePrivacyTraceType traceType;
        eSubPrivacyTraceType subTraceType;
        eSubTypes subType;
        string fileDetails;
        ePathType pathType;
        string filePath;

        public long TotalFoundItem { get { return totalFoundItem; } set { totalFoundItem = value; } }
        public long TotalItem { get { return totalItem; } set { totalItem = value; } }
        public long FileSize { get { return fileSize; } set { fileSize = value; } }
        public ePrivacyTraceType TraceType { get { return traceType; } set { traceType = value; } }
        public eSubPrivacyTraceType SubTraceType { get { return subTraceType; } set { subTraceType = value; } }
        public eSubTypes SubType { get { return subType; } set { subType = value; } }
        public string FileDetails { get { return fileDetails; } set { fileDetails = value; } }
        public ePathType PathType { get { return pathType; } set { pathType = value; } }
        public string sFilePath { get { return filePath; } set { filePath = value; } }
    }
}
