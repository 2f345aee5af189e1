using System.Collections.Generic;
using System.Linq;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Presentation.View.Components.Maps
{
    /// <summary>
    /// A vehicle on a map in metres: a body pointing along its heading with its front wheels turned
    /// by their angle and, once configured, the implement it tows behind it (or carries ahead of
    /// it), as wide as set and split into its sections, each on or off. As it moves, the ground
    /// that its active sections pass over is worked.
    /// </summary>
    public class Vehicle
    {
        /// <summary>
        /// The body's size until set, the gap between its rear and a towed implement, and the
        /// implement's depth until set, in metres.
        /// </summary>
        public const double Length = 4, Width = 2.5, HitchLength = 1, ImplementDepth = 1.5;

        /// <summary>
        /// A front wheel's width and length, and how far ahead of the body's middle the front axle
        /// lies, in metres.
        /// </summary>
        public const double WheelWidth = 0.5, WheelLength = 1.1, FrontAxle = 0.8;

        private static readonly Color BodyColor = Colors.Yellow, OutlineColor = new Color(0, 0, 0), HitchColor = new Color(160, 160, 160), WheelColor = new Color(40, 40, 40);

        private readonly List<bool> active = new List<bool>();
        private readonly List<Point2D[]> worked = new List<Point2D[]>();
        private double implementWidth, implementDepth, sectionWidth, sectionDepth, sectionOffset;
        private int sections;
        private Color implementColor, activeColor, inactiveColor;

        /// <summary>
        /// Where the middle of the body is, in metres.
        /// </summary>
        public Point2D Position { get; private set; }

        /// <summary>
        /// Where the body points, in degrees clockwise from north.
        /// </summary>
        public ArcDegree Heading { get; set; }

        /// <summary>
        /// How far the front wheels are turned from the heading, in degrees, clockwise positive.
        /// </summary>
        public ArcDegree WheelAngle { get; set; }

        /// <summary>
        /// The body's length along the heading and its width across it, in metres.
        /// </summary>
        public double BodyLength { get; set; } = Length;
        public double BodyWidth { get; set; } = Width;

        /// <summary>
        /// Whether the implement is carried ahead of the body rather than towed behind it.
        /// </summary>
        public bool ImplementAhead { get; set; }

        public int Sections => sections;

        /// <summary>
        /// Places the vehicle, working no ground on the way.
        /// </summary>
        public void SetPosition(Point2D position) => Position = position;

        /// <summary>
        /// Moves the vehicle to the position and heading, working the ground that the back edges
        /// of its active sections pass over on the way.
        /// </summary>
        public void MoveTo(Point2D position, ArcDegree heading)
        {
            var before = SectionEdges();
            Position = position;
            Heading = heading;
            var after = SectionEdges();
            for (int k = 0; k < sections; k++)
                if (IsActive(k))
                    worked.Add(new[] { before[k].Left, before[k].Right, after[k].Right, after[k].Left });
        }

        /// <summary>
        /// Turns by the degrees clockwise, then drives the metres forward (backward when negative)
        /// along the new heading.
        /// </summary>
        public void Drive(double forward, double turn)
        {
            var (position, heading) = Destination(forward, turn);
            MoveTo(position, heading);
        }

        /// <summary>
        /// Where Drive would take the vehicle, and where it would head there.
        /// </summary>
        public (Point2D Position, ArcDegree Heading) Destination(double forward, double turn)
        {
            var heading = new ArcDegree(Heading.Value + turn);
            return (Position.Ahead(heading, 0, forward), heading);
        }

        /// <summary>
        /// Sets the implement: its width across the heading and its depth along it in metres,
        /// split into equal sections that fill it in its colour until ConfigureSections.
        /// </summary>
        public void ConfigureImplement(double width, int sectionsAmount, Color color, double depth = ImplementDepth)
        {
            implementWidth = width;
            sections = sectionsAmount;
            implementColor = color;
            implementDepth = depth;
            ConfigureSections(width / sectionsAmount, depth, 0, color, color);
        }

        /// <summary>
        /// Sets the sections' own look: each as wide and as deep as given in metres, in the middle
        /// of its share of the implement and starting offset metres behind the implement's front
        /// edge, in the colour of its state.
        /// </summary>
        public void ConfigureSections(double width, double depth, double offset, Color activeColor, Color inactiveColor)
        {
            sectionWidth = width;
            sectionDepth = depth;
            sectionOffset = offset;
            this.activeColor = activeColor;
            this.inactiveColor = inactiveColor;
        }

        /// <summary>
        /// Whether the section, counted from the left, is on; every section starts off.
        /// </summary>
        public bool IsActive(int section) => section < active.Count && active[section];

        public void SetActive(int section, bool on)
        {
            while (active.Count <= section) active.Add(false);
            active[section] = on;
        }

        /// <summary>
        /// Draws the ground that the vehicle has worked, in the colour, on a screen set to draw in
        /// metres.
        /// </summary>
        public void DrawWorked(DoublePrecisionScreen screen, Color color)
        {
            foreach (var strip in worked)
                screen.FillPolygon(strip, color);
        }

        /// <summary>
        /// Draws the vehicle on a screen set to draw in metres.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen)
        {
            if (sections > 0)
            {
                double front = ImplementFront;
                if (!ImplementAhead)
                    screen.DrawLine(At(0, -BodyLength / 2), At(0, front), HitchColor, 2);
                Fill(screen, Box(-implementWidth / 2, implementWidth / 2, front, front - implementDepth), implementColor);
                for (int k = 0; k < sections; k++)
                {
                    var (left, right) = SectionSpan(k);
                    Fill(screen, Box(left, right, front - sectionOffset, front - sectionOffset - sectionDepth), IsActive(k) ? activeColor : inactiveColor);
                }
            }
            var wheelHeading = new ArcDegree(Heading.Value + WheelAngle.Value);
            foreach (double side in new[] { -1.0, 1.0 })
            {
                var hub = At(side * (BodyWidth + WheelWidth) / 2, FrontAxle);
                screen.FillPolygon(new[]
                {
                    hub.Ahead(wheelHeading, -WheelWidth / 2, WheelLength / 2), hub.Ahead(wheelHeading, WheelWidth / 2, WheelLength / 2),
                    hub.Ahead(wheelHeading, WheelWidth / 2, -WheelLength / 2), hub.Ahead(wheelHeading, -WheelWidth / 2, -WheelLength / 2)
                }, WheelColor);
            }
            var body = new[]
            {
                At(0, BodyLength / 2), At(BodyWidth / 2, BodyLength / 4), At(BodyWidth / 2, -BodyLength / 2), At(-BodyWidth / 2, -BodyLength / 2),
                At(-BodyWidth / 2, BodyLength / 4)
            };
            screen.FillPolygon(body, BodyColor);
            screen.DrawPolyline(body, OutlineColor, 1.5f, true);
        }

        private static void Fill(DoublePrecisionScreen screen, Point2D[] outline, Color color)
        {
            screen.FillPolygon(outline, color);
            screen.DrawPolyline(outline, OutlineColor, 1, true);
        }

        /// <summary>
        /// How far ahead of the body's middle the implement's front edge lies, in metres.
        /// </summary>
        private double ImplementFront => ImplementAhead ? BodyLength / 2 + implementDepth : -BodyLength / 2 - HitchLength;

        /// <summary>
        /// How far right of the body's middle the section's left and right ends lie, in metres.
        /// </summary>
        private (double Left, double Right) SectionSpan(int section)
        {
            double middle = implementWidth * ((section + 0.5) / sections - 0.5);
            return (middle - sectionWidth / 2, middle + sectionWidth / 2);
        }

        /// <summary>
        /// The back edge of each section, on the map.
        /// </summary>
        private (Point2D Left, Point2D Right)[] SectionEdges()
        {
            double back = ImplementFront - sectionOffset - sectionDepth;
            return Enumerable.Range(0, sections).Select(k => SectionSpan(k)).Select(span => (At(span.Left, back), At(span.Right, back))).ToArray();
        }

        private Point2D[] Box(double left, double right, double front, double back) =>
            new[] { At(left, front), At(right, front), At(right, back), At(left, back) };

        /// <summary>
        /// The map point that lies right metres to the right of the vehicle's middle and forward
        /// metres ahead of it.
        /// </summary>
        private Point2D At(double right, double forward) => Position.Ahead(Heading, right, forward);
    }
}
