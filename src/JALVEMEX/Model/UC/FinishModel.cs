using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Texts and restart state of the Finish screen, filled by FinishViewModel.InitData.
    /// </summary>
    public class FinishModel : BaseNotifyViewModel
    {
        public string Title { get { return _Title; } set { _Title = value; OnPropertyChanged("Title"); } }
        private string _Title;
        public string Description { get { return _Description; } set { _Description = value; OnPropertyChanged("Description"); } }
        private string _Description;
        public string TitleHeader { get { return _TitleHeader; } set { _TitleHeader = value; OnPropertyChanged("TitleHeader"); } }
        private string _TitleHeader;
        public string TitleHeaderDesc { get { return _TitleHeaderDesc; } set { _TitleHeaderDesc = value; OnPropertyChanged("TitleHeaderDesc"); } }
        private string _TitleHeaderDesc;
        public string SectionSummary { get { return _SectionSummary; } set { _SectionSummary = value; OnPropertyChanged("SectionSummary"); } }
        private string _SectionSummary;
        public string DriverUpdateStatus { get { return _DriverUpdateStatus; } set { _DriverUpdateStatus = value; OnPropertyChanged("DriverUpdateStatus"); } }
        private string _DriverUpdateStatus;
        public string MalwareCleanStatus { get { return _MalwareCleanStatus; } set { _MalwareCleanStatus = value; OnPropertyChanged("MalwareCleanStatus"); } }
        private string _MalwareCleanStatus;
        public string JunkPrivacyCleanStatus { get { return _JunkPrivacyCleanStatus; } set { _JunkPrivacyCleanStatus = value; OnPropertyChanged("JunkPrivacyCleanStatus"); } }
        private string _JunkPrivacyCleanStatus;
        public string InvalidRegistryCleanStatus { get { return _InvalidRegistryCleanStatus; } set { _InvalidRegistryCleanStatus = value; OnPropertyChanged("InvalidRegistryCleanStatus"); } }
        private string _InvalidRegistryCleanStatus;
        public string DriverUpdateText { get { return _DriverUpdateText; } set { _DriverUpdateText = value; OnPropertyChanged("DriverUpdateText"); } }
        private string _DriverUpdateText;
        public string MalwareCleanText { get { return _MalwareCleanText; } set { _MalwareCleanText = value; OnPropertyChanged("MalwareCleanText"); } }
        private string _MalwareCleanText;
        public string JunkPrivacyCleanText { get { return _JunkPrivacyCleanText; } set { _JunkPrivacyCleanText = value; OnPropertyChanged("JunkPrivacyCleanText"); } }
        private string _JunkPrivacyCleanText;
        public string InvalidRegistryCleanText { get { return _InvalidRegistryCleanText; } set { _InvalidRegistryCleanText = value; OnPropertyChanged("InvalidRegistryCleanText"); } }
        private string _InvalidRegistryCleanText;
        public string Image { get { return _Image; } set { _Image = value; OnPropertyChanged("Image"); } }
        private string _Image;
        public string Finish { get { return _Finish; } set { _Finish = value; OnPropertyChanged("Finish"); } }
        private string _Finish;
        public string Cancel { get { return _Cancel; } set { _Cancel = value; OnPropertyChanged("Cancel"); } }
        private string _Cancel;
        public string RestartTimerText { get { return _RestartTimerText; } set { _RestartTimerText = value; OnPropertyChanged("RestartTimerText"); } }
        private string _RestartTimerText;
        public bool IsRestartRequired { get { return _IsRestartRequired; } set { _IsRestartRequired = value; OnPropertyChanged("IsRestartRequired"); } }
        private bool _IsRestartRequired;
    }
}
