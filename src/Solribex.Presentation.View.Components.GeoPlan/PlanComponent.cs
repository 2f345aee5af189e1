using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Infraestrutura.Shapefile;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Presentation.View.Components.GeoPlan.Data;
using Solribex.Presentation.View.Components.GeoPlan.Types;
using Solribex.Presentation.View.Components.Maps;
using Rectangle2D = Solribex.Mathematics.Model.Geometry.SinglePrecision.Rectangle2D;
using SinglePoint = Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D;

namespace Solribex.Presentation.View.Components.GeoPlan
{
    /// <summary>
    /// A plan of field work in metres, north up, drawn from its settings: the ground (dark by
    /// night), a square grid, the shapes of the work where their Position and Heading place them,
    /// the ground that the machines' active sections have worked and the machines with their
    /// implements, seen from above or tilted (3D), zoomed within limits and centred as CameraView
    /// says; over it the panels that the settings show, which answer touches: the view options
    /// (view mode, zoom in and out, and in 3D tilt up and down), the shape list (a touch selects a
    /// shape, its last entry adds the shapes of a shapefile picked through the dialog), the
    /// joystick (drives the selected machine when it is simulated, else pans the view) and the
    /// section bar (a touch switches a section of the selected machine). What a touch changes goes
    /// through the settings. A derived plan says which shapes and machines are on it.
    /// </summary>
    public abstract class PlanComponent : DoublePrecisionComponent
    {
        /// <summary>
        /// Metres between the lines of the square grid.
        /// </summary>
        public const double GridSpacing = 10;

        /// <summary>
        /// With the joystick at its edge, how far each touch drives the machine (metres) and
        /// turns it (degrees clockwise), or pans the view (a share of the view's width).
        /// </summary>
        public const double DriveStep = 1, TurnStep = 15, PanShare = 0.1;

        private static readonly Color NightGround = new Color(20, 30, 25), ShapeColor = new Color(190, 190, 190),
            SelectedShapeColor = new Color(255, 255, 255), PanelColor = new Color(200, 40, 40, 40), SelectedEntryColor = new Color(0, 120, 215),
            OutlineColor = new Color(0, 0, 0), White = new Color(255, 255, 255);

        private readonly MapView view = new MapView();
        private readonly MapGrid grid = new MapGrid(GridSpacing);
        private readonly OpenShapeFileDialog openShapeFileDialog;
        private readonly ImageWrapper view2D, view3D, plus, minus, up, down;
        private INotifyCollectionChanged watchedShapes;
        private List<ObjectShape> composed = new List<ObjectShape>();
        private List<ShapeMapLayer> layers = new List<ShapeMapLayer>();
        private bool suspended, zoomPending;
        private double width, height;

        // Where the joystick's knob is while it is held, from the middle, as a share of the radius.
        private Point2D? knob;

        protected PlanComponent(DoublePrecisionScreenFactory screenFactory, ImageFactory imageFactory, OpenShapeFileDialog openShapeFileDialog, PlanSettings settings)
            : base(screenFactory)
        {
            this.openShapeFileDialog = openShapeFileDialog;
            Settings = settings;
            Settings.PropertyChanged += Settings_PropertyChanged;

            ImageWrapper Glyph(params float[] xy) => imageFactory.CreateImage(32, 32, screen =>
                screen.FillPolygon(Enumerable.Range(0, xy.Length / 2).Select(k => new SinglePoint(xy[2 * k], xy[2 * k + 1])), White));
            ImageWrapper Text(string text) => imageFactory.CreateImage(32, 32, screen => screen.DrawText(text, new SinglePoint(16, 23), 16, White));
            view2D = Text("2D");
            view3D = Text("3D");
            plus = Glyph(13, 6, 19, 6, 19, 13, 26, 13, 26, 19, 19, 19, 19, 26, 13, 26, 13, 19, 6, 19, 6, 13, 13, 13);
            minus = Glyph(6, 13, 26, 13, 26, 19, 6, 19);
            up = Glyph(16, 7, 26, 24, 6, 24);
            down = Glyph(6, 8, 26, 8, 16, 25);
        }

        /// <summary>
        /// The shape selected in the shape list: the first shape until another is touched.
        /// </summary>
        public ObjectShape SelectedShape { get; private set; }

