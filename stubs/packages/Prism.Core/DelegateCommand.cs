// Stand-in for Prism.Core: Prism.Commands.DelegateCommandBase, DelegateCommand, DelegateCommand<T> (ObservesCanExecute).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        readonly HashSet<string> _observedPropertiesExpressions = new HashSet<string>();

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Prism posts this to the SynchronizationContext captured at construction; here handlers
        /// run at once on the caller's thread.
        /// </summary>
        protected virtual void OnCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public void RaiseCanExecuteChanged() => OnCanExecuteChanged();

        void ICommand.Execute(object parameter) => Execute(parameter);

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        protected abstract void Execute(object parameter);

        protected abstract bool CanExecute(object parameter);

        // Subscribes to PropertyChanged of every object along the expression's member chain (e.g. () => Model.IsValid).
        protected internal void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
        {
            // Prism throws ArgumentException when an expression is observed twice; here a repeat
            // is ignored.
            if (!_observedPropertiesExpressions.Add(propertyExpression.ToString())) return;
            var members = new Stack<MemberExpression>();
            for (var e = propertyExpression.Body as MemberExpression; e != null; e = e.Expression as MemberExpression) members.Push(e);
            if (members.Count == 0) throw new NotSupportedException("Only property expressions are supported: " + propertyExpression);
            var root = members.Peek().Expression is ConstantExpression c ? c.Value : null;
            Observe(root, members.ToArray(), 0);
        }

        void Observe(object owner, MemberExpression[] chain, int index)
        {
            if (index >= chain.Length) return;
            var member = chain[index].Member;
            object Value() => owner == null ? null : member is PropertyInfo p ? p.GetValue(owner) : ((FieldInfo)member).GetValue(owner);
            if (owner is INotifyPropertyChanged notifier)
            {
                PropertyChangedEventHandler handler = null;
                handler = (s, e) =>
                {
                    if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != member.Name) return;
                    // Prism detaches from the replaced value; here the old object's handler stays,
                    // so its changes still raise CanExecuteChanged.
                    if (index + 1 < chain.Length) Observe(Value(), chain, index + 1);
                    RaiseCanExecuteChanged();
                };
                notifier.PropertyChanged += handler;
            }
            Observe(Value(), chain, index + 1);
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        readonly Action _executeMethod;
        Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = () => true;
        }

        public void Execute() => _executeMethod();

        public bool CanExecute() => _canExecuteMethod();

        protected override void Execute(object parameter) => Execute();

        protected override bool CanExecute(object parameter) => CanExecute();


        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecuteMethod = canExecuteExpression.Compile();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        readonly Action<T> _executeMethod;
        Func<T, bool> _canExecuteMethod;

        /// <summary>
        /// Prism throws InvalidCastException when T is a non-nullable value type; no check here.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = o => true;
        }

        public void Execute(T parameter) => _executeMethod(parameter);

        public bool CanExecute(T parameter) => _canExecuteMethod(parameter);

        protected override void Execute(object parameter) => Execute((T)parameter);

        protected override bool CanExecute(object parameter) => CanExecute((T)parameter);


        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            var canExecute = canExecuteExpression.Compile();
            _canExecuteMethod = o => canExecute();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }
}
