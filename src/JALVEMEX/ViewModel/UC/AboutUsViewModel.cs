using System;
using BrileDor.Base;
using JALVEMEX.Model.UC;

namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// View model of the About page: program and database versions and the licence state.
    /// </summary>
    public class AboutUsViewModel : cBaseWindowModel
    {
        public AboutUsModel oAboutUsModel { get; set; }

        public AboutUsViewModel()
        {
            try
            {
                oAboutUsModel = new AboutUsModel();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AboutUsViewModel()", ex);
            }
        }

        /// <summary>
        /// Fills the page each time it is shown. The versions come first; the licence lines read
        /// the activation details, so without them they stay empty.
        /// </summary>
        public void LoadWebContent()
        {
            try
            {
                oAboutUsModel.Current_Version_Desc = GlobalObjects.GetApplicationVersion();
                oAboutUsModel.Database_Version = Convert.ToString(new cDataLoader().GetDatabaseVersion());
                oAboutUsModel.IsRegisterVersion = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered;
                oAboutUsModel.SubscriptionStatus = StringLoader.GetString(oAboutUsModel.IsRegisterVersion ? "Str_Registered" : "Str_CurrentTrial");
                oAboutUsModel.ValidTillDate = GlobalObjects.LicManager.regDetails.ValidTill.ToLongDateString();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AboutUsViewModel.LoadWebContent", ex);
            }
        }
    }
}