        protected PlanSettings Settings { get; }

        /// <summary>
        /// Places latitudes and longitudes in metres on the plan; null until Project.
        /// </summary>
        protected GeoProjection Projection { get; private set; }

        /// <summary>
        /// The shapes of the work, in the order of the shape list; null for none. Shapes added to
        /// or removed from it show at once when it raises CollectionChanged.
        /// </summary>
        protected abstract IReadOnlyList<ObjectShape> PlanShapes { get; }

        /// <summary>
        /// Whether every shape is drawn, or only the selected one.
        /// </summary>
        protected virtual bool MultiShape => true;

        protected abstract IEnumerable<Vehicle> Machines { get; }

        /// <summary>
        /// The machine that the joystick drives, the camera follows and the section bar shows.
        /// </summary>
        protected abstract Vehicle SelectedMachine { get; }

        protected abstract bool ShowMachines { get; }
        protected abstract bool ShowSectionBar { get; }
        protected abstract bool ShowJoystick { get; }
        protected virtual bool Night => false;
        protected virtual ShapeListPosition ShapeListPosition => ShapeListPosition.Left;
        protected virtual ShapeListAligment ShapeListAligment => ShapeListAligment.Top;

        /// <summary>
        /// Adds a shape read from a shapefile to the shapes of the work.
        /// </summary>
        protected abstract void AddShape(Shape shape);

        /// <summary>
        /// Repaints the plan, unless its layout is suspended.
        /// </summary>
        public void TryRedraw()
        {
            if (!suspended) InvalidateDraw();
        }

        public void Redraw() => InvalidateDraw();

        public void SuspendLayout() => suspended = true;

        public void ResumeLayout()
        {
            suspended = false;
            InvalidateDraw();
        }

        /// <summary>
        /// Composes the plan again from its shapes: all of them, or the selected one when
        /// MultiShape is off, and sets each machine again as ConfigureMachine says (what a plan's
        /// machine tells of itself, such as its sections, may have changed). The first shapes of a
        /// plan without a projection project it about their middle meridian and the middle of the
        /// selected shape.
        /// </summary>
        public void ComposeDrawing()
        {
            var shapes = PlanShapes ?? new ObjectShape[0];
            if (!ReferenceEquals(shapes, watchedShapes))
            {
                if (watchedShapes != null) watchedShapes.CollectionChanged -= Shapes_CollectionChanged;
                watchedShapes = shapes as INotifyCollectionChanged;
                if (watchedShapes != null) watchedShapes.CollectionChanged += Shapes_CollectionChanged;
            }
            if (!shapes.Contains(SelectedShape)) SelectedShape = shapes.FirstOrDefault();
            composed = shapes.Where(shape => MultiShape || shape == SelectedShape).ToList();
            ProjectAbout(composed.SelectMany(shape => shape.Shape.Vertices).Select(point => new Position2D(point.Y, point.X)), SelectedShape?.Position);
            ConfigureMachines();
            Translate();
        }

        /// <summary>
        /// Places the composed shapes where their Position and Heading put them now, drawn through
        /// at most PointsToRecoverVisibleEdges points each, and centres the view as CameraView says.
        /// </summary>
        public void Translate()
        {
            layers = composed.Select(shape => new ShapeMapLayer(new ShapeMap(new[] { shape.Shape }), shape.Placing(Projection),
                shape == SelectedShape ? SelectedShapeColor : ShapeColor, Settings.PointsToRecoverVisibleEdges)).ToList();
            Follow();
            TryRedraw();
        }

        /// <summary>
        /// Tilts the view by PerspectiveValue, within its limits, in the 3D view mode; the 2D mode
        /// looks from straight above.
        /// </summary>
        public void SetPerspective() =>
            view.Tilt = Settings.ViewMode == ViewMode.View3D ? PerspectiveWithin(Settings.PerspectiveValue) : 0;

        /// <summary>
        /// Sets Zoom, within its limits, to show ViewWidth by ViewHeight metres in the plan's last
        /// drawing; before the first drawing, at that drawing.
        /// </summary>
        public void CalculateZoom()
        {
            zoomPending = width == 0;
            if (!zoomPending)
                Settings.Zoom = ZoomWithin(Math.Min(width / Settings.ViewWidth, height / Settings.ViewHeight));
        }

