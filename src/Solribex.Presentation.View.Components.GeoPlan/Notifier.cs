using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solribex.Presentation.View.Components.GeoPlan
{
    /// <summary>
    /// Something whose properties keep their values here, by name, and that raises
    /// PropertyChanged when one of them takes a new value, not when it is set to the value it has.
    /// A property not yet set has its type's default value.
    /// </summary>
    public abstract class Notifier : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>([CallerMemberName] string name = null) => values.TryGetValue(name, out var value) ? (T)value : default;

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(Get<T>(name), value)) return;
            values[name] = value;
            OnPropertyChanged(name);
        }

        /// <summary>
        /// Raises PropertyChanged with the name, for a change that no Set makes.
        /// </summary>
        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
