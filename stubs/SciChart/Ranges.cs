// Plain stand-in for SciChart's ranges and ActionCommand (the library is not served here).
using System;
using System.Windows.Input;

namespace Abt.Controls.SciChart
{
    public interface IRange
    {
        IComparable Min { get; }
        IComparable Max { get; }
    }

    public class DateRange : IRange
    {
        public DateRange(DateTime min, DateTime max)
        {
            Min = min;
            Max = max;
        }

        public IComparable Min { get; private set; }
        public IComparable Max { get; private set; }
    }

    public class DoubleRange : IRange
    {
        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public IComparable Min { get; private set; }
        public IComparable Max { get; private set; }
    }

    /// <summary>A command that always can run and runs the given action.</summary>
    public class ActionCommand : ICommand
    {
        private readonly Action _execute;

        public ActionCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
