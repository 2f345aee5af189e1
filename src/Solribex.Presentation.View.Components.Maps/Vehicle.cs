using System;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Presentation.View.Components.Maps
{
    /// <summary>
    /// A vehicle on a map in metres: a body pointing along its heading with its front wheels turned
    /// by their angle and, once configured, the implement it tows behind it, as wide as set and
    /// split into its sections.
    /// </summary>
    public class Vehicle
    {
        /// <summary>
        /// The body's size, the gap between its rear and the implement, and the implement's depth,
        /// in metres.
        /// </summary>
        public const double Length = 4, Width = 2.5, HitchLength = 1, ImplementDepth = 1.5;

        /// <summary>
        /// A front wheel's width and length, and how far ahead of the body's middle the front axle
        /// lies, in metres.
        /// </summary>
        public const double WheelWidth = 0.5, WheelLength = 1.1, FrontAxle = 0.8;

        private static readonly Color BodyColor = Colors.Yellow, OutlineColor = new Color(0, 0, 0), HitchColor = new Color(160, 160, 160), WheelColor = new Color(40, 40, 40);

        private double implementWidth;
        private int sections;
        private Color implementColor;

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

        public void SetPosition(Point2D position) => Position = position;

        /// <summary>
        /// Sets the implement: its width across the heading in metres, split into equal sections.
        /// </summary>
        public void ConfigureImplement(double width, int sectionsAmount, Color color)
        {
            implementWidth = width;
            sections = sectionsAmount;
            implementColor = color;
        }

        /// <summary>
        /// Draws the vehicle on a screen set to draw in metres.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen)
        {
            if (sections > 0)
            {
                double front = -Length / 2 - HitchLength, back = front - ImplementDepth, section = implementWidth / sections;
                screen.DrawLine(At(0, -Length / 2), At(0, front), HitchColor, 2);
                for (int k = 0; k < sections; k++)
                {
                    double left = -implementWidth / 2 + k * section, right = left + section;
                    var outline = new[] { At(left, front), At(right, front), At(right, back), At(left, back) };
                    screen.FillPolygon(outline, implementColor);
                    screen.DrawPolyline(outline, OutlineColor, 1, true);
                }
            }
            var wheelHeading = new ArcDegree(Heading.Value + WheelAngle.Value);
            foreach (double side in new[] { -1.0, 1.0 })
            {
                var hub = At(side * (Width + WheelWidth) / 2, FrontAxle);
                screen.FillPolygon(new[]
                {
                    Offset(hub, wheelHeading, -WheelWidth / 2, WheelLength / 2), Offset(hub, wheelHeading, WheelWidth / 2, WheelLength / 2),
                    Offset(hub, wheelHeading, WheelWidth / 2, -WheelLength / 2), Offset(hub, wheelHeading, -WheelWidth / 2, -WheelLength / 2)
                }, WheelColor);
            }
            var body = new[]
            {
                At(0, Length / 2), At(Width / 2, Length / 4), At(Width / 2, -Length / 2), At(-Width / 2, -Length / 2), At(-Width / 2, Length / 4)
            };
            screen.FillPolygon(body, BodyColor);
            screen.DrawPolyline(body, OutlineColor, 1.5f, true);
        }

        /// <summary>
        /// The map point that lies right metres to the right of the point and forward metres ahead
        /// of it, facing the heading.
        /// </summary>
        public static Point2D Offset(Point2D point, ArcDegree heading, double right, double forward)
        {
            double sin = Math.Sin(heading.Radians), cos = Math.Cos(heading.Radians);
            return new Point2D(point.X + right * cos + forward * sin, point.Y - right * sin + forward * cos);
        }

        /// <summary>
        /// The map point that lies right metres to the right of the vehicle's middle and forward
        /// metres ahead of it.
        /// </summary>
        private Point2D At(double right, double forward) => Offset(Position, Heading, right, forward);
    }
}