        public override void Touch(TouchAction action, float x, float y)
        {
            var (middle, radius) = Joystick();
            if (ShowJoystick && (knob != null || action == TouchAction.Pressed && Math.Sqrt(Square(x - middle.X) + Square(y - middle.Y)) <= radius))
            {
                if (action == TouchAction.Released)
                {
                    knob = null;
                    Settings.HasVehicleInMovement = false;
                }
                else
                    Steer((x - middle.X) / radius, (y - middle.Y) / radius);
                TryRedraw();
            }
            else if (action == TouchAction.Pressed)
                Buttons().LastOrDefault(button => button.Area.Contains(x, y))?.Press();
        }

        /// <summary>
        /// Sets the plan's projection, about the meridian, and centres the view on the middle.
        /// </summary>
        protected virtual void Project(ArcDegree meridian, Position2D middle)
        {
            Projection = new GeoProjection(meridian);
            view.Center = Projection.ToMetres(middle);
        }

        /// <summary>
        /// Projects the plan about the middle meridian of the positions, the middle (or else the
        /// first position) in the middle of the view, unless it has a projection or there are none.
        /// </summary>
        protected void ProjectAbout(IEnumerable<Position2D> positions, Position2D? middle = null)
        {
            if (Projection != null) return;
            var all = positions.ToList();
            if (all.Count > 0)
                Project(GeoProjection.MiddleMeridian(all), middle ?? all[0]);
        }

        /// <summary>
        /// Turns the selected machine by the degrees clockwise, then drives it the metres forward, as
        /// the joystick asks.
        /// </summary>
        protected virtual void Drive(double forward, double turn) => SelectedMachine.Drive(forward, turn);

        /// <summary>
        /// Draws what a plan shows on the ground over its shapes and worked ground, under its
        /// machines, on a screen set to draw in metres.
        /// </summary>
        protected virtual void DrawOnGround(DoublePrecisionScreen screen)
        {
        }

        /// <summary>
        /// Sets the machine to the look that the settings give it; a plan sets its sections.
        /// </summary>
        protected virtual void ConfigureMachine(Vehicle machine) =>
            machine.ConfigureSections(Settings.SectionDefaultWidth, Settings.SectionDefaultHeight, Settings.SectionDefaultVerticalOffset,
                Settings.SectionDefaultActiveColor, Settings.SectionDefaultInactiveColor);

        /// <summary>
        /// Applies a changed setting that the plan does not read as it draws (any other than the
        /// view's sets the machines' look again); the plan is then repainted.
        /// </summary>
        protected virtual void OnSettingChanged(string name)
        {
            switch (name)
            {
                case nameof(PlanSettings.ViewMode):
                case nameof(PlanSettings.PerspectiveValue):
                case nameof(PlanSettings.PerspectiveValueMin):
                case nameof(PlanSettings.PerspectiveValueMax):
                    SetPerspective();
                    break;
                case nameof(PlanSettings.ViewWidth):
                case nameof(PlanSettings.ViewHeight):
                    CalculateZoom();
                    break;
                case nameof(PlanSettings.CameraView):
                    Follow();
                    break;
                case nameof(PlanSettings.PointsToRecoverVisibleEdges):
                    Translate();
                    break;
                default:
                    ConfigureMachines();
                    break;
            }
        }

        /// <summary>
        /// Switches the section of the selected machine, counted from the left.
        /// </summary>
        protected virtual void ToggleSection(int section) => SelectedMachine.SetActive(section, !SelectedMachine.IsActive(section));

        /// <summary>
        /// Centres the view on the selected machine or the selected shape as CameraView says; a
        /// free view stays where it is.
        /// </summary>
        protected void Follow()
        {
            if (Settings.CameraView == CameraView.FollowVehicle && SelectedMachine != null)
                view.Center = SelectedMachine.Position;
            else if (Settings.CameraView == CameraView.FollowShape && SelectedShape != null)
                view.Center = Projection.ToMetres(SelectedShape.Position);
        }

