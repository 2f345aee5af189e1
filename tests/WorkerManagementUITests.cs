/*
 * Checks the field plan control by painting it to bitmaps and reading their pixels. Machines must
 * move with their coordinates, switched sections must paint worked ground and answer taps on the
 * section bar, and the joystick must drive only a simulated machine. Controller telemetry must
 * show only while its collection holds the controller and its setting is on. Each test builds a
 * control through Plan, changes a property or a bound collection, repaints with Paint, then counts
 * colours with Count or compares whole images with Difference. North and East turn metres into
 * degrees so positions can be given in metres.
 */
using System;
using System.Collections.ObjectModel;
using NetTopologySuite.IO.Esri;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components;
using Solribex.Presentation.View.Components.GeoWorker.Types;
using Solribex.Presentation.View.Components.GeoWorker.WorkerSettings;
using Solribex.Presentation.View.Components.Relatorio;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;
using static Solribex.Tests.Shapefiles;

namespace Solribex.Tests
{
    // At 200 x 200 the plan shows 40 m (5 px a metre) about the middle of the field, at latitude
    // 64 and longitude -22.6; the joystick is a circle of radius 30 about (165, 165) and the
    // section bar a row of 20 x 10 px boxes centred on the bottom, 5 px up.
    public class WorkerManagementUITests
    {
        /// <summary>
        /// The polygon is written to shapefile bytes once, and each Plan reads it back into a fresh
        /// shape.
        /// </summary>
        private static readonly (byte[] Shp, byte[] Dbf) FieldFiles = Write(ShapeType.Polygon, Field);
        /// <summary>
        /// Work is the cyan of worked ground, and the section colours set in the tests match Blue,
        /// Red and Work.
        /// </summary>
        private static readonly SKColor Yellow = new SKColor(255, 255, 0), Blue = new SKColor(0, 0, 255), Red = new SKColor(255, 0, 0), Work = new SKColor(0, 255, 255);

        /// <summary>
        /// Degrees of latitude in a metre, and of longitude at 64° north.
        /// </summary>
        private static readonly double North = 180 / Math.PI / GeoProjection.EarthRadius, East = North / Math.Cos(64 * Math.PI / 180);

        /// <summary>
        /// The plan of the field with the machines (4 m by 2 m) added one by one to its bound DeviceWorkings.
        /// </summary>
        private static WorkerManagementUI Plan(params DeviceWorking[] machines)
        {
            // A 40 m view over 200 px gives the 5 px a metre the tests count on, so each machine
            // is 4 m by 2 m, or 20 by 10 px.
            var ui = new WorkerManagementUI
            {
                ViewWidth = 40, ViewHeight = 40, ShowDeviceWorkings = true, DeviceWorkingDefaultHeight = 4, DeviceWorkingDefaultWidth = 2,
                Shapes = new ObservableCollection<ShapeGraph> { new ShapeGraph(Read(FieldFiles).Shapes[0]) }, DeviceWorkings = new ObservableCollection<DeviceWorking>()
            };
            // The machines are added after the collection is assigned, so the control must pick
            // them up from the bound collection's changes rather than from its first contents.
            foreach (var machine in machines)
                ui.DeviceWorkings.Add(machine);
            return ui;
        }

        /// <summary>
        /// For example, At(10) is 10 m north of the middle, 50 px above it, so that machine paints
        /// about (100, 50).
        /// </summary>
        private static DeviceWorking At(double metresNorth) => new DeviceWorking { Latitude = 64 + metresNorth * North, Longitude = -22.6 };

        [Fact]
        public void AMachineStandsAtItsPositionAndMovesWhenItsLatitudeChanges()
        {
            var machine = At(10);
            var ui = Plan(machine);
            var north = Paint(ui);
            Assert.Equal(Yellow, north.GetPixel(100, 50));
            Assert.NotEqual(Yellow, north.GetPixel(100, 150));

            // Moving 10 m south puts the machine at y 150, and the repaint must follow this
            // property change alone.
            machine.Latitude = 64 - 10 * North;
            var south = Paint(ui);
            Assert.Equal(Yellow, south.GetPixel(100, 150));
            Assert.NotEqual(Yellow, south.GetPixel(100, 50));
            // Clearing the bound collection must take the machine off the plan.
            ui.DeviceWorkings.Clear();
            Assert.NotEqual(Yellow, Paint(ui).GetPixel(100, 150));
        }

