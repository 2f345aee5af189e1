/*
 * Wraps a SkiaSharp-drawn Map in a Xamarin.Forms component and converts Xamarin Point and SKColor
 * arguments into the map's Point2D and color types. Each zoom, view and vehicle method forwards to
 * the map, its Points or its Vehicle, then calls InvalidateSurface so the surface repaints.
 * ClearPoints and AddPoint change the point list without invalidating, so their effect shows at
 * the next repaint caused by another call.
 */
using SkiaSharp;

using Xamarin.Forms;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Application;
using Solribex.Drawing.Presentation.XF;
using Point = Xamarin.Forms.Point;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Drawing.Presentation;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    public class MapUI : XamarinComponent
    {
        /// <summary>
        /// Created once in the constructor and returned by BareComponent, so the base component and
        /// these methods act on the same Map.
        /// </summary>
        private readonly Map map;
        
        public MapUI() : base(false)
        {
            map = new Map(new SkiaDoublePrecisionScreenFactory(), new SkiaImageFactory(), 5, 40);
            BackgroundColor = Color.Black;
        }

        /// <summary>
        /// Builds a new Xamarin Point from the vehicle's coordinates on each read; Point is a
        /// struct, so changing the returned value does not move the vehicle.
        /// </summary>
        public Point  VehiclePosition => new(map.Vehicle.Position.X, map.Vehicle.Position.Y);

        public SKColor GridColor
        {
#pragma warning disable CA1416 // Esta chamada é considerada compatível com a plataforma
            get => GraphicsExtension.ToColor(map.Grid.GridColor);
#pragma warning restore CA1416 // Esta chamada é considerada compatível com a plataforma
            set
            {
                // Reads the current color back through the getter, so setting an equal color skips
                // the repaint and raises no PropertyChanged.
                if (GridColor == value)
                    return;
#pragma warning disable CA1416 // Esta chamada é considerada compatível com a plataforma
                map.Grid.GridColor = value.ToVColor();
#pragma warning restore CA1416 // Esta chamada é considerada compatível com a plataforma
                InvalidateSurface();
                OnPropertyChanged(nameof(GridColor));
            }
        }

        protected override Component BareComponent => map;

        public void ZoomIn()
        {
            map.Points.ZoomIn();
            InvalidateSurface();
        }

        public void ZoomOut()
        {
            map.Points.ZoomOut();
            InvalidateSurface();
        }

        public void ResetZoom()
        {
            map.Points.ResetZoom();
            InvalidateSurface();
        }

        public void SwitchToTopView()
        {
            map.SwitchToTopView();
            InvalidateSurface();
        }

        public void SwitchToPerspectiveView()
        {
            map.SwitchToPerspectiveView();
            InvalidateSurface();
        }

        public void CenterView()
        {
            map.CenterView();
            InvalidateSurface();
        }

        public void SetVehiclePosition(double x, double y, double? angle)
        {
            // Position is set before the optional rotation, and a single InvalidateSurface
            // afterwards covers both changes; with a null angle no rotation is applied.
            map.Vehicle.SetPosition(new Point2D(x, y));
            if (angle.HasValue)
            {
                map.RotateVehicle(angle.Value);
            }
            InvalidateSurface();
        }

        public void ConfigureImplement(double width, int sectionsAmount, SKColor color)
        {
            map.Vehicle.ConfigureImplement(width, sectionsAmount, color.ToVColor());
            InvalidateSurface();
        }

        public void ClearPoints()
        {
            // No InvalidateSurface here, so the cleared points stay on screen until something else
            // triggers a repaint.
            map.Points.ClearPoints();
        }

        public void AddPoint(Point point, SKColor color, double diameter)
        {
            // Points are added without a repaint, so many can be added in a row and shown together
            // by one later invalidating call.
            map.Points.AddPoint(new Point2D(point.X, point.Y), color.ToVColor(), diameter);
        }
    }
}
