/*
 * Stores cleaning results as plain settings: total and per-area counts, the size of junk and
 * privacy data, and flags for which areas were cleaned recently. Every property except
 * IsRecentCleanAny simply reads or writes its own field. IsRecentCleanAny is computed from four of
 * the flags.
 */
using System;

namespace BrileDor.Settings
{
    /// <summary>
    /// Runtime serialization such as BinaryFormatter stores the private fields, so renaming or
    /// retyping a field changes the saved shape and affects data written earlier.
    /// </summary>
    [Serializable]
    public class cTrialCleanStats
    {
        private bool bIsTrialClean;

        public bool IsTrialClean
        {
            get { return bIsTrialClean; }
            set { bIsTrialClean = value; }
        }

        private int iCleanTotalCount;

        public int CleanTotalCount
        {
            get { return iCleanTotalCount; }
            set { iCleanTotalCount = value; }
        }

        private int iCleanSecurityCount;

        public int CleanSecurityCount
        {
            get { return iCleanSecurityCount; }
            set { iCleanSecurityCount = value; }
        }

        private int iCleanRegistryCount;

        public int CleanRegistryCount
        {
            get { return iCleanRegistryCount; }
            set { iCleanRegistryCount = value; }
        }

        private int iCleanJunkPrivacyCount;

        public int CleanJunkPrivacyCount
        {
            get { return iCleanJunkPrivacyCount; }
            set { iCleanJunkPrivacyCount = value; }
        }

        /// <summary>
        /// The size is a long, unlike the int counts, so totals above 2,147,483,647 still fit.
        /// </summary>
        private long lCleanJunkPrivacySize;

        public long CleanJunkPrivacySize
        {
            get { return lCleanJunkPrivacySize; }
            set { lCleanJunkPrivacySize = value; }
        }

        private int iCleanDriverUpdateCount;

        public int CleanDriverUpdateCount
        {
            get { return iCleanDriverUpdateCount; }
            set { iCleanDriverUpdateCount = value; }
        }

        private bool bIsRecentSecurityClean;

        public bool IsRecentSecurityClean
        {
            get { return bIsRecentSecurityClean; }
            set { bIsRecentSecurityClean = value; }
        }

        private bool bIsRecentRegistryClean;

        public bool IsRecentRegistryClean
        {
            get { return bIsRecentRegistryClean; }
            set { bIsRecentRegistryClean = value; }
        }

        private bool bIsRecentJunkPrivacyClean;

        public bool IsRecentJunkPrivacyClean
        {
            get { return bIsRecentJunkPrivacyClean; }
            set { bIsRecentJunkPrivacyClean = value; }
        }

        private bool bIsRecentDriverUpdateClean;

        public bool IsRecentDriverUpdateClean
        {
            get { return bIsRecentDriverUpdateClean; }
            set { bIsRecentDriverUpdateClean = value; }
        }

        private bool bIsRecentSecurityStatus;

        public bool IsRecentSecurity_Status
        {
            get { return bIsRecentSecurityStatus; }
            set { bIsRecentSecurityStatus = value; }
        }

        /// <summary>
        /// This is true when at least one of the four recent-clean flags is set.
        /// IsRecentSecurity_Status is not included. Having no field, the value is rebuilt on each
        /// read and is never saved. For example, with only IsRecentRegistryClean set it returns
        /// true, and with all four flags false it returns false.
        /// </summary>
        public bool IsRecentCleanAny
        {
            get
            {
                return IsRecentSecurityClean || IsRecentRegistryClean || IsRecentJunkPrivacyClean || IsRecentDriverUpdateClean;
            }
        }
    }
}