        [Fact]
        public void ASwitchedSectionShowsAndWorksTheGroundTheMachinePassesOverFromWhereItJoined()
        {
            // The machine joins 4 m south and is then moved to latitude 64, so it passes over 4 m
            // of ground after joining.
            var machine = At(-4);
            machine.Sections.Add(new Section { Active = true });
            var ui = Plan(machine);
            // With three sections the bar has three 20 px boxes centred on x 100, spanning 70 to
            // 90, 90 to 110 and 110 to 130, between y 185 and 195.
            ui.DeviceWorkingApplyingDefaultSections = 3;
            ui.DeviceWorkingApplyingDefaultWidtht = 12;
            ui.DeviceWorkingApplyingDefaultHeight = 1;
            ui.SectionDefaultWidth = 4;
            ui.SectionDefaultHeight = 1;
            ui.SectionDefaultActiveColor = new Color(0, 0, 255);
            ui.SectionDefaultInactiveColor = new Color(255, 0, 0);
            ui.SectionDefaultWorkColor = new Color(0, 255, 255);
            ui.SectionShowManagementBar = true;

            // 4 m north: a strip 4 m wide behind the left section, 20 x 20 px.
            machine.Latitude = 64;
            var moved = Paint(ui);
            // A 4 m section moving 4 m covers 20 by 20 px, or 400 px, and the range allows for
            // edge pixels.
            Assert.InRange(Count(moved, Work), 300, 500);
            int one = Count(moved, Blue);
            Assert.True(one > 100, "the left section and its box in the bar are on");

            // The point (120, 190) lies in the third box, so the tap switches on section 2 and
            // leaves section 1 off.
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 120, 190);
            Assert.True(machine.Sections[2].Active);
            Assert.False(machine.Sections[1].Active);
            // The second active section adds as much blue as the first, on the machine and in its
            // bar box.
            Assert.Equal(2 * one, Count(Paint(ui), Blue));
            machine.Sections[0].Active = false;
            Assert.Equal(one, Count(Paint(ui), Blue));
        }

        [Fact]
        public void TheMachineSettingsChangeThePainting()
        {
            var machine = At(0);
            machine.Sections.Add(new Section { Active = true });
            var ui = Plan(machine);
            // Nine changes to the control's settings or to the machine's section are passed in
            // order to EachChangesThePainting.
            EachChangesThePainting(ui,
                () => ui.DeviceWorkingDefaultHeight = 6, () => ui.DeviceWorkingDefaultWidth = 3, () => ui.DeviceWorkingApplyingDefaultSections = 2,
                () => ui.DeviceWorkingApplyingDefaultWidtht = 10, () => ui.DeviceWorkingApplyingDefaultHeight = 2,
                () => ui.DeviceWorkingApplyingDefaultWorkColor = new Color(255, 0, 255), () => machine.Sections[0].Active = false,
                () => ui.DeviceWorkingApplyingDefaultColor = new Color(255, 128, 0), () => ui.ShowDeviceWorkings = false);
        }

