/*
 * Hosts an XY chart component in a Xamarin.Forms control and feeds it two data buffers plus zoom,
 * width, axis labels and centring mode through two-way bindable properties. Each property's
 * callback raises a change notification and forwards the new value to the chart through its
 * matching Set method. The chart itself is a bindable property, and assigning a new one re-applies
 * the current buffers and settings to it. For both buffers the control also subscribes to the
 * buffer's own PropertyChanged event, so edits made inside a bound buffer redraw the chart without
 * the property being reassigned. The constructor creates the first chart, which the base class
 * reaches through BareComponent.
 */
using System;
using Xamarin.Forms;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Presentation.View.Components.Graficos;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public class GraficoXYUI : XamarinComponent
    {
        /// <summary>
        /// Holds the chart itself as a bindable value so it can be swapped or bound. Its callback
        /// pushes the control's current buffers and settings onto each new chart.
        /// </summary>
        public static readonly BindableProperty GraficoXYProperty = BindableProperty.Create(
            propertyName: nameof(GraficoXY),
            returnType: typeof(Graficos.GraficoXY),
            declaringType: typeof(Graficos.GraficoXY),
            defaultValue: default(Graficos.GraficoXY),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: GraficoXYPropertyChanged);

        public Graficos.GraficoXY GraficoXY
        {
            get => (Graficos.GraficoXY)GetValue(GraficoXYProperty);
            set
            {
                // Equals(object, object) returns early when the chart is reported equal, for
                // example the same instance. Reassigning the current chart therefore neither
                // notifies nor re-applies settings.
                if (Equals(GraficoXY, value)) return;

                SetValue(GraficoXYProperty, value);
                // BareComponent returns this property, so listeners are also told that the
                // component the base class works with has changed.
                OnPropertyChanged(nameof(BareComponent));
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ValuesToDrawListProperty = BindableProperty.Create(
            propertyName: nameof(ValuesToDrawList),
            returnType: typeof(Graficos.CircularBuffer<float>),
            declaringType: typeof(Graficos.CircularBuffer<float>),
            defaultValue: default(Graficos.CircularBuffer<float>),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ValuesToDrawListPropertyChanged);

        public Graficos.CircularBuffer<float> ValuesToDrawList
        {
            get => (Graficos.CircularBuffer<float>)GetValue(ValuesToDrawListProperty);
            set
            {
                // An edit inside the same buffer never reaches this setter. It is picked up
                // through the buffer's PropertyChanged subscription made in
                // ValuesToDrawListPropertyChanged.
                if (Equals(ValuesToDrawList, value)) return;

                SetValue(ValuesToDrawListProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PointsToDrawListProperty = BindableProperty.Create(
            propertyName: nameof(PointsToDrawList),
            returnType: typeof(CircularBuffer<Point2D>),
            declaringType: typeof(CircularBuffer<Point2D>),
            defaultValue: default(CircularBuffer<Point2D>),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: PointsToDrawListPropertyChanged);

        public CircularBuffer<Point2D> PointsToDrawList
        {
            get => (CircularBuffer<Point2D>)GetValue(PointsToDrawListProperty);
            set
            {
                if (Equals(PointsToDrawList, value)) return;

                SetValue(PointsToDrawListProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Default 1f, which the first chart receives when the constructor assigns GraficoXY.
        /// </summary>
        public static readonly BindableProperty ZoomProperty = BindableProperty.Create(
            propertyName: nameof(Zoom),
            returnType: typeof(float),
            declaringType: typeof(float),
            defaultValue: 1f,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ZoomPropertyChanged);

        public float Zoom
        {
            get => (float)GetValue(ZoomProperty);
            set
            {
                if (Zoom == value) return;

                SetValue(ZoomProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty XAxisLabelProperty = BindableProperty.Create(
            propertyName: "XAxisLabel",
            returnType: typeof(string),
            declaringType: typeof(string),
            defaultValue: "x",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: XAxisLabelPropertyChanged);

        public string XAxisLabel
        {
            get => (string)GetValue(XAxisLabelProperty);
            set
            {
                // Ordinal comparison is case-sensitive, so changing "x" to "X" counts as a change
                // and reaches the chart.
                if (string.Equals(XAxisLabel, value, StringComparison.Ordinal)) return;

                SetValue(XAxisLabelProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty YAxisLabelProperty = BindableProperty.Create(
            propertyName: "YAxisLabel",
            returnType: typeof(string),
            declaringType: typeof(string),
            defaultValue: "y",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: YAxisLabelPropertyChanged);

        public string YAxisLabel
        {
            get => (string)GetValue(YAxisLabelProperty);
            set
            {
                if (string.Equals(YAxisLabel, value, StringComparison.Ordinal)) return;

                SetValue(YAxisLabelProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Default 2500f, applied to the chart by SetWidth when the constructor assigns it.
        /// </summary>
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(
            propertyName: nameof(Width),
            returnType: typeof(float),
            declaringType: typeof(float),
            defaultValue: 2500f,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: WidthPropertyChanged);

        public float Width
        {
            get => (float)GetValue(WidthProperty);
            set
            {
                if (Width == value) return;

                SetValue(WidthProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to NoCentralization, which GraficoXYPropertyChanged hands to the first chart
        /// through SetCentralizePointsMode.
        /// </summary>
        public static readonly BindableProperty CentralizeInMediaModeProperty = BindableProperty.Create(
            propertyName: nameof(CentralizeInMediaMode),
            returnType: typeof(Solribex.Presentation.View.Components.Graficos.GraficoXY.CentralizeInMediaMode),
            declaringType: typeof(GraficoXYUI),
            defaultValue: Graficos.GraficoXY.CentralizeInMediaMode.NoCentralization,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: CentralizeInMediaModePropertyChanged);

        public Graficos.GraficoXY.CentralizeInMediaMode CentralizeInMediaMode
        {
            get => (Graficos.GraficoXY.CentralizeInMediaMode)GetValue(CentralizeInMediaModeProperty);
            set
            {
                if (CentralizeInMediaMode == value) return;

                SetValue(CentralizeInMediaModeProperty, value);
                OnPropertyChanged();
            }
        }

        //constructor

        public GraficoXYUI() : base(useOpenGl: false)
        {
            // The chart is built here rather than as the property default, so each control gets
            // its own instance; setting it also runs GraficoXYPropertyChanged, which hands it the
            // properties' labels, zoom, width and centring.
            GraficoXY = new Graficos.GraficoXY(
                new SkiaSinglePrecisionScreenFactory(),
                "X", "Y",
                2500,
                true);
        }

        /// <summary>
        /// Returns whichever chart is currently set, so assigning GraficoXY changes what the base
        /// class works with. The setter announces this under the name BareComponent.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent => GraficoXY;

        //privates

        private static void GraficoXYPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The notification below is raised here as well as in the setter because a binding or
            // SetValue can change the value without going through the setter.
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            graficoUI.OnPropertyChanged(nameof(GraficoXY));

            // When the chart is changed to null there is nothing to configure, so only the
            // notification is sent.
            if (graficoUI.GraficoXY is null) return;

            // A replacement chart is handed the bound buffers and settings, so it does not start
            // empty or with its own labels, zoom, width and centring.
            if (graficoUI.ValuesToDrawList is not null)
                graficoUI.GraficoXY.SetAndDrawValuesList(graficoUI.ValuesToDrawList);
            graficoUI.GraficoXY.SetAndDrawPointsList(graficoUI.PointsToDrawList);
            // The settings are copied from the control's properties after the buffers. Each Set
            // call goes to the new chart only; the chart being replaced is not touched.
            graficoUI.GraficoXY.SetZoom(graficoUI.Zoom);
            graficoUI.GraficoXY.SetWidth(graficoUI.Width);
            // During construction this replaces the chart's own "X" and "Y" with the property
            // defaults "x" and "y".
            graficoUI.GraficoXY.SetXAxisLabel(graficoUI.XAxisLabel);
            graficoUI.GraficoXY.SetYAxisLabel(graficoUI.YAxisLabel);
            graficoUI.GraficoXY.SetCentralizePointsMode(graficoUI.CentralizeInMediaMode);
        }

        private static void ZoomPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            // Example: Zoom goes from its default 1 to 2. The setter calls SetValue, this callback
            // raises Zoom, and then newValue is unboxed to 2f for SetZoom.
            graficoUI.OnPropertyChanged(nameof(Zoom));

            graficoUI.GraficoXY.SetZoom((float)newValue);
        }

        private static void WidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            graficoUI.OnPropertyChanged(nameof(Width));

            // newValue is unboxed as float, matching the property's returnType.
            graficoUI.GraficoXY.SetWidth((float)newValue);
        }

        private static void XAxisLabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            graficoUI.OnPropertyChanged(nameof(XAxisLabel));

            // The new label goes to the chart as given, whether the change came from the setter or
            // from a binding.
            graficoUI.GraficoXY.SetXAxisLabel((string)newValue);
        }

        private static void YAxisLabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            graficoUI.OnPropertyChanged(nameof(YAxisLabel));

            graficoUI.GraficoXY.SetYAxisLabel((string)newValue);
        }

        /// <summary>
        /// Delegate method for handling when , whether the property is changed, or it is the same one, however changed .
        /// </summary>
        /// <param name="bindable"/>
        /// <param name="oldValue"/>
        /// <param name="newValue"/>
        private static void ValuesToDrawListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            // Detaches from the buffer being replaced first, so edits to a buffer that is no
            // longer bound stop redrawing this chart. The old buffer also stops holding this
            // control through its event.
            if (oldValue is System.ComponentModel.INotifyPropertyChanged oldBuffer)
                oldBuffer.PropertyChanged -= graficoUI.NotifyPropertyChanged_PropertyChanged;
            graficoUI.OnPropertyChanged(nameof(ValuesToDrawList));
            // Attaches to the new buffer so edits made inside it reach
            // NotifyPropertyChanged_PropertyChanged. A buffer that does not implement
            // INotifyPropertyChanged is still drawn once below but is not tracked.
            if (newValue is System.ComponentModel.INotifyPropertyChanged newBuffer)
                newBuffer.PropertyChanged += graficoUI.NotifyPropertyChanged_PropertyChanged;

            // The subscription is made before this check, so a buffer bound while no chart is set
            // stays subscribed. GraficoXYPropertyChanged draws it once a chart is assigned.
            if (graficoUI.GraficoXY is null)
            {
                return;
            }

            graficoUI.GraficoXY.SetAndDrawValuesList((Graficos.CircularBuffer<float>)newValue);
        }

        /// <summary>
        /// Delegate method for handling when , whether the property is changed, or it is the same one, however changed .
        /// </summary>
        /// <param name="bindable"/>
        /// <param name="oldValue"/>
        /// <param name="newValue"/>
        private static void PointsToDrawListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            // This is the same detach-then-attach sequence as for the values buffer, but with the
            // points handler. Each buffer therefore drives only its own list on the chart.
            if (oldValue is System.ComponentModel.INotifyPropertyChanged oldBuffer)
                oldBuffer.PropertyChanged -= graficoUI.NotifyPropertyChangedPoints_PropertyChanged;
            graficoUI.OnPropertyChanged(nameof(PointsToDrawList));
            if (newValue is System.ComponentModel.INotifyPropertyChanged newBuffer)
                newBuffer.PropertyChanged += graficoUI.NotifyPropertyChangedPoints_PropertyChanged;

            if (graficoUI.GraficoXY is null)
            {
                return;
            }

            // The new buffer is cast to the points buffer type and handed to the chart, which sets
            // and draws it.
            graficoUI.GraficoXY.SetAndDrawPointsList((Graficos.CircularBuffer<Point2D>)newValue);
        }

        private static void CentralizeInMediaModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not GraficoXYUI graficoUI || oldValue == newValue) return;

            graficoUI.OnPropertyChanged(nameof(CentralizeInMediaMode));

            // The boxed enum is cast back to the chart's CentralizeInMediaMode type.
            graficoUI.GraficoXY.SetCentralizePointsMode((Graficos.GraficoXY.CentralizeInMediaMode)newValue);
        }

        /// <summary>
        /// Handles every PropertyChanged raised by the bound values buffer, whatever its
        /// PropertyName. It re-announces ValuesToDrawList and hands the whole buffer to the chart
        /// again rather than a single change. It reads the property instead of sender, which is the
        /// same object while the subscription is in place.
        /// </summary>
        private void NotifyPropertyChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ValuesToDrawList));

            GraficoXY.SetAndDrawValuesList(ValuesToDrawList);
        }

        /// <summary>
        /// Counterpart for the points buffer: any change inside it re-announces PointsToDrawList
        /// and redraws the full points list.
        /// </summary>
        private void NotifyPropertyChangedPoints_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(PointsToDrawList));

            GraficoXY.SetAndDrawPointsList(PointsToDrawList);
        }
    }
}
