/*
 * Backs the cleaning progress view on top of BaseScanCleanViewModel. The constructor creates a
 * CleaningModel and resets the cleaning state. StopClean asks the user to confirm. On Yes it turns
 * off the cancel flag on the UI dispatcher and then raises eStopCleaning for subscribers to stop
 * the work.
 */
using System;
using System.Text;
using System.Windows.Input;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.Model.UC;

using BrileDor.Base;

namespace JALVEMEX.ViewModel.UC
{
    public class CleaningViewModel : BaseScanCleanViewModel
    {
        #region Variables & Properties

        /// <summary>
        /// The handler takes no arguments, so subscribers receive only the signal to stop.
        /// </summary>
        public delegate void delStopCleaning();
        public event delStopCleaning eStopCleaning;

        private CleaningModel oCleaning;
        public ICommand StopCleanCommand
        {
            get { return new DelegateCommand(this.StopClean); }
        }


        public CleaningModel oCleaningModel
        {
            get { return oCleaning; }
            set { oCleaning = value; }
        }
        #endregion

        public CleaningViewModel()
        {
            try
            {
                oCleaningModel = new CleaningModel();

                ResetStateCleanning();
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message40924782.ToLocaleString(), exp);
            }
        }

        internal void ResetStateCleanning()
        {
            try
            {
                // CurrentScanPath is set through the application dispatcher, but the model reset
                // below runs on the calling thread.
                cUIThread.UIThread(App.Current.Dispatcher, () =>
                    {
                        //Current scan path
                        CurrentScanPath = StringLoader.GetString(Resources.Message29057440);
                    });

                oCleaningModel.ResetCleanStatus();
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message32215011.ToLocaleString(), exp);
            }
        }

        private void StopClean(object b)
        {
            try
            {
                // Only a Yes result acts; any other result leaves cleaning running and the flag
                // unchanged.
                if (cDialogNotifier.InformDialog(StringLoader.GetString(Resources.Message39568109), StringLoader.GetString(Resources.Message14795645), MessageDialogType.YesNo, null) == MessageDialogResult.Yes)
                {
                    cUIThread.UIThread(App.Current.Dispatcher, () =>
                    {
                        // Turns the cancel flag off before the stop is signalled.
                        oCleaningModel.IsEnableCancelClean = false;
                    });

                    // With no subscriber, only the flag changes and nothing stops the cleaning.
                    if (eStopCleaning != null)
                        eStopCleaning();
                }
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(Resources.Message42552763.ToLocaleString(), exp);
            }
        }
    }
}