        [Fact]
        public void TheJoystickDrivesTheSimulatedMachineWhenTheControlSimulates()
        {
            var real = At(0);
            var simulated = new DeviceWorkingSim { Latitude = 64, Longitude = -22.6 };
            var ui = Plan(real, simulated);
            // The control is set to simulate a vehicle before the joystick is touched.
            ui.SimulationType = SimulationType.Vehicle;
            var before = Paint(ui);
            // The point (165, 135) is 30 px above the joystick's centre, the top of its circle, so
            // it is a full push north; after press and release, the simulated machine must be
            // exactly one North of latitude, 1 m, further north, to nine places.
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 165, 135);
            SKRasterRenderer.Touch(ui, SKTouchAction.Released, 165, 135);
            Assert.Equal(64 + North, simulated.Latitude, 9);
            // The real machine, standing at the same place, must stay where it was.
            Assert.Equal(64, real.Latitude);
            Assert.True(Difference(before, Paint(ui)) > 0, "the simulated machine moved");
        }

        [Fact]
        public void AControllerInTheCollectionWhenItIsBoundShowsItsTelemetryUntilItIsRemoved()
        {
            var ui = Plan();
            ui.ShowTelemetryPontual = true;
            var none = Paint(ui);
            var controller = new DeviceController();
            controller.TelemetryPontuals.Legend = LegendaAscendingCustomStrategy.ExampleLegenda0();
            // A single point at latitude 64, longitude -22.6 paints at the middle, and its reading
            // of 80 falls in the red of the example legend.
            controller.TelemetryPontuals.Items.Add(new TelemetryShape(new[] { new Position2D(64, -22.6) }, new Sensors(new float[] { 80 })));
            // Assigning a new collection replaces the control's own, and the control must then
            // follow that collection's changes.
            ui.Controllers = new ObservableCollection<DeviceController> { controller };
            Assert.True(Count(Paint(ui), Red) > 10, "the controller's dot shows");
            // Removing the controller, and later clearing the collection, must each bring back
            // exactly the empty painting.
            ui.Controllers.Remove(controller);
            Assert.Equal(0, Difference(none, Paint(ui)));
            ui.Controllers.Add(controller);
            ui.Controllers.Clear();
            Assert.Equal(0, Difference(none, Paint(ui)));
        }

        [Fact]
        public void EachTelemetryGroupOfTheFirstControllerShowsWhileItsSettingIsOn()
        {
            var ui = Plan();
            // Added to the control's own first collection, which no other control shares.
            var controller = new DeviceController();
            ui.Controllers.Add(controller);
            // A fresh control starts with an empty collection, so the collection added to above
            // belongs to this control only.
            Assert.Empty(new WorkerManagementUI().Controllers);
            // Near turns metres north and east into a position, so the dot at 5 m north and 5 m
            // east paints near (125, 75).
            Position2D Near(double metresNorth, double metresEast) => new Position2D(64 + metresNorth * North, -22.6 + metresEast * East);
            // The line runs from about (50, 150) to (75, 50), and the ring is a 10 m square
            // spanning x 100 to 150 and y 125 to 175.
            Position2D[] dot = { Near(5, 5) }, line = { Near(-10, -10), Near(10, -5) }, ring = { Near(-5, 0), Near(-5, 10), Near(-15, 10), Near(-15, 0) };
            var groups = new (TelemetryGroup Group, Action<bool> Show, Position2D[] Shape)[]
            {
                (controller.Alarms, on => ui.ShowAlarm = on, dot), (controller.AlarmsSummarized, on => ui.ShowAlarmSummarized = on, dot),
                (controller.TelemetryPontuals, on => ui.ShowTelemetryPontual = on, dot),
                (controller.TelemetryPontualsSummarized, on => ui.ShowTelemetryPontualSummarized = on, dot),
                (controller.TelemetryIntermittents, on => ui.ShowTelemetryIntemittent = on, line),
                (controller.TelemetryIntermittentsSummarized, on => ui.ShowTelemetryIntemittentSummarized = on, line),
                (controller.TelemetryContinuos, on => ui.ShowTelemetryContinuos = on, ring),
                (controller.TelemetryContinuosSummarized, on => ui.ShowTelemetryContinuosSummarized = on, ring)
            };
            // The groups are filled and hidden in turn, so earlier groups keep their items while
            // switched off, and this empty painting stays the reference for every group.
            var none = Paint(ui);
            foreach (var (group, show, shape) in groups)
            {
                // Blue to red over 0 to 100: a reading of 80 is red.
                group.Legend = LegendaAscendingCustomStrategy.ExampleLegenda0();
                group.Items.Add(new TelemetryShape(shape, new Sensors(new float[] { 80 })));
                // Items alone must not paint while their group's setting is off.
                Assert.Equal(0, Difference(none, Paint(ui)));
                show(true);
                Assert.True(Count(Paint(ui), Red) > 10, "a group shows in its legend's colour while on");
                show(false);
                // Turning the setting off must remove every trace of the group.
                Assert.Equal(0, Difference(none, Paint(ui)));
            }
        }
    }
}
