using System;
using System.Windows.Input;
using Helper;

namespace MvvmHelper
{
    /// <summary>
    /// A command that runs an action; its name goes into the log line of each run.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> m_execute;

        public RelayCommand(Action<object> execute, string name)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            Name = name;
        }

        public string Name { get; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            LogInstance.UserInterface.Info("Command " + Name);
            m_execute(parameter);
        }
    }
}
