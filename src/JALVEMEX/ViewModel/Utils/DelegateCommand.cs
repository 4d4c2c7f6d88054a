using System;
using System.Windows.Input;

namespace JALVEMEX.ViewModel.Utils
{
    /// <summary>
    /// ICommand that runs an action with the command parameter; an optional predicate says
    /// whether the command can run (without one it always can).
    /// </summary>
    public class DelegateCommand : ICommand
    {
        #region Fields

        private readonly Action<object> _oExecute;
        private readonly Predicate<object> _oCanExecute;

        #endregion

        #region Constructors

        public DelegateCommand(Action<object> oExecute)
            : this(oExecute, null)
        {
        }

        public DelegateCommand(Action<object> oExecute, Predicate<object> oCanExecute)
        {
            _oExecute = oExecute;
            _oCanExecute = oCanExecute;
        }

        #endregion

        #region ICommand

        /// <summary>
        /// WPF asks again whenever the command manager suggests a requery.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object oParameter)
        {
            return _oCanExecute == null || _oCanExecute(oParameter);
        }

        public void Execute(object oParameter)
        {
            _oExecute(oParameter);
        }

        #endregion
    }
}
