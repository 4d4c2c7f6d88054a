/*
 * Holds a flat set of named values as public read-write auto-properties, with no methods, checks
 * or defaults of its own, so whatever code fills an instance and whatever code reads it share that
 * state directly.
 */
using Microsoft.Win32;

namespace BrileDor.Upgrader
{
    public class cParams
    {
        /// <summary>
        /// String properties stay null until assigned, so code reading them must handle null.
        /// </summary>
        public string Source           { get; set; }
        public string Campaign         { get; set; }
        public string Publisher        { get; set; }
        public string Medium           { get; set; }
        public string X_at             { get; set; }
        public string X_context        { get; set; }
        public string X_plt            { get; set; }
        public string X_var1           { get; set; }
        public string X_lpid           { get; set; }
        public string X_btnid          { get; set; }
        public string X_var2           { get; set; }
        public string X_var3           { get; set; }
        public string X_referurl       { get; set; }
        public string Pixel            { get; set; }
        /// <summary>
        /// Int properties start at 0 when unset, so an unassigned value looks the same as an
        /// explicit 0.
        /// </summary>
        public int ShowTutorial       { get; set; }
        public int ActivationFlow     { get; set; }
        public int PlanProdictId      { get; set; }
        public int TrialCleanFlowId   { get; set; }
        public int BundleIntallTime   { get; set; }
        public string MSclkId          { get; set; }
        public string GCLId            { get; set; }
        public int HideAfterInstallPage { get; set; }
        public int HideAfterUnInstallPage { get; set; }
        public int ShowDetectedFolderFiles { get; set; }
    }
}
