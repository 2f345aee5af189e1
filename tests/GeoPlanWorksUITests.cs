/*
 * Drives a GeoPlanWorksUI at 200 x 200 through the pixel helpers and SKRasterRenderer touches,
 * with fields read from a polygon shapefile written in memory. The tests check that each setting
 * alters the painting, and that the view-option buttons step zoom and tilt within their limits,
 * with values outside the limits drawn at the limit. They also check that the joystick either
 * drives a simulated vehicle or pans the view, and that a replaced shape collection is followed by
 * both the control and its application. Finally they check that a shapefile loads through the
 * dialog while the control runs on its own thread context.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using NetTopologySuite.IO.Esri;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components;
using Solribex.Presentation.View.Components.GeoPlan;
using Solribex.Presentation.View.Components.GeoPlan.Data;
using Solribex.Presentation.View.Components.GeoPlan.Types;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;
using static Solribex.Tests.Shapefiles;

namespace Solribex.Tests
{
    // At 200 x 200 the panels' unit is 20 px: the view options and the shape list are 20 px
    // squares 5 px from the edges, the joystick a circle of radius 30 about (165, 165) (bottom
    // right), the implement bar a row of 20 x 10 px boxes centred on the bottom, 5 px up.
    public class GeoPlanWorksUITests
    {
        /// <summary>
        /// The shapefile bytes are written once and shared; every FieldShape call reads them back,
        /// so each call yields a new ObjectShape.
        /// </summary>
        private static readonly (byte[] Shp, byte[] Dbf) FieldFiles = Write(ShapeType.Polygon, Field);
        private static readonly SKColor Blue = new SKColor(0, 0, 255), Work = new SKColor(0, 255, 255);

        /// <summary>
        /// The field, its middle placed the degrees of longitude east of where the shapefile puts it.
        /// </summary>
        private static ObjectShape FieldShape(double east = 0)
        {
            var shape = new ObjectShape(Read(FieldFiles).Shapes[0]);
            // Position takes the latitude first and then the longitude, both in degrees taken from
            // the shape's own origin.
            shape.Position = new Position2D(shape.Origin.Latitude.Degree.Value, shape.Origin.Longitude.Degree.Value + east);
            return shape;
        }

        /// <summary>
        /// A plan showing 150 m across (4/3 px a metre) of the field and a second field 73 m east of it.
        /// </summary>
        private static GeoPlanWorksUI Plan() => new GeoPlanWorksUI
        {
            ViewWidth = 150, ViewHeight = 150, Shapes = new ObservableCollection<ObjectShape> { FieldShape(), FieldShape(0.0015) }
        };

        private static void Touch(GeoPlanWorksUI ui, float x, float y, SKTouchAction action = SKTouchAction.Pressed) => SKRasterRenderer.Touch(ui, action, x, y);

        [Fact]
        public void EverySettingChangesThePainting()
        {
            var ui = Plan();
            ui.ShowVehicles = true;
            // Each action must change the painting from the one before it; ViewMode and
            // PerspectiveValue are set in one step, so the two count as a single change.
            EachChangesThePainting(ui,
                () => ui.MultiShape = true, () => ui.DrawSquareGrid = true, () => ui.DrawShapeEdges = true, () => ui.PointsToRecoverVisibleEdges = 3,
                () => ui.ViewWidth = 300, () => ui.ViewWidth = 40, () => ui.ViewHeight = 40, () => ui.VehicleDefaultWidth = 3, () => ui.VehicleDefaultHeight = 5,
                () => ui.ImplementDefaultSections = 3, () => ui.ImplementDefaultWidtht = 12, () => ui.ImplementDefaultHeight = 2,
                () => ui.ImplementDefaultColor = new Color(255, 0, 255), () => ui.ImplementDefaultType = ImplementType.Front,
                () => ui.SectionDefaultHeight = 1, () => ui.SectionDefaultWidth = 3, () => ui.SectionDefaultVerticalOffset = 0.5,
                () => ui.SectionDefaultInactiveColor = new Color(255, 0, 0), () => ui.Zoom = 6, () => ui.ZoomInMax = 4,
                () => { ui.ViewMode = ViewMode.View3D; ui.PerspectiveValue = 50; }, () => ui.PerspectiveValueMax = 30,
                () => ui.DisplayType = DisplayType.Night, () => ui.ShowViewOptions = true, () => ui.ViewOptionsPosition = ViewOptionsPosition.TopLeft,
                () => ui.ShowShapeList = true, () => ui.ShapeListPosition = ShapeListPosition.Right, () => ui.ShapeListAligment = ShapeListAligment.Bottom,
                () => ui.ShowJoystick = true, () => ui.JoystickPosition = JoystickPosition.BottomLeft, () => ui.ShowImplementBar = true,
                () => ui.ShowVehicles = false);
        }

        [Fact]
        public void ViewOptionsStepZoomAndTiltWithinTheirLimitsAndTheControlFollows()
        {
            var ui = Plan();
            ui.ShowViewOptions = true;
            ui.ViewOptionsPosition = ViewOptionsPosition.TopLeft;
            ui.ZoomOutMax = 1;
            ui.ZoomInMax = 2;
            ui.PerspectiveValueMin = 20;
            ui.PerspectiveValueMax = 50;
            ui.PerspectiveIncrement = 20;
            Paint(ui);
            // After the first paint, the zoom is 200 px over a 150 m view, which is 4/3 pixels a
            // metre.
            Assert.Equal(4 / 3.0, ui.Zoom, 9);

            // The second square of the top-left options zooms in: 4/3 rises to the ZoomInMax of 2,
            // and a second touch leaves it there.
            Touch(ui, 35, 15);
            Assert.Equal(2, ui.Zoom, 9);
            Touch(ui, 35, 15);
            Assert.Equal(2, ui.Zoom, 9);
            // The third square zooms out, and two touches end at the ZoomOutMax of 1.
            Touch(ui, 55, 15);
            Touch(ui, 55, 15);
            Assert.Equal(1, ui.Zoom, 9);

            var flat = Paint(ui);
            // The first square switches the plan to the 3D view.
            Touch(ui, 15, 15);
            Assert.Equal(ViewMode.View3D, ui.ViewMode);
            var tilted = Paint(ui);
            Assert.True(Difference(flat, tilted) > 0, "at PerspectiveValue 0 the 3D view is tilted by the minimum");
            // The fourth square raises PerspectiveValue by 20, and three touches end clamped at
            // the maximum of 50. The fifth square then lowers it by 20, to 30.
            for (int k = 0; k < 3; k++)
                Touch(ui, 75, 15);
            Assert.Equal(50, ui.PerspectiveValue);
            Touch(ui, 95, 15);
            Assert.Equal(30, ui.PerspectiveValue);

            var within = Paint(ui);
            // Values outside the limits are drawn at the limit: zoom 0.5 paints as 1, and
            // perspective 10 paints as the minimum of 20, which matches the painting made at value
            // 0.
            ui.Zoom = 0.5;
            ui.PerspectiveValue = 10;
            Assert.Equal(0, Difference(tilted, Paint(ui)));
            ui.Zoom = 1;
            ui.PerspectiveValue = 30;
            // Back in range, zoom 1 and perspective 30 repaint exactly the painting taken before.
            Assert.Equal(0, Difference(within, Paint(ui)));
        }

        [Fact]
        public void TheJoystickDrivesASimulatedVehicleOverTheGroundItsActiveSectionsWorkElsePansTheView()
        {
            // 40 m across 200 px gives 5 px a metre, so the 4 m sections are 20 px wide; the
            // active, inactive and worked states are told apart by pixel colour.
            var ui = new GeoPlanWorksUI
            {
                ViewWidth = 40, ViewHeight = 40, Shapes = new ObservableCollection<ObjectShape> { FieldShape() }, ShowVehicles = true,
                VehicleDefaultWidth = 3, VehicleDefaultHeight = 5, ImplementDefaultSections = 3, ImplementDefaultWidtht = 12, ImplementDefaultHeight = 1,
                SectionDefaultWidth = 4, SectionDefaultHeight = 1, SectionDefaultActiveColor = new Color(0, 0, 255),
                SectionDefaultInactiveColor = new Color(255, 0, 0), SectionDefaultWorkColor = new Color(0, 255, 255), ShowImplementBar = true,
                ShowJoystick = true, SimulationType = SimulationType.Vehicle, CameraView = CameraView.FollowVehicle
            };
            var start = Paint(ui);
            // No section is active at first, so nothing is blue.
            Assert.Equal(0, Count(start, Blue));
            // By the layout above, (100, 190) falls in the middle box of the three-box implement
            // bar, which spans x 90 to 110 and y 185 to 195.
            Touch(ui, 100, 190);
            var switched = Paint(ui);
            Assert.True(Count(switched, Blue) > 150, "the middle section and its box in the bar are on");

            // (165, 135) is the top of the joystick circle, 30 px above its centre. Pressing there
            // sets the vehicle moving, and the release stops it.
            Touch(ui, 165, 135);
            Assert.True(ui.GeoPlanWorks.Application.HasVehicleInMovement);
            for (int k = 0; k < 3; k++)
                Touch(ui, 165, 135, SKTouchAction.Moved);
            Touch(ui, 165, 135, SKTouchAction.Released);
            Assert.False(ui.GeoPlanWorks.Application.HasVehicleInMovement);
            var driven = Paint(ui);
            // 4 m forward at 5 px a metre: the worked strip is 20 x 20 px, and the followed vehicle stays in the middle.
            Assert.InRange(Count(driven, Work), 300, 400);
            Assert.Equal(new SKColor(255, 255, 0), driven.GetPixel(100, 100));

            // Without simulation the joystick pans the view. (195, 165) is the circle's right
            // edge, and panning takes the camera off the vehicle.
            ui.SimulationType = SimulationType.None;
            Touch(ui, 195, 165);
            Assert.Equal(CameraView.Free, ui.CameraView);
            Assert.True(Difference(driven, Paint(ui)) > 0, "the view is panned");
        }

        [Fact]
        public void ReplacedShapesEndOnTheNewCollectionWhoseChangesShow()
        {
            var ui = new GeoPlanWorksUI { ViewWidth = 150, ViewHeight = 150, ShowShapeList = true };
            var application = ui.GeoPlanWorks.Application;
            ObservableCollection<ObjectShape> a = new ObservableCollection<ObjectShape> { FieldShape() }, b = new ObservableCollection<ObjectShape>();
            // After a replacement, the control and its application must both hold the new
            // collection, not the first one.
            ui.Shapes = a;
            ui.Shapes = b;
            Assert.Same(b, ui.Shapes);
            Assert.Same(b, application.Shapes);

            var none = Paint(ui);
            var field = FieldShape();
            b.Add(field);
            var one = Paint(ui);
            Assert.True(Difference(none, one) > 10000, "an added shape shows");
            // Moving a shape that is already shown must repaint it at its new place, so the
            // control follows changes to each shape's Position.
            field.Position = new Position2D(64, -22.5995);
            Assert.True(Difference(one, Paint(ui)) > 1000, "a moved shape is placed again");
            ui.CameraView = CameraView.FollowShape;
            var followed = Paint(ui);
            // With the camera following the shape, the view moves with it, so the painting stays
            // the same.
            field.Position = new Position2D(64, -22.6);
            Assert.Equal(0, Difference(followed, Paint(ui)));

            b.Add(FieldShape(0.0015));
            // This touch selects the second shape, b[1], through the shape list.
            Touch(ui, 15, 35);
            Assert.Same(b[1], ui.GeoPlanWorks.SelectedShape);
            b.Clear();
            // Clearing the collection returns the plan to the empty painting.
            Assert.Equal(0, Difference(none, Paint(ui)));

            // Setting null reaches the application as well.
            ui.Shapes = null;
            Assert.Null(ui.Shapes);
            Assert.Null(application.Shapes);
        }

        [Fact]
        public void AShapefileLoadsThroughTheDialogOfAGeoPlanWorksSetOnTheControl()
        {
            // The control is built, painted and touched on its own thread context, as it would be
            // on a main thread.
            using var main = new ThreadContext();
            GeoPlanWorksUI ui = null;
            SKBitmap before = null, loaded = null;
            main.Send(_ =>
            {
                ui = new GeoPlanWorksUI
                {
                    GeoPlanWorks = new GeoPlanWorks(new SkiaDoublePrecisionScreenFactory(), new SkiaImageFactory(), new GivenFiles(FieldFiles.Shp, FieldFiles.Dbf)),
                    ViewWidth = 150, ViewHeight = 150, ShowShapeList = true
                };
                before = Paint(ui);
                // The touch at (15, 15) starts the shapefile load, from the GivenFiles passed to
                // GeoPlanWorks.
                Touch(ui, 15, 15);
            }, null);
            // The load ends away from the test thread, so the test polls Shapes for up to 10 s
            // before painting on the context again.
            Assert.True(SpinWait.SpinUntil(() => ui.Shapes?.Count == 1, TimeSpan.FromSeconds(10)), "timed out");
            main.Send(_ => loaded = Paint(ui), null);
            Assert.Same(ui.Shapes, ui.GeoPlanWorks.Application.Shapes);
            Assert.True(Difference(before, loaded) > 10000, "the field shows");
        }
    }
}
