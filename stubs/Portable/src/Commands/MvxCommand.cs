// Stand-in for MvvmCross's commands (MvvmCross.Commands.IMvxCommand, MvxCommand, MvxCommand<T>).
using System;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        bool CanExecute();
        void Execute();
        void RaiseCanExecuteChanged();
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => canExecute == null || canExecute();

        public bool CanExecute(object parameter) => CanExecute();

        /// <summary>Runs the action when CanExecute allows it.</summary>
        public void Execute()
        {
            if (CanExecute())
                execute();
        }

        public void Execute(object parameter) => Execute();

        /// <summary>
        /// The event is raised straight away on the calling thread, whereas MvvmCross can send it
        /// through its main-thread dispatcher.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A command whose parameter is cast to T; a null parameter becomes default(T).</summary>
    public class MvxCommand<T> : IMvxCommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => CanExecute(null);

        public bool CanExecute(object parameter) => canExecute == null || canExecute(Cast(parameter));

        public void Execute() => Execute(null);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute(Cast(parameter));
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// This plain cast throws on a parameter of another type, whereas MvvmCross's
        /// MvxCommand&lt;T&gt; first converts the parameter to T.
        /// </summary>
        private static T Cast(object parameter) => parameter == null ? default : (T)parameter;
    }
}
