using Solribex.Presentation.View.Components.GeoPlan;

namespace Solribex.Presentation.View.Components.GeoWorker.WorkerSettings
{
    /// <summary>
    /// A section of a machine's implement, on (applying) or off; it raises PropertyChanged when
    /// switched.
    /// </summary>
    public class Section : Notifier
    {
        public bool Active { get => Get<bool>(); set => Set(value); }
    }
}
