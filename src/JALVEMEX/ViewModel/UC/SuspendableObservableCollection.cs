using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace JALVEMEX.ViewModel.Utils
{
    /// <summary>
    /// An ObservableCollection that can hold back its change notices while many items are added,
    /// and then tells the view once (as a reset) that the whole list changed.
    /// </summary>
    public class SuspendableObservableCollection<T> : ObservableCollection<T>
    {
        private bool bNotificationsSuspended = false;

        public void SuspendNotifications()
        {
            bNotificationsSuspended = true;
        }

        public void ResumeNotifications()
        {
            bNotificationsSuspended = false;
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!bNotificationsSuspended)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!bNotificationsSuspended)
                base.OnPropertyChanged(e);
        }
    }
}
