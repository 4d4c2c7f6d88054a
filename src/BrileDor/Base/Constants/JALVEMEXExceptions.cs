namespace BrileDor.Base
{
    /// <summary>
    /// Log labels the startup monitor writes with its exceptions (each label is its own name).
    /// </summary>
    public static class JALVEMEXExceptions
    {
        public const string CodeMetriYn = "CodeMetriYn";
        public const string AcquireStruc = "AcquireStruc";
        public const string ScopeManThir = "ScopeManThir";
        public const string RemovingError = "RemovingError";
        public const string ProblemAllocating = "ProblemAllocating";
        public const string Stats_SpyW_V1Des = "Stats_SpyW_V1Des";
        public const string MinimisingDestruction = "MinimisingDestruction";
        public const string CorruptedWork = "CorruptedWork";
        public const string MeasuringRose = "MeasuringRose";
        public const string Stats_VirusCgd = "Stats_VirusCgd";
        public const string Stats_MalwWillBBlckd = "Stats_MalwWillBBlckd";
        public const string Stats_TotProtDesGone = "Stats_TotProtDesGone";
        public const string ACompleteT = "ACompleteT";
        public const string NoWay = "NoWay";
        public const string NoDestructionAu = "NoDestructionAu";
    }
}
