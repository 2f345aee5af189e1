/*
 * Drives GraficoXYUI through the Pixels helpers, painting the control to a bitmap and checking
 * chosen pixels, colour counts or the difference between two paintings. The control is bound to
 * CircularBuffer lists of values and points, and their own change notifications must make it
 * repaint. Settings, XAML bindings and a swapped GraficoXY are checked the same way.
 * CircularBuffer's order and notifications are checked on their own.
 */
using System;
using System.Reflection;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using Solribex.Presentation.View.Components.Graficos;
using Solribex.Presentation.View.Components.XamarinForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xunit;
using static Solribex.Tests.Pixels;

namespace Solribex.Tests
{
    public class GraficoXYUITests
    {
        /// <summary>
        /// The value line is pure blue and the point dots pure red, so exact pixel and count
        /// comparisons can find them.
        /// </summary>
        private static readonly SKColor Line = new SKColor(0, 0, 255), Dot = new SKColor(255, 0, 0);

        // At 200 x 200 the plot area runs from x 18 to 194 and y 6 to 182; y 0 lies on row 94.
        [Fact]
        public void PaintsTheBoundBuffersAndFollowsTheirChanges()
        {
            var values = new CircularBuffer<float>(50);
            var points = new CircularBuffer<Point2D>(10);
            var ui = new GraficoXYUI { Width = 50, ValuesToDrawList = values, PointsToDrawList = points };
            for (int k = 0; k < 50; k++) values.Add(0);
            points.Add(new Point2D(25, 40));
            var painted = Paint(ui);
            // Fifty zeros draw the line along row 94, the y 0 row.
            Assert.Equal(Line, painted.GetPixel(100, 94));
            // Column 106 is the middle of the plot's 18 to 194, so x 25 is half of the width of
            // 50; y 40 lies 40 rows above row 94.
            Assert.Equal(Dot, painted.GetPixel(106, 54));

            values.Add(30);
            // The buffer is only added to, not rebound, so the repaint must come from the buffer's
            // own notification.
            Assert.True(Difference(painted, Paint(ui)) > 0, "adding to the bound buffer repaints it");
            ui.ValuesToDrawList = null;
            Assert.Equal(0, Count(Paint(ui), Line));
        }

        [Fact]
        public void SettingsChangeThePaintingAndCentringFollowsTheMean()
        {
            var values = new CircularBuffer<float>(10);
            for (int k = 0; k < 10; k++) values.Add(40);
            var ui = new GraficoXYUI { Width = 10, ValuesToDrawList = values };
            Assert.Equal(Line, Paint(ui).GetPixel(100, 54));
            // Zoom 2 doubles the height: 94 − 2 × 40 = 14.
            Assert.Equal(Line, EachChangesThePainting(ui, () => ui.Zoom = 2).GetPixel(100, 14));
            var centred = EachChangesThePainting(ui, () => ui.CentralizeInMediaMode = GraficoXY.CentralizeInMediaMode.CentralizeInMedia);
            // Centred on the mean of 40, the line returns to the y 0 row.
            Assert.Equal(Line, centred.GetPixel(100, 94));
            EachChangesThePainting(ui, () => ui.Width = 20, () => ui.XAxisLabel = "tempo", () => ui.YAxisLabel = "rpm");
        }

        /// <summary>
        /// The one platform service that the XAML loader asks for: the assemblies to find types in.
        /// </summary>
        public class Assemblies : DispatchProxy
        {
            /// <summary>
            /// Only GetAssemblies is answered, with every assembly loaded in the domain; any other
            /// call throws, so a loader needing more fails plainly.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == nameof(IPlatformServices.GetAssemblies) ? AppDomain.CurrentDomain.GetAssemblies() : throw new NotSupportedException(method.Name);
        }

        [Fact]
        public void TheAxisLabelsBindFromMarkup()
        {
            // Set before LoadFromXaml so the clr-namespace in the markup can resolve to the
            // control's assembly.
            Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Assemblies>();
            var view = new ContentView().LoadFromXaml("<ContentView xmlns='http://xamarin.com/schemas/2014/forms' " +
                "xmlns:c='clr-namespace:Solribex.Presentation.View.Components.XamarinForms;assembly=Solribex.Presentation.View.Components.XamarinForms'>" +
                "<c:GraficoXYUI XAxisLabel='{Binding X}' YAxisLabel='{Binding Y}'/></ContentView>");
            var ui = (GraficoXYUI)view.Content;
            var unbound = Paint(ui);
            // Setting the context after the first painting pushes X and Y into the two label
            // properties.
            view.BindingContext = new { X = "tempo", Y = "rpm" };
            Assert.Equal(("tempo", "rpm"), (ui.XAxisLabel, ui.YAxisLabel));
            Assert.True(Difference(unbound, Paint(ui)) > 0, "the chart shows the bound labels");
        }

        [Fact]
        public void CircularBufferKeepsTheNewestInOrderAndTellsEveryChange()
        {
            var buffer = new CircularBuffer<int>(3);
            int changes = 0;
            buffer.PropertyChanged += (sender, e) => changes++;
            buffer.Add(1);
            buffer.Add(2);
            Assert.Equal(new[] { 1, 2 }, buffer);
            for (int k = 3; k <= 5; k++) buffer.Add(k);
            // After five adds to a capacity of 3, the values 1 and 2 are gone and the rest stay
            // oldest first.
            Assert.Equal(new[] { 3, 4, 5 }, buffer);
            Assert.Equal(3, buffer.Count);
            // One notification per Add, counting the two that overwrite.
            Assert.Equal(5, changes);
        }

        [Fact]
        public void AReplacedChartsOwnRequestsRepaintTheViewAndTheOldOnesNoLonger()
        {
            var ui = new GraficoXYUI();
            var old = ui.GraficoXY;
            int repaints = 0;
            ((SKCanvasView)ui.Content).SurfaceInvalidated += (sender, e) => repaints++;
            ui.GraficoXY = new GraficoXY(new SkiaSinglePrecisionScreenFactory(), "t", "v", 100, false);
            // Reset after the swap so only the new chart's zoom request is counted.
            repaints = 0;
            ui.GraficoXY.SetZoom(3);
            Assert.Equal(1, repaints);
            old.SetZoom(3);
            // The replaced chart's zoom adds no repaint, so the control no longer listens to it.
            Assert.Equal(1, repaints);
        }
    }
}
