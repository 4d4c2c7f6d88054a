/*
 * Base class for view models. PropertyChanged is raised by passing a delegate to
 * cUIThread.UIThread with the current application's dispatcher. CanExecute is a plain settable
 * flag that starts true. CallMainWindowEvent is an event that subclasses raise through
 * OnCallMainWindowEvent.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace JALVEMEX.ViewModel.Utils
{
    public class BaseNotifyViewModel : INotifyPropertyChanged
    {
        #region Property Notification

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it hands cUIThread.UIThread a
        /// delegate that raises PropertyChanged for sPropertyName, with this as sender.
        /// </summary>
        public void OnPropertyChanged(string sPropertyName)
        {
            if (PropertyChanged != null)
            cUIThread.UIThread(Application.Current.Dispatcher, delegate
            {
                PropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
            });
        }

        #endregion //Property Notification

        #region CanExecute Property

        private bool _bCanExecute = true;

        public bool CanExecute
        {
            get { return _bCanExecute; }
            set { _bCanExecute = value; }
        }

        #endregion //CanExecute Property

        public event EventHandler CallMainWindowEvent;
        /// <summary>
        /// Subclasses call this to pass sender and e on to CallMainWindowEvent listeners. An
        /// exception from a handler is rethrown unchanged to the caller.
        /// </summary>
        protected virtual void OnCallMainWindowEvent(object sender, EventArgs e)
        {
            try
            {
                if (CallMainWindowEvent != null)
                    CallMainWindowEvent(sender, e);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
