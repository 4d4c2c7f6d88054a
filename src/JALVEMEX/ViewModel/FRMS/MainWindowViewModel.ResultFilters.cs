/*
 * Sorts scan results into groups through yes/no tests that each take one ScanResult, so any of
 * them can serve as a filter over a result list. Each test asks oMainScanner to map the result's
 * SubCategory to either a super section or a finer main section and compares that with one enum
 * value. Most also require Cleaned to be 0, and the disk-speedup tests further require a junk or
 * privacy item to be attached. The tests keep no state of their own, so call order does not
 * matter, and b must not be null because b.SubCategory is read first.
 */
using BrileDor.Base;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region getdata

        /// <summary>
        /// Matches system-speedup results whose Cleaned flag is exactly 1, the opposite of
        /// GetClean. A Cleaned value other than 0 or 1 matches neither test, so the two together do
        /// not cover every result.
        /// </summary>
        private bool GetExtraCleanData(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.SystemSpeedup && b.Cleaned == 1;
        }

        /// <summary>
        /// Keeps system-speedup results not yet cleaned; GetPerformance and GetScGroup apply this
        /// same test.
        /// </summary>
        private bool GetClean(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.SystemSpeedup && b.Cleaned == 0;
        }

        /// <summary>
        /// No Cleaned check here, so registry-system results match whether cleaned or not.
        /// GetCountReg gives the same answer, as the next two tests match GetRegHistory and
        /// GetAddUninstall.
        /// </summary>
        private bool GetRegisrtyCount(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Reg_System;
        }

        private bool GetRegisrtyHistory(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Reg_Software_FileHistory;
        }

        private bool GetRegisrtyUninstalls(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Reg_Start_uninstall;
        }

        /// <summary>
        /// Tests at super-section level, so it takes in results from every security main section
        /// that the file-folder, startup, registry, services and browser tests below check one at a
        /// time. For example, a result mapped to Security_Startup with Cleaned 0 passes both this
        /// test and GetSecStart.
        /// </summary>
        private bool GetSecClean(ScanResult b)
        {
            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.Security && b.Cleaned == 0;
        }

        private bool GetSecFile(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Filefolder && b.Cleaned == 0;
        }

        private bool GetSecStart(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Startup && b.Cleaned == 0;
        }

        private bool GetSecRegistry(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Registry && b.Cleaned == 0;
        }

        private bool GetSecService(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Services && b.Cleaned == 0;
        }

        private bool GetSecBrowser(ScanResult b)
        {
            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Browsers && b.Cleaned == 0;
        }

        private bool GetPerformance(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.SystemSpeedup && b.Cleaned == 0;
        }

        private bool GetCountReg(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Reg_System;
        }

        private bool GetRegHistory(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Reg_Software_FileHistory;
        }

        private bool GetAddUninstall(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Reg_Start_uninstall;
        }
        private bool GetMyTools(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.Security && b.Cleaned == 0;
        }

        /// <summary>
        /// The _Strip tests repeat the per-section security tests above one for one, still
        /// requiring Cleaned to be 0.
        /// </summary>
        private bool GetSecFile_Strip(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Filefolder && b.Cleaned == 0;
        }

        private bool GetStart_Strip(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Startup && b.Cleaned == 0;
        }

        private bool GetSecurity_Strip(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Registry && b.Cleaned == 0;
        }

        private bool GetSecService_Strip(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Services && b.Cleaned == 0;
        }

        private bool GetSecBrowser_Strip(ScanResult b)
        {

            return oMainScanner.GetMainCategoryfomSubCategory(b.SubCategory) == eBaseSections.Security_Browsers && b.Cleaned == 0;
        }

        private void Update_Action_CleanView()
        {
            // The label shown here is "analyzing" even while cleaning runs. It reads through
            // _cleaningViewModel, so that reference must be set before this is called.
            _cleaningViewModel.oCleaningModel.CurrentAction = StringLoader.GetString("id_Label_Analyzing");
        }

        private bool GetCaGroup(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.Security && b.Cleaned == 0;
        }
        private bool GetEGroup(ScanResult b)
        {

            // Splits uncleaned disk-speedup results by the item attached: this one needs a junk
            // item, GetPGroup a privacy item. A result carrying both passes both tests, and one
            // carrying neither passes neither.
            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.DiskSpeedup && b.Cleaned == 0 && b.JunkFoundItem != null;
        }

        private bool GetPGroup(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.DiskSpeedup && b.Cleaned == 0 && b.PrivacyFoundItem != null;
        }
        /// <summary>
        /// Same test as GetEGroup, as GetDssGroup below matches GetPGroup.
        /// </summary>
        private bool GetDspGroup(ScanResult b)
        {
            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.DiskSpeedup && b.Cleaned == 0 && b.JunkFoundItem != null;
        }

        private bool GetDssGroup(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.DiskSpeedup && b.Cleaned == 0 && b.PrivacyFoundItem != null;
        }

        private bool GetScGroup(ScanResult b)
        {

            return oMainScanner.GetSuperCategoryfomSubCategory(b.SubCategory) == eSuperSections.SystemSpeedup && b.Cleaned == 0;
        }

        #endregion getdata
    }
}