        protected override void Draw(DoublePrecisionScreen screen)
        {
            width = screen.Width;
            height = screen.Height;
            if (zoomPending) CalculateZoom();
            if (Night) screen.Clear(NightGround);

            screen.Save();
            var (min, max) = view.Apply(screen, ZoomWithin(Settings.Zoom));
            if (Settings.DrawSquareGrid) grid.Draw(screen, min, max);
            foreach (var layer in layers)
                layer.Draw(screen, Settings.DrawShapeEdges);
            foreach (var machine in Machines)
                machine.DrawWorked(screen, Settings.SectionDefaultWorkColor);
            DrawOnGround(screen);
            if (ShowMachines)
                foreach (var machine in Machines)
                    machine.Draw(screen);
            screen.Restore();

            foreach (var button in Buttons())
            {
                var area = button.Area;
                var corners = new[] { new Point2D(area.X, area.Y), new Point2D(area.X + area.Width, area.Y), new Point2D(area.X + area.Width, area.Y + area.Height), new Point2D(area.X, area.Y + area.Height) };
                screen.FillPolygon(corners, button.Fill);
                screen.DrawPolyline(corners, OutlineColor, 1, true);
                if (button.Glyph != null)
                    screen.DrawImage(button.Glyph, new Point2D(area.X + area.Width / 2, area.Y + area.Height / 2), area.Width, area.Height);
                else if (button.Text != null)
                    screen.DrawText(button.Text, new Point2D(area.X + area.Width / 2, area.Y + area.Height * 0.7), area.Height / 2, White);
            }
            if (ShowJoystick)
            {
                var (middle, radius) = Joystick();
                var at = knob ?? new Point2D(0, 0);
                screen.FillCircle(middle, (float)radius, PanelColor);
                screen.FillCircle(new Point2D(middle.X + at.X * radius, middle.Y + at.Y * radius), (float)radius / 3, White);
            }
        }

        /// <summary>
        /// The value kept within min and max, once max is above min.
        /// </summary>
        private static double Within(double value, double min, double max) => max > min ? Math.Max(min, Math.Min(max, value)) : value;

        /// <summary>
        /// The zoom kept within ZoomOutMax and ZoomInMax.
        /// </summary>
        private double ZoomWithin(double zoom) => Within(zoom, Settings.ZoomOutMax, Settings.ZoomInMax);

        /// <summary>
        /// The tilt kept within PerspectiveValueMin and PerspectiveValueMax.
        /// </summary>
        private double PerspectiveWithin(double perspective) => Within(perspective, Settings.PerspectiveValueMin, Settings.PerspectiveValueMax);

        private static double Square(double value) => value * value;

        /// <summary>
        /// Sets each machine to the look that the settings give it now.
        /// </summary>
        private void ConfigureMachines()
        {
            foreach (var machine in Machines)
                ConfigureMachine(machine);
        }

        /// <summary>
        /// Drives the selected machine when it is simulated (placing the shapes again at each step,
        /// as a shape turned meanwhile waits for it), else pans the view, as far as the knob is from
        /// the joystick's middle (up is forward or north, right turns clockwise or pans east).
        /// </summary>
        private void Steer(double right, double down)
        {
            double reach = Math.Max(1, Math.Sqrt(Square(right) + Square(down)));
            knob = new Point2D(right / reach, down / reach);
            if (Settings.SimulationType == SimulationType.Vehicle && SelectedMachine != null)
            {
                Settings.HasVehicleInMovement = true;
                Drive(-knob.Value.Y * DriveStep, knob.Value.X * TurnStep);
                Translate();
            }
            else
            {
                Settings.CameraView = CameraView.Free;
                double step = PanShare * width / ZoomWithin(Settings.Zoom);
                view.Center = new Point2D(view.Center.X + knob.Value.X * step, view.Center.Y - knob.Value.Y * step);
            }
        }

        /// <summary>
        /// The middle and radius of the joystick in the last drawing, in pixels.
        /// </summary>
        private (Point2D Middle, double Radius) Joystick()
        {
            double unit = Math.Min(width, height) / 10, radius = 1.5 * unit, margin = unit / 4;
            return (new Point2D(Settings.JoystickPosition == JoystickPosition.BottomLeft ? margin + radius : width - margin - radius, height - margin - radius), radius);
        }

