using System.Collections.ObjectModel;
using Solribex.Presentation.View.Components.GeoPlan;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.GeoWorker.Types
{
    /// <summary>
    /// A group of a device controller's telemetry: its shapes, painted by Legend from their
    /// readings of the sensor numbered SensorIndex (without a legend in TelemetryLayer.PlainColor).
    /// It raises PropertyChanged when its shapes change ("Items"), or its legend or sensor.
    /// </summary>
    public class TelemetryGroup : Notifier
    {
        public TelemetryGroup()
        {
            Items.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(Items));
        }

        public ObservableCollection<TelemetryShape> Items { get; } = new ObservableCollection<TelemetryShape>();

        public LegendWithPaint Legend { get => Get<LegendWithPaint>(); set => Set(value); }

        public int SensorIndex { get => Get<int>(); set => Set(value); }
    }
}
