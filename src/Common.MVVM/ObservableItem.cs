using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Common.MVVM
{
    /// <summary>
    /// Base of view models and bindable records: raises PropertyChanged with the name of the
    /// property that a lambda such as () => IsChecked names.
    /// </summary>
    public abstract class ObservableItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var member = (MemberExpression)propertyExpression.Body;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(member.Member.Name));
        }
    }
}