        /// <summary>
        /// The buttons of the panels shown, where they lie in the last drawing.
        /// </summary>
        private List<Button> Buttons()
        {
            float unit = (float)Math.Min(width, height) / 10, margin = unit / 4;
            var buttons = new List<Button>();
            if (Settings.ShowViewOptions)
            {
                bool in3D = Settings.ViewMode == ViewMode.View3D;
                var options = new List<(ImageWrapper Glyph, Action Press)>
                {
                    (in3D ? view3D : view2D, () => Settings.ViewMode = in3D ? ViewMode.View2D : ViewMode.View3D),
                    (plus, () => Settings.Zoom = ZoomWithin(Settings.Zoom * MapView.ZoomStep)),
                    (minus, () => Settings.Zoom = ZoomWithin(Settings.Zoom / MapView.ZoomStep))
                };
                if (in3D)
                {
                    options.Add((up, () => Settings.PerspectiveValue = PerspectiveWithin(Settings.PerspectiveValue + Settings.PerspectiveIncrement)));
                    options.Add((down, () => Settings.PerspectiveValue = PerspectiveWithin(Settings.PerspectiveValue - Settings.PerspectiveIncrement)));
                }
                float left = Settings.ViewOptionsPosition == ViewOptionsPosition.TopLeft ? margin : (float)width - margin - options.Count * unit;
                for (int k = 0; k < options.Count; k++)
                    buttons.Add(new Button(new Rectangle2D(left + k * unit, margin, unit, unit), PanelColor, options[k].Press) { Glyph = options[k].Glyph });
            }
            if (Settings.ShowShapeList)
            {
                var shapes = PlanShapes ?? new ObjectShape[0];
                float left = ShapeListPosition == ShapeListPosition.Left ? margin : (float)width - margin - unit, length = (shapes.Count + 1) * unit;
                float top = ShapeListAligment == ShapeListAligment.Top ? margin : ShapeListAligment == ShapeListAligment.Center ? ((float)height - length) / 2 : (float)height - margin - length;
                for (int k = 0; k < shapes.Count; k++)
                {
                    var shape = shapes[k];
                    buttons.Add(new Button(new Rectangle2D(left, top + k * unit, unit, unit), shape == SelectedShape ? SelectedEntryColor : PanelColor, () =>
                    {
                        SelectedShape = shape;
                        ComposeDrawing();
                    }) { Text = (k + 1).ToString() });
                }
                buttons.Add(new Button(new Rectangle2D(left, top + shapes.Count * unit, unit, unit), PanelColor, () => _ = AddShapesAsync()) { Glyph = plus });
            }
            var machine = SelectedMachine;
            if (ShowSectionBar && machine != null && machine.Sections > 0)
            {
                float size = Math.Min(unit, (float)width / 2 / machine.Sections), left = ((float)width - machine.Sections * size) / 2;
                for (int k = 0; k < machine.Sections; k++)
                {
                    int section = k;
                    buttons.Add(new Button(new Rectangle2D(left + k * size, (float)height - margin - unit / 2, size, unit / 2),
                        machine.IsActive(k) ? Settings.SectionDefaultActiveColor : Settings.SectionDefaultInactiveColor, () =>
                        {
                            ToggleSection(section);
                            TryRedraw();
                        }));
                }
            }
            return buttons;
        }

        /// <summary>
        /// Reads the shapefile picked through the dialog and adds its shapes; nothing when a file
        /// is not picked, or when the files cannot be read (the parser's exception ends the task).
        /// </summary>
        private async Task AddShapesAsync()
        {
            var (shp, dbf) = await openShapeFileDialog.OpenShapeFileAsync();
            using (shp)
            using (dbf)
            {
                if (shp == null || dbf == null) return;
                foreach (var shape in ShapefileParser.ReadShapeFile(shp, dbf).Shapes)
                    AddShape(shape);
            }
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnSettingChanged(e.PropertyName);
            TryRedraw();
        }

        private void Shapes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ComposeDrawing();

        /// <summary>
        /// A button of a panel: where it lies in pixels, its colour, its glyph or text, and what a
        /// touch on it does.
        /// </summary>
        private sealed class Button
        {
            public Button(Rectangle2D area, Color fill, Action press)
            {
                Area = area;
                Fill = fill;
                Press = press;
            }

            public Rectangle2D Area { get; }
            public Color Fill { get; }
            public Action Press { get; }
            public ImageWrapper Glyph { get; set; }
            public string Text { get; set; }
        }
    }
}
