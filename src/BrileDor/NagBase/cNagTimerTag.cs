/*
 * Runtime trackers for a nag entry. Each holds its order, type, target Occurrence and a
 * ShownOccurrence counter, and IsNagTypeShown reports whether the counter has reached the target.
 * The two classes differ only in the enum type of the nag kind.
 */
namespace BrileDor.NagBase
{
    public class cNagTimerTag
    {
        public int NagOrder { get; set; }

        public eNagType NagType { get; set; }

        public int Occurrence { get; set; }

        public int ShownOccurrence { get; set; }

        public bool IsValidateCount { get; set; }

        /// <summary>
        /// Example: with Occurrence 3, this is false at ShownOccurrence 2 and true at 3 or more;
        /// with Occurrence 0 it is true from the start.
        /// </summary>
        public bool IsNagTypeShown
        {
            get
            {
                return this.ShownOccurrence >= this.Occurrence;
            }
        }
    }

    public class cNagTimerTagConditional
    {
        public int NagOrder { get; set; }

        public eNagTypeConditional NagTypeOthers { get; set; }   

        public int Occurrence { get; set; }

        public int ShownOccurrence { get; set; }

        public bool IsValidateCount { get; set; }

        /// <summary>
        /// Same threshold test as cNagTimerTag.IsNagTypeShown.
        /// </summary>
        public bool IsNagTypeShown
        {
            get
            {
                return this.ShownOccurrence >= this.Occurrence;
            }
        }
    }
}
