namespace JALVEMEX.ViewModel
{
    /// <summary>
    /// Language keys of the manual driver update screens (upper case, as StringLoader keeps them) and
    /// the log labels of ManualDriverUpdateModel.
    /// </summary>
    public static class cConstantStrings
    {
        #region Language keys

        public const string DSDescription = "DSDESCRIPTION";
        public const string DSProcessStageStatus = "DSPROCESSSTAGESTATUS";
        public const string DSStop = "DSSTOP";
        public const string DSUpgradeToPro = "DSUPGRADETOPRO";
        public const string DSWatiForProcess = "DSWATIFORPROCESS";
        public const string Driver = "DRIVER";
        public const string FSActivateFullVersion = "FSACTIVATEFULLVERSION";
        public const string FSCancelRestart = "FSCANCELRESTART";
        public const string FSDescription = "FSDESCRIPTION";
        public const string FSProFeature1 = "FSPROFEATURE1";
        public const string FSProFeature2 = "FSPROFEATURE2";
        public const string FSProFeature3 = "FSPROFEATURE3";
        public const string FSProFeature4 = "FSPROFEATURE4";
        public const string FSProFeature5 = "FSPROFEATURE5";
        public const string FSProFeature6 = "FSPROFEATURE6";
        public const string FSProFeatureTitle = "FSPROFEATURETITLE";
        public const string FSRecomendation = "FSRECOMENDATION";
        public const string FSRestartNow = "FSRESTARTNOW";
        public const string FSTitle = "FSTITLE";
        public const string Finish = "FINISH";
        public const string ISDescription = "ISDESCRIPTION";
        public const string ISStop = "ISSTOP";
        public const string ISTitle = "ISTITLE";
        public const string ISWatiForProcess = "ISWATIFORPROCESS";
        public const string MISDescription = "MISDESCRIPTION";
        public const string MISProcessStage = "MISPROCESSSTAGE";
        public const string MISTitle = "MISTITLE";
        public const string MSAutoButtonDescription = "MSAUTOBUTTONDESCRIPTION";
        public const string MSAutoButtonRecommended = "MSAUTOBUTTONRECOMMENDED";
        public const string MSAutoButtonTitle = "MSAUTOBUTTONTITLE";
        public const string MSContinue = "MSCONTINUE";
        public const string MSDescription = "MSDESCRIPTION";
        public const string MSManualButtonDescription = "MSMANUALBUTTONDESCRIPTION";
        public const string MSManualButtonDescriptionTrialMode = "MSMANUALBUTTONDESCRIPTIONTRIALMODE";
        public const string MSManualButtonTitle = "MSMANUALBUTTONTITLE";
        public const string TitleTrialMode = "TITLETRIALMODE";
        public const string datainformationtitle = "DATAINFORMATIONTITLE";
        public const string datainformationvisable = "DATAINFORMATIONVISABLE";
        public const string datainformationvisableTrial = "DATAINFORMATIONVISABLETRIAL";
        public const string datainformationvisable_DS = "DATAINFORMATIONVISABLE_DS";
        public const string manualimportant = "MANUALIMPORTANT";
        public const string manualimportantdesp = "MANUALIMPORTANTDESP";
        public const string ms3txt1 = "MS3TXT1";
        public const string recommended = "RECOMMENDED";
        public const string updatemethoddescription = "UPDATEMETHODDESCRIPTION";
        public const string upgradetopro = "UPGRADETOPRO";
        public const string watingforinfo = "WATINGFORINFO";

        #endregion

        #region Log labels

        public const string fclManualDriverUpdateModel = "ManualDriverUpdateModel";
        public const string fclManualDriverUpdateModelUpdateDriverName = "ManualDriverUpdateModel.UpdateDriverName";

        #endregion
    }
}
