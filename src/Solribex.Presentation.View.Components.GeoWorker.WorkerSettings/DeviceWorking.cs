using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Solribex.Presentation.View.Components.GeoPlan;

namespace Solribex.Presentation.View.Components.GeoWorker.WorkerSettings
{
    /// <summary>
    /// A machine at work: where it is (Latitude and Longitude in degrees) and where it heads
    /// (Heading, in degrees clockwise from north), and the states of its implement's sections,
    /// counted from the left. It raises PropertyChanged under the name of each of the three that
    /// changes, and as "Section" when a section is added, removed or switched.
    /// </summary>
    public class DeviceWorking : Notifier
    {
        private double latitude, longitude, heading;

        public DeviceWorking()
        {
            Sections.CollectionChanged += Sections_CollectionChanged;
        }

        public double Latitude { get => latitude; set => MoveTo(value, longitude, heading); }
        public double Longitude { get => longitude; set => MoveTo(latitude, value, heading); }
        public double Heading { get => heading; set => MoveTo(latitude, longitude, value); }

        public ObservableCollection<Section> Sections { get; } = new ObservableCollection<Section>();

        /// <summary>
        /// Sets the position and the heading together, and only then announces those that changed,
        /// so that whoever hears of one finds the others already set.
        /// </summary>
        public void MoveTo(double latitude, double longitude, double heading)
        {
            var changed = new List<string>();
            if (latitude != this.latitude) changed.Add(nameof(Latitude));
            if (longitude != this.longitude) changed.Add(nameof(Longitude));
            if (heading != this.heading) changed.Add(nameof(Heading));
            this.latitude = latitude;
            this.longitude = longitude;
            this.heading = heading;
            changed.ForEach(OnPropertyChanged);
        }

        private void Sections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Section section in e.NewItems ?? new Section[0])
                section.PropertyChanged += Section_PropertyChanged;
            OnPropertyChanged(nameof(Section));
        }

        /// <summary>
        /// A section switched, unless it has left the machine (a cleared collection names none).
        /// </summary>
        private void Section_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Sections.Contains((Section)sender))
                OnPropertyChanged(nameof(Section));
        }
    }
}
